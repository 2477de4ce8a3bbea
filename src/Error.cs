/*
 * Carries the outcome of an operation as a value: YesError marks failure and Value holds the text
 * for an error message box under a fixed caption. Callers return new Error() for success, which
 * leaves YesError false and Value null.
 */
using System;
using System.Windows.Forms;

namespace IxteVex
{
    public struct Error
    {
        private bool _YesError;
        public bool YesError
        {
            get
            {
                return _YesError;
            }
        }
        public string Value;
        public string Caption;
        public string Tag;
        public Error(bool error)
        {
            Tag = "";
            Value = "";
            Caption = "IxteVex";
            _YesError = error;
        }
        public Error(string _Value)
        {
            Tag = "";
            Value = _Value;
            Caption = "IxteVex";
            // An empty message means success; a null one throws here.
            _YesError = _Value.Length != 0;
        }
        public Error(Exception ex)
        {
            Tag = "";
            Value = "Ошибка: " + Environment.NewLine + ex.ToString();
            Caption = "IxteVex";
            _YesError = true;
        }
        public void Show()
        {
            if ((Value ?? "").Trim().Length != 0) MessageBox.Show(Value, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public void ShowExit()
        {
            if ((Value ?? "").Trim().Length != 0) MessageBox.Show(Value, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            // Exits with code 1 even when there was no message to show.
            Environment.Exit(1);
        }
        internal static void Show(Exception ex)
        {
            Error err = new Error(ex);
            err.Show();
        }
        internal static void ShowExit(Exception ex)
        {
            Error err = new Error(ex);
            err.ShowExit();
        }
    }
}
