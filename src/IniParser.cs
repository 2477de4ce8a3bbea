/*
 * Thin subclasses of the ini-parser types, so that ReadFile hands back the project's IniData,
 * which adds a single check for a key inside a section.
 */
using System.Text;
using IxteVex.IniParser.Model;

// ClassSetting's INI parser: the ini-parser-netstandard package, named in the project's own
// namespace with only what ClassSetting calls.
namespace IxteVex.IniParser.Model
{
    public class IniData : global::IniParser.Model.IniData
    {
        public IniData() { }
        public IniData(global::IniParser.Model.IniData data) : base(data) { }
        public bool ContainsKey(string section, string key)
        {
            // A missing section gives false without looking up the key.
            return Sections.ContainsSection(section) && Sections[section].ContainsKey(key);
        }
    }
}

namespace IxteVex.IniParser
{
    public class FileIniDataParser : global::IniParser.FileIniDataParser
    {
        /// <summary>
        /// new hides the base method, so only calls made through this type get the wrapper.
        /// </summary>
        public new IniData ReadFile(string filePath, Encoding fileEncoding)
        {
            return new IniData(base.ReadFile(filePath, fileEncoding));
        }
        public void SaveFile(string filePath, IniData data, Encoding fileEncoding)
        {
            WriteFile(filePath, data, fileEncoding);
        }
    }
}
