/*
 * Shows a fixed, centered box whose single label is filled by SetInfo, with nothing else on the
 * form.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Renvivan.BDD.TaskAction.forms
{
    /// <summary>
    /// Small window that tells the user what a long-running step is doing.
    /// </summary>
    public class WaitingForm : Form
    {
        private readonly Label infoLabel = new Label();

        public WaitingForm()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            // With no control box, the title bar has no close button, so only code can close this
            // window.
            ControlBox = false;
            ClientSize = new Size(360, 80);
            infoLabel.Dock = DockStyle.Fill;
            infoLabel.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(infoLabel);
        }

        public void SetInfo(string info)
        {
            infoLabel.Text = info;
        }
    }
}
