using IxteVex.IniParser.Model;
using IxteVex.IniParser;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;

namespace IxteVex
{
    /// <summary>
    /// INI-backed settings. Overloads without a section use "Main". Setters change memory only, and
    /// SaveSetting writes the file.
    /// </summary>
    public class ClassSetting
    {
        public IniData Setting;
        public void LoadSetting()
        {
            var parser = new FileIniDataParser();

            try
            {
                if (!File.Exists(Program.FileSetting))
                {
                    // An empty file gives the first read something to parse.
                    File.Create(Program.FileSetting).Close();
                }

                try
                {
                    // Tries UTF-8 first, which throws on bytes that are not UTF-8. If reading or
                    // parsing throws, it retries with the system ANSI code page.
                    Setting = parser.ReadFile(Program.FileSetting, new UTF8Encoding(false, true));
                }
                catch
                {
                    Setting = parser.ReadFile(Program.FileSetting, Encoding.Default);
                }
            }
            catch
            {
                // If the file cannot be created or read, empty settings keep the getters from
                // hitting a null Setting, and the file is left as it is.
                Setting = new IniData();
                return;
            }

            // ApplySetting only saves, so every load that reads the file rewrites it as UTF-8,
            // including one read with the fallback encoding.
            ApplySetting();
        }
        public void SaveSetting()
        {
            try
            {
                var parser = new FileIniDataParser();
                // Write errors are ignored, and the values then exist only in memory.
                parser.SaveFile(Program.FileSetting, Setting, Encoding.UTF8);
            }
            catch { }
        }
        /// <summary>
        /// Просто получить значение блока input, по ключу section
        /// </summary>
        internal string GetString(string section, string key)
        {
            // A missing section or key yields an empty string.
            if (!Setting.ContainsKey(section, key)) return "";
            return Setting[section][key];
        }
        /// <summary>
        /// Получить значение блока input, по ключу section, если отсутствует, 
        /// то устанавливает значение defvalue и возвращает его
        /// </summary>
        internal string GetString(string key, object defvalue)
        {
            // An empty stored value counts as missing, so it is replaced by the default. The
            // default is kept in memory until the next SaveSetting.
            if (GetString(key).Length == 0) SetString(key, defvalue.ToString());
            return GetString(key);
        }
        /// <summary>
        /// Получить значение блока input, по ключу section, если отсутствует, 
        /// то устанавливает значение defvalue и возвращает его
        /// </summary>
        internal string GetString(string section, string key, object defvalue)
        {
            if (GetString(section, key).Length == 0) SetString(section, key, defvalue.ToString());
            return GetString(section, key);
        }
        /// <summary>
        /// Получить значение блока input, по ключу section
        /// </summary>
        internal string GetString(string key)
        {
            return GetString("Main", key);
        }
        /// <summary>
        /// Установить значение блока input, по ключу section
        /// </summary>
        internal void SetString(string section, string key, string value)
        {
            Setting[section][key] = value;
        }
        /// <summary>
        /// Установить значение блока input, по ключу section
        /// </summary>
        internal void SetString(string key, string value)
        {
            SetString("Main", key, value);
        }
        /// <summary>
        /// Просто получить значение блока input, по ключу section
        /// </summary>
        internal string GetString64(string section, string key)
        {
            if (!Setting.ContainsKey(section, key)) return "";
            // Presence is checked on the stored Base64 text, and ClassSystem does the decoding.
            return ClassSystem.FromBase64(Setting[section][key]);
        }
        /// <summary>
        /// Получить значение блока input, по ключу section, если отсутствует, 
        /// то устанавливает значение defvalue и возвращает его
        /// </summary>
        internal string GetString64(string key, object defvalue)
        {
            // The default is encoded on write, so the stored form stays Base64.
            if (GetString64(key).Length == 0) SetString64(key, defvalue.ToString());
            return GetString64(key);
        }
        /// <summary>
        /// Получить значение блока input, по ключу section, если отсутствует, 
        /// то устанавливает значение defvalue и возвращает его
        /// </summary>
        internal string GetString64(string section, string key, object defvalue)
        {
            if (GetString64(section, key).Length == 0) SetString64(section, key, defvalue.ToString());
            return GetString64(section, key);
        }
        /// <summary>
        /// Получить значение блока input, по ключу section
        /// </summary>
        internal string GetString64(string key)
        {
            return GetString64("Main", key);
        }
        /// <summary>
        /// Установить значение блока input, по ключу section
        /// </summary>
        internal void SetString64(string section, string key, string value)
        {
            Setting[section][key] = ClassSystem.ToBase64(value);
        }
        /// <summary>
        /// Установить значение блока input, по ключу section
        /// </summary>
        internal void SetString64(string key, string value)
        {
            SetString64("Main", key, value);
        }
        /// <summary>
        /// Просто получить значение блока input, по ключу section
        /// </summary>
        internal bool GetBoolean(string section, string key)
        {
            bool val = false;
            // Anything other than true or false, in any letter case, reads as false.
            return bool.TryParse(GetString(section, key), out val) ? val : false;
        }
        /// <summary>
        /// Получить значение блока input, по ключу section, если отсутствует, 
        /// то устанавливает значение defvalue и возвращает его
        /// </summary>
        internal bool GetBoolean(string key, bool defvalue)
        {
            // A non-empty value that does not parse is kept, so "yes" reads as false, not as the
            // default.
            if (GetString(key).Length == 0) SetBoolean(key, defvalue);
            return GetBoolean(key);
        }
        /// <summary>
        /// Получить значение блока input, по ключу section
        /// </summary>
        internal bool GetBoolean(string key)
        {
            return GetBoolean("Main", key);
        }
        /// <summary>
        /// Установить значение блока input, по ключу section
        /// </summary>
        internal void SetBoolean(string section, string key, bool value)
        {
            Setting[section][key] = value.ToString();
        }
        /// <summary>
        /// Установить значение блока input, по ключу section
        /// </summary>
        internal void SetBoolean(string key, bool value)
        {
            SetBoolean("Main", key, value);
        }
        /// <summary>
        /// Установить значение блока input, по ключу section
        /// </summary>
        internal void SetBoolean(string section, string key, bool value, bool isForcibly)
        {
            // Without isForcibly an existing key is left alone, even if its value is empty.
            if (isForcibly)
                Setting[section][key] = value.ToString();
            else
                if (!Setting.ContainsKey(section, key))
                Setting[section][key] = value.ToString();
        }
        /// <summary>
        /// Установить значение блока input, по ключу section
        /// </summary>
        internal void SetBoolean(string key, bool value, bool isForcibly)
        {
            SetBoolean("Main", key, value, isForcibly);
        }
        /// <summary>
        /// Просто получить значение блока input, по ключу section
        /// </summary>
        internal int GetInt32(string section, string key, int defvalue)
        {
            // A stored value that does not parse is not replaced: "abc" reads -1, not defvalue.
            if (GetString(section, key).Length == 0) SetInt32(section, key, defvalue);
            return GetInt32(section, key);
        }
        /// <summary>
        /// Просто получить значение блока input, по ключу section
        /// </summary>
        internal int GetInt32(string section, string key)
        {
            int val = -1;
            // Missing and unparsable values both read -1, the same as a stored -1.
            return int.TryParse(GetString(section, key), out val) ? val : -1;
        }
        /// <summary>
        /// Получить значение блока input, по ключу section, если отсутствует, 
        /// то устанавливает значение defvalue и возвращает его
        /// </summary>
        internal int GetInt32(string key, int defvalue)
        {
            if (GetString(key).Length == 0) SetInt32(key, defvalue);
            return GetInt32(key);
        }
        /// <summary>
        /// Получить значение блока input, по ключу section
        /// </summary>
        internal int GetInt32(string key)
        {
            return GetInt32("Main", key);
        }
        /// <summary>
        /// Установить значение блока input, по ключу section
        /// </summary>
        internal void SetInt32(string section, string key, int value)
        {
            Setting[section][key] = value.ToString();
        }
        /// <summary>
        /// Установить значение блока input, по ключу section
        /// </summary>
        internal void SetInt32(string key, int value)
        {
            SetInt32("Main", key, value);
        }
        /// <summary>
        /// Получить значение блока input, по ключу section
        /// </summary>
        internal Point GetPoint(string section, string key)
        {
            return ClassSystem.ToPoint(GetString(section, key));
        }
        /// <summary>
        /// Получить значение блока input, по ключу section
        /// </summary>
        internal Point GetPoint(string key)
        {
            return GetPoint("Main", key);
        }
        /// <summary>
        /// Установить значение блока input, по ключу section
        /// </summary>
        internal void SetPoint(string section, string key, Point value)
        {
            Setting[section][key] = ClassSystem.ToString(value);
        }
        /// <summary>
        /// Установить значение блока input, по ключу section
        /// </summary>
        internal void SetPoint(string key, Point value)
        {
            SetPoint("Main", key, value);
        }
        /// <summary>
        /// Получить значение блока input, по ключу section
        /// </summary>
        internal Size GetSize(string section, string key)
        {
            return ClassSystem.ToSize(GetString(section, key));
        }
        /// <summary>
        /// Получить значение блока input, по ключу section
        /// </summary>
        internal Size GetSize(string key)
        {
            return GetSize("Main", key);
        }
        /// <summary>
        /// Установить значение блока input, по ключу section
        /// </summary>
        internal void SetSize(string section, string key, Size value)
        {
            Setting[section][key] = ClassSystem.ToString(value);
        }
        /// <summary>
        /// Установить значение блока input, по ключу section
        /// </summary>
        internal void SetSize(string key, Size value)
        {
            SetSize("Main", key, value);
        }
        /// <summary>
        /// Просто получить значение блока input, по ключу section, значения, отделённые запятой
        /// </summary>
        internal int[] GetInt32Array(string section, string key)
        {
            int num = 0;
            System.Collections.Generic.List<int> result = new System.Collections.Generic.List<int>();
            // Items that fail to parse are skipped: "1,x,,3" gives [1, 3], and an empty value
            // gives an empty array.
            string[] mas_string = GetString(section, key).Split(new char[] { ',' });
            foreach (string n in mas_string) if(int.TryParse(n, out num)) result.Add(num);
            return result.ToArray();
        }
        /// <summary>
        /// Получить значение блока input, по ключу section
        /// </summary>
        internal int[] GetInt32Array(string key)
        {
            return GetInt32Array("Main", key);
        }
        /// <summary>
        /// Установить значение блока input, по ключу section
        /// </summary>
        internal void SetInt32Array(string section, string key, int[] value)
        {
            System.Text.StringBuilder result = new StringBuilder();
            foreach (int n in value)
            {
                // Stored comma-separated with no spaces: [1, 2, 3] becomes "1,2,3".
                if (result.Length > 0) result.Append(",");
                result.Append(n);
            }
            Setting[section][key] = result.ToString();
        }
        /// <summary>
        /// Установить значение блока input, по ключу section
        /// </summary>
        internal void SetInt32Array(string key, int[] value)
        {
            SetInt32Array("Main", key, value);
        }
        /// <summary>
        /// Просто получить значение блока input, по ключу section, значения, отделённые |
        /// </summary>
        internal string[] GetStringArray(string section, string key)
        {
            // An empty value gives one empty element: "" splits to [""]. An item containing '|'
            // comes back split: "a|b" reads as ["a", "b"].
            return GetString(section, key).Split(new char[] { '|' });
        }
        /// <summary>
        /// Получить значение блока input, по ключу section
        /// </summary>
        internal string[] GetStringArray(string key)
        {
            return GetStringArray("Main", key);
        }        
        /// <summary>
        /// Установить значение блока input, по ключу section
        /// </summary>
        internal void SetStringArray(string section, string key, string[] value)
        {
            System.Text.StringBuilder result = new StringBuilder();
            foreach (string n in value)
            {
                if (result.Length > 0) result.Append("|");
                result.Append(n);
            }

            Setting[section][key] = result.ToString();
        }
        /// <summary>
        /// Установить значение блока input, по ключу section
        /// </summary>
        internal void SetStringArray(string section, string key, object[] value)
        {
            System.Text.StringBuilder result = new StringBuilder();
            // Each element is cast to string, so elements must be strings or null. Any other type
            // throws InvalidCastException.
            foreach (string n in value)
            {
                if (result.Length > 0) result.Append("|");
                result.Append(n);
            }

            Setting[section][key] = result.ToString();
        }
        /// <summary>
        /// Установить значение блока input, по ключу section
        /// </summary>
        internal void SetStringArray(string key, object[] value)
        {
            SetStringArray("Main", key, value);
        }
        /// <summary>
        /// Установить значение блока input, по ключу section
        /// </summary>
        internal void SetStringArray(string key, string[] value)
        {
            SetStringArray("Main", key, value);
        }
        /// <summary>
        /// Просто получить значение блока input, по ключу section
        /// </summary>
        internal string Decrypt(string section, string key)
        {
            if (!Setting.ContainsKey(section, key)) return "";
            // Presence is checked on the stored text, and ClassSystem does the decryption.
            return ClassSystem.Decrypt(Setting[section][key]);
        }
        /// <summary>
        /// Получить значение блока input, по ключу section, если отсутствует, 
        /// то устанавливает значение defvalue и возвращает его
        /// </summary>
        internal string Decrypt(string key, object defvalue)
        {
            // An empty decrypted result counts as missing and is overwritten with the encrypted
            // default.
            if (Decrypt(key).Length == 0) Crypt(key, defvalue.ToString());
            return Decrypt(key);
        }
        /// <summary>
        /// Получить значение блока input, по ключу section, если отсутствует, 
        /// то устанавливает значение defvalue и возвращает его
        /// </summary>
        internal string Decrypt(string section, string key, object defvalue)
        {
            if (Decrypt(section, key).Length == 0) Crypt(section, key, defvalue.ToString());
            return Decrypt(section, key);
        }
        /// <summary>
        /// Получить значение блока input, по ключу section
        /// </summary>
        internal string Decrypt(string key)
        {
            return Decrypt("Main", key);
        }
        /// <summary>
        /// Установить значение блока input, по ключу section
        /// </summary>
        internal void Crypt(string section, string key, string value)
        {
            Setting[section][key] = ClassSystem.Crypt(value);
        }
        /// <summary>
        /// Установить значение блока input, по ключу section
        /// </summary>
        internal void Crypt(string key, string value)
        {
            Crypt("Main", key, value);
        }
        /// <summary>
        /// Метод, применяет настроки из файла
        /// </summary>
        internal void ApplySetting()
        {
            // Only writes the current values back to the file.
            SaveSetting();
        }
    }
}
