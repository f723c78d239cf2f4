/*
 * Builds the About dialog in code, showing the product name and the version number of this
 * program's assembly.
 */
using System.Drawing;
using System.Windows.Forms;

namespace User
{
    /// <summary>
    /// The product name and version
    /// </summary>
    internal class About : Form
    {
        public About()
        {
            Text = Properties.Resources.MainAbout;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 120);
            Label text = new Label();
            text.Text = Properties.Resources.ProductName + "\n" + "Version " + typeof(About).Assembly.GetName().Version;
            text.SetBounds(16, 16, 288, 48);
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(232, 80, 72, 26);
            Controls.Add(text);
            Controls.Add(ok);
            // One button is both accept and cancel button, so Enter and Escape each close the
            // dialog with OK.
            AcceptButton = CancelButton = ok;
        }
    }
}
