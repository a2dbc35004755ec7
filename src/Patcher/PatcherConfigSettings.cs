using System.Collections.Generic;

namespace L2DotNetLauncher.Patcher
{
    /// <summary>
    /// What <see cref="ConfigFileReader"/> parsed from the patcher settings.
    /// </summary>
    public class PatcherConfigSettings
    {
        /// <summary>
        /// Download locations
        /// </summary>
        public PatcherLocationCollection Locations { get; set; }

        /// <summary>
        /// Path macros
        /// </summary>
        public PatcherMacroCollection Macros { get; set; }
    }

    /// <summary>
    /// A download location.
    /// </summary>
    public class PatcherLocation
    {
        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Read from the location's Folder element
        /// </summary>
        public string URL { get; set; }
    }

    /// <summary>
    /// Download locations in file order.
    /// </summary>
    public class PatcherLocationCollection : List<PatcherLocation>
    {
        public void AddLocation(PatcherLocation location)
        {
            Add(location);
        }

        /// <summary>
        /// The URL of the first location with that name, null when there is none
        /// </summary>
        public string GetURL(string name)
        {
            foreach (PatcherLocation location in this)
            {
                if (location.Name == name)
                {
                    return location.URL;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Macro name to folder; a later macro of the same name replaces the earlier one.
    /// </summary>
    public class PatcherMacroCollection : Dictionary<string, string>
    {
        public void AddMacro(string name, string folder)
        {
            this[name] = folder;
        }
    }
}
