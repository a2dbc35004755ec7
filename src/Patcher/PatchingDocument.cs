using System.Xml;

namespace L2DotNetLauncher.Patcher
{
    /// <summary>
    /// The installed version's patch document.
    /// </summary>
    public class PatchingDocument
    {
        /// <summary>
        /// The installed version
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// The Name of a location in the patcher settings
        /// </summary>
        public string PatcherLocation { get; set; }

        /// <summary>
        /// Sub-folder of the location; may be empty
        /// </summary>
        public string PatcherStrain { get; set; }

        /// <summary>
        /// Reads Version, PatcherLocation and PatcherStrain under /PatchingDocument. Throws if the file is
        /// missing or is not well-formed XML.
        /// </summary>
        public static PatchingDocument ParsePatchingDocumentFile(string path)
        {
            XmlDocument theXMLfile = new XmlDocument();
            theXMLfile.Load(path);

            PatchingDocument retVal = new PatchingDocument();
            retVal.Version = ReadElement(theXMLfile, "Version");
            retVal.PatcherLocation = ReadElement(theXMLfile, "PatcherLocation");
            retVal.PatcherStrain = ReadElement(theXMLfile, "PatcherStrain");
            return retVal;
        }

        private static string ReadElement(XmlDocument theXMLfile, string name)
        {
            XmlNode theNode = theXMLfile.SelectSingleNode("/PatchingDocument/" + name);
            return theNode != null ? theNode.InnerText : string.Empty;
        }
    }
}
