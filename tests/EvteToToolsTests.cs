/*
 * These tests cover the page for the EvteTo Tools step. It unpacks its setup exe into an msi
 * folder next to the exe, then reads features from that msi into three group boxes. Extractions
 * counts the temp folders that match "*}~setup", to show how many times the installer was
 * unpacked. Features lists a group box's checkboxes in display order. Every Feature value ends
 * with Always, and each ticked child is followed by its parent feature.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace Renvivan.BDD.TaskAction.Tests
{
    public class EvteToToolsTests
    {
        /// <summary>
        /// The leading comma joins this suffix to the ticked features, which Apply always writes
        /// first.
        /// </summary>
        private const string Always = ",TrayIcon,VGAuth,Common,Toolbox,Plugins,Unity";

        private static CheckBox[] Features(Control page, string group)
        {
            return Host.Find<GroupBox>(page, group).Controls.Cast<CheckBox>().ToArray();
        }

        private static string[] Extractions()
        {
            // Temp is read from the environment on each call, so a test that redirects temp counts
            // the folders in its own directory.
            return Directory.GetDirectories(Environment.GetEnvironmentVariable("temp"), "*}~setup");
        }

        [Fact]
        public void ExtractsTheInstallerAndWritesTheTickedFeatures()
        {
            string msi = Path.Combine(Share.OtherTools, "msi");
            // Removing the msi folder forces the page to unpack the installer again when it opens.
            if (Directory.Exists(msi))
            {
                Directory.Delete(msi, true);
            }
            int extractions = Extractions().Length;
            XmlDocument doc = Host.Sequence();
            var page = Host.Open(doc, "EvteTo Tools");
            Assert.True(File.Exists(Path.Combine(msi, "EvteTo Tools64.msi")));
            // The first open unpacks the installer exactly once: one new temp folder appears and
            // the msi is written.
            Assert.Equal(extractions + 1, Extractions().Length);
            Assert.Equal("Version: EvteTo Tools 12.5.0", Host.Find<Label>(page, "verLabel").Text);
            Assert.Equal(new[] { "Unity", "Perfmon" }, Features(page, "toolboxGroupBox").Select(c => (string)c.Tag));
            Assert.Equal(new[] { "Audio", "VMXNet", "MouseUsb" }, Features(page, "deviceDriverGroupBox").Select(c => (string)c.Tag));
            // Among the device drivers, only MouseUsb starts ticked.
            Assert.Equal(new[] { false, false, true }, Features(page, "deviceDriverGroupBox").Select(c => c.Checked));
            Assert.Equal(new[] { "VSockets", "FileIntrospection" }, Features(page, "vmciGroupBox").Select(c => (string)c.Tag));
            Host.Find<CheckBox>(page, "Perfmon").Checked = false;
            Assert.True(page.Apply());
            Host.Close(page);

            var variables = Host.Variables(doc, "EvteTo Tools");
            // Perfmon was unticked, so the ticked features are Unity, VSockets and MouseUsb.
            // VSockets brings its parent VMCI, and MouseUsb brings Drivers. Always then follows.
            Assert.Equal("Unity,VSockets,VMCI,MouseUsb,Drivers" + Always, variables["Feature"].StringValue);
            Assert.Equal("EvteTo-Tools-setup.exe", variables["ExeInstaller"].StringValue);

            page = Host.Open(doc, "EvteTo Tools");
            // The msi folder now exists, so reopening the page does not unpack again.
            Assert.Equal(extractions + 1, Extractions().Length);
            Assert.False(Host.Find<CheckBox>(page, "Perfmon").Checked);
            Assert.True(Host.Find<CheckBox>(page, "VSockets").Checked);
            Host.Close(page);
        }

        [Fact]
        public void ReportsAnInstallerThatUnpacksNothing()
        {
            string msi = Path.Combine(Share.OtherTools, "msi");
            if (Directory.Exists(msi))
            {
                Directory.Delete(msi, true);
            }
            string temp = Environment.GetEnvironmentVariable("temp");
            // Temp points at a new empty folder, so nothing left by other tests can take part. The
            // finally block restores it.
            Environment.SetEnvironmentVariable("temp", Directory.CreateDirectory(Path.Combine(temp, Guid.NewGuid().ToString())).FullName);
            string setup = Path.Combine(Share.OtherTools, "EvteTo-Tools-setup.exe");
            try
            {
                Share.Without(setup, () =>
                {
                    // This exe carries only version information, so unpacking it yields no msi.
                    // Opening the page warns, and Apply is refused.
                    Share.Exe(setup, "EvteTo Tools", "EvteTo, Inc.", "12.5.0");
                    try
                    {
                        var page = Host.Open(Host.Sequence(), "EvteTo Tools");
                        Assert.StartsWith("Failed to extract EvteTo Tools installer.", Host.TakeMessageBox("Warning"));
                        Assert.False(page.Apply());
                        // The message from the refused Apply is taken, but its text is not
                        // checked.
                        Host.TakeMessageBox("EvteTo Tools");
                        Host.Close(page);
                    }
                    finally
                    {
                        File.Delete(setup);
                    }
                });
            }
            finally
            {
                Environment.SetEnvironmentVariable("temp", temp);
            }
        }

        [Fact]
        public void AddsTheParentOfATickedChild()
        {
            XmlDocument doc = Host.Sequence();
            var page = Host.Open(doc, "EvteTo Tools");
            foreach (CheckBox feature in new[] { "toolboxGroupBox", "deviceDriverGroupBox", "vmciGroupBox" }.SelectMany(g => Features(page, g)))
            {
                // With only FileIntrospection and Audio ticked, each one is followed by its
                // parent: this gives FileIntrospection,VMCI,Audio,Drivers before Always.
                feature.Checked = feature.Name == "FileIntrospection" || feature.Name == "Audio";
            }
            Assert.True(page.Apply());
            Host.Close(page);
            Assert.Equal("FileIntrospection,VMCI,Audio,Drivers" + Always, Host.Variables(doc, "EvteTo Tools")["Feature"].StringValue);
        }

        [Fact]
        public void RefusesAnEmptySelection()
        {
            XmlDocument doc = Host.Sequence();
            var page = Host.Open(doc, "EvteTo Tools");
            foreach (CheckBox feature in new[] { "toolboxGroupBox", "deviceDriverGroupBox", "vmciGroupBox" }.SelectMany(g => Features(page, g)))
            {
                // With every box unticked, Apply is refused and Feature stays empty.
                feature.Checked = false;
            }
            Assert.False(page.Apply());
            Assert.Equal("Select at least one feature to install.", Host.TakeMessageBox("EvteTo Tools"));
            Host.Close(page);
            Assert.Equal("", Host.Variables(doc, "EvteTo Tools")["Feature"].StringValue);
        }
    }
}
