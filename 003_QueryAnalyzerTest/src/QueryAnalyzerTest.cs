/*
 * Runs the file-search tool and the metadata generator end to end through their command-line entry
 * points and checks what they print to the console. Each test gets a fresh temporary folder from
 * createFolder, builds its input files there with write, and deleteFolder removes the folder
 * afterwards. query and generate both go through capture, which swaps Console.Out for a
 * StringWriter for the length of one call. queryMetaData calls generate first, so the metadata
 * that query reads with /M already exists.
 */
using System;
using System.IO;
using System.IO.Compression;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using CompositeTextAnalyzer.UI;
using CompositeTextAnalyzer;
using CompositeTextAnalyzer.Exceptions;
using MetaDataGenerator.UI;

namespace QueryAnalyzerTest
{
    [TestClass]
    public class QueryAnalyzerTest
    {
        private String folder; // temporary folder of each test

        [TestInitialize]
        public void createFolder()
        {
            // CreateTempSubdirectory returns a newly created, uniquely named directory, so no two
            // tests share files.
            folder = Directory.CreateTempSubdirectory().FullName;
        }

        [TestCleanup]
        public void deleteFolder()
        {
            // The delete is recursive because tests leave subfolders, links and generated .xml
            // files behind.
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Runs the action and returns what it printed on the console.
        /// </summary>
        private static String capture(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                // Restored in finally so that a throwing action does not leave later output going
                // to the discarded writer.
                Console.SetOut(console);
            }
            return output.ToString();
        }

        private static String query(params String[] inputs)
        {
            return capture(() => new CommandLineClient().readInput(inputs));
        }

        private static String generate(params String[] arguments)
        {
            return capture(() => new CommandLineReader().readArguments(arguments));
        }

        private String write(String name, String content)
        {
            String file = Path.Combine(folder, name);
            // Creating the parent lets names with a subfolder such as sub/beta.txt work; the
            // returned full path is the one the tools print.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, content);
            return file;
        }

        [TestMethod]
        public void validateInputs()
        {
            // The folder is relative to the working directory, and the expected path is resolved
            // against that same directory by GetFullPath.
            String[] _inputs = { "*.txt", "../../../Test", "/THello World" };
            String output = query(_inputs);
            StringAssert.Contains(output, Path.GetFullPath("../../../Test/hello.txt"));
            StringAssert.Contains(output, "1 Results Found");
        }

        [TestMethod]
        public void validateWrongInput()
        {
            // The folder is omitted, so readInput reports the missing arguments and shows the help.
            String[] _inputs = { "*.txt","/THello World" };
            String output = query(_inputs);
            StringAssert.Contains(output, "Error: Insufficient Command Line Arugments !!!");
            StringAssert.Contains(output, "Usage: CompositeTextAnalyzer.exe <file pattern> <folder path> <options>");

            // Trim drops the trailing newline, and the equality shows that the error is the only
            // output for an unsupported pattern.
            Assert.AreEqual("Error: File Pattern is not supported", query("*.exe", folder, "/THello").Trim());

            output = query("*.txt", folder, "/h");
            StringAssert.Contains(output, "Usage: CompositeTextAnalyzer.exe");
            // With /h only the help is printed and no search is run.
            Assert.IsFalse(output.Contains("Results"));
        }

        [TestMethod]
        public void generateMetaData()
        {
            String text = write("notes.txt", "my notes");
            String output = generate(text, "/TMy notes", "/Da.txt,b.txt", "/Kx,y");
            // The metadata file is named after the text file's full path with .xml appended.
            StringAssert.Contains(output, "Success: XML file : " + text + ".xml generated successfully");
            String xml = File.ReadAllText(text + ".xml");
            // A size of 8 is the byte count of "my notes"; /D and /K take comma-separated lists,
            // so b.txt and x each appear as a single entry.
            foreach (String element in new[] { "<file>" + text + "</file>", "<size>8</size>", "<description>My notes</description>",
                                              "<dependency>b.txt</dependency>", "<keyword>x</keyword>" })
            {
                StringAssert.Contains(xml, element);
            }

            StringAssert.Contains(generate(text, "/TOther"), "Error: Corresponding XML file: " + text + ".xml already exists");
            // The refused second run must leave the first XML unchanged.
            Assert.AreEqual(xml, File.ReadAllText(text + ".xml"));
            StringAssert.Contains(generate(text), "Error: Insufficient arguments");
            StringAssert.Contains(generate(Path.Combine(folder, "missing.txt"), "/Tx"), "Error: Text File doesn't exists");
        }

        [TestMethod]
        public void queryText()
        {
            String both = write("both.txt", "alpha and beta");
            String alpha = write("alpha.txt", "only alpha");
            String nested = write("sub/beta.txt", "beta below");

            // /A needs every text in the same file, so only both.txt qualifies; /O accepts any one
            // text, but without /R the subfolder is not searched.
            String output = query("*.txt", folder, "/Talpha", "/Tbeta", "/A");
            StringAssert.Contains(output, both);
            Assert.IsFalse(output.Contains(alpha));
            output = query("*.txt", folder, "/Talpha", "/Tbeta", "/O");
            StringAssert.Contains(output, alpha);
            Assert.IsFalse(output.Contains(nested));
            StringAssert.Contains(query("*.txt", folder, "/Tbeta", "/R"), nested);

            // A file that can't be read is listed under the note of skipped files.
            File.CreateSymbolicLink(Path.Combine(folder, "broken.txt"), Path.Combine(folder, "none"));
            // The link points at a path that is never created, so it matches *.txt but cannot be
            // read.
            StringAssert.Contains(query("*.txt", folder, "/Tbeta"),
                "Note: Follwoing files were skipped due to error in processing :" + Environment.NewLine + "[ " + Path.Combine(folder, "broken.txt") + " ]");

            // A file over 200 MB is read line by line; a hit on an earlier line still counts.
            String big = Path.Combine(folder, "big.txt");
            // Each filler line is at least 1024 bytes (1023 spaces plus a newline), so 205000
            // lines give at least 209,920,000 bytes, just above 200 × 1024 × 1024 = 209,715,200.
            String filler = new String(' ', 1023);
            using (StreamWriter writer = new StreamWriter(big))
            {
                writer.WriteLine("alpha");
                for (int i = 0; i < 205000; ++i) writer.WriteLine(filler);
                writer.Write("beta");
            }
            // alpha is on the first line and beta on the last, so /A succeeds only if matches from
            // separate lines are combined.
            StringAssert.Contains(query("*.txt", folder, "/Talpha", "/Tbeta", "/A"), big);
        }

        [TestMethod]
        public void queryWordDocument()
        {
            String document = Path.Combine(folder, "two.docx");
            // The inner using disposes the writer first, which flushes the XML into the entry
            // before the archive is closed.
            using (ZipArchive archive = ZipFile.Open(document, ZipArchiveMode.Create))
            using (StreamWriter writer = new StreamWriter(archive.CreateEntry("word/document.xml").Open()))
            {
                // alpha and beta sit in separate w:t runs, and the test expects both to be found.
                writer.Write("<w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body>" +
                             "<w:p><w:r><w:t>First alpha.</w:t></w:r><w:r><w:t> Then beta.</w:t></w:r></w:p></w:body></w:document>");
            }
            StringAssert.Contains(query("*.docx", folder, "/Talpha", "/Tbeta", "/A"), document);
            // gamma appears nowhere in the document, so /A must leave it out.
            Assert.IsFalse(query("*.docx", folder, "/Talpha", "/Tgamma", "/A").Contains(document));
        }

        [TestMethod]
        public void queryMetaData()
        {
            String notes = write("notes.txt", "my notes");
            String other = write("other.txt", "no metadata");
            generate(notes, "/TMy notes", "/Kx,y");

            String output = query("*.txt", folder, "/Mdescription,keywords");
            // Tag names are padded to a fixed width, and each keyword is printed followed by a
            // space and a comma.
            StringAssert.Contains(output, notes + Environment.NewLine + "description    :  My notes" + Environment.NewLine + "keywords       :  x ,y ,");
            // other.txt has no .xml file beside it.
            StringAssert.Contains(output, other + Environment.NewLine + "Error: Associated Meta-data file not found");

            // Each root element without any asked tag says so, even after one that had them.
            write("nested.txt", "nested");
            // The inner root holds only version and none of the requested tags.
            write("nested.txt.xml", "<root><file>nested.txt</file><description>outer</description><root><version>1</version></root></root>");
            StringAssert.Contains(query("*.txt", folder, "/Mdescription"), "description    :  outer" + Environment.NewLine + Environment.NewLine + "Tags NOT Found");
        }
    }
}
