/*
 * Passes the command-line arguments to CommandLineReader, which parses them and generates the XML
 * file, and prints a generic error if an exception escapes.
 */
using System;
using MetaDataGenerator.UI;

namespace MetaDataGenerator
{
    class Executive
    {
        static void Main(string[] args)
        {

            try
            {
                CommandLineReader reader = new CommandLineReader();
                reader.readArguments(args);
            }
            catch (Exception)
            {
                Console.WriteLine("Unexpected error occured during generation of MetaData file");
            }
        }
    }
}
