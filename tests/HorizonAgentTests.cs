/*
 * These tests cover the Horizon Agent step's page. It lists features read from the msi in the
 * share and writes the install options to the step's variables. Features returns the checkboxes in
 * featureGroupBox in display order. Each checkbox's Tag holds the feature code, and Host.Find
 * locates a feature's checkbox by that same code.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Renvivan.BDD.TaskAction.common;
using Xunit;

namespace Renvivan.BDD.TaskAction.Tests
{
    public class HorizonAgentTests
    {
        private static CheckBox[] Features(Control page)
        {
            return Host.Find<GroupBox>(page, "featureGroupBox").Controls.Cast<CheckBox>().ToArray();
        }

        [Fact]
        public void WritesTheInstallOptionsAndShowsThemAgain()
        {
            XmlDocument doc = Host.Sequence();
            var page = Host.Open(doc, "Horizon Agent");
            Assert.Equal("Version: Renvivan Horizon Agent 8.12.0", Host.Find<Label>(page, "verLabel").Text);
            Host.Find<CheckBox>(page, "ScannerRedirection").Checked = true;
            Host.Find<CheckBox>(page, "uncPathRedirCheckBox").Checked = true;
            Assert.True(page.Apply());
            Host.Close(page);

            var variables = Host.Variables(doc, "Horizon Agent");
            // Feature starts with HznVidd,TSMMR,BlastUDP, followed by the ticked features
            // Core,USB,ScannerRedirection. RDP comes last because the RDP variable is "1". UNC
            // redirection is stored only as its own flag.
            Assert.Equal("Renvivan-Horizon-Agent-x86_64.exe", variables["ExeInstaller"].StringValue);
            Assert.Equal("IPv4", variables["IP"].StringValue);
            Assert.Equal("1", variables["RDP"].StringValue);
            Assert.Equal("1", variables["UNCPathRedirection"].StringValue);
            Assert.Equal("0", variables["URLContentRedirection"].StringValue);
            Assert.Equal("HznVidd,TSMMR,BlastUDP,Core,USB,ScannerRedirection,RDP", variables["Feature"].StringValue);

            page = Host.Open(doc, "Horizon Agent");
            Assert.True(Host.Find<CheckBox>(page, "ScannerRedirection").Checked);
            Assert.True(Host.Find<CheckBox>(page, "uncPathRedirCheckBox").Checked);
            Assert.False(Host.Find<CheckBox>(page, "urlContentRedirCheckBox").Checked);
            Host.Close(page);
        }

        [Fact]
        public void ListsTheSupportedFeaturesTickedUpToLevel100()
        {
            var page = Host.Open(Host.Sequence(), "Horizon Agent");
            CheckBox[] features = Features(page);
            Host.Close(page);
            // Only three of the msi's features are listed. Core and USB start ticked, but
            // ScannerRedirection, at level 200, does not. Core is disabled, so it cannot be
            // unticked.
            Assert.Equal(new[] { "Core", "USB", "ScannerRedirection" }, features.Select(f => (string)f.Tag));
            Assert.Equal(new[] { true, true, false }, features.Select(f => f.Checked));
            Assert.False(features[0].Enabled);
        }

        [Fact]
        public void LeavesRdpOutOfTheFeaturesWhenDisabled()
        {
            XmlDocument doc = Host.Sequence();
            var page = Host.Open(doc, "Horizon Agent");
            // Setting RDP to "0" drops RDP from the end of Feature.
            Host.Find<ComboBox>(page, "rdpComboBox").SelectedValue = "0";
            Host.Find<ComboBox>(page, "ipVerComboBox").SelectedValue = "IPv6";
            Assert.True(page.Apply());
            Host.Close(page);
            var variables = Host.Variables(doc, "Horizon Agent");
            Assert.Equal("HznVidd,TSMMR,BlastUDP,Core,USB", variables["Feature"].StringValue);
            Assert.Equal("0", variables["RDP"].StringValue);
            Assert.Equal("IPv6", variables["IP"].StringValue);
        }

        [Fact]
        public void RefusesWithoutTheInstaller()
        {
            XmlDocument doc = Host.Sequence();
            Share.Without(Path.Combine(Share.Horizon, "Renvivan-Horizon-Agent-x86_64.exe"), () =>
            {
                var page = Host.Open(doc, "Horizon Agent");
                string notFound = "Could not find the Renvivan Horizon Agent installer. \r\nPlace it in the folder " + DeploymentShareFolder.HorizonAgent;
                // TakeMessageBoxes(2) returns the texts keyed by caption. The step's own caption
                // carries the same not-found text that Apply repeats.
                Assert.Equal(notFound, Host.TakeMessageBoxes(2)["Horizon Agent"]);
                Assert.False(page.Apply());
                Assert.Equal(notFound, Host.TakeMessageBox("Horizon Agent"));
                Host.Close(page);
            });
            Assert.Equal("", Host.Variables(doc, "Horizon Agent")["Feature"].StringValue);
        }

        [Fact]
        public void ShowsGermanFeatureNamesWhereThereAreSome()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            // Under the German UI culture, Core shows a German name while USB keeps its English
            // text. The finally block restores the thread's culture for later tests.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
            try
            {
                var page = Host.Open(Host.Sequence(), "Horizon Agent");
                CheckBox[] features = Features(page);
                Host.Close(page);
                Assert.Equal("Kernkomponenten", features[0].Text);
                Assert.Equal("USB Redirection", features[1].Text);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }
    }
}
