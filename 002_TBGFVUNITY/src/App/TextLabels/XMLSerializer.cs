/*
 * Defines an empty ValueSourceBase subclass and an XML writer type bound to one output file path
 * given at construction.
 */
using Audio;
using WelteLor.TBGFV;
using System;
using System.IO;
using System.Xml;
namespace App.TextLabels
{
    public class UnimplementedValueSource : ValueSourceBase
    {
    }

    /// <summary>
    /// Serialize stuff using the Built in Microsoft .NET XML Framework
    /// </summary>
    public class XmlFileWriter : FileWriterBase
    {
        private string _filename;
        public XmlFileWriter(string filename)
        {
            if (string.IsNullOrEmpty(filename))
            {
                throw new ArgumentNullException("Filename can't be Null or Empty!");
            }
            _filename = filename;
        }

        public void PrepareXmlWriter(object data)
        {
            // The writer is set up for UTF-8 output with indented elements, and the using block
            // disposes it, closing the file, when the block ends.
            XmlWriterSettings ws = new XmlWriterSettings();
            ws.Encoding = System.Text.Encoding.UTF8;
            ws.Indent = true;

            using (XmlWriter w = XmlWriter.Create(_filename, ws))
            {
            }
        }
    }
}
