using System.Xml;

namespace L2DotNetLauncher.Patcher
{
    /// <summary>
    /// What a miniversion.xml holds.
    /// </summary>
    public class MiniVersionDoc
    {
        /// <summary>
        /// The Version element's text, empty when there is none
        /// </summary>
        public string Version { get; set; } = string.Empty;
    }

    /// <summary>
    /// Reads the older deployment system's miniversion.xml.
    /// </summary>
    public class MiniVersionParser
    {
        /// <summary>
        /// Reads the Version element under the root; a file that is not XML gives an empty doc.
        /// </summary>
        public static MiniVersionDoc ParseMiniVersionFile(string path)
        {
            MiniVersionDoc retVal = new MiniVersionDoc();
            XmlDocument theXMLfile = new XmlDocument();
            try
            {
                theXMLfile.Load(path);
            }
            catch (XmlException)
            {
                return retVal;
            }

            XmlNode theVersion = theXMLfile.SelectSingleNode("/*/Version");
            if (theVersion != null)
            {
                retVal.Version = theVersion.InnerText;
            }

            return retVal;
        }
    }
}
