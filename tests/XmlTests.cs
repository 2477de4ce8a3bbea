/*
 * Round-trips a Sample holding colors and PropertyItem lists through both Serializer methods, and
 * checks PropertyItem parsing, export and cloning.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Xunit;

namespace IxteVex.Tests
{
    public class Sample
    {
        public XmlColor Back = Color.FromArgb(128, 10, 20, 30);
        public XmlColor Fore = Color.Red;
        public List<PropertyItem> Items = new List<PropertyItem> { PropertyItem.Import("Size|12|Font size") };
        public List<PropertyItem> PropertiesCollection = new List<PropertyItem>();
    }

    public class XmlTests
    {
        private static void AssertSame(string xml)
        {
            Assert.DoesNotContain("<?xml", xml);
            Assert.DoesNotContain("xmlns:", xml);
            // Splitting on Alpha= and counting the parts minus one counts its occurrences; exactly
            // one is expected.
            Assert.Equal(1, xml.Split(new[] { "Alpha=" }, System.StringSplitOptions.None).Length - 1);
            Sample read = Serializer.Deserialize<Sample>(xml);
            Assert.Equal(Color.FromArgb(128, 10, 20, 30), read.Back.ToColor());
            // Color.Red is compared by ARGB because Color equality also compares the known-color
            // name, which a value read back need not have.
            Assert.Equal(Color.Red.ToArgb(), read.Fore.ToColor().ToArgb());
            Assert.Equal("Size|12|Font size", read.Items[0].Export());
            Assert.Empty(read.PropertiesCollection);
        }

        [Fact]
        public void SerializedSampleComesBack()
        {
            // Serialize returns a byte array, read here as text.
            string bytes = new StreamReader(new MemoryStream(Serializer.Serialize(new Sample()))).ReadToEnd();
            AssertSame(bytes);
            Assert.Matches(@"<PropertiesCollection>\s*</PropertiesCollection>", bytes);
            AssertSame(Serializer.Serialize2(new Sample()));
        }

        [Fact]
        public void PropertyItemImportAndClone()
        {
            PropertyItem item = PropertyItem.Import("Name|Value|Shown|extra");
            Assert.Equal("Name|Value|Shown", item.Export());
            // Fewer than three fields give null, while fields past the third are dropped on
            // export.
            Assert.Null(PropertyItem.Import("Name|Value"));
            PropertyItem copy = item.Clone();
            copy.Value = "Other";
            // Changing the copy leaves the original's Value as it was.
            Assert.Equal("Value", item.Value);
            Assert.Equal("Name|Other|Shown", copy.Export());
        }
    }
}
