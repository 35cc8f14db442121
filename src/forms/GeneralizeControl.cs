/*
 * Edits the settings for a task sequence step that generalizes the machine: time zone, input and
 * system locale, an admin account, autologon and profile copy. These become a single argument
 * string for an optimization tool executable. The constructor sets the step's fixed type and name
 * and widens the label columns for German, Spanish or French UI cultures. On Load it locates the
 * executable, and only if that succeeds does it fill the three combo boxes, preselecting the
 * machine's current values and then overlaying any saved properties. Every input change marks the
 * page dirty through SelectedValueChanged, and ApplyChanges validates, stores each property and
 * builds GeneralizeCfg from them.
 */
using Renvivan.BDD.TaskAction.common;
using Renvivan.BDD.TaskAction.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Management.Automation;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Message = Renvivan.BDD.TaskAction.Properties.Message;
using System.Xml;

namespace Renvivan.BDD.TaskAction.forms
{
    public partial class GeneralizeControl : Microsoft.BDD.Workbench.TaskSequenceActionControl
    {
        /// <summary>
        /// Set on Load; until then ApplyChanges defers entirely to the base, so a page that was
        /// never shown does not write its empty controls over stored properties.
        /// </summary>
        private bool _uiLoaded;

        /// <summary>
        /// Executable path found on Load, or null when it is missing; null makes both Load and
        /// ApplyChanges stop with the same message, and only the file name is ever stored.
        /// </summary>
        private string _osotExe;

        /// <summary>
        /// Kept so IsDisableAntivirusInFirstLogon can climb from this step's XML node to the whole
        /// task sequence.
        /// </summary>
        private Microsoft.BDD.Workbench.SmsPageData _pageData;

        public GeneralizeControl()
        {
            InitializeComponent();
        }

        public GeneralizeControl(Microsoft.BDD.Workbench.SmsPageData pageData) : base(pageData)
        {
            InitializeComponent();
            this.txtParentActionType.Text = "Windows OS Optimization Tool for Renvivan Horizon";
            this.txtParentActionName.Text = "Generalize";
            this.txtParentActionDescription.Text = string.Empty;

            // Stores the share location in shared CommonUtil state, resolved from the page's
            // PowerShell drive name, before any CommonUtil lookup on Load needs it.
            CommonUtil.DeploymentPath = MdtBasicInfo.CurrentDeploymentShareLocation(pageData.PSDriveName);
            _pageData = pageData;

            // Two-letter code, e.g. de for de-DE, compared with the LanguageSupport names to
            // choose a layout.
            var uiLanguage = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
            ChangeLayoutByLanguage(uiLanguage);
            this.Initialized = true;
        }

        /// <summary>
        /// Passes one amount per language to each locale row's container, its first panel and its
        /// label, e.g. 230 for French, so all three stay in step; any other language keeps the
        /// layout from InitializeComponent.
        /// </summary>
        private void ChangeLayoutByLanguage(string language)
        {
            if (LanguageSupport.de.ToString().Equals(language))
            {
                CommonUtil.ResizeControl(this.splitContainer2, 80, 0);
                CommonUtil.ResizeControl(this.splitContainer2.Panel1, 80, 0);
                CommonUtil.ResizeControl(this.label2, 80, 0);
                CommonUtil.ResizeControl(this.splitContainer3, 80, 0);
                CommonUtil.ResizeControl(this.splitContainer3.Panel1, 80, 0);
                CommonUtil.ResizeControl(this.label3, 80, 0);
            }
            else if (LanguageSupport.es.ToString().Equals(language))
            {
                CommonUtil.ResizeControl(this.splitContainer2, 300, 0);
                CommonUtil.ResizeControl(this.splitContainer2.Panel1, 300, 0);
                CommonUtil.ResizeControl(this.label2, 300, 0);
                CommonUtil.ResizeControl(this.splitContainer3, 300, 0);
                CommonUtil.ResizeControl(this.splitContainer3.Panel1, 300, 0);
                CommonUtil.ResizeControl(this.label3, 300, 0);

                // Spanish also shifts the user name box.
                CommonUtil.MoveControl(this.adminUserName, 20, 0);
            }
            else if (LanguageSupport.fr.ToString().Equals(language))
            {
                CommonUtil.ResizeControl(this.splitContainer2, 230, 0);
                CommonUtil.ResizeControl(this.splitContainer2.Panel1, 230, 0);
                CommonUtil.ResizeControl(this.label2, 230, 0);
                CommonUtil.ResizeControl(this.splitContainer3, 230, 0);
                CommonUtil.ResizeControl(this.splitContainer3.Panel1, 230, 0);
                CommonUtil.ResizeControl(this.label3, 230, 0);
            }
        }

        private void GeneralizeControl_Load(object sender, EventArgs e)
        {
            _uiLoaded = true;
            // Returns the executable path or null; on null the method returns before binding any
            // combo box, so the boxes stay empty.
            _osotExe = CommonUtil.ValidateExeInstaller(SupportProduct.OSOT, "RenvivanOSOptimizationTool", CommonUtil.GetProductVersion(), "EvteTo, Inc.");
            if (_osotExe == null)
            {
                CommonUtil.ShowMessageBox(Message.NotFound_PromptText_1 + " " + "Renvivan Horizon OSOT" + " " + Message.Application + ". " + "\r\n" + Message.NotFound_PromptText_2 + " " + DeploymentShareFolder.OSOT, this.txtParentActionName.Text);
                return;
            }
            // Each box is bound and preselected to the machine's setting first, then the saved
            // property may replace that choice; reversing the order would lose the saved value.
            this.InitTimeZoneComboBox();
            CommonUtil.LoadLastComboboxSelection(base.PropertyManager, "TimeZone", this.timeZoneComboBox);

            this.InitInputLocaleComboBox();
            CommonUtil.LoadLastComboboxSelection(base.PropertyManager, "InputLocale", this.inputLocaleComboBox);

            this.InitSystemLocaleComboBox();
            CommonUtil.LoadLastComboboxSelection(base.PropertyManager, "SystemLocale", this.systemLocaleComboBox);
            string adminName = base.PropertyManager["AdminUsername"].StringValue;
            // Falls back to administrator when nothing is stored.
            this.adminUserName.Text = string.IsNullOrEmpty(adminName) ? "administrator" : adminName;
            // Shown masked; ApplyChanges writes the box back, so an empty box would erase it.
            this.adminPassword.Text = base.PropertyManager["AdminPassword"].StringValue;
            this.autologonCheckbox.Checked = base.PropertyManager["Autologon"].BooleanValue;
            this.copyProfileCheckBox.Checked = base.PropertyManager["CopyProfile"].BooleanValue;

            // An empty stored user name is treated as a step never saved, so both options are
            // checked whatever booleans were read above.
            if (string.IsNullOrEmpty(base.PropertyManager["AdminUsername"].StringValue))
            {
                this.autologonCheckbox.Checked = true;
                this.copyProfileCheckBox.Checked = true;
            }
        }

        void InitTimeZoneComboBox()
        {
            List<ComboBoxItem> comboTimeZoneList = CommonUtil.GetTimeZoneComboBoxOption();
            CommonUtil.BindDataToComboBox(this.timeZoneComboBox, comboTimeZoneList);

            foreach (ComboBoxItem item in comboTimeZoneList)
            {
                // Preselects the entry whose value equals the local time zone Id; if none matches,
                // the selection made by binding stays.
                if (item.ItemValue.Equals(TimeZoneInfo.Local.Id))
                {
                    this.timeZoneComboBox.SelectedItem = item;
                    break;
                }
            }
        }

        void InitInputLocaleComboBox()
        {
            List<ComboBoxItem> comboInputLocaleList = CommonUtil.GetInputLocaleComboBoxOption();
            CommonUtil.BindDataToComboBox(this.inputLocaleComboBox, comboInputLocaleList);

            InputLanguage currentInputLanguage = InputLanguage.CurrentInputLanguage;
            foreach (ComboBoxItem item in comboInputLocaleList)
            {
                // Item values are comma-separated with the culture name first, e.g. en-US,...;
                // only that first part is compared, ignoring case, with the active input
                // language's culture.
                string[] inputLocale = Regex.Split(item.ItemValue, ",", RegexOptions.Multiline);
                if (inputLocale[0].Equals(currentInputLanguage.Culture.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    this.inputLocaleComboBox.SelectedItem = item;
                    break;
                }
            }
        }

        void InitSystemLocaleComboBox()
        {
            List<ComboBoxItem> comboSysLocaleList = CommonUtil.InitSystemLocaleOption();
            CommonUtil.BindDataToComboBox(this.systemLocaleComboBox, comboSysLocaleList);

            // Runs Get-WinSystemLocale in an in-process PowerShell instance; the Name of the first
            // result, e.g. en-US, must equal an item value exactly to be selected.
            using (PowerShell ps = PowerShell.Create())
            {
                ps.AddScript("Get-WinSystemLocale");
                Collection<PSObject> outputObject = ps.Invoke();
                PSObject result = outputObject[0];

                foreach (ComboBoxItem item in comboSysLocaleList)
                {
                    if (item.ItemValue.Equals(result.Members["Name"].Value.ToString()))
                    {
                        this.systemLocaleComboBox.SelectedItem = item;
                        break;
                    }
                }
            }
        }

        protected override bool ApplyChanges(out Control errorControl, out bool showError)
        {
            if (!_uiLoaded)
            {
                return base.ApplyChanges(out errorControl, out showError);
            }

            // Any error reported by the base blocks saving, and the base's own error display is
            // suppressed.
            if (this.HasError(out errorControl))
            {
                this.FixErrors();
                errorControl = null;
                showError = false;
                return false;
            }

            if (_osotExe == null)
            {
                CommonUtil.ShowMessageBox(Message.NotFound_PromptText_1 + " " + "Renvivan Horizon OSOT" + " " + Message.Application + ". " + "\r\n" + Message.NotFound_PromptText_2 + " " + DeploymentShareFolder.OSOT, this.txtParentActionName.Text);
                errorControl = null;
                showError = false;
                return false;
            }

            // The trimmed name is checked here, and the same trimmed text is what gets stored.
            if (!CommonUtil.ValidateOsUserName(this.adminUserName.Text.Trim()))
            {
                CommonUtil.ShowMessageBox(Message.InvalidAdminUsername, this.txtParentActionName.Text);
                errorControl = null;
                showError = false;
                return false;
            }


            // Composite format string: doubled braces emit literal JSON braces and {0} to {6} are
            // filled below; strings sit in single quotes while the booleans are bare.
            string json_data = "{{'TimeZone':'{0}','InputLocale':'{1}','SystemLocale':'{2}','AdminUsername':'{3}','AdminPassword':'{4}','Autologon':{5},'CopyProfile':{6}}}";
            // SelectedValue as string yields null when nothing is selected, and that null is
            // stored as the property value.
            base.PropertyManager["TimeZone"].StringValue = this.timeZoneComboBox.SelectedValue as string;
            base.PropertyManager["InputLocale"].StringValue = this.inputLocaleComboBox.SelectedValue as string;
            base.PropertyManager["SystemLocale"].StringValue = this.systemLocaleComboBox.SelectedValue as string;
            base.PropertyManager["AdminUsername"].StringValue = this.adminUserName.Text.Trim();
            base.PropertyManager["AdminPassword"].StringValue = this.adminPassword.Text.Trim();
            base.PropertyManager["Autologon"].BooleanValue = this.autologonCheckbox.Checked;
            base.PropertyManager["CopyProfile"].BooleanValue = this.copyProfileCheckBox.Checked;
            // bool.ToString gives True, which is lowered to true for the JSON text.
            string data = string.Format(json_data, new object[]{
                base.PropertyManager["TimeZone"].StringValue,
                base.PropertyManager["InputLocale"].StringValue,
                base.PropertyManager["SystemLocale"].StringValue,
                // Escaped for the single-quoted JSON strings: O'Neil becomes O\u0027Neil, a\b a\\b.
                base.PropertyManager["AdminUsername"].StringValue.Replace("\\", "\\\\").Replace("'", "\\u0027"),
                base.PropertyManager["AdminPassword"].StringValue.Replace("\\", "\\\\").Replace("'", "\\u0027"),
                base.PropertyManager["Autologon"].BooleanValue.ToString().ToLower(),
                base.PropertyManager["CopyProfile"].BooleanValue.ToString().ToLower()
            });

            // Adds -DisableAntivirus only when a SecurityCfg variable elsewhere in the sequence
            // asks for it.
            string disableAntivirus = this.IsDisableAntivirusInFirstLogon() ? "-DisableAntivirus" : string.Empty;
            // Percent-encodes the JSON so that, for example, spaces become %20 and braces %7B,
            // which keeps it a single argument; Trim drops the trailing space when no flag
            // follows.
            base.PropertyManager["GeneralizeCfg"].StringValue = ("-mdtg " + Uri.EscapeUriString(data) + " " + disableAntivirus).Trim();
            // Only the file name is saved, not the full path found on Load.
            base.PropertyManager["OsotToolFileName"].StringValue = Path.GetFileName(_osotExe);
            return base.ApplyChanges(out errorControl, out showError);
        }

        private void showPwdButton_Click(object sender, EventArgs e)
        {
            // The button's text doubles as its state: - means the password is masked now, so this
            // click reveals it and the text switches to *.
            bool showPwd = "-".Equals(((Button)sender).Text);

            // A null character turns masking off; * masks again.
            this.adminPassword.PasswordChar = showPwd ? '\0' : '*';
            ((Button)sender).Text = showPwd ? "*" : "-";
        }

        private bool IsDisableAntivirusInFirstLogon()
        {
            //Query 'SecurityCfg' value in the whole task sequence
            XmlNode root = _pageData.currentNode;
            // Walks up to the document node so the XPath below searches the whole sequence and not
            // just this step.
            while (root.ParentNode != null)
            {
                root = root.ParentNode;
            }

            // The // path returns the first variable named SecurityCfg anywhere; ToLower makes the
            // match case-insensitive, so -Antivirus Disable also counts.
            XmlNode securityCfg = root.SelectSingleNode("//variable[@name='SecurityCfg']");
            if (securityCfg != null && securityCfg.InnerText.ToLower().Contains("-antivirus disable"))
            {
                return true;
            }

            return false;
        }

        private void SelectedValueChanged(object sender, EventArgs e)
        {
            // Shared by every combo box, text box and check box; it only flags the page as
            // changed, and saving happens in ApplyChanges.
            base.SetDirtyFlag(true);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the container that owns the binding source created in InitializeComponent.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
