/*
 * Reads the patcher's XML settings file into a PatcherConfigSettings that holds two collections.
 * ParsePatcherConfigFile loads the whole document once and hands it to two separate readers. One
 * collects the Path entries under /Root/MacroExpansions/PatcherLocations as locations. The other
 * collects the remaining Path entries under /Root/MacroExpansions as name-to-folder macros,
 * skipping the PatcherLocations subtree so that no entry lands in both. Each reader re-parses its
 * selected node's OuterXml with a forward-only XmlTextReader and walks it with nested loops, each
 * stopping at its own closing tag.
 */
using System.IO;
using System.Xml;

namespace L2DotNetLauncher.Patcher
{
    public class ConfigFileReader
    {
        public static PatcherConfigSettings ParsePatcherConfigFile(string path)
        {
            var retVal = new PatcherConfigSettings();
            var theXMLfile = new XmlDocument();
            // XmlDocument.Load throws on a missing file or malformed XML, and nothing here catches
            // it, so the caller gets the exception and no partial settings.
            theXMLfile.Load(path);

            // The two passes share no state and each reads the loaded DOM, so their order does not
            // affect the result.
            retVal.Locations = ProcessPatcherLocations(theXMLfile);
            retVal.Macros = ProcessPatcherMacros(theXMLfile);

            return retVal;
        }

        /// <summary>
        /// Builds macros from Path elements, pairing each Name's text with its Folder's text.
        /// </summary>
        private static PatcherMacroCollection ProcessPatcherMacros(XmlDocument theXMLfile)
        {
            PatcherMacroCollection retVal = new PatcherMacroCollection();
            XmlNode theMacroRoot = theXMLfile.SelectSingleNode("/Root/MacroExpansions");
            // Without a MacroExpansions element the empty collection is returned.
            if (theMacroRoot != null)
            {
                // Re-reading the node's OuterXml puts the reader on MacroExpansions itself, so the
                // first Read returns that start element, which matches no case and is passed over.
                // WhitespaceHandling.None drops whitespace-only nodes, so indentation between tags
                // is never read as a Name or Folder value.
                using (XmlTextReader theReader = new XmlTextReader(new StringReader(theMacroRoot.OuterXml)))
                {
                    theReader.WhitespaceHandling = WhitespaceHandling.None;
                    while (theReader.Read())
                    {
                        if (theReader.NodeType == XmlNodeType.EndElement && theReader.Name == "MacroExpansions")
                        {
                            break;
                        }

                        if (theReader.NodeType == XmlNodeType.Element)
                        {
                            // Any element named Path is taken as a macro, at whatever depth
                            // outside PatcherLocations it sits; other element names are ignored.
                            switch (theReader.Name)
                            {
                                case "PatcherLocations":
                                    // Reads through to the closing PatcherLocations tag so the
                                    // Path elements inside it are not also added as macros;
                                    // ProcessPatcherLocations handles them.
                                    while (theReader.Read())
                                    {
                                        if (theReader.NodeType == XmlNodeType.EndElement && theReader.Name == "PatcherLocations")
                                        {
                                            break;
                                        }
                                    }
                                    break;
                                case "Path":
                                    string name = string.Empty;
                                    string path = string.Empty;

                                    // Walks the children of one Path up to its closing tag. Child
                                    // elements other than Name and Folder, and their text, are
                                    // passed over because only Element nodes reach the switch.
                                    while (theReader.Read())
                                    {
                                        if (theReader.NodeType == XmlNodeType.EndElement && theReader.Name == "Path")
                                        {
                                            break;
                                        }

                                        if (theReader.NodeType == XmlNodeType.Element)
                                        {
                                            switch (theReader.Name)
                                            {
                                                case "Name":
                                                    if (theReader.IsEmptyElement) break;
                                                    while (theReader.Read())
                                                    {
                                                        if (theReader.NodeType == XmlNodeType.EndElement && theReader.Name == "Name")
                                                        {
                                                            break;
                                                        }

                                                        // Every node read before the closing tag overwrites
                                                        // the value, so the last node wins. An empty element
                                                        // leaves the string empty; a self-closing one has no
                                                        // closing tag, so the loop is skipped for it.
                                                        name = theReader.Value;
                                                    }
                                                    break;
                                                case "Folder":
                                                    if (theReader.IsEmptyElement) break;
                                                    while (theReader.Read())
                                                    {
                                                        if (theReader.NodeType == XmlNodeType.EndElement && theReader.Name == "Folder")
                                                        {
                                                            break;
                                                        }

                                                        // Holds the Folder text by the same last-node rule
                                                        // as Name.
                                                        path = theReader.Value;
                                                    }
                                                    break;
                                            }
                                        }
                                    }

                                    // Called once per Path even when Name or Folder is missing, in
                                    // which case that argument is the empty string. For example,
                                    // <Path><Name>Main</Name><Folder>Data</Folder></Path> adds
                                    // ("Main", "Data"), and <Path><Name>Main</Name></Path> adds
                                    // ("Main", "").
                                    retVal.AddMacro(name, path);
                                    break;
                            }
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Builds one PatcherLocation per Path under PatcherLocations, reading Name, Description
        /// and Folder. The Folder text is stored in the URL property.
        /// </summary>
        private static PatcherLocationCollection ProcessPatcherLocations(XmlDocument theXMLfile)
        {
            PatcherLocationCollection retVal = new PatcherLocationCollection();
            // An absolute path is used, so PatcherLocations is found only as a direct child of
            // MacroExpansions under Root; if it is placed anywhere else, no locations are read.
            XmlNode theLocationsRoot = theXMLfile.SelectSingleNode("/Root/MacroExpansions/PatcherLocations");

            // A missing PatcherLocations element yields an empty collection.
            if (theLocationsRoot != null)
            {
                using (XmlTextReader theReader = new XmlTextReader(new StringReader(theLocationsRoot.OuterXml)))
                {
                    theReader.WhitespaceHandling = WhitespaceHandling.None;
                    while (theReader.Read())
                    {
                        if (theReader.NodeType == XmlNodeType.EndElement && theReader.Name == "PatcherLocations")
                        {
                            break;
                        }

                        if (theReader.NodeType == XmlNodeType.Element)
                        {
                            switch (theReader.Name)
                            {
                                case "Path":
                                    // A fresh object for each Path; a child that is absent or
                                    // self-closing leaves the matching property untouched by this
                                    // code.
                                    PatcherLocation theLocation = new PatcherLocation();

                                    while (theReader.Read())
                                    {
                                        if (theReader.NodeType == XmlNodeType.EndElement && theReader.Name == "Path")
                                        {
                                            break;
                                        }

                                        if (theReader.NodeType == XmlNodeType.Element)
                                        {
                                            switch (theReader.Name)
                                            {
                                                case "Name":
                                                    if (theReader.IsEmptyElement) break;
                                                    while (theReader.Read())
                                                    {
                                                        if (theReader.NodeType == XmlNodeType.EndElement && theReader.Name == "Name")
                                                        {
                                                            break;
                                                        }

                                                        // The last node read before the closing Name tag
                                                        // sets the value, as in the macro reader.
                                                        theLocation.Name = theReader.Value;
                                                    }
                                                    break;
                                                case "Description":
                                                    if (theReader.IsEmptyElement) break;
                                                    while (theReader.Read())
                                                    {
                                                        if (theReader.NodeType == XmlNodeType.EndElement && theReader.Name == "Description")
                                                        {
                                                            break;
                                                        }

                                                        theLocation.Description = theReader.Value;
                                                    }
                                                    break;
                                                case "Folder":
                                                    if (theReader.IsEmptyElement) break;
                                                    while (theReader.Read())
                                                    {
                                                        if (theReader.NodeType == XmlNodeType.EndElement && theReader.Name == "Folder")
                                                        {
                                                            break;
                                                        }

                                                        // The location's URL comes from the Folder element,
                                                        // not from an element named URL.
                                                        theLocation.URL = theReader.Value;
                                                    }
                                                    break;
                                            }
                                        }
                                    }

                                    // Every Path element is added, including one with no
                                    // recognised children.
                                    retVal.AddLocation(theLocation);
                                    break;
                            }
                        }
                    }
                }
            }

            return retVal;
        }
    }
}
