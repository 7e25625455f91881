///
/// Interface.cs - Composite Text Analyzer.
/// Version 1.0
/// 
/// Description: This defines an interface to the application QueryAnalyzer
///              that queries the texts and meta-data from set of files

///
///  Public Interface:
///  =================
///  getResultSize()
///  getErrorOccured()
///  startProcessing()    
///  addSkippedTextFile()
///  deleteSkippedMetaFiles()
/// 

using System;
using System.Linq;
using CompositeTextAnalyzer.UI;
namespace CompositeTextAnalyzer.QueryAnalyzer
{
    /// <summary>
    /// Contract for running a query and reading back its results and error state after
    /// startProcessing returns.
    /// </summary>
    interface IQueryAnalyzer
    {
        /// <summary>
        /// Get the Size of the result generated after performing the operation.
        /// </summary>
        /// <returns></returns>
        long getResultSize();

        /// <summary>
        /// Returns if the error occured in any file
        /// </summary>
        /// <returns></returns>
        bool getErrorOccured();

        /// <summary>
        /// Runs the configured text pass and then the meta pass on the given directory; results go
        /// to the display as they are found and are counted for getResultSize.
        /// </summary>
        void startProcessing(String dirPath);

        /// <summary>
        /// Add specified file to the skippedTextFile list.
        /// If any error occur while processing file, this list 
        /// is updated. Thus helps to inform the user that which files
        /// were skipped.
        /// </summary>
        /// <param name="file"></param>
        void addSkippedTextFile(String file);

        /// <summary>
        /// Deletes the specified meta file from skipped metaFile list
        /// </summary>
        /// <param name="file"></param>
        void deleteSkippedMetaFiles(String file);
    }
}
