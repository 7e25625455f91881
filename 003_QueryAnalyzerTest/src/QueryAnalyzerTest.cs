using System;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using CompositeTextAnalyzer.UI;
using CompositeTextAnalyzer;
using CompositeTextAnalyzer.Exceptions;

namespace QueryAnalyzerTest
{
    [TestClass]
    public class QueryAnalyzerTest
    {
        [TestMethod]
        public void validateInputs()
        {
            CommandLineClient client = new CommandLineClient();
            // The relative folder path resolves against the test run's working directory.
            String[] _inputs = { "*.txt", "../../../Test", "/THello World" };
            // There is no assertion, so the test passes as long as readInput throws nothing for
            // these arguments.
            client.readInput(_inputs);
        }

        [TestMethod]
        [ExpectedException(typeof(InvalidCLIArgumentsException))]
        public void validateWrongInput()
        {
            CommandLineClient client = new CommandLineClient();
            // The folder is omitted, so readInput must throw InvalidCLIArgumentsException for this
            // test to pass.
            String[] _inputs = { "*.txt","/THello World" };
            client.readInput(_inputs);
        }
    }
}
