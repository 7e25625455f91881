///
/// QueryAnalyzer.cs - Composite Text Analyzer.
/// Version 1.0
/// 
/// Description: This class provides an interface to the utility to generate the 
/// output based on the input given by the user. This class get the input
/// from the commandline or GUI and generates the output accordingly.
///
///  Public Interface:
///  =================
///  -startProcessing()
///  -getResultSize()
///  -getErrorOccured()
///  -addSkippedTextFile()
///  -deleteSkippedMetaFiles()
///  -deleteMetaTextFiles()
///

using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using CompositeTextAnalyzer.UI;

namespace CompositeTextAnalyzer.QueryAnalyzer
{
    /// <summary>
    /// Owns the query settings and the bookkeeping lists; the text pass runs before the meta pass,
    /// and the meta pass depends on lists filled during the scan.
    /// </summary>
    class QueryAnalyzer : IQueryAnalyzer
    {
        private DirectoryExplorer directoryExplorer; // Explore Directories to find files
        private QueryProcessor queryProcessor;  // Process query on files

        private bool searchRecursively = false; // Search subdirectories too
        private bool matchAllTexts = false; //  AND or OR text patterns search
        private bool isErrorOccured = false; // True if error occured in any file
        private string filePattern = null;   // File pattern to search
        private List<string> textPatterns = null; // Text pattern
        private List<string> metaTags = null;  // MetaTags to search 
        private IUserInterface display = null; // User interface

        private List<string> skippedTextFiles = null; // Text Files that are skipped due to error
        private List<string> skippedMetaFiles = null;  // Meta Files that are skipped due to error
        /// <summary>
        /// Filled with full paths of files matching the pattern during the meta pass; each one
        /// whose meta file is found is removed, and the rest are reported as missing metadata.
        /// </summary>
        private List<string> metatextFiles = null; // Text files still waiting for their meta file

        private string directory; // Directory to search file

        /// <summary>
        /// Holds the list of all the text files for which meta files 
        /// must be found.
        /// </summary>
        public List<string> MetaTextFiles
        {
            get
            {
                return metatextFiles;
            }
            set
            {
                metatextFiles = value;
            }
        }

        /// <summary>
        /// Source Directory to Search
        /// </summary>
        public String SourceDirectory
        {
            get
            {

                return directory;
            }
            set
            {
                directory = value;
            }
        }

        /// <summary>
        /// Text queries to be performed on text files
        /// </summary>
        public List<String> TextQueries
        {
            get
            {
                return textPatterns;
            }
            set
            {
                textPatterns = value;
            }
        }

        /// <summary>
        /// User interface to perform the query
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
        /// Meta tag to be searched in meta files
        /// </summary>
        public List<String> MetaTags
        {
            get
            {
                return metaTags;
            }
            set
            {
                metaTags = value;
            }
        }

        /// <summary>
        ///  Holds the list of Meta files that were skipped due to error
        /// </summary>
        public List<String> SkippedMetaFiles
        {
            get
            {
                return skippedMetaFiles;
            }
        }

        /// <summary>
        /// Holds the list of Text files that were skipped due to error.
        /// </summary>
        public List<String> SkippedTextFiles
        {
            get
            {
                return skippedTextFiles;
            }
        }

        /// <summary>
        /// File pattern to search in text files for Text Queries and for
        /// Meta data queries.
        /// </summary>
        public string FilePattern
        {
            get
            {
                return filePattern;
            }
            set
            {
                filePattern = value;
            }
        }

        /// <summary>
        /// Boolean property to check if subdirectories must be searched or not.
        /// </summary>
        public bool SearchSubdirectories
        {

            get
            {
                return searchRecursively;
            }
            set
            {
                searchRecursively = value;
            }
        }

        /// <summary>
        /// Boolan property indicating if all the text patterns must be 
        /// present or at least one among them.
        /// </summary>
        public bool MatchAllTextPatterns
        {
            get
            {
                return matchAllTexts;
            }
            set
            {
                matchAllTexts = value;
            }
        }

        /// <summary>
        /// Query Analyzer Constructor
        /// </summary>
        public QueryAnalyzer()
        {
            directoryExplorer = new DirectoryExplorer();
            // Subscribing in the constructor means each analyzer scans once per retrieveFiles
            // call; a second subscribe would double all results.
            directoryExplorer.subscribe(processFiles);
            queryProcessor = new QueryProcessor(this);
            skippedMetaFiles = new List<string>();
            skippedTextFiles = new List<string>();
            metatextFiles = new List<string>();

        }

        /// <summary>
        /// Add specified file to the skippedTextFile list.
        /// If any error occur while processing file, this list 
        /// is updated. Thus helps to inform the user that which files
        /// were skipped.
        /// </summary>
        /// <param name="file"></param>
         public void addSkippedTextFile(string file) 
	    {
		    isErrorOccured = true;
		    skippedTextFiles.Add(file);
	    }
        

        /// <summary>
        /// Deletes the specified meta file from skipped metaFile list
        /// </summary>
        /// <param name="file"></param>
        public void deleteSkippedMetaFiles(string file)
        {
            skippedMetaFiles.Remove(file);
        }

        /// <summary>
        /// Delete the Meta Text file from the metatextFiles list
        /// </summary>
        /// <param name="file"></param>
        public void deleteMetaTextFiles(string file) 
	    {
		    // Entries were stored as full paths, so the argument is normalized the same way or
		    // Remove would not match it.
		    metatextFiles.Remove(Path.GetFullPath(file));
	    }

        /// <summary>
        /// Get the Size of the result generated after performing the operation.
        /// </summary>
        /// <returns></returns>
        public long getResultSize()
        {
            return queryProcessor.ResultCount;
        }

        /// <summary>
        /// Returns if the error occured in any file
        /// </summary>
        /// <returns></returns>
        public bool getErrorOccured() 
	    {
		    return isErrorOccured;
	    }

        public void startProcessing(String dirPath)
        {
            // The processor gets the display only here, so it must be set before startProcessing
            // or output calls fail.
            queryProcessor.Display = this.display;
            if (textPatterns != null && textPatterns.Count > 0)
            {
                // Text pass first, then meta pass; results print in that order and the skip lists
                // are filled by both.
                directoryExplorer.retrieveFiles(dirPath, false);
            }
            if (metaTags != null && metaTags.Count > 0)
            {
                directoryExplorer.retrieveFiles(dirPath, true);
            }
            // Anything still listed had no meta file naming it, or the meta pass never processed
            // it.
            foreach (String file in metatextFiles)
            {
                display.showOutput(file);
                display.showOutput("Error: Associated Meta-data file not found\n");
            }
        }

        /// <summary>
        /// Handler for the explorer; isMetaFile picks between scanning "*.xml" metadata and
        /// scanning files that match the user pattern.
        /// </summary>
        private void processFiles(String dirPath, bool isMetaFile)
        {
            try
            {
                // A missing directory is reported once per pass, so with text and meta queries the
                // message appears twice.
                if (!Directory.Exists(dirPath))
                {
                    display.showOutput("\nDirectory doesn't exists");
                    return;
                }

                // Full paths are needed so entries match the full paths built in meta processing.
                dirPath = Path.GetFullPath(dirPath);
                string[] files = null;
                string fileExtension = isMetaFile ? "*.xml" : filePattern;

                if (searchRecursively)
                {
                    files = Directory.GetFiles(dirPath, fileExtension, SearchOption.AllDirectories);
                    if (isMetaFile)
                    {
                        metatextFiles.AddRange(Directory.GetFiles(dirPath, filePattern,
                                                                  SearchOption.AllDirectories));
                        // Every xml file starts as skipped and is removed only after it is
                        // processed successfully, so those left over are reported as skipped.
                        skippedMetaFiles.AddRange(files);
                    }
                }
                else
                {
                    files = Directory.GetFiles(dirPath, fileExtension);
                    if (isMetaFile)
                    {
                        metatextFiles.AddRange(Directory.GetFiles(dirPath, filePattern));
                        skippedMetaFiles.AddRange(files);
                    }
                }


                foreach (String file in files)
                {
                    try
                    {
                        queryProcessor.processFiles(file, isMetaFile);
                    }
                    catch (Exception e)
                    {
                        // The processor catches its own errors, so this catch only sees a failure
                        // that escapes it; a meta file stays in the skipped meta file list.
                        if (!isMetaFile) addSkippedTextFile(file);
                    }
                }
            }
            catch (Exception e)
            {
                isErrorOccured = true;
            }
        }
    }
}
