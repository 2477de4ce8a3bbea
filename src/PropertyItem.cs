/*
 * Holds a name, value and display name, which Export saves as one '|'-separated line and Import
 * reads back; ToString shows only the name.
 */
using System;

namespace IxteVex
{
    public class PropertyItem
    {
        public string Name = "";
        public string Value = "";
        public string DisplayName = "";
        public override string ToString()
        {
            return Name;
        }

        internal static PropertyItem Import(string data)
        {
            string[] mas = data.Split(new char[] { '|' });
            // Fewer than three fields yields null, and parts past the third are dropped, so the
            // round trip holds only while no field contains '|'.
            if (mas.Length < 3) return null;

            PropertyItem result = new PropertyItem();
            result.Name = mas[0];
            result.Value = mas[1];
            result.DisplayName = mas[2];

            return result;
        }
        internal PropertyItem Clone()
        {
            PropertyItem result = new PropertyItem();
            result.Name = this.Name;
            result.Value = this.Value;
            result.DisplayName = this.DisplayName;

            return result;
        }
        internal string Export()
        {
            return Name + "|" + Value + "|" + DisplayName;
        }
    }
}
