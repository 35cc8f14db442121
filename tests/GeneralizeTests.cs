/*
 * These tests cover the Generalize step's page: its defaults, the answers it stores, and the
 * GeneralizeCfg line it builds from them. GeneralizeCfg is "-mdtg " followed by a single-quoted
 * object passed through Uri.EscapeUriString. Apply also reads SecurityCfg from the Optimize step
 * in the same sequence. When that value disables antivirus, " -DisableAntivirus" is added after
 * the escaped object.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Renvivan.BDD.TaskAction.common;
using Xunit;

namespace Renvivan.BDD.TaskAction.Tests
{
    public class GeneralizeTests
    {
        [Fact]
        public void WritesTheAnswersAndShowsThemAgain()
        {
            XmlDocument doc = Host.Sequence();
            var page = Host.Open(doc, "Generalize");
            Assert.Equal(TimeZoneInfo.Local.Id, Host.Find<ComboBox>(page, "timeZoneComboBox").SelectedValue);
            var locales = Host.Find<ComboBox>(page, "inputLocaleComboBox");
            // The input locale box offers eight entries.
            Assert.Equal(8, locales.Items.Count);
            Assert.Equal("administrator", Host.Find<TextBox>(page, "adminUserName").Text);
            Assert.True(Host.Find<CheckBox>(page, "autologonCheckbox").Checked);
            Assert.True(Host.Find<CheckBox>(page, "copyProfileCheckBox").Checked);

            locales.SelectedValue = "de-DE,00000407";
            // The apostrophe and the backslash check how the values are escaped inside
            // GeneralizeCfg.
            Host.Find<TextBox>(page, "adminUserName").Text = "o'neil";
            Host.Find<MaskedTextBox>(page, "adminPassword").Text = @"It's\Secret1";
            Host.Find<CheckBox>(page, "autologonCheckbox").Checked = false;
            var show = Host.Find<Button>(page, "showPwdButton");
            // The show button toggles PasswordChar between '\0', which shows plain text, and '*'.
            show.PerformClick();
            Assert.Equal('\0', Host.Find<MaskedTextBox>(page, "adminPassword").PasswordChar);
            show.PerformClick();
            Assert.Equal('*', Host.Find<MaskedTextBox>(page, "adminPassword").PasswordChar);
            Assert.True(page.Apply());
            Host.Close(page);

            var variables = Host.Variables(doc, "Generalize");
            Assert.Equal(TimeZoneInfo.Local.Id, variables["TimeZone"].StringValue);
            Assert.Equal("de-DE,00000407", variables["InputLocale"].StringValue);
            Assert.Equal("o'neil", variables["AdminUsername"].StringValue);
            Assert.Equal(@"It's\Secret1", variables["AdminPassword"].StringValue);
            Assert.Equal("false", variables["Autologon"].StringValue);
            Assert.Equal("true", variables["CopyProfile"].StringValue);
            Assert.Equal("RenvivanOSOT.exe", variables["OsotToolFileName"].StringValue);
            Assert.Equal("-mdtg " + Uri.EscapeUriString("{'TimeZone':'" + TimeZoneInfo.Local.Id + "','InputLocale':'de-DE,00000407','SystemLocale':'"
                + variables["SystemLocale"].StringValue + "','AdminUsername':'o\\u0027neil','AdminPassword':'It\\u0027s\\\\Secret1','Autologon':false,'CopyProfile':true}"),
                variables["GeneralizeCfg"].StringValue);

            page = Host.Open(doc, "Generalize");
            Assert.Equal("de-DE,00000407", Host.Find<ComboBox>(page, "inputLocaleComboBox").SelectedValue);
            Assert.False(Host.Find<CheckBox>(page, "autologonCheckbox").Checked);
            // The password comes back as plain text in the box, exactly as stored.
            Assert.Equal(@"It's\Secret1", Host.Find<MaskedTextBox>(page, "adminPassword").Text);
            Host.Close(page);
        }

        [Fact]
        public void AntivirusDisabledInTheOptimizeStepAddsTheSwitch()
        {
            XmlDocument doc = Host.Sequence();
            // Only "-AntiVirus Disable" in this value matters to the Generalize page.
            Host.Variables(doc, "Optimize")["SecurityCfg"].StringValue =
                "-SecurityCenter Enable -Firewall Enable -AntiVirus Disable -SmartScreen Disable -HVCI Disable -OneDrive Enable";
            var page = Host.Open(doc, "Generalize");
            Assert.True(page.Apply());
            Host.Close(page);
            // %7D is the escaped closing brace, so the switch comes after the escaped object.
            Assert.EndsWith("%7D -DisableAntivirus", Host.Variables(doc, "Generalize")["GeneralizeCfg"].StringValue);
        }

        [Fact]
        public void RefusesAnInvalidUserNameAndAMissingTool()
        {
            XmlDocument doc = Host.Sequence();
            var page = Host.Open(doc, "Generalize");
            // A slash is one of the characters that CommonUtil.ValidateOsUserName refuses.
            Host.Find<TextBox>(page, "adminUserName").Text = "a/b";
            Assert.False(page.Apply());
            Assert.StartsWith("Enter an administrator user name", Host.TakeMessageBox("Generalize"));
            Host.Close(page);
            Assert.Equal("", Host.Variables(doc, "Generalize")["AdminUsername"].StringValue);

            Share.Without(Path.Combine(Share.Osot, "RenvivanOSOT.exe"), () =>
            {
                page = Host.Open(doc, "Generalize");
                // Opening the page without the tool shows two messages, which are taken here
                // without checking their text.
                Host.TakeMessageBoxes(2);
                Assert.False(page.Apply());
                Assert.Equal("Could not find the Renvivan Horizon OSOT application. \r\nPlace it in the folder " + DeploymentShareFolder.OSOT,
                    Host.TakeMessageBox("Generalize"));
                Host.Close(page);
            });
            Assert.Equal("", Host.Variables(doc, "Generalize")["GeneralizeCfg"].StringValue);
        }
    }
}
