using System.Drawing;
using System.Windows.Forms;

namespace QuadeTia.WinHTMLEditor.WinForm.DesignTime.Views
{
    /// <summary>
    /// The library's name and version, closed with OK.
    /// </summary>
    public class AboutBox : Form
    {
        /// <summary>
        /// runTime is false when a designer shows the box (its smart tag's About): the box then
        /// belongs to the designer's window, centred on it and kept out of the task bar.
        /// </summary>
        public AboutBox(bool runTime)
        {
            Text = "About";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = runTime;
            StartPosition = runTime ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;
            ClientSize = new Size(320, 110);

            var name = new Label { Name = "ProductName", Text = "QuadeTia HTML Editor Control", AutoSize = true, Location = new Point(12, 12), Font = new Font(Font.FontFamily, 11f, FontStyle.Bold) };
            var version = new Label { Name = "Version", Text = "Version " + AssemblyInfo.Version, AutoSize = true, Location = new Point(12, 42) };
            var ok = new Button { Name = "OK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(233, 75) };
            Controls.AddRange(new Control[] { name, version, ok });
            AcceptButton = ok;
            CancelButton = ok;
        }
    }
}
