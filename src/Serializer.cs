/*
 * Turns objects into indented XML with no declaration and without the default xsi and xsd
 * namespace attributes, and reads XML strings back with XmlSerializer. Serialize writes UTF-8
 * bytes through MyXmlTextWriter, which drops 'q1' prefixes and gives an empty PropertiesCollection
 * a full end tag. Serialize2 returns a string through a plain writer without those changes. Both
 * use the object's runtime type, so a derived object keeps its own members.
 */
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace IxteVex
{
    public class Serializer
    {
        /// <summary>
        /// The root element must match T as XmlSerializer expects it; malformed input throws
        /// InvalidOperationException.
        /// </summary>
        public static T Deserialize<T>(string input) where T : class
        {
            System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(T));

            using (StringReader sr = new StringReader(input))
            {
                return (T)ser.Deserialize(sr);
            }
        }

        public static byte[] Serialize<T>(T ObjectToSerialize)
        {
            System.Xml.Serialization.XmlSerializerNamespaces ns = new System.Xml.Serialization.XmlSerializerNamespaces();
            System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(ObjectToSerialize.GetType());
            ns.Add("", "");

            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
            {
                MyXmlTextWriter writer = new MyXmlTextWriter(memoryStream);
                using (System.Xml.XmlWriter output = System.Xml.XmlWriter.Create(writer, new System.Xml.XmlWriterSettings
                {
                    Encoding = Encoding.UTF8,
                    OmitXmlDeclaration = true,
                    Indent = true,
                    IndentChars = "     "
                }))
                {
                    xmlSerializer.Serialize(output, ObjectToSerialize, ns);
                    output.Flush();
                    // The flush must come before ToArray; otherwise text still buffered in the
                    // writers would be missing from the bytes.
                    return memoryStream.ToArray();
                }
            }
        }
        public static string Serialize2<T>(T ObjectToSerialize)
        {
            System.Xml.Serialization.XmlSerializerNamespaces ns = new System.Xml.Serialization.XmlSerializerNamespaces();
            System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(ObjectToSerialize.GetType());
            ns.Add("", "");

            using (StringWriter textWriter = new StringWriter())
            using (System.Xml.XmlWriter output = System.Xml.XmlWriter.Create(textWriter, new System.Xml.XmlWriterSettings
            {
                Encoding = Encoding.UTF8,
                OmitXmlDeclaration = true,
                Indent = true,
                IndentChars = "     "
            }))
            {
                xmlSerializer.Serialize(output, ObjectToSerialize, ns);
                output.Flush();
                return textWriter.ToString();
            }
        }
        public class MyXmlTextWriter : XmlTextWriter
        {
            private string _localName = "";
            public MyXmlTextWriter(Stream stream) : base(stream, Encoding.UTF8)
            {
                Indentation = 5;
                Formatting = Formatting.Indented;
            }
            /// <summary>
            /// Left empty so no XML declaration is ever written through this writer.
            /// </summary>
            public override void WriteStartDocument()
            {
            }
            public override void WriteStartElement(string prefix, string localName, string ns)
            {
                _localName = localName;
                if (prefix == "q1") prefix = "";
                base.WriteStartElement(prefix, localName, ns);
            }
            public override void WriteEndElement()
            {
                // _localName is the last element started, not the one being closed, so this branch
                // runs only when PropertiesCollection has no child elements. It is then written as
                // <PropertiesCollection></PropertiesCollection> instead of self-closed.
                if (_localName == "PropertiesCollection") base.WriteFullEndElement();
                else base.WriteEndElement();
            }
        }

    }
}
