/*
 * Builds a task sequence action page where the user picks which EvteTo Tools installer features to
 * install. When the page loads, it finds the EXE installer on the deployment share and extracts an
 * MSI from it if no msi folder exists yet. It then reads the MSI's features and adds one checkbox
 * per feature to three group boxes, restoring any selection saved earlier. ApplyChanges turns the
 * checked boxes, some parent features and a fixed feature list into the comma-separated Feature
 * property, and stores the installer file name. The Load handler and ApplyChanges share state
 * through _uiLoaded and _exeInstaller.
 */
using Microsoft.BDD.Workbench;
using Renvivan.BDD.TaskAction.common;
using Renvivan.BDD.TaskAction.Properties;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Message = Renvivan.BDD.TaskAction.Properties.Message;

namespace Renvivan.BDD.TaskAction.forms
{
    public class EvteToToolsControl : TaskSequenceActionControl
    {
        /// <summary>
        /// Set only by the Load handler. While false, ApplyChanges passes straight to the base
        /// class and does not build or validate features.
        /// </summary>
        private bool _uiLoaded = false;

        /// <summary>
        /// Full installer path. It is assigned only after both the EXE and the extracted MSI
        /// validate, so it stays null if Load failed at either step or threw.
        /// </summary>
        private string _exeInstaller;

        /// <summary>
        /// Owns the tooltips created in DrawCheckBox, so Dispose releases them with the control.
        /// </summary>
        private IContainer components = new Container();

        private GroupBox deviceDriverGroupBox;

        private GroupBox vmciGroupBox;

        private GroupBox toolboxGroupBox;

        private Label verLabel;

        /// <summary>
        /// Only builds the controls. Unlike the page-data constructor, it sets no action text, no
        /// deployment path, no size limits and no Initialized flag.
        /// </summary>
        public EvteToToolsControl()
        {
            this.InitializeComponent();
        }
        public EvteToToolsControl(SmsPageData pageData)
            : base(pageData)
        {
            this.InitializeComponent();
            this.txtParentActionType.Text = "Renvivan Horizon " + Message.Installation;
            this.txtParentActionName.Text = "EvteTo Tools";
            // Stored during construction, so it is already set when the Load handler's CommonUtil
            // calls run.
            CommonUtil.DeploymentPath = MdtBasicInfo.CurrentDeploymentShareLocation(pageData.PSDriveName);
            // Width is fixed at 398 while height may range up to 1040. DrawCheckBox sets the
            // actual height, and AutoScroll covers content beyond the limit.
            base.MinimumSize = new Size(398, 520);
            base.MaximumSize = new Size(398, 1040);
            base.AutoScroll = true;
            base.Initialized = true;
        }
        protected override bool ApplyChanges(out Control errorControl, out bool showError)
        {
            // Without a load there are no checkboxes, so feature building is skipped and the
            // stored Feature and ExeInstaller values are not rebuilt.
            if (!_uiLoaded)
            {
                return base.ApplyChanges(out errorControl, out showError);
            }

            // Verify we don't have any UI errors waiting to be fixed
            if (HasError(out errorControl))
            {
                // Clearing errorControl and showError before returning false rejects the change
                // without the base class showing its own error.
                base.FixErrors();
                errorControl = null;
                showError = false;
                return false;
            }

            // Null here means Load never reached a valid installer and MSI pair, so nothing can be
            // applied.
            if (_exeInstaller == null)
            {
                CommonUtil.ShowMessageBox(Message.NotFound_PromptText_1 + " EvteTo Tools " + Message.Installer + ". \r\n" + Message.NotFound_PromptText_2 + " " + DeploymentShareFolder.EvteToTools, this.txtParentActionName.Text);
                errorControl = null;
                showError = false;
                return false;
            }

            // Verify we have selected at least one feature
            string toolboxOption = CommonUtil.GetInstallFeature(toolboxGroupBox);
            string vmciOption = CommonUtil.GetInstallFeature(vmciGroupBox);
            string driverOption = CommonUtil.GetInstallFeature(deviceDriverGroupBox);
            StringBuilder strVmwTools = new StringBuilder();

            if (!string.IsNullOrEmpty(toolboxOption))
            {
                strVmwTools.Append(",").Append(toolboxOption);
            }

            if (!string.IsNullOrEmpty(vmciOption))
            {
                strVmwTools.Append(",").Append(vmciOption);
                // DrawCheckBox never shows the VMCI parent feature, so it is added here whenever
                // any child in that group is chosen. Contains checks the whole string, so any
                // earlier text containing "VMCI" also prevents the add.
                if (!strVmwTools.ToString().Contains("VMCI"))
                {
                    strVmwTools.Append(",").Append("VMCI");
                }
            }

            if (!string.IsNullOrEmpty(driverOption))
            {
                strVmwTools.Append(",").Append(driverOption);
                // Same rule for the Drivers parent feature, which DrawCheckBox also hides.
                if (!strVmwTools.ToString().Contains("Drivers"))
                {
                    strVmwTools.Append(",").Append("Drivers");
                }
            }

            // Example: if only toolbox option "X" is chosen, the builder holds
            // ",X,TrayIcon,VGAuth,Common,Toolbox,Plugins,Unity", and Feature becomes
            // "X,TrayIcon,...". With no options chosen, the fixed list is not stored at all.
            if (strVmwTools.Length > 0)
            {
                // Always include:
                // TrayIcon,VGAuth,Common,Toolbox,Plugins,Unity
                strVmwTools.Append(",").Append("TrayIcon,VGAuth,Common,Toolbox,Plugins,Unity");

                base.PropertyManager["Feature"].StringValue = strVmwTools.ToString().Substring(1);
            }
            else
            {
                CommonUtil.ShowMessageBox(Message.NoInstallOptionSelected, this.txtParentActionName.Text);
                errorControl = null;
                showError = false;
                return false;
            }

            // Only the file name is saved, not the full path.
            base.PropertyManager["ExeInstaller"].StringValue = Path.GetFileName(_exeInstaller);

            return base.ApplyChanges(out errorControl, out showError);
        }
        private void EvteToToolsControl_Load(object sender, EventArgs e)
        {
            // Set before any check, so even if the installer turns out to be missing, ApplyChanges
            // still runs its checks and reports the missing installer.
            this._uiLoaded = true;

            WaitingForm formWait = new WaitingForm();
            try
            {
                // Check to see if we have imported the product
                string exeInstallerPath = CommonUtil.ValidateExeInstaller(SupportProduct.EvteToTools, "EvteTo Tools", string.Empty, "EvteTo, Inc.");
                string msiPath;

                if (exeInstallerPath == null)
                {
                    CommonUtil.ShowMessageBox(Message.NotFound_PromptText_1 + " EvteTo Tools " + Message.Installer + ". \r\n" + Message.NotFound_PromptText_2 + " " + DeploymentShareFolder.EvteToTools, this.txtParentActionName.Text);
                    return;
                }
                else
                {
                    // An existing folder named by appending "msi" to the share folder path is
                    // taken as a sign that extraction already happened.
                    if (!Directory.Exists(DeploymentShareFolder.EvteToTools + "msi"))
                    {
                        formWait.Text = Message.PleaseWait;
                        formWait.SetInfo(Message.ExtractVmToolsMsi);
                        formWait.Show();
                        CommonUtil.ExtractEvteToToolsMsi(exeInstallerPath);
                        // On this path the wait form closes only after a normal return; if
                        // extraction throws, the catch block closes it.
                        formWait.Close();
                    }

                    // Verify whether EvteTo Tools extracted properly
                    msiPath = CommonUtil.ValidateExtractedMsi(SupportProduct.EvteToTools);
                    // Returning here leaves _exeInstaller null, which makes ApplyChanges refuse to
                    // save.
                    if (msiPath == null)
                    {
                        CommonUtil.ShowMessageBox(Message.NotFoundVmToolsMsi, this.txtParentActionName.Text);
                        return;
                    }
                    else
                    {
                        _exeInstaller = exeInstallerPath;
                        FileVersionInfo verInfo = CommonUtil.GetExeInstallerVersionInfo(_exeInstaller);
                        CommonUtil.PrintVersionInfo(verLabel, verInfo.ProductName, verInfo.FileVersion);
                    }
                }

                // Query installer to retrieve install features
                var featureList = CommonUtil.QueryInstallerFeature(msiPath);
                this.DrawCheckBox(featureList, this.deviceDriverGroupBox.Controls, this.vmciGroupBox.Controls, this.toolboxGroupBox.Controls);

                // Page has been loaded already, load last option
                if (!string.IsNullOrEmpty(base.PropertyManager["Feature"].StringValue))
                {
                    string lastOption = base.PropertyManager["Feature"].StringValue;
                    CommonUtil.LoadLastCheckboxSelection(lastOption, this.deviceDriverGroupBox.Controls);
                    CommonUtil.LoadLastCheckboxSelection(lastOption, this.vmciGroupBox.Controls);
                    CommonUtil.LoadLastCheckboxSelection(lastOption, this.toolboxGroupBox.Controls);
                }
            }
            catch (Exception ex)
            {
                formWait.Close();
                CommonUtil.ShowMessageBox(ex.Message, null);
            }
        }
        public void DrawCheckBox(System.Collections.Generic.List<InstallationFeature> list, Control.ControlCollection deviceGbControl, Control.ControlCollection vmciGbControl, Control.ControlCollection toolboxGbControl)
        {
            // Each group box keeps its own running Y position. Starting at 20 places the first
            // checkbox below the group caption.
            int deviceYOffset = 20, vmciYOffset = 20, toolboxYOffset = 20;

            var localization = new Localization(SupportProduct.EvteToTools, Localization.GetTwoLetterLanguageName());
            foreach (InstallationFeature feature in list)
            {
                if (!string.IsNullOrEmpty(feature.Text) && !string.IsNullOrEmpty(feature.Description))
                {
                    // Parent features and features with Order 0 get no checkbox. ApplyChanges adds
                    // the Drivers and VMCI parents back automatically.
                    if (feature.Code.Equals("Drivers") || feature.Code.Equals("VMCI") || feature.Order == 0)
                        continue;

                    CheckBox chk = new CheckBox();
                    chk.AutoSize = false;
                    chk.Width = 330;
                    chk.CheckAlign = ContentAlignment.TopLeft;
                    chk.TextAlign = ContentAlignment.TopLeft;
                    chk.Tag = feature.Code;

                    string displayText = localization.GetFeatureName(feature.Parent, feature.Code);
                    chk.Text = displayText ?? feature.Text;
                    // Text of 60 or more characters gets a height of 34 so it can wrap to a second
                    // line within the 330-pixel width.
                    chk.Height = chk.Text.Length >= 60 ? 34 : 20;
                    chk.Name = feature.Code;

                    ToolTip tooltip = new ToolTip(components);
                    string description = localization.GetFeatureDescription(feature.Parent, feature.Code);
                    // The localized description is used first, then the installer's own
                    // description, then an empty string.
                    tooltip.SetToolTip(chk, description ?? feature.Description ?? "");

                    if (feature.IsSelectedByDefault())
                    {
                        chk.Checked = true;

                        // Uncheck Audio and VMXNet if selected by default
                        if (feature.Code.Equals("Audio") || feature.Code.Equals("VMXNet"))
                        {
                            chk.Checked = false;
                        }
                    }
                    // The handler is attached after the initial Checked value is set, so drawing
                    // the boxes does not mark the page dirty.
                    chk.CheckedChanged += new EventHandler(this.SelectedValueChanged);

                    // Features whose parent matches none of these three branches get a checkbox
                    // that is never added to the page.
                    if (feature.Parent.Equals("VMCI") || feature.Parent.Equals("FileIntrospection"))
                    {
                        chk.Location = new Point(10, vmciYOffset);
                        vmciYOffset = vmciYOffset + chk.Height;
                        vmciGbControl.Add(chk);
                    }
                    else if (feature.Parent.Equals("Drivers"))
                    {
                        chk.Location = new Point(10, deviceYOffset);
                        deviceYOffset = deviceYOffset + chk.Height;
                        deviceGbControl.Add(chk);
                    }
                    else if (feature.Parent.Equals("Toolbox"))
                    {
                        chk.Location = new Point(10, toolboxYOffset);
                        toolboxYOffset = toolboxYOffset + chk.Height;
                        toolboxGbControl.Add(chk);
                    }
                }
            }

            // Example: three 20-pixel boxes move the offset from 20 to 80, giving a group height
            // of 90.
            this.toolboxGroupBox.Height = toolboxYOffset + 10;
            this.deviceDriverGroupBox.Height = deviceYOffset + 10;
            this.vmciGroupBox.Height = vmciYOffset + 10;

            // Sets the control height to the three group heights plus 20. The maximum set in the
            // constructor limits the result.
            this.Height = this.deviceDriverGroupBox.Height + this.toolboxGroupBox.Height + this.vmciGroupBox.Height + 20;

            // Stacks the groups as toolbox, drivers, then VMCI. Example: with a toolbox height of
            // 90 and a drivers height of 50, drivers sits at Y 245 and VMCI at Y 300.
            this.deviceDriverGroupBox.Location = new Point(17, toolboxYOffset + 165);
            this.vmciGroupBox.Location = new Point(17, this.toolboxGroupBox.Height + this.deviceDriverGroupBox.Height + 160);
        }
        private void SelectedValueChanged(object sender, EventArgs e)
        {
            // Any checkbox toggle marks the page as having unsaved changes.
            base.SetDirtyFlag(true);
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
        /// Position, size and text of each control come from the class resources. The Load handler,
        /// which fills the group boxes, is attached here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(EvteToToolsControl));
            this.deviceDriverGroupBox = new GroupBox();
            this.vmciGroupBox = new GroupBox();
            this.toolboxGroupBox = new GroupBox();
            this.verLabel = new Label();
            base.SuspendLayout();
            resources.ApplyResources(this.txtParentActionType, "txtParentActionType");
            resources.ApplyResources(this.txtParentActionDescription, "txtParentActionDescription");
            resources.ApplyResources(this.txtParentActionName, "txtParentActionName");
            resources.ApplyResources(this.deviceDriverGroupBox, "deviceDriverGroupBox");
            this.deviceDriverGroupBox.Name = "deviceDriverGroupBox";
            this.deviceDriverGroupBox.TabStop = false;
            resources.ApplyResources(this.vmciGroupBox, "vmciGroupBox");
            this.vmciGroupBox.Name = "vmciGroupBox";
            this.vmciGroupBox.TabStop = false;
            resources.ApplyResources(this.toolboxGroupBox, "toolboxGroupBox");
            this.toolboxGroupBox.Name = "toolboxGroupBox";
            this.toolboxGroupBox.TabStop = false;
            resources.ApplyResources(this.verLabel, "verLabel");
            this.verLabel.Name = "verLabel";
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.verLabel);
            base.Controls.Add(this.toolboxGroupBox);
            base.Controls.Add(this.vmciGroupBox);
            base.Controls.Add(this.deviceDriverGroupBox);
            base.Name = "EvteToToolsControl";
            this.Load += new EventHandler(EvteToToolsControl_Load);
            base.Controls.SetChildIndex(this.txtParentActionType, 0);
            base.Controls.SetChildIndex(this.txtParentActionDescription, 0);
            base.Controls.SetChildIndex(this.txtParentActionName, 0);
            base.Controls.SetChildIndex(this.deviceDriverGroupBox, 0);
            base.Controls.SetChildIndex(this.vmciGroupBox, 0);
            base.Controls.SetChildIndex(this.toolboxGroupBox, 0);
            base.Controls.SetChildIndex(this.verLabel, 0);
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
