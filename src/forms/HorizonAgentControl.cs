/*
 * Builds a task-sequence action page that configures an agent installation from an executable on
 * the deployment share. When the page loads, it finds the installer and extracts its MSI if that
 * has not been done yet. It then reads the installer version, fills and binds the IP, RDP and
 * redirection controls to a HorizonAgent model, and draws one check box per selectable MSI feature
 * before restoring saved values. ApplyChanges writes the model and the checked features back into
 * PropertyManager as strings, but only after the load has found both the installer and the MSI.
 * Any control change sets the dirty flag.
 */
using Renvivan.BDD.TaskAction.common;
using Renvivan.BDD.TaskAction.model;
using Renvivan.BDD.TaskAction.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Management.Automation;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Message = Renvivan.BDD.TaskAction.Properties.Message;

namespace Renvivan.BDD.TaskAction.forms
{
    /// <summary>
    ///     Control for HorizonAgent install.
    /// </summary>
    public class HorizonAgentControl : Microsoft.BDD.Workbench.TaskSequenceActionControl
    {
        /// <summary>
        /// Static, so every instance of the control shares this flag; the load handler clears it
        /// just before starting an extraction.
        /// </summary>
        public static bool MsiExtracted { get; set; }
        /// <summary>
        /// File version of the located installer. It stays null until the load handler reaches the
        /// version read, and ApplyChanges refuses to save while it is null.
        /// </summary>
        private string _currentVersion;

        /// <summary>
        /// Target of the data bindings; ApplyChanges reads the IP, RDP and redirection values from
        /// here rather than from the controls.
        /// </summary>
        private readonly HorizonAgent _installProperties = new HorizonAgent();
        /// <summary>
        /// Set at the very start of the load handler, even when later checks return early. Until
        /// then, ApplyChanges passes straight to the base class.
        /// </summary>
        private bool _uiLoaded;
        /// <summary>
        /// Full installer path, assigned only after both the installer and its extracted MSI are
        /// found; only the file name is saved.
        /// </summary>
        private string _exeInstaller;

        /// <summary>
        /// Owns the tooltips created in DrawCheckBox, so Dispose releases them along with the
        /// container.
        /// </summary>
        private System.ComponentModel.IContainer components = new System.ComponentModel.Container();
        private ComboBox ipVerComboBox;
        private Label ipVerLabel;
        private Label rdpLabel;
        private ComboBox rdpComboBox;
        private GroupBox featureGroupBox;
        private Label verLabel;
        private CheckBox urlContentRedirCheckBox;
        private CheckBox uncPathRedirCheckBox;

        public HorizonAgentControl()
        {
           InitializeComponent();
        }

        /// <summary>
        /// Resolves the deployment share from the page's PowerShell drive name and stores it in the
        /// shared CommonUtil.DeploymentPath before the load handler runs.
        /// </summary>
        public HorizonAgentControl(Microsoft.BDD.Workbench.SmsPageData pageData) : base(pageData)
        {
   
           InitializeComponent();

            // set the text
            txtParentActionType.Text = "Renvivan Horizon " + Message.Installation;
            txtParentActionName.Text = "Horizon Agent";

            CommonUtil.DeploymentPath = MdtBasicInfo.CurrentDeploymentShareLocation(pageData.PSDriveName);
            // Width is fixed at 398 while height may range from 520 to 1040; AutoScroll lets a
            // long feature list scroll beyond that.
            this.MinimumSize = new Size(398, 520);
            this.MaximumSize = new Size(398, 1040);
            this.AutoScroll = true;
            this.featureGroupBox.Width = 360;

            // Layout adjustments depend on the UI culture's two-letter name, for example "ja".
            string currentCultureLocale = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
            ChangeLayoutByLanguage(currentCultureLocale);

            // Hack: this control sets the dirty flag when initializing, so we need to clear it
            Initialized = true;
        }

        private void ChangeLayoutByLanguage(string language)
        {
            // For Japanese or Spanish, the IP version box is moved by an offset of 10, 0; other
            // languages keep the resource layout.
            if (LanguageSupport.ja.ToString().Equals(language) || LanguageSupport.es.ToString().Equals(language))
            {
                CommonUtil.MoveControl(this.ipVerComboBox, 10, 0);
            }
        }

        /// <summary>
        /// Checks run in a fixed order: an unloaded page defers to the base class, then validation
        /// errors, then a missing installer, then a missing version. Only when all pass are the
        /// properties written and the base class called.
        /// </summary>
        protected override bool ApplyChanges(out Control errorControl, out bool showError)
        {
            if (!_uiLoaded)
            {
                return base.ApplyChanges(out errorControl, out showError);
            }

            // HasError fills errorControl; the errors are fixed silently and the save is rejected
            // without showing a message.
            if (HasError(out errorControl))
            {
                FixErrors();
                errorControl = null;
                showError = false;
                return false;
            }

            // Null here means the load handler stopped before finding both the installer and the
            // extracted MSI.
            if (_exeInstaller == null)
            {
                CommonUtil.ShowMessageBox(Message.NotFound_PromptText_1 + " Renvivan Horizon Agent " + Message.Installer + ". \r\n" + Message.NotFound_PromptText_2 + " " + DeploymentShareFolder.HorizonAgent, txtParentActionName.Text);
                errorControl = null;
                showError = false;
                return false;
            }

            if (_currentVersion == null)
            {
                CommonUtil.ShowMessageBox(Message.NotFoundHzAgentInstaller, txtParentActionName.Text);
                showError = false;
                return false;
            }

            // Only the file name is kept, so "D:\share\agent.exe" becomes "agent.exe". The
            // booleans are stored as "1"/"0" and read back in the load handler by comparing with
            // "1".
            PropertyManager["ExeInstaller"].StringValue = Path.GetFileName(_exeInstaller);
            PropertyManager["IP"].StringValue = _installProperties.VDM_IP_PROTOCOL_USAGE;
            PropertyManager["RDP"].StringValue = _installProperties.RDP_CHOICE;
            PropertyManager["UNCPathRedirection"].StringValue = _installProperties.ENABLE_UNC_REDIRECTION ? "1" : "0";
            PropertyManager["URLContentRedirection"].StringValue = _installProperties.URL_FILTERING_ENABLED ? "1" : "0";
            
            PropertyManager["Feature"].StringValue = GetInstallFeature();
            return base.ApplyChanges(out errorControl, out showError);
        }

        /// <summary>
        /// Display text and value are identical, so the saved IP value is the literal "IPv4" or
        /// "IPv6".
        /// </summary>
        private void InitIpVersionComboBox()
        {
            CommonUtil.BindDataToComboBox(ipVerComboBox, new List<ComboBoxItem>()
            {
                new ComboBoxItem("IPv4", "IPv4"),
                new ComboBoxItem("IPv6", "IPv6")
            });
        }

        private void InitRdpComboBox()
        {
            // Display text is localized but the values are "1"/"0"; GetInstallFeature adds RDP
            // only for "1".
            CommonUtil.BindDataToComboBox(rdpComboBox, new List<ComboBoxItem>() {
                    new ComboBoxItem(Message.Enable, "1"),
                    new ComboBoxItem(Message.Disable, "0")
                });
        }

        private void HorizonAgentControl_Load(object sender, EventArgs e)
        {
            // Set first so that ApplyChanges runs its checks even if this handler returns early
            // below.
            _uiLoaded = true;
            // validate the whether exe file exists
            String installerPath = CommonUtil.ValidateExeInstaller(SupportProduct.HorizonAgent, "Renvivan Horizon Agent", string.Empty, "EvteTo, Inc.");

            if (installerPath == null)
            {
                CommonUtil.ShowMessageBox(Message.NotFound_PromptText_1 + " Renvivan Horizon Agent " + Message.Installer + ". \r\n" + Message.NotFound_PromptText_2 + " " + DeploymentShareFolder.HorizonAgent, txtParentActionName.Text);
                return;
            }

            //validate the extracted msi
            if (!Directory.Exists(DeploymentShareFolder.HorizonAgent + "msi"))
            {
                // Extraction runs only when the "msi" folder is absent; that path is formed by
                // appending "msi" directly to the share folder value. The waiting form is closed
                // once ExtractAgentMsi returns.
                WaitingForm waitingForm = new WaitingForm();
                HorizonAgentControl.MsiExtracted = false;
                waitingForm.Text = Message.PleaseWait;
                waitingForm.SetInfo(Message.ExtractHzAgentMsi);
                waitingForm.Show();
                CommonUtil.ExtractAgentMsi(installerPath);
                waitingForm.Close();
            }

            // Checked after any extraction, so a failed extraction also ends here with a message.
            string extractedMsiPath = CommonUtil.ValidateExtractedMsi(SupportProduct.HorizonAgent);

            if (extractedMsiPath == null)
            {
                CommonUtil.ShowMessageBox(Message.NotFoundHzAgentMsi, txtParentActionName.Text);
                return;
            }
            
            _exeInstaller = installerPath;
            
            // show the current version of the installer
            var hzAgentVersionInfo = CommonUtil.GetExeInstallerVersionInfo(installerPath);
            _currentVersion = hzAgentVersionInfo.FileVersion;
            CommonUtil.PrintVersionInfo(verLabel, hzAgentVersionInfo.ProductName, hzAgentVersionInfo.FileVersion);

            // Order matters: the lists are filled, then bound, then the features are drawn, and
            // only then are saved selections restored.
            InitIpVersionComboBox();
            InitRdpComboBox();
            // Bindings must exist before the saved selections are restored, so that restoring also
            // updates _installProperties.
            BindingControls();

            //query installer feature.
            var installationFeatureList = CommonUtil.QueryInstallerFeature(extractedMsiPath);
            // Adds the feature check boxes to the group box and resizes both the group box and
            // this control.
            DrawCheckBox(installationFeatureList, featureGroupBox.Controls);

            // Each saved selection is restored only when it is present and non-empty; the
            // null-conditional operator covers a missing property.
            if (!String.IsNullOrEmpty(PropertyManager["IP"]?.StringValue))
            {
                CommonUtil.LoadLastComboboxSelection(PropertyManager["IP"].StringValue, ipVerComboBox);
            }

            if (!String.IsNullOrEmpty(PropertyManager["RDP"]?.StringValue))
            {
                CommonUtil.LoadLastComboboxSelection(PropertyManager["RDP"].StringValue, rdpComboBox);
            }

            if (!String.IsNullOrEmpty(PropertyManager["Feature"]?.StringValue))
            {
                CommonUtil.LoadLastCheckboxSelection(PropertyManager["Feature"].StringValue, featureGroupBox.Controls);
            }

            // A missing or non-"1" value leaves the box unchecked; through the binding, this also
            // updates the model.
            uncPathRedirCheckBox.Checked = "1" == PropertyManager["UNCPathRedirection"]?.StringValue;
            urlContentRedirCheckBox.Checked = "1" == PropertyManager["URLContentRedirection"]?.StringValue;
        }

        /// <summary>
        /// activity and unbind a control, set or get the control property
        /// </summary>
        private void BindingControls()
        {
            // OnPropertyChanged pushes each change into _installProperties right away, so
            // ApplyChanges reads current values without an explicit commit.
            ipVerComboBox.DataBindings.Add("SelectedValue", this._installProperties, "VDM_IP_PROTOCOL_USAGE", true, DataSourceUpdateMode.OnPropertyChanged);
            rdpComboBox.DataBindings.Add("SelectedValue", this._installProperties, "RDP_CHOICE", true, DataSourceUpdateMode.OnPropertyChanged);
            // Checked is bound to boolean model properties, using the same immediate update mode
            // as the combo boxes.
            uncPathRedirCheckBox.DataBindings.Add("Checked", this._installProperties, "ENABLE_UNC_REDIRECTION", true, DataSourceUpdateMode.OnPropertyChanged);
            urlContentRedirCheckBox.DataBindings.Add("Checked", this._installProperties, "URL_FILTERING_ENABLED", true, DataSourceUpdateMode.OnPropertyChanged);
        }

        /// <summary>
        /// binding check box from installation feature
        /// </summary>
        public void DrawCheckBox(List<InstallationFeature> list, Control.ControlCollection control)
        {
            // control Y point
            int y = 20;
            CheckBox checkBox;
            Localization localization = new Localization(SupportProduct.HorizonAgent, Localization.GetTwoLetterLanguageName());
            // Items with empty text or an Order of 0 are skipped. The redirection codes are also
            // left out, since the page has its own UNC and URL check boxes.
            foreach (var item in list)
            {
                if (!String.IsNullOrEmpty(item.Text) && item.Order != 0
                        && !item.Code.Equals("UNCRedirection") && !item.Code.Equals("URLRedirection") && !item.Code.Equals("FlashURLRedirection")
                        && !item.Code.Equals("HybridLogon") && !item.Code.Equals("RDSH3D") // Not supported
                        )
                {
                    checkBox = new CheckBox();
                    checkBox.AutoSize = false;
                    checkBox.Width = 330;
                    checkBox.CheckAlign = ContentAlignment.TopLeft;
                    checkBox.TextAlign = ContentAlignment.TopLeft;
                    checkBox.Tag = item.Code;
                    // The localized feature name is preferred, with the MSI text used as a
                    // fallback; the tooltip follows the same fallback, ending at an empty string.
                    string locStr= localization.GetFeatureName(item.Parent, item.Code);
                    checkBox.Text = locStr ?? item.Text;
                    // A text of 60 or more characters gets 34 px so it can wrap; for example, a
                    // 65-character name advances y by 34 instead of 20.
                    checkBox.Height = checkBox.Text.Length >= 60 ? 34 : 20;
                    checkBox.Name = item.Code;
                    // sets the size of the control.
                    checkBox.AutoSize = false;
                    ToolTip tp = new ToolTip(components);
                    string locTip = localization.GetFeatureDescription(item.Parent, item.Code);
                    tp.SetToolTip(checkBox, locTip ?? item.Description ?? "");
                    // Core can never be toggled by the user; its checked state comes only from the
                    // default or a restored selection.
                    if (item.Code.Equals("Core"))
                    {
                        checkBox.Enabled = false;
                    }

                    if (item.IsSelectedByDefault())
                    {
                        checkBox.Checked = true;
                    }

                    // sets the location of the control. 
                    checkBox.Location = new Point(10, y);

                    y += checkBox.Height;
                    // The handler is attached after the default is applied, so drawing the list
                    // does not mark the page dirty.
                    checkBox.CheckedChanged += SelectedValueChanged;
                    control.Add(checkBox);
                }
            }

            // resize group box and the control
            this.featureGroupBox.Height = 20 + y;
            this.Height = this.featureGroupBox.Height + 20;
            
        }

        private string ShortenHorizonFeatureTitle(string str)
        {
            if (str.Equals("Renvivan Virtualization Pack for Skype for Business"))
            {
                return "Virtualization Pack for Skype";
            }
            if (str.Equals("Renvivan Horizon View Composer Agent"))
            {
                return "View Composer Agent";
            }
            if (str.Equals("Renvivan Horizon Instant Clone Agent"))
            {
                return "Instant Clone Agent";
            }
            if (str.Equals("vRealize Operations Desktop Agent"))
            {
                return "vRealize Operations Agent";
            }
            if (str.Contains("Persona Management"))
            {
                return "Horizon Persona Management";
            }
            if (str.Equals("Help Desk Plugin for Horizon Agent"))
            {
                return "Help Desk for Horizon Agent";
            }
            if (str.Equals("Renvivan Client IP Transparency"))
            {
                return "Client IP Transparency";
            }
            return str;
        }

        private String GetInstallFeature()
        {
            // The three leading codes are always included, checked tags follow in control order,
            // and RDP is added when chosen. For example, Core checked with RDP enabled gives
            // "HznVidd,TSMMR,BlastUDP,Core,RDP".
            StringBuilder feature = new StringBuilder("HznVidd,TSMMR,BlastUDP");

            foreach (var control in featureGroupBox.Controls)
            {
                // A disabled box such as Core still counts when it is checked.
                if (control is CheckBox checkBox && checkBox.Checked)
                {
                    feature.Append(",").Append(checkBox.Tag);
                }
            }

            if ("1".Equals(_installProperties.RDP_CHOICE))
            {
                feature.Append(",RDP");
            }
            return feature.ToString();
        }

        /// <summary>
        /// Shared by both combo boxes, the two redirection boxes and every drawn feature box.
        /// </summary>
        private void SelectedValueChanged(object sender, EventArgs e)
        {
            SetDirtyFlag(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ApplyResources supplies the localized text, positions and sizes. The SetChildIndex calls
        /// each move a control to index 0, so the last one called ends up frontmost.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HorizonAgentControl));
            this.ipVerComboBox = new ComboBox();
            this.ipVerLabel = new Label();
            this.rdpLabel = new Label();
            this.rdpComboBox = new ComboBox();
            this.featureGroupBox = new GroupBox();
            this.verLabel = new Label();
            this.urlContentRedirCheckBox = new CheckBox();
            this.uncPathRedirCheckBox = new CheckBox();
            this.SuspendLayout();
            // 
            // txtParentActionType
            // 
            resources.ApplyResources(this.txtParentActionType, "txtParentActionType");
            // 
            // txtParentActionDescription
            // 
            resources.ApplyResources(this.txtParentActionDescription, "txtParentActionDescription");
            // 
            // txtParentActionName
            // 
            resources.ApplyResources(this.txtParentActionName, "txtParentActionName");
            // 
            // ipVerComboBox
            // 
            resources.ApplyResources(this.ipVerComboBox, "ipVerComboBox");
            this.ipVerComboBox.AutoCompleteMode = AutoCompleteMode.Append;
            this.ipVerComboBox.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.ipVerComboBox.FormattingEnabled = true;
            this.ipVerComboBox.Name = "ipVerComboBox";
            this.ipVerComboBox.SelectedValueChanged += new EventHandler(this.SelectedValueChanged);
            // 
            // ipVerLabel
            // 
            resources.ApplyResources(this.ipVerLabel, "ipVerLabel");
            this.ipVerLabel.Name = "ipVerLabel";
            // 
            // rdpLabel
            // 
            resources.ApplyResources(this.rdpLabel, "rdpLabel");
            this.rdpLabel.Name = "rdpLabel";
            // 
            // rdpComboBox
            // 
            resources.ApplyResources(this.rdpComboBox, "rdpComboBox");
            this.rdpComboBox.FormattingEnabled = true;
            this.rdpComboBox.Name = "rdpComboBox";
            this.rdpComboBox.SelectedValueChanged += new EventHandler(this.SelectedValueChanged);
            // 
            // featureGroupBox
            // 
            resources.ApplyResources(this.featureGroupBox, "featureGroupBox");
            this.featureGroupBox.Name = "featureGroupBox";
            this.featureGroupBox.TabStop = false;
            // 
            // verLabel
            // 
            resources.ApplyResources(this.verLabel, "verLabel");
            this.verLabel.Name = "verLabel";
            // 
            // urlContentRedirCheckBox
            // 
            resources.ApplyResources(this.urlContentRedirCheckBox, "urlContentRedirCheckBox");
            this.urlContentRedirCheckBox.Name = "urlContentRedirCheckBox";
            this.urlContentRedirCheckBox.UseVisualStyleBackColor = true;
            this.urlContentRedirCheckBox.CheckedChanged += new EventHandler(this.SelectedValueChanged);
            // 
            // uncPathRedirCheckBox
            // 
            resources.ApplyResources(this.uncPathRedirCheckBox, "uncPathRedirCheckBox");
            this.uncPathRedirCheckBox.Name = "uncPathRedirCheckBox";
            this.uncPathRedirCheckBox.UseVisualStyleBackColor = true;
            this.uncPathRedirCheckBox.CheckedChanged += new EventHandler(this.SelectedValueChanged);
            // 
            // HorizonAgentControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.uncPathRedirCheckBox);
            this.Controls.Add(this.urlContentRedirCheckBox);
            this.Controls.Add(this.verLabel);
            this.Controls.Add(this.featureGroupBox);
            this.Controls.Add(this.rdpLabel);
            this.Controls.Add(this.rdpComboBox);
            this.Controls.Add(this.ipVerLabel);
            this.Controls.Add(this.ipVerComboBox);
            this.Name = "HorizonAgentControl";
            this.Load += new EventHandler(this.HorizonAgentControl_Load);
            this.Controls.SetChildIndex(this.ipVerComboBox, 0);
            this.Controls.SetChildIndex(this.ipVerLabel, 0);
            this.Controls.SetChildIndex(this.rdpComboBox, 0);
            this.Controls.SetChildIndex(this.rdpLabel, 0);
            this.Controls.SetChildIndex(this.featureGroupBox, 0);
            this.Controls.SetChildIndex(this.txtParentActionType, 0);
            this.Controls.SetChildIndex(this.txtParentActionDescription, 0);
            this.Controls.SetChildIndex(this.txtParentActionName, 0);
            this.Controls.SetChildIndex(this.verLabel, 0);
            this.Controls.SetChildIndex(this.urlContentRedirCheckBox, 0);
            this.Controls.SetChildIndex(this.uncPathRedirCheckBox, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
