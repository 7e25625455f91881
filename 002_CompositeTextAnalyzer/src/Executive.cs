///////////////////////////////////////////////////////////////////////////////////////
// Executive.cs - Entry point of the Application                                    //
// Version 1.0                                                                       //
/// ///////////////////////////////////////////////////////////////////////////////////
/*
 * Package Operations:
 * -------------------
 * This package executes the application after receiving the arguemnt
 * Public Interface:
 * -----------------
 * static void Main(string[] args)     --  Starts the program exectuion  
 */

using System;
using System.Linq;
using CompositeTextAnalyzer.UI;

namespace CompositeTextAnalyzer
{
    /// <summary>
    /// Program entry point; it only builds the client and hands over the raw arguments.
    /// </summary>
    class Executive
    {
        static void Main(string[] args)
        {
            try
            {
                // read input from commandline
                CommandLineClient commandLineClient = new CommandLineClient();
                // readInput catches its own exceptions, so this outer handler only sees failures
                // from building the client or the analyzer.
                commandLineClient.readInput(args);
            }
            catch (Exception ex)
            {
                Console.WriteLine("\nUnexpected Error occured while performing the query.");
                Console.WriteLine("\nExiting");
            }
        }
    }
}
