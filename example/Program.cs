// Plays the workbench's part: opens one step of a task sequence in the page that its type names,
// and saves the task sequence when OK applies the page.
// Usage: example.exe SHARE TS.xml STEP
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Microsoft.BDD.Workbench;
using Renvivan.BDD.TaskAction.forms;

internal static class Program
{
    /// <summary>
    /// Windows Forms needs a single-threaded apartment thread to show the modal dialog.
    /// </summary>
    [STAThread]
    private static int Main(string[] args)
    {
        // Exit codes: 2 for bad arguments or an unknown step, 1 when the dialog is cancelled or
        // closed, and 0 when OK saved the file.
        if (args.Length != 3)
        {
            Console.Error.WriteLine("usage: example.exe SHARE TS.xml STEP");
            return 2;
        }

        // Uses the same drive name as PSDriveName below.
        PersistentDrives.Add("DS001", Path.GetFullPath(args[0]));
        var document = new XmlDocument();
        document.Load(args[1]);
        // Matches the first element that has a type attribute and a name attribute equal to STEP,
        // so a duplicate name opens the first such step.
        XmlElement step = document.SelectNodes("//*[@type]").Cast<XmlElement>()
            .FirstOrDefault(e => e.GetAttribute("name") == args[2]);
        if (step == null)
        {
            Console.Error.WriteLine("No step named " + args[2] + " in " + args[1]);
            return 2;
        }

        // Because throwOnError is true, an unknown type name throws instead of returning null. The
        // type must derive from TaskSequenceActionControl and have a constructor that takes
        // SmsPageData.
        Type pageType = typeof(OptimizeControl).Assembly.GetType(step.GetAttribute("type"), true);
        var page = (TaskSequenceActionControl)Activator.CreateInstance(
            pageType, new SmsPageData { PSDriveName = "DS001", currentNode = step });
        page.Dock = DockStyle.Fill;

        // Right-to-left flow places Cancel, which is added first, at the right edge, with OK to
        // its left.
        var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
        var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
        var ok = new Button { Text = "OK" };
        buttons.Controls.Add(cancel);
        buttons.Controls.Add(ok);

        // The height is capped at 700 plus the button row: for example, a page 900 tall gives a
        // client height of 700 + 36 = 736.
        var form = new Form
        {
            Text = args[2] + " - " + Path.GetFileName(args[1]),
            ClientSize = new Size(page.Width + 20, Math.Min(page.Height, 700) + buttons.Height),
            CancelButton = cancel
        };
        // Docking lays out the last-added control first, so the bottom row takes its place and the
        // filling page gets only what is left.
        form.Controls.Add(page);
        form.Controls.Add(buttons);
        // OK has no DialogResult, so a refused Apply leaves the dialog open. The file is saved
        // only after Apply succeeds, and setting DialogResult then closes the form.
        ok.Click += (sender, e) =>
        {
            if (page.Apply())
            {
                document.Save(args[1]);
                form.DialogResult = DialogResult.OK;
            }
        };

        return form.ShowDialog() == DialogResult.OK ? 0 : 1;
    }
}
