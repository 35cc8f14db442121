/*
 * These tests drive the page for the App Volumes Agent step through Host, against a task sequence
 * built by Host.Sequence. Each test finds controls by name, changes them and calls Apply. It then
 * closes the page and reads the step's variables through Host.Variables. A refused Apply writes
 * nothing and reports a message under the step's caption, which Host.TakeMessageBox returns.
 */
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace Renvivan.BDD.TaskAction.Tests
{
    public class AppVolumesAgentTests
    {
        [Fact]
        public void WritesTheManagerAndShowsItAgain()
        {
            XmlDocument doc = Host.Sequence();
            var page = Host.Open(doc, "App Volumes Agent");
            // These are the page's defaults: the version label comes from the installer found in
            // the share, and the port starts at 443.
            Assert.Equal("Version: App Volumes Agent 4.14.0", Host.Find<Label>(page, "verLabel").Text);
            Assert.Equal("443", Host.Find<TextBox>(page, "portTextBox").Text);
            Host.Find<TextBox>(page, "addressTextBox").Text = "av.example.test";
            // The box means the opposite of the stored flag, so a ticked box is saved as
            // EnforceSSLCertificateValidation "0" and an unticked one as "1".
            Host.Find<CheckBox>(page, "disableSSLCertiValidationCheckBox").Checked = true;
            Assert.True(page.Apply());
            Host.Close(page);

            // This same variables object is read again after the second Apply, so the checks at
            // the end show that Apply updates these entries in place.
            var variables = Host.Variables(doc, "App Volumes Agent");
            Assert.Equal("App Volumes Agent.msi", variables["Installer"].StringValue);
            Assert.Equal("av.example.test", variables["IP"].StringValue);
            Assert.Equal("443", variables["PORT"].StringValue);
            Assert.Equal("0", variables["EnforceSSLCertificateValidation"].StringValue);

            page = Host.Open(doc, "App Volumes Agent");
            Assert.Equal("av.example.test", Host.Find<TextBox>(page, "addressTextBox").Text);
            Assert.True(Host.Find<CheckBox>(page, "disableSSLCertiValidationCheckBox").Checked);
            Host.Find<CheckBox>(page, "disableSSLCertiValidationCheckBox").Checked = false;
            Host.Find<TextBox>(page, "portTextBox").Text = "8443";
            Assert.True(page.Apply());
            Host.Close(page);
            Assert.Equal("8443", variables["PORT"].StringValue);
            Assert.Equal("1", variables["EnforceSSLCertificateValidation"].StringValue);
        }

        [Fact]
        public void RefusesAnInvalidAddressOrPort()
        {
            XmlDocument doc = Host.Sequence();
            var page = Host.Open(doc, "App Volumes Agent");
            // A single name with no dot fails CommonUtil.ValidateFQDN, so Apply refuses it.
            Host.Find<TextBox>(page, "addressTextBox").Text = "server";
            Assert.False(page.Apply());
            Assert.StartsWith("Enter a valid IPv4 address", Host.TakeMessageBox("App Volumes Agent"));
            Host.Find<TextBox>(page, "addressTextBox").Text = "10.0.0.5";
            // The address is now valid, but 70000 is above the port limit of 65535, so Apply is
            // refused again for the port.
            Host.Find<TextBox>(page, "portTextBox").Text = "70000";
            Assert.False(page.Apply());
            Assert.Equal("Enter a port number from 1 to 65535.", Host.TakeMessageBox("App Volumes Agent"));
            Host.Close(page);
            // IP is still empty, so the valid address typed before the port failed was never
            // written.
            Assert.Equal("", Host.Variables(doc, "App Volumes Agent")["IP"].StringValue);
        }

        [Fact]
        public void DoesNotAcceptAnAgentBefore413FromTheLlc()
        {
            XmlDocument doc = Host.Sequence();
            string old = Path.Combine(Share.AppVolumes, "App Volumes Agent 4.12.msi");
            // This installer is version 4.12.0 from the LLC publisher name, a combination that
            // CommonUtil.IsAppVolumesOk refuses below 4.13.
            Share.Msi(old, "App Volumes Agent", "4.12.0", "EvteTo LLC", "<Feature Id='Main' Title='Main' Level='1'><ComponentRef Id='C' /></Feature>");
            try
            {
                // With the regular msi out of the way, the old msi is the only candidate and it is
                // refused. The page reports the missing installer when it opens and again when
                // Apply is called.
                Share.Without(Share.AppVolumesMsi, () =>
                {
                    var page = Host.Open(doc, "App Volumes Agent");
                    Assert.StartsWith("Could not find the App Volumes Agent installer.", Host.TakeMessageBox("App Volumes Agent"));
                    Assert.False(page.Apply());
                    Assert.StartsWith("Could not find the App Volumes Agent installer.", Host.TakeMessageBox("App Volumes Agent"));
                    Host.Close(page);
                });
            }
            finally
            {
                // The old msi is removed even if an assertion fails, so later tests see only the
                // regular installer.
                File.Delete(old);
            }
            Assert.Equal("", Host.Variables(doc, "App Volumes Agent")["Installer"].StringValue);
        }
    }
}
