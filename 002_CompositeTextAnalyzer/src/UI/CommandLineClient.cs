///
/// CommandLineClient.cs - Composite Text Analyzer.
/// Version 1.0
/// 
/// Description: This class provides an interface to the Application from command line.
///
///  Public Interface:
///  =================
///  - readInput(String[] arguments)
///  - showOutput(String mesage) 
///

using System;
using System.Collections.Generic;
using System.Linq;
using CompositeTextAnalyzer.QueryAnalyzer;
using System.Diagnostics;
using CompositeTextAnalyzer;
using CompositeTextAnalyzer.Exceptions;

namespace CompositeTextAnalyzer.UI
{
    public class CommandLineClient : IUserInterface
    {
        private CompositeTextAnalyzer.QueryAnalyzer.QueryAnalyzer queryAnalyzer; // Query Analyze

        /*
         * The total time it takes to perform the query on files, and generate the result
         */
        private long elapsedTime;

        /// <summary>
        /// CommandLine Client Constructor
        /// </summary>
        public CommandLineClient()
        {
            queryAnalyzer = new CompositeTextAnalyzer.QueryAnalyzer.QueryAnalyzer();
            elapsedTime = 0;
        }

        /// <summary>
        ///  Reads the input from the user and starts the query execution.
        /// </summary>
        /// <param name="arguments"></param>
        public void readInput(String[] arguments)
        {
            try
            {
                // Three arguments are required: pattern, folder and at least one option; fewer
                // jump straight to the help text.
                if (arguments.Length < 3 || arguments[1] == null || arguments[0] == null) throw new InvalidCLIArgumentsException();
                // first argument is always file pattern
                String filePattern = arguments[0];
                // checks the unsupported file pattern

                if (!checkFilePattern(filePattern)) return;
                // second argument is the folder path of the source file.
                String sourceFolder = arguments[1];

                // Get rest of arguments
                bool isRecursiveFolderExploration = false;
                // AND matching is the default; the last /A or /O given wins, since each one
                // overwrites the flag.
                bool isANDPatterns = true;
                List<String> text = new List<string>();
                List<String> metaTags = new List<String>();
                // Options are matched exactly and case-sensitively; an unknown option is ignored
                // without any message, and /h shows the help and starts no query.
                for (int i = 2; i < arguments.Length; ++i)
                {
                    if (arguments[i].Equals("/h"))
                    {
                        showHelpMessage();
                        return;
                    }
                    // An option argument that is null throws here and ends in the general catch,
                    // which prints nothing.
                    if (arguments[i].Equals("/R")) isRecursiveFolderExploration = true;
                    else
                        if (arguments[i].Equals("/A")) isANDPatterns = true;
                        else
                            if (arguments[i].Equals("/O")) isANDPatterns = false;
                            else
                                if (arguments[i].StartsWith("/T")) text.Add(arguments[i].Substring(2));
                                else
                                    if (arguments[i].StartsWith("/M")) metaTags.AddRange(arguments[i].Substring(2).Split(','));
                }

                // All settings must be assigned before startExecution, because processing reads
                // them from the analyzer while it scans.
                queryAnalyzer.FilePattern = filePattern;
                queryAnalyzer.SourceDirectory = sourceFolder;
                queryAnalyzer.TextQueries = text;
                queryAnalyzer.SearchSubdirectories = isRecursiveFolderExploration;
                queryAnalyzer.MatchAllTextPatterns = isANDPatterns;
                queryAnalyzer.Display = this;
                queryAnalyzer.MetaTags = metaTags;
                // The source folder is passed both here and through SourceDirectory; meta
                // processing resolves relative file names against SourceDirectory.
                startExecution(sourceFolder);
            }
            catch (InvalidCLIArgumentsException e)
            {
                Console.WriteLine("Error: Insufficient Command Line Arugments !!!\n\n");
                showHelpMessage();
                return;
            }
            catch (Exception e)
            {
                return;
            }

        }

        /// <summary>
        /// Starts the execution of the query, and calculates the 
        /// time it takes to perform the query
        /// </summary>
        /// <param name="sourceFolder"></param>
        private void startExecution(String sourceFolder)
        {
            showOutput("Results\n=============================");
            // The stopwatch covers only the scan and query, not parsing or the summary printing
            // below.
            Stopwatch sw = Stopwatch.StartNew();
            queryAnalyzer.startProcessing(sourceFolder);
            sw.Stop();
            elapsedTime = sw.ElapsedMilliseconds;
            constructOutput();
        }

        /// <summary>
        /// Displays the output on the console
        /// </summary>
        /// <param name="output"></param>
        public void showOutput(string output)
        {
            Console.WriteLine(output);
        }

        /// <summary>
        /// Displays the output on the console without going to next line 
        /// </summary>
        /// <param name="output"></param>
        public void showFormattedOutput(string output)
        {
            Console.Write(output);
        }

        /// <summary>
        /// Checks if file patterns are valid or not
        /// </summary>
        /// <param name="filePattern"></param>
        /// <returns></returns>
        private bool checkFilePattern(string filePattern)
        {
            // Only these two exact strings are rejected; a pattern such as "*.EXE" or "a*.pdf"
            // passes.
            switch (filePattern)
            {
                case "*.exe":
                    showOutput("Error: File Pattern is not supported");
                    return false;
                case "*.pdf":
                    showOutput("Error: File Pattern is not supported");
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Prints out help message regarding the application commandline interface
        /// </summary>
        private void showHelpMessage()
        {
            Console.WriteLine("Composite Text Analyzer: Command line utility for making text/meta-data queries");
            Console.WriteLine("Usage: CompositeTextAnalyzer.exe <file pattern> <folder path> <options>");
            Console.WriteLine("Where <options> are: \n");
            Console.WriteLine("\t/T\"STR\" \t- Text query using string STR");
            Console.WriteLine("\t/A \t\t- Search requires matches all text strings");
            Console.WriteLine("\t/O \t\t- Search requires match of at least one text string");
            Console.WriteLine("\t/Mtag1,tag2 \t- Search meta-file using tag1, and tag2");
            Console.WriteLine("\t/R \t\t- Search all the files rooted at the specified path");
            Console.WriteLine("\t/h \t\t- Help");
            Console.WriteLine("\nOne or more query parameters can be used in a query by providing");
            Console.WriteLine("the space between two query parameters");
        }

        /// <summary>
        /// Generates the details about total time taken to perform the operation. 
        /// </summary>
        private void constructOutput()
        {
            // getResultSize counts matching text files plus processed meta files, so with both
            // query kinds one file can add two to the total.
            String message = queryAnalyzer.getResultSize() > 0 ? "\n" + queryAnalyzer.getResultSize() + " Results Found " : "No Result Found";
            showFormattedOutput(message);
            // Integer division truncates, so 1999 ms prints as 1 second and anything under 1000 ms
            // as 0.
            showOutput("(" + elapsedTime / 1000 + " seconds)");
            // When no error occurred an empty line is still written here.
            message = queryAnalyzer.getErrorOccured() ? "Note: Follwoing files were skipped due to error in processing :" : "";
            showOutput(message);
            List<String> textFiles = queryAnalyzer.SkippedTextFiles;
            for (int i = 0; i < textFiles.Count; ++i)
            {
                showOutput("[ " + textFiles[i] + " ]");
            }
            List<String> metaFiles = queryAnalyzer.SkippedMetaFiles;
            if (metaFiles.Count > 0)
            {
                showOutput("\nNote:- Follwoing Meta files were skipped because any of following reasons:\n" +
                    "1) Either file tag was no there in xml or file tag value was not relative");
                showOutput("2) XML file was not associated with file with specified text pattern file" +
                    "\n3) More than one meta files exists for single text file");
                showOutput("-------------------------------------------");
                for (int i = 0; i < metaFiles.Count; ++i)
                {
                    showOutput(metaFiles[i]);
                }
                showOutput("-------------------------------------------");
            }
        }
    }
}
