/*
 * Checks ClassSetting two ways. Values written and saved by one instance are read back by a fresh
 * one from the same file, and values that do not parse fall back as the asserts below show.
 */
using System.Drawing;
using System.IO;
using Xunit;

namespace IxteVex.Tests
{
    public class ClassSettingTests
    {
        [Fact]
        public void ValuesComeBackFromTheFile()
        {
            Program.FileSetting = Path.Combine(TestFolder.Make(), "IxteVex.ini");
            var setting = new ClassSetting();
            setting.LoadSetting();
            // Loading a missing file creates it.
            Assert.True(File.Exists(Program.FileSetting));

            Assert.True(setting.GetBoolean("Flag", true));
            setting.SetInt32("Number", 42);
            // Non-Latin text and a trailing equals sign round-trip through the Base64 storage.
            setting.SetString64("Login", "пользователь=");
            setting.Crypt("Password", "p@ss word");
            setting.Crypt("Empty", "");
            setting.SetPoint("Location", new Point(10, -20));
            setting.SetSize("Size", new Size(300, 200));
            setting.SetInt32Array("Columns", new[] { 1, 2, 3 });
            setting.SetStringArray("Recent", new[] { "a", "b c" });
            setting.SaveSetting();
            Assert.DoesNotContain("p@ss word", File.ReadAllText(Program.FileSetting));

            var read = new ClassSetting();
            read.LoadSetting();
            Assert.True(read.GetBoolean("Flag"));
            Assert.Equal(42, read.GetInt32("Number"));
            Assert.Equal("пользователь=", read.GetString64("Login"));
            Assert.Equal("p@ss word", read.Decrypt("Password"));
            Assert.Equal("", read.Decrypt("Empty"));
            Assert.Equal(new Point(10, -20), read.GetPoint("Location"));
            Assert.Equal(new Size(300, 200), read.GetSize("Size"));
            Assert.Equal(new[] { 1, 2, 3 }, read.GetInt32Array("Columns"));
            Assert.Equal(new[] { "a", "b c" }, read.GetStringArray("Recent"));
        }

        [Fact]
        public void UnparsableValuesFollowTheRules()
        {
            TestFolder.UseNewSettings();
            ClassSetting setting = Program.cSetting;
            setting.SetString("Flag", "yes");
            // Text that is not a boolean reads as false, not as the default; the first test shows
            // the default is used for a missing key.
            Assert.False(setting.GetBoolean("Flag", true));
            Assert.Equal("yes", setting.GetString("Flag"));
            setting.SetString("Number", "abc");
            // An unparsable number reads as -1 rather than the default 5.
            Assert.Equal(-1, setting.GetInt32("Number", 5));
            setting.SetString("Columns", "1,x,,3");
            // The bad entry x and the empty one between the commas are dropped, leaving 1 and 3.
            Assert.Equal(new[] { 1, 3 }, setting.GetInt32Array("Columns"));
            Assert.Equal(Point.Empty, setting.GetPoint("Missing"));
            setting.SetString("Size", "wide");
            // Text that is not two numbers gives Size.Empty, just as a missing key gives
            // Point.Empty.
            Assert.Equal(Size.Empty, setting.GetSize("Size"));

            // A file that does not parse is not read, and is left as it is.
            string unreadable = "[Main]\nLogin1=dXNlcg==\nnot a setting\n";
            File.WriteAllText(Program.FileSetting, unreadable);
            setting.LoadSetting();
            Assert.Equal(unreadable, File.ReadAllText(Program.FileSetting));
        }
    }
}
