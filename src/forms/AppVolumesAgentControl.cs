/*
 * A page in a task sequence editor that finds an installer package, lets the user edit a server
 * address, a port and a certificate-validation flag, and saves them as page properties. The
 * pageData constructor fills the header text boxes and sets the shared CommonUtil.DeploymentPath.
 * Load then looks for the package, fills the AppVolumesAgent holder from the stored properties and
 * binds the holder to the controls. ApplyChanges checks the input and writes the holder back. Load
 * has to run before ApplyChanges does any checking, because _uiLoaded gates those checks and
 * _installer stays null until Load finds a package.
 */
using Renvivan.BDD.TaskAction.common;
using Renvivan.BDD.TaskAction.model;
using Renvivan.BDD.TaskAction.Properties;
using Microsoft.BDD.Workbench;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using Message = Renvivan.BDD.TaskAction.Properties.Message;

namespace Renvivan.BDD.TaskAction.forms {
    public class AppVolumesAgentControl : TaskSequenceActionControl {
        /// <summary>
        /// Full path of the package that Load found. It stays null when no package is found, and
        /// then ApplyChanges refuses to save.
        /// </summary>
        private string _installer;
        private string _productName;
        private string _currentVersion;
        /// <summary>
        /// Load sets this as its first step. While it is false, ApplyChanges skips every check and
        /// only calls the base.
        /// </summary>
        private bool _uiLoaded;
        private IContainer components;
        private Label addressLabel;
        private TextBox addressTextBox;
        private Label portLabel;
        private TextBox portTextBox;
        private ErrorProvider errorProvider1;
        private Label verLabel;
        private CheckBox disableSSLCertiValidationCheckBox;
        /// <summary>
        /// Load binds this holder two-way to both text boxes and the checkbox. ApplyChanges saves
        /// values read from the holder, not from the controls.
        /// </summary>
        private AppVolumesAgent _config = new AppVolumesAgent();

        /// <summary>
        /// Used without page data, this constructor builds the controls only. It sets no header
        /// text, no deployment path and no Initialized flag.
        /// </summary>
        public AppVolumesAgentControl() {
            InitializeComponent();
        }

        /// <summary>
        /// CommonUtil.DeploymentPath is static, so the value set from pageData's drive name holds
        /// beyond this instance. Initialized is set only after the layout has been adjusted.
        /// </summary>
        public AppVolumesAgentControl(SmsPageData pageData) : base(pageData) {
            InitializeComponent();
            txtParentActionType.Text = "Renvivan Horizon " + Message.Installation;
            txtParentActionName.Text = "App Volumes Agent";
            CommonUtil.DeploymentPath = MdtBasicInfo.CurrentDeploymentShareLocation(pageData.PSDriveName);
            string uiLanguage = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
            ChangeLayoutByLanguage(uiLanguage);
            Initialized = true;
        }

        /// <summary>
        /// Only a UI language that matches LanguageSupport.es gets the address box repositioned,
        /// with offsets 15 and 0. Every other language keeps the resource layout.
        /// </summary>
        private void ChangeLayoutByLanguage(string language) {
            if (LanguageSupport.es.ToString().Equals(language)) {
                CommonUtil.MoveControl(addressTextBox, 15, 0);
            }
        }

        /// <summary>
        /// The checks run in this order: error provider, package found, address, port. The first
        /// failure returns false. For message-box failures showError is false because the user has
        /// already been told. For HasError, showError is true, after FixErrors has run and
        /// errorControl has been cleared.
        /// </summary>
        protected override bool ApplyChanges(out Control errorControl, out bool showError) {
            if (!_uiLoaded) {
                return base.ApplyChanges(out errorControl, out showError);
            }
            if (HasError(out errorControl)) {
                FixErrors();
                errorControl = null;
                showError = true;
                return false;
            }
            if (_installer == null) {
                CommonUtil.ShowMessageBox(Message.NotFound_PromptText_1 + " App Volumes Agent " + Message.Installer + ". \r\n"
                    + Message.NotFound_PromptText_2 + " " + DeploymentShareFolder.AppVolumesAgent, txtParentActionName.Text);
                showError = false;
                return false;
            }
            // The check uses the trimmed control text. The value saved below comes from the bound
            // holder, which OnPropertyChanged binding updates on every keystroke.
            if (!CommonUtil.ValidateFQDN(addressTextBox.Text.Trim())) {
                CommonUtil.ShowMessageBox(Message.InvalidAddress, txtParentActionName.Text);
                showError = false;
                return false;
            }
            if (!CommonUtil.ValidatePort(portTextBox.Text.Trim())) {
                CommonUtil.ShowMessageBox(Message.InvalidPort, txtParentActionName.Text);
                showError = false;
                return false;
            }

            // Only the package's file name is stored, not its folder.
            PropertyManager["Installer"].StringValue = Path.GetFileName(_installer);
            PropertyManager["IP"].StringValue = _config.Address;
            PropertyManager["PORT"].StringValue = _config.Port;
            // The flag is stored inverted: a ticked disable box writes "0" and an unticked box
            // writes "1".
            PropertyManager["EnforceSSLCertificateValidation"].StringValue = _config.DisableCertificateValidation ? "0" : "1";

            return base.ApplyChanges(out errorControl, out showError);
        }
        private void AppVolumesAgentControl_Load(Object sender, EventArgs e) {
            _uiLoaded = true;
            string installerPath = CommonUtil.GetValidMsiPath(SupportProduct.AppVolumesAgent, "App Volumes Agent", out _productName, out _currentVersion);
            // When no package is found, Load returns before the defaults and bindings are set, so
            // the controls stay unbound and _installer stays null.
            if (installerPath == null) {
                CommonUtil.ShowMessageBox(Message.NotFound_PromptText_1 + " App Volumes Agent " + Message.Installer + ". \r\n" + Message.NotFound_PromptText_2 + " " + DeploymentShareFolder.AppVolumesAgent, txtParentActionName.Text);
                return;
            }
            CommonUtil.PrintVersionInfo(verLabel, _productName, _currentVersion);
            _installer = installerPath;

            // The port defaults to "443" and only a non-empty stored PORT replaces it. An empty
            // stored IP leaves Address null.
            _config.Port = "443";
            if (!string.IsNullOrEmpty(PropertyManager["IP"].StringValue)) {
                _config.Address = PropertyManager["IP"].StringValue;
            }
            if (!string.IsNullOrEmpty(PropertyManager["PORT"].StringValue)) {
                _config.Port = PropertyManager["PORT"].StringValue;
            }
            // Only the exact value "0" turns DisableCertificateValidation on. A stored "1" or
            // "yes" sets it false, and an empty value keeps the default false.
            if (!string.IsNullOrEmpty(PropertyManager["EnforceSSLCertificateValidation"].StringValue)) {
                _config.DisableCertificateValidation = "0".Equals(PropertyManager["EnforceSSLCertificateValidation"].StringValue);
            }
            // Bindings are added after the stored values are copied in: the settings holder raises
            // no change events, so the controls take its values when they are bound.
            addressTextBox.DataBindings.Add("Text", _config, "Address", true, DataSourceUpdateMode.OnPropertyChanged);
            portTextBox.DataBindings.Add("Text", _config, "Port", true, DataSourceUpdateMode.OnPropertyChanged);
            disableSSLCertiValidationCheckBox.DataBindings.Add("Checked", _config, "DisableCertificateValidation", true, DataSourceUpdateMode.OnPropertyChanged);
        }
        /// <summary>
        /// Both text boxes send TextChanged here. Binding raises TextChanged too when it pushes a
        /// non-empty loaded value, so loading alone can mark the page dirty.
        /// </summary>
        private void SelectedValueChanged(Object sender, EventArgs e) {
            SetDirtyFlag(true);
        }

        /// <summary>
        /// This handler is wired to Click rather than CheckedChanged. Setting Checked from code
        /// does not raise Click, so only a user toggle marks the page dirty.
        /// </summary>
        private void disableSSLCertiValidationCheckBox_Click(object sender, EventArgs e) {
            SelectedValueChanged(sender, e);
        }

        /// <summary>
        /// The designer container owns errorProvider1, so disposing the container releases it.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Applies localized positions, sizes and text from the control's resources to each child,
        /// and wires the text boxes, the checkbox and Load to their handlers. SetChildIndex(…, 0)
        /// is called for each child in turn, so the last one called, the checkbox, ends at index 0,
        /// in front of all the others.
        /// </summary>
        private void InitializeComponent() {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AppVolumesAgentControl));
            addressLabel = new Label();
            addressTextBox = new TextBox();
            portLabel = new Label();
            portTextBox = new TextBox();
            errorProvider1 = new ErrorProvider(components);
            verLabel = new Label();
            disableSSLCertiValidationCheckBox = new CheckBox();
            ((ISupportInitialize)errorProvider1).BeginInit();
            SuspendLayout();
            // 
            // txtParentActionType
            // 
            resources.ApplyResources(txtParentActionType, "txtParentActionType");
            errorProvider1.SetError(txtParentActionType, resources.GetString("txtParentActionType.Error"));
            errorProvider1.SetIconAlignment(txtParentActionType, (ErrorIconAlignment)resources.GetObject("txtParentActionType.IconAlignment"));
            errorProvider1.SetIconPadding(txtParentActionType, (int)resources.GetObject("txtParentActionType.IconPadding"));
            // 
            // txtParentActionDescription
            // 
            resources.ApplyResources(txtParentActionDescription, "txtParentActionDescription");
            errorProvider1.SetError(txtParentActionDescription, resources.GetString("txtParentActionDescription.Error"));
            errorProvider1.SetIconAlignment(txtParentActionDescription, (ErrorIconAlignment)resources.GetObject("txtParentActionDescription.IconAlignment"));
            errorProvider1.SetIconPadding(txtParentActionDescription, (int)resources.GetObject("txtParentActionDescription.IconPadding"));
            // 
            // txtParentActionName
            // 
            resources.ApplyResources(txtParentActionName, "txtParentActionName");
            errorProvider1.SetError(txtParentActionName, resources.GetString("txtParentActionName.Error"));
            errorProvider1.SetIconAlignment(txtParentActionName, (ErrorIconAlignment)resources.GetObject("txtParentActionName.IconAlignment"));
            errorProvider1.SetIconPadding(txtParentActionName, (int)resources.GetObject("txtParentActionName.IconPadding"));
            // 
            // addressLabel
            // 
            resources.ApplyResources(addressLabel, "addressLabel");
            errorProvider1.SetError(addressLabel, resources.GetString("addressLabel.Error"));
            errorProvider1.SetIconAlignment(addressLabel, (ErrorIconAlignment)resources.GetObject("addressLabel.IconAlignment"));
            errorProvider1.SetIconPadding(addressLabel, (int)resources.GetObject("addressLabel.IconPadding"));
            addressLabel.Name = "addressLabel";
            // 
            // addressTextBox
            // 
            resources.ApplyResources(addressTextBox, "addressTextBox");
            errorProvider1.SetError(addressTextBox, resources.GetString("addressTextBox.Error"));
            errorProvider1.SetIconAlignment(addressTextBox, (ErrorIconAlignment)resources.GetObject("addressTextBox.IconAlignment"));
            errorProvider1.SetIconPadding(addressTextBox, (int)resources.GetObject("addressTextBox.IconPadding"));
            addressTextBox.Name = "addressTextBox";
            addressTextBox.TextChanged += new EventHandler(SelectedValueChanged);
            // 
            // portLabel
            // 
            resources.ApplyResources(portLabel, "portLabel");
            errorProvider1.SetError(portLabel, resources.GetString("portLabel.Error"));
            errorProvider1.SetIconAlignment(portLabel, (ErrorIconAlignment)resources.GetObject("portLabel.IconAlignment"));
            errorProvider1.SetIconPadding(portLabel, (int)resources.GetObject("portLabel.IconPadding"));
            portLabel.Name = "portLabel";
            // 
            // portTextBox
            // 
            resources.ApplyResources(portTextBox, "portTextBox");
            errorProvider1.SetError(portTextBox, resources.GetString("portTextBox.Error"));
            errorProvider1.SetIconAlignment(portTextBox, (ErrorIconAlignment)resources.GetObject("portTextBox.IconAlignment"));
            errorProvider1.SetIconPadding(portTextBox, (int)resources.GetObject("portTextBox.IconPadding"));
            portTextBox.Name = "portTextBox";
            portTextBox.TextChanged += new EventHandler(SelectedValueChanged);
            // 
            // errorProvider1
            // 
            errorProvider1.ContainerControl = this;
            resources.ApplyResources(errorProvider1, "errorProvider1");
            // 
            // verLabel
            // 
            resources.ApplyResources(verLabel, "verLabel");
            errorProvider1.SetError(verLabel, resources.GetString("verLabel.Error"));
            errorProvider1.SetIconAlignment(verLabel, (ErrorIconAlignment)resources.GetObject("verLabel.IconAlignment"));
            errorProvider1.SetIconPadding(verLabel, (int)resources.GetObject("verLabel.IconPadding"));
            verLabel.Name = "verLabel";
            // 
            // disableSSLCertiValidationCheckBox
            // 
            resources.ApplyResources(disableSSLCertiValidationCheckBox, "disableSSLCertiValidationCheckBox");
            errorProvider1.SetError(disableSSLCertiValidationCheckBox, resources.GetString("disableSSLCertiValidationCheckBox.Error"));
            errorProvider1.SetIconAlignment(disableSSLCertiValidationCheckBox, (ErrorIconAlignment)resources.GetObject("disableSSLCertiValidationCheckBox.IconAlignment"));
            errorProvider1.SetIconPadding(disableSSLCertiValidationCheckBox, (int)resources.GetObject("disableSSLCertiValidationCheckBox.IconPadding"));
            disableSSLCertiValidationCheckBox.Name = "disableSSLCertiValidationCheckBox";
            disableSSLCertiValidationCheckBox.UseVisualStyleBackColor = true;
            disableSSLCertiValidationCheckBox.Click += new EventHandler(disableSSLCertiValidationCheckBox_Click);
            // 
            // AppVolumesAgentControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(disableSSLCertiValidationCheckBox);
            Controls.Add(verLabel);
            Controls.Add(portTextBox);
            Controls.Add(portLabel);
            Controls.Add(addressTextBox);
            Controls.Add(addressLabel);
            errorProvider1.SetError(this, resources.GetString("$this.Error"));
            errorProvider1.SetIconAlignment(this, (ErrorIconAlignment)resources.GetObject("$this.IconAlignment"));
            errorProvider1.SetIconPadding(this, (int)resources.GetObject("$this.IconPadding"));
            Name = "AppVolumesAgentControl";
            Load += new EventHandler(AppVolumesAgentControl_Load);
            Controls.SetChildIndex(txtParentActionType, 0);
            Controls.SetChildIndex(txtParentActionDescription, 0);
            Controls.SetChildIndex(txtParentActionName, 0);
            Controls.SetChildIndex(addressLabel, 0);
            Controls.SetChildIndex(addressTextBox, 0);
            Controls.SetChildIndex(portLabel, 0);
            Controls.SetChildIndex(portTextBox, 0);
            Controls.SetChildIndex(verLabel, 0);
            Controls.SetChildIndex(disableSSLCertiValidationCheckBox, 0);
            ((ISupportInitialize)errorProvider1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
