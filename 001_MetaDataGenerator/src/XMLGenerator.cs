using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using MetaDataGenerator.UI;

namespace MetaDataGenerator
{
    /**************************************************************************************************
	*	TAG 			: <summary>
	*	FUNCTION		: To generate prepare the XML data and dump the content to xml file
	*	TAG 			: </summary>
	**************************************************************************************************/ 
    class XMLGenerator
    {
        private CommandLineReader display;

        public XMLGenerator(CommandLineReader display)
        {
            this.display = display;
        }
        
        /**************************************************************************************************
        *	TAG 			: <summary>
        *	FUNCTION		: To generate prepare the XML data and dump the content to xml file
        *	TAG 			: </summary>
        *	TAG 			: <param name="fileName">
        *	TAG 			: </param>
        *	TAG 			: <param name="titleText">
        *	TAG 			: </param>
        *	TAG 			: <param name="dependencies">
        *	TAG 			: </param>
        *	TAG 			: <param name="keywords">
        *	TAG 			: </param>
        **************************************************************************************************/ 
        public void generateXML(String fileName, String titleText, List<String> dependencies, List<String> keywords)
        {
            try
            {
                if (!File.Exists(fileName))
                {
                    display.showConsoleOutput("Error: Text File doesn't exists");
                    return;
                }

                FileInfo txtFileInfo = new FileInfo(fileName);
                // The full path is used both for the output name and for the file and name
                // elements, so they hold an absolute path even for relative input.
                fileName = Path.GetFullPath(fileName);

                // The output sits beside the input with ".xml" appended, e.g. "notes.txt" becomes
                // "notes.txt.xml".
                string outputFileName = fileName + ".xml";

                // An existing metadata file is never overwritten; the run stops with a message
                // instead.
                if (File.Exists(outputFileName))
                {
                    display.showConsoleOutput("Error: Corresponding XML file: " + outputFileName + " already exists");
                    return;
                }

				// Add all nodes required for XDocument			
                XDocument xdoc = new XDocument();
                var xroot = new XElement("root");
                xdoc.Add(xroot);
                xroot.Add(new XElement("file", fileName));
                xroot.Add(new XElement("name", fileName));
                // The time is formatted with the current culture, so its text differs between
                // machines.
                xroot.Add(new XElement("lastmodified", txtFileInfo.LastWriteTime.ToString()));
                // The version is always written as "1.0"; nothing here reads it from the file.
                xroot.Add(new XElement("version", "1.0"));                
                // Size is the input file length in bytes, read again from the full path.
                xroot.Add(new XElement("size", new FileInfo(fileName).Length));
                xroot.Add(new XElement("description", titleText));
                // An empty list still writes an empty dependencies element, so the element is
                // always present.
                xroot.Add(new XElement("dependencies", dependencies.Select(x => new XElement("dependency", x))));
                xroot.Add(new XElement("keywords", keywords.Select(x => new XElement("keyword", x))));

				// Save Document
                xdoc.Save(outputFileName);
                display.showConsoleOutput("Success: XML file : " + outputFileName + " generated successfully");
            }
            catch (Exception)
            {
                display.showConsoleOutput("Error: Error occured while generating XML document");
            }
        }
    }
}
