using System;
using System.Drawing;
using System.Security.Cryptography;
using System.Text;

namespace IxteVex
{
    /// <summary>
    /// Conversions of stored settings values: Base64 text, the encrypted password, points and sizes.
    /// </summary>
    public static class ClassSystem
    {
        public static string ToBase64(string value)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
        }
        public static string FromBase64(string value)
        {
            try { return Encoding.UTF8.GetString(Convert.FromBase64String(value)); }
            catch { return ""; }
        }
        /// <summary>
        /// Encrypted for the current user, stored as Base64.
        /// </summary>
        public static string Crypt(string value)
        {
            return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(value), null, DataProtectionScope.CurrentUser));
        }
        public static string Decrypt(string value)
        {
            // Text that another user encrypted, or that does not decode, reads as empty.
            try { return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(value), null, DataProtectionScope.CurrentUser)); }
            catch { return ""; }
        }
        public static string ToString(Point value)
        {
            return value.X + "," + value.Y;
        }
        public static Point ToPoint(string value)
        {
            int[] xy = ToPair(value);
            return xy == null ? Point.Empty : new Point(xy[0], xy[1]);
        }
        public static string ToString(Size value)
        {
            return value.Width + "," + value.Height;
        }
        public static Size ToSize(string value)
        {
            int[] wh = ToPair(value);
            return wh == null ? Size.Empty : new Size(wh[0], wh[1]);
        }
        /// <summary>
        /// "10,20" gives [10, 20]; anything else gives null.
        /// </summary>
        private static int[] ToPair(string value)
        {
            string[] parts = value.Split(',');
            int a, b;
            if (parts.Length == 2 && int.TryParse(parts[0], out a) && int.TryParse(parts[1], out b)) return new int[] { a, b };
            return null;
        }
    }
}
