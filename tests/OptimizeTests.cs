/*
 * These tests cover the Optimize step's page. It builds the OptimizeCfg command line from the
 * chosen template and options, and stores each part in its own variable, which it reads back when
 * reopened. Apply opens a page, applies it unchanged and returns one variable, so it shows what
 * the page produces from stored values alone. Common is the middle of the line, which no test here
 * changes. The page also edits GeneralizeCfg of the Generalize step in the same sequence.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Renvivan.BDD.TaskAction.common;
using Xunit;

namespace Renvivan.BDD.TaskAction.Tests
{
    public class OptimizeTests
    {
        private const string Common = " -Notification Disable -WindowsUpdate Disable -WindowsSearch SearchBoxAsInputBox";

        private static string Apply(XmlDocument doc, string variable = "OptimizeCfg")
        {
            var page = Host.Open(doc, "Optimize");
            Assert.True(page.Apply());
            Host.Close(page);
            return Host.Variables(doc, "Optimize")[variable].StringValue;
        }

        [Fact]
        public void WritesTheChosenOptionsAndShowsThemAgain()
        {
            XmlDocument doc = Host.Sequence();
            var page = Host.Open(doc, "Optimize");
            var templates = Host.Find<ComboBox>(page, "templateComboBox");
            // The template list holds the built-in templates and then the user's template. Each
            // entry's display text is its relative path.
            Assert.Equal(new[] { @"Renvivan Templates\Windows 11 and Server 2022, 2025", @"My Templates\mytemplate.xml" },
                templates.Items.Cast<ComboBoxItem>().Select(i => i.DisplayText));
            templates.SelectedIndex = 1;
            Host.Find<CheckBox>(page, "disableHwAccCheckBox").Checked = false;
            Host.Find<CheckBox>(page, "cameraCheckBox").Checked = true;
            Assert.True(page.Apply());
            Host.Close(page);

            var variables = Host.Variables(doc, "Optimize");
            // The template path is URI-escaped, so a space becomes %20 and a backslash %5C. An
            // unticked hardware box gives EnableHardwareAcceleration. A ticked camera box puts
            // Camera in the exclude list of remove-all. The security switches keep their defaults,
            // and the line ends with -v.
            string optimizeCfg = @"-o -t My%20Templates%5Cmytemplate.xml -VisualEffect balanced EnableHardwareAcceleration" + Common
                + " -StoreApp remove-all --exclude Camera -Background #0063B1 EnableCustomization"
                + " -SecurityCenter Enable -Firewall Enable -AntiVirus Enable -SmartScreen Disable -HVCI Disable -OneDrive Enable -v";
            Assert.Equal(optimizeCfg, variables["OptimizeCfg"].StringValue);
            // TemplateCfg keeps the unescaped path. StoreAppCfg holds exactly the StoreApp part of
            // OptimizeCfg.
            Assert.Equal(@"My Templates\mytemplate.xml", variables["TemplateCfg"].StringValue);
            Assert.Equal("true", variables["EnableCommonOptions"].StringValue);
            Assert.Equal("-StoreApp remove-all --exclude Camera", variables["StoreAppCfg"].StringValue);
            Assert.Equal("RenvivanOSOT.exe", variables["OsotToolFileName"].StringValue);

            page = Host.Open(doc, "Optimize");
            Assert.Equal(1, Host.Find<ComboBox>(page, "templateComboBox").SelectedIndex);
            Assert.False(Host.Find<CheckBox>(page, "disableHwAccCheckBox").Checked);
            Assert.True(Host.Find<CheckBox>(page, "cameraCheckBox").Checked);
            Host.Close(page);
            // Reopening and applying without changes rebuilds an identical line, so the stored
            // parts round-trip.
            Assert.Equal(optimizeCfg, Apply(doc));
        }

        [Fact]
        public void StoredStoreAppBackgroundAndSecurityStringsReloadAsTheyWere()
        {
            XmlDocument doc = Host.Sequence();
            var variables = Host.Variables(doc, "Optimize");
            // Stored part strings go into OptimizeCfg exactly as written, even the double space of
            // a background with no colour.
            variables["VisualEffectCfg"].StringValue = "-VisualEffect performance DisableHardwareAcceleration";
            variables["WindowsSearchCfg"].StringValue = "-WindowsSearch EnableCortana SearchBoxAsIcon";
            variables["StoreAppCfg"].StringValue = "-StoreApp keep-all";
            variables["BackgroundColorCfg"].StringValue = "-Background  DisableCustomization";
            variables["SecurityCfg"].StringValue = "-SecurityCenter Disable -Firewall Disable -AntiVirus Enable -SmartScreen Enable -HVCI Enable -OneDrive Disable";
            Assert.EndsWith(" -VisualEffect performance DisableHardwareAcceleration -Notification Disable -WindowsUpdate Disable"
                + " -WindowsSearch EnableCortana SearchBoxAsIcon -StoreApp keep-all -Background  DisableCustomization"
                + " -SecurityCenter Disable -Firewall Disable -AntiVirus Enable -SmartScreen Enable -HVCI Enable -OneDrive Disable -v", Apply(doc));

            variables["StoreAppCfg"].StringValue = "-StoreApp remove-all --exclude Alarms Paint";
            variables["BackgroundColorCfg"].StringValue = "-Background #12AB9F EnableCustomization";
            // A changed StoreAppCfg and BackgroundColorCfg survive Apply unchanged, so the page
            // reloads their app list and colour.
            Assert.Equal("-StoreApp remove-all --exclude Alarms Paint", Apply(doc, "StoreAppCfg"));
            Assert.Equal("-Background #12AB9F EnableCustomization", variables["BackgroundColorCfg"].StringValue);
        }

        [Fact]
        public void ImportedSelectionIsAppliedUntilTheTemplateChanges()
        {
            XmlDocument doc = Host.Sequence();
            var variables = Host.Variables(doc, "Optimize");
            variables["TemplateCfg"].StringValue = @"Renvivan Templates\Windows 11 and Server 2022, 2025";
            variables["ApplyOptimization"].StringValue = "selection.json";
            var page = Host.Open(doc, "Optimize");
            // The label shows the selection file inside the OSOT folder. Backslashes are turned
            // into slashes before the path is compared.
            Assert.Equal(Path.Combine(Share.Osot, "selection.json"), Host.Find<Label>(page, "importSelectionPathLabel").Text.Replace('\\', '/'));
            Assert.True(page.Apply());
            // An imported selection puts "-o no-item -ApplyOptimization" and the escaped relative
            // file before the template.
            Assert.StartsWith(@"-o no-item -ApplyOptimization .%5Cselection.json -t Renvivan%20Templates", variables["OptimizeCfg"].StringValue);

            // Changing the template drops the selection: the label says "Not selected", and Apply
            // clears ApplyOptimization and writes the normal options again.
            Host.Find<ComboBox>(page, "templateComboBox").SelectedIndex = 1;
            Assert.Equal("Not selected", Host.Find<Label>(page, "importSelectionPathLabel").Text);
            Assert.True(page.Apply());
            Host.Close(page);
            Assert.Equal("", variables["ApplyOptimization"].StringValue);
            Assert.StartsWith("-o -t My%20Templates%5Cmytemplate.xml -VisualEffect", variables["OptimizeCfg"].StringValue);

            // A selection stored while the second template is already saved is kept on reopen,
            // because it is dropped only when the template changes on the page.
            variables["ApplyOptimization"].StringValue = "selection.json";
            page = Host.Open(doc, "Optimize");
            Assert.Equal(Path.Combine(Share.Osot, "selection.json"), Host.Find<Label>(page, "importSelectionPathLabel").Text.Replace('\\', '/'));
            Assert.True(page.Apply());
            Host.Close(page);
            Assert.Equal("selection.json", variables["ApplyOptimization"].StringValue);
            Assert.StartsWith("-o no-item -ApplyOptimization .%5Cselection.json -t My%20Templates%5Cmytemplate.xml", variables["OptimizeCfg"].StringValue);
        }

        [Fact]
        public void DisablingAntivirusSwitchesTheGeneralizeStep()
        {
            XmlDocument doc = Host.Sequence();
            var generalize = Host.Variables(doc, "Generalize")["GeneralizeCfg"];
            // GeneralizeCfg starts with a short value so that only the switch is seen changing.
            generalize.StringValue = "-mdtg x";
            var page = Host.Open(doc, "Optimize");
            Host.Find<CheckBox>(page, "disableAntivirusCheckBox").Checked = true;
            Assert.True(page.Apply());
            Host.Close(page);
            // Ticking the box appends " -DisableAntivirus". Applying again does not add a second
            // copy, and unticking removes it.
            Assert.Equal("-mdtg x -DisableAntivirus", generalize.StringValue);

            Apply(doc);
            Assert.Equal("-mdtg x -DisableAntivirus", generalize.StringValue);

            page = Host.Open(doc, "Optimize");
            Assert.True(Host.Find<CheckBox>(page, "disableAntivirusCheckBox").Checked);
            Host.Find<CheckBox>(page, "disableAntivirusCheckBox").Checked = false;
            Assert.True(page.Apply());
            Host.Close(page);
            Assert.Equal("-mdtg x", generalize.StringValue);
        }

        [Fact]
        public void RefusesWithoutTheOptimizationTool()
        {
            XmlDocument doc = Host.Sequence();
            Share.Without(Path.Combine(Share.Osot, "RenvivanOSOT.exe"), () =>
            {
                var page = Host.Open(doc, "Optimize");
                // Opening shows two messages: the not-found warning from ValidateExeInstaller, and
                // the page's own message under the step's caption.
                var boxes = Host.TakeMessageBoxes(2);
                Assert.Equal("Expected product RenvivanOSOptimizationTool was not found", boxes["Warning"]);
                string notFound = "Could not find the Renvivan Horizon OSOT application. \r\nPlace it in the folder " + DeploymentShareFolder.OSOT;
                Assert.Equal(notFound, boxes["Optimize"]);
                Assert.False(page.Apply());
                Assert.Equal(notFound, Host.TakeMessageBox("Optimize"));
                Host.Close(page);
            });
            // OptimizeCfg stays empty, because the refused Apply wrote nothing.
            Assert.Equal("", Host.Variables(doc, "Optimize")["OptimizeCfg"].StringValue);
        }
    }
}
