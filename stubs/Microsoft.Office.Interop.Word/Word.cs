///
/// Word.cs - Stand-in for Microsoft Word's interop (Microsoft.Office.Interop.Word).
/// Version 1.0
/// 
/// Description: Word is a host program reached through COM and can't run here; this stand-in
///              lets QueryProcessor.processWordFile run without Word. It reads the document
///              itself: a .docx is a zip whose word/document.xml holds the paragraphs (w:p) with
///              their text in w:t elements; a file that is not a zip is read as plain text, one
///              paragraph a line. Sentences end after '.', '?' or '!' and at each paragraph's end.
///              A file that can't be read throws.
/// 
///  Public Interface:
///  =================
///  Application(), Application.Documents, Application.Quit()
///  Documents.Open(fileName)
///  Document.Sentences
///  Sentences.Count, Sentences[index].Text (one-based)
/// 

using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// The Word application; it only hands out its documents.
    /// </summary>
    public class Application
    {
        private Documents documents = new Documents();

        public Documents Documents
        {
            get
            {
                return documents;
            }
        }

        /// <summary>
        /// Nothing runs in the background, so there is nothing to close.
        /// </summary>
        public void Quit()
        {
        }
    }

    public class Documents
    {
        private static readonly XNamespace w = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        /// <summary>
        /// Reads the paragraphs of the file; a zip (starting with "PK") is read as a .docx.
        /// </summary>
        public Document Open(string fileName)
        {
            using (FileStream stream = File.OpenRead(fileName))
            {
                bool isZip = stream.ReadByte() == 'P' && stream.ReadByte() == 'K';
                stream.Position = 0;
                if (!isZip)
                {
                    return new Document(new StreamReader(stream).ReadToEnd().Split('\n'));
                }
                using (ZipArchive archive = new ZipArchive(stream))
                {
                    XDocument body = XDocument.Load(archive.GetEntry("word/document.xml").Open());
                    return new Document(body.Descendants(w + "p")
                        .Select(p => String.Concat(p.Descendants(w + "t").Select(t => t.Value))));
                }
            }
        }
    }

    public class Document
    {
        private Sentences sentences;

        internal Document(IEnumerable<string> paragraphs)
        {
            sentences = new Sentences(paragraphs);
        }

        public Sentences Sentences
        {
            get
            {
                return sentences;
            }
        }
    }

    public class Sentences
    {
        private List<Range> items = new List<Range>();

        internal Sentences(IEnumerable<string> paragraphs)
        {
            foreach (string paragraph in paragraphs)
            {
                foreach (string sentence in Regex.Split(paragraph, "(?<=[.?!])"))
                {
                    if (sentence.Trim().Length > 0) items.Add(new Range(sentence));
                }
            }
        }

        public int Count
        {
            get
            {
                return items.Count;
            }
        }

        /// <summary>
        /// Word collections start at 1.
        /// </summary>
        public Range this[int index]
        {
            get
            {
                return items[index - 1];
            }
        }
    }

    /// <summary>
    /// One sentence of the document.
    /// </summary>
    public class Range
    {
        private string text;

        internal Range(string text)
        {
            this.text = text;
        }

        public string Text
        {
            get
            {
                return text;
            }
        }
    }
}
