///
/// QueryProcessor.cs: This program is used to process following two queries:
///  1) Text Pattern Search: Search a file based on text strings.
///  2) MetaData Pattern Search: Search a file based on Meta tags strings.
///
/// @version 1.0
/// 
///  Public Interface:
///  =================
///  - QueryProcessor Constructor with the owning analyzer
///  - processFiles(file, isMetaFile)
///

using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using CompositeTextAnalyzer.UI;
using Office = Microsoft.Office.Interop.Word;

namespace CompositeTextAnalyzer.QueryAnalyzer
{
    interface IQueryProcessor
    {
        /// <summary>
        /// Processes text files to perform the specified query
        /// </summary>
        /// <param name="file"></param>
        /// <param name="isMetaData"></param>
        void processFiles(String file, bool isMetaData);
    }

    class QueryProcessor : IQueryProcessor
    {
        private FileStream fileStream;
        private BufferedStream bufferedStream;
        private StreamReader streamReader;

        private long totalResults = 0; // result size
        private IUserInterface display; // user interface

        private XDocument metaDataDocument;
        private QueryAnalyzer analyzer;

        /// <summary>
        /// Limit in bytes, 200 × 1024 × 1024 = 209715200; smaller files are read whole, larger ones
        /// line by line to bound memory.
        /// </summary>
        private readonly long MAX_BUFFER_FILESIZE = 209715200; // files below this size are read at once

        /// <summary>
        /// Returns the size of the complete result.
        /// </summary>
        public long ResultCount
        {
            get
            {
                return totalResults;
            }
            set
            {
                totalResults = value;
            }
        }

        /// <summary>
        /// Interface between the program and the UI
        /// </summary>
        public IUserInterface Display
        {
            get
            {
                return display;
            }
            set
            {
                display = value;
            }
        }
        
        /// <summary>
        /// QueryProcessor Constructor
        /// </summary>
        /// <param name="analyzer"></param>
        public QueryProcessor(QueryAnalyzer analyzer)
        {
            this.analyzer = analyzer;
        }

        /// <summary>
        /// Reads the file and performs two tasks. 
        /// 1) Text query
        /// 2) Meta Data Query
        /// </summary>
        /// <param name="file"></param>
        /// <param name="isMetaFile"></param>
        public void processFiles(String file, bool isMetaFile)
        {
            if (isMetaFile)
            {
                processMetaDataFiles(file, analyzer.FilePattern, analyzer.MetaTags);
            }
            else
            {
                // The pattern chooses the reader, so only exactly "*.doc" or "*.docx" go through
                // Word and any other pattern is read as plain text.
                switch (analyzer.FilePattern)
                {
                    case "*.doc":
                        {
                            processWordFile(file, analyzer.TextQueries, analyzer.MatchAllTextPatterns,
                                        analyzer.MetaTags, analyzer.FilePattern);
                            break;
                        }
                    case "*.docx":
                        {
                            processWordFile(file, analyzer.TextQueries, analyzer.MatchAllTextPatterns,
                                        analyzer.MetaTags, analyzer.FilePattern);
                            break;
                        }
                    default:
                        {
                            processTextFiles(file, analyzer.TextQueries, analyzer.MetaTags, analyzer.MatchAllTextPatterns, analyzer.FilePattern);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Searches the text patterns in a plain text file. Small files are
        /// read at once, larger ones line by line. The search stops as soon
        /// as the AND or OR criteria is satisfied.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="textPatterns"></param>
        /// <param name="metaTags"></param>
        /// <param name="isANDPattern"></param>
        /// <param name="fileExtension"></param>
        private void processTextFiles(String file, List<String> textPatterns, List<String> metaTags, Boolean isANDPattern, String fileExtension)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(file);
                fileStream = File.Open(file, FileMode.Open, FileAccess.Read);
                bufferedStream = new BufferedStream(fileStream);
                streamReader = new StreamReader(bufferedStream);

                // Index i holds whether pattern i has been seen; it never changes back to false
                // once set while matching whole content.
                bool[] isFoundPattern = new bool[textPatterns.Count];
                String line;
                if (fileInfo.Length < MAX_BUFFER_FILESIZE)
                {
                    line = streamReader.ReadToEnd();
                    // The loop stops once the condition holds; with an empty pattern list AND is
                    // true at once and OR never is.
                    for (int i = 0; i < textPatterns.Count && !checkTextPattern(isFoundPattern, isANDPattern); ++i)
                    {
                        isFoundPattern[i] = line.Contains(textPatterns[i]);
                    }
                }
                else
                {
                    // In line mode a hit on an earlier line is kept, so under AND the patterns
                    // may occur on different lines.
                    while ((line = streamReader.ReadLine()) != null && !checkTextPattern(isFoundPattern, isANDPattern))
                    {
                        for (int i = 0; i < textPatterns.Count && !checkTextPattern(isFoundPattern, isANDPattern); ++i)
                        {
                            isFoundPattern[i] |= line.Contains(textPatterns[i]);
                        }
                    }

                }

                // A file counts once however many patterns it holds.
                if (checkTextPattern(isFoundPattern, isANDPattern))
                {
                    display.showOutput(file);
                    totalResults++;
                }

            }
            catch (Exception e)
            {
                analyzer.addSkippedTextFile(file);
            }
            finally
            {
                // clean the stream
                if (fileStream != null) fileStream.Close();
                // The streams are fields reused across files, so one still set from an earlier
                // file is closed again here; closing twice is harmless for these stream types.
                if (bufferedStream != null) bufferedStream.Close();
                if (streamReader != null) streamReader.Close();
            }
        }

        /// <summary>
        /// Checks if text pattern is AND or OR. Return true
        /// if all the text are found in case if AND pattern
        /// or at least one in OR patter.
        /// </summary>
        /// <param name="textFoundValues"></param>
        /// <param name="conditionAND"></param>
        /// <returns></returns>
        private bool checkTextPattern(bool [] textFoundValues, bool conditionAND)
        {
            bool truthValue = false;
            // OR needs one true entry, AND needs all; an empty array gives false for OR and true
            // for AND.
            if (!conditionAND)
            {
                for (int i = 0; i < textFoundValues.Length && !truthValue; ++i)
                {
                    truthValue = truthValue || textFoundValues[i];
                }
            }
            else
            {
                truthValue = true;
                for (int i = 0; i < textFoundValues.Length && truthValue; ++i)
                {
                    truthValue = truthValue && textFoundValues[i];
                }
            }
            return truthValue;
        }

        /// <summary>
        /// Starts a separate Word instance per file and checks each sentence on its own, so a
        /// pattern that spans a sentence break is not found; a hit in an earlier sentence is kept.
        /// </summary>
        private void processWordFile(String fileName, List<String> textPatterns, Boolean isANDPattern, List<String> metaTags, String fileExtension)
        {
            try
            {
                Office.Application wordApplication = new Office.Application();
                Office.Documents docs = wordApplication.Documents;
                Office.Document docTobeValidated = docs.Open(fileName);
                int sentenceCount = docTobeValidated.Sentences.Count;
                bool[] isFoundPattern = new bool[textPatterns.Count];
                // Word collections start at 1, hence the one-based bounds.
                for (int i = 1; i <= sentenceCount && !checkTextPattern(isFoundPattern, isANDPattern); ++i)
                {
                    string currentSentence = docTobeValidated.Sentences[i].Text;
                    for (int j = 0; j < textPatterns.Count && !checkTextPattern(isFoundPattern, isANDPattern); ++j)
                    {
                        isFoundPattern[j] |= currentSentence.Contains(textPatterns[j]);
                    }
                }

                // Quit is reached only on success; if Open or reading throws, the Word instance is
                // not closed.
                wordApplication.Quit();
                if (checkTextPattern(isFoundPattern, isANDPattern))
                {
                    display.showOutput(fileName);
                    totalResults++;
                }
            }
            catch (Exception e)
            {
                analyzer.addSkippedTextFile(fileName);
            }

        }

        /// <summary>
        /// This function process the metadata files to search tags from
        /// Multiple Tags can also be searched in single metaXML file.
        /// </summary>
        /// <param name="metaDataFileName"></param>
        /// <param name="fileExtension"></param>
        /// <param name="metaTags"></param>
        private void processMetaDataFiles(string metaDataFileName, string fileExtension, List<string> metaTags)
        {
            // Each meta file prints the source file it names and then the requested tags of each
            // root element.
            try
            {
                metaDataDocument = XDocument.Load(metaDataFileName);
                // Only elements named "root" are examined, and the file name is read from the
                // first one.
                IEnumerable<XElement> items = metaDataDocument.Descendants("root");
                bool isFileFound = false;
                string sourceFileName = "";
                string commonMessage = "";

                foreach (XElement itm in items)
                {
                    bool tagsFound = false;
                    // A root without a "file" child makes Element return null and .Value throw, so
                    // the whole meta file is left in the skipped list.
                    if (!isFileFound && itm.Element("file").Value != null)
                    {
                        sourceFileName = itm.Element("file").Value;
                        // File names are taken relative to SourceDirectory; a meta file naming a
                        // file not found by the scan or already claimed returns here and stays
                        // skipped.
                        if (analyzer.MetaTextFiles.Contains(Path.GetFullPath(Path.Combine(analyzer.SourceDirectory, sourceFileName))))
                        {
                            display.showOutput(Path.GetFullPath(Path.Combine(analyzer.SourceDirectory, sourceFileName)));
                            isFileFound = true;
                            // Removing the entry means a second meta file for the same source is
                            // rejected, which matches the reason printed for duplicate meta files.
                            analyzer.deleteMetaTextFiles(Path.Combine(analyzer.SourceDirectory, sourceFileName));
                        }
                        else
                        {
                            return;
                        }
                    }
                    for (int i = 0; i < metaTags.Count; i++)
                    {
                        if (itm.Element(metaTags[i]) != null && itm.Element(metaTags[i]).Value != null)
                        {                            
                            display.showFormattedOutput(metaTags[i].PadRight(15) + ":  ");
                            // A leaf tag prints its text; a nested tag prints every descendant's
                            // value followed by " ,".
                            if (itm.Element(metaTags[i]).Elements().Count() == 0)
                                display.showFormattedOutput(itm.Element(metaTags[i]).Value);
                            else
                            {
                                foreach (XElement element in itm.Element(metaTags[i]).Descendants())
                                {
                                    display.showFormattedOutput(element.Value + " ,");
                                }
                            }
                            tagsFound = true;
                            display.showOutput("");
                        }
                    }

                    commonMessage = tagsFound ? "" : "Tags NOT Found\n";
                    display.showOutput(commonMessage);
                }
                // Only reached without an exception; failures are swallowed and the file stays in
                // the skipped list.
                analyzer.deleteSkippedMetaFiles(metaDataFileName);
                totalResults++;
            }
            catch (Exception e)
            {

            }
        }
    }
}
