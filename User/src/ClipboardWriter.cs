using System;
using System.Text;
using System.Windows.Forms;

namespace User
{
    /// <summary>
    /// Collects text and puts it on the clipboard when disposed
    /// </summary>
    internal class ClipboardWriter : IDisposable
    {
        private StringBuilder _text = new StringBuilder();

        public void Write(string text)
        {
            _text.Append(text);
        }

        public void WriteLine(string text)
        {
            _text.Append(text).Append(Environment.NewLine);
        }

        public void Dispose()
        {
            if (_text.Length > 0) { Clipboard.SetText(_text.ToString()); }
        }
    }
}
