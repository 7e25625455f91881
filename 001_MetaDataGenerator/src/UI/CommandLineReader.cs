/*
 * Parses the arguments into a text-file path and optional switches, then hands the collected
 * values to XMLGenerator, passing itself so the generator can report results through
 * showConsoleOutput.
 */
using System;
using System.Collections.Generic;
using MetaDataGenerator;

namespace MetaDataGenerator.UI
{
    class CommandLineReader
    {
        public void readArguments(string[] args)
        {
            try
            {
                showConsoleOutput("Result\n===============================");
                // At least the file path and one further argument are required; otherwise only the
                // error is printed and no XML is produced.
                if (args.Length < 2)
                {
                    showConsoleOutput("Error: Insufficient arguments");
                    return;
                }

                String txtFileName = args[0];
                String description = "";
                List<String> dependenciesList = new List<string>();
                List<String> keywordsList = new List<string>();

                for (int i = 1; i < args.Length; i++)
                {
                    // Prefixes are matched case-sensitively, and unrecognized arguments are
                    // skipped; a later /T replaces an earlier description.
                    if (args[i].StartsWith("/T"))
                    {
                        description = args[i].Substring(2);
                    }
                    else if (args[i].StartsWith("/D"))
                    {
                        // For example, /Da.dll,b.dll adds two entries, and repeated /D switches
                        // accumulate.
                        dependenciesList.AddRange(args[i].Substring(2).Split(','));
                    }
                    else if(args[i].StartsWith("/K"))
                    {
                        keywordsList.AddRange(args[i].Substring(2).Split(','));
                    }

                }
                XMLGenerator gen = new XMLGenerator(this);
                gen.generateXML(txtFileName,description,dependenciesList,keywordsList);

            }
            catch (Exception)
            {
            }
        }

        public void showConsoleOutput(String message)
        {
            Console.WriteLine(message);
        }
    }
}
