namespace Renvivan.BDD.TaskAction.forms
{
    partial class OptimizeControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptimizeControl));
            this.templatePathLabel = new System.Windows.Forms.Label();
            this.templateComboBox = new System.Windows.Forms.ComboBox();
            this.visualEffectGroupBox = new System.Windows.Forms.GroupBox();
            this.bgCustomizationCheckbox = new System.Windows.Forms.CheckBox();
            this.solidBackgroundCheckbox = new System.Windows.Forms.CheckBox();
            this.disableHwAccCheckBox = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.visualEffectComboBox = new System.Windows.Forms.ComboBox();
            this.backgroundButton = new System.Windows.Forms.Button();
            this.notificationGroupBox = new System.Windows.Forms.GroupBox();
            this.disableNotificationsCheckBox = new System.Windows.Forms.CheckBox();
            this.windowsUpdateGroupBox = new System.Windows.Forms.GroupBox();
            this.disableWindowsUpdateCheckBox = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.windowsSearchGroupBox = new System.Windows.Forms.GroupBox();
            this.showSearchboxAsIconCheckBox = new System.Windows.Forms.CheckBox();
            this.keepCortanaCheckBox = new System.Windows.Forms.CheckBox();
            this.buildInAppGroupBox = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.alarmCheckBox = new System.Windows.Forms.CheckBox();
            this.paintCheckBox = new System.Windows.Forms.CheckBox();
            this.msTeamsCheckBox = new System.Windows.Forms.CheckBox();
            this.outlookCheckBox = new System.Windows.Forms.CheckBox();
            this.stickyNotecheckBox = new System.Windows.Forms.CheckBox();
            this.photoCheckBox = new System.Windows.Forms.CheckBox();
            this.cameraCheckBox = new System.Windows.Forms.CheckBox();
            this.webExtCheckBox = new System.Windows.Forms.CheckBox();
            this.soundRecorderCheckBox = new System.Windows.Forms.CheckBox();
            this.sketchCheckBox = new System.Windows.Forms.CheckBox();
            this.calculatorCheckBox = new System.Windows.Forms.CheckBox();
            this.removeAllAppsCheckBox = new System.Windows.Forms.CheckBox();
            this.securityGroupBox = new System.Windows.Forms.GroupBox();
            this.disableOneDriveCheckBox = new System.Windows.Forms.CheckBox();
            this.enableHVCICheckBox = new System.Windows.Forms.CheckBox();
            this.enableSmartScreenCheckBox = new System.Windows.Forms.CheckBox();
            this.disableAntivirusCheckBox = new System.Windows.Forms.CheckBox();
            this.disableFirewallCheckBox = new System.Windows.Forms.CheckBox();
            this.disableSecurityCenterCheckBox = new System.Windows.Forms.CheckBox();
            this.commonOptionCheckbox = new System.Windows.Forms.CheckBox();
            this.importSelectionButton = new System.Windows.Forms.Button();
            this.importSelectionPathLabel = new System.Windows.Forms.Label();
            this.visualEffectGroupBox.SuspendLayout();
            this.notificationGroupBox.SuspendLayout();
            this.windowsUpdateGroupBox.SuspendLayout();
            this.windowsSearchGroupBox.SuspendLayout();
            this.buildInAppGroupBox.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.securityGroupBox.SuspendLayout();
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
            // templatePathLabel
            // 
            resources.ApplyResources(this.templatePathLabel, "templatePathLabel");
            this.templatePathLabel.Name = "templatePathLabel";
            // 
            // templateComboBox
            // 
            resources.ApplyResources(this.templateComboBox, "templateComboBox");
            this.templateComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.templateComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.templateComboBox.FormattingEnabled = true;
            this.templateComboBox.Name = "templateComboBox";
            this.templateComboBox.SelectedIndexChanged += new System.EventHandler(this.templateComboBox_SelectedIndexChanged);
            // 
            // visualEffectGroupBox
            // 
            resources.ApplyResources(this.visualEffectGroupBox, "visualEffectGroupBox");
            this.visualEffectGroupBox.Controls.Add(this.bgCustomizationCheckbox);
            this.visualEffectGroupBox.Controls.Add(this.solidBackgroundCheckbox);
            this.visualEffectGroupBox.Controls.Add(this.disableHwAccCheckBox);
            this.visualEffectGroupBox.Controls.Add(this.label1);
            this.visualEffectGroupBox.Controls.Add(this.visualEffectComboBox);
            this.visualEffectGroupBox.Controls.Add(this.backgroundButton);
            this.visualEffectGroupBox.Name = "visualEffectGroupBox";
            this.visualEffectGroupBox.TabStop = false;
            // 
            // bgCustomizationCheckbox
            // 
            resources.ApplyResources(this.bgCustomizationCheckbox, "bgCustomizationCheckbox");
            this.bgCustomizationCheckbox.Name = "bgCustomizationCheckbox";
            this.bgCustomizationCheckbox.UseVisualStyleBackColor = true;
            this.bgCustomizationCheckbox.CheckedChanged += new System.EventHandler(this.bgCustomizationCheckbox_CheckedChanged);
            // 
            // solidBackgroundCheckbox
            // 
            resources.ApplyResources(this.solidBackgroundCheckbox, "solidBackgroundCheckbox");
            this.solidBackgroundCheckbox.Name = "solidBackgroundCheckbox";
            this.solidBackgroundCheckbox.UseVisualStyleBackColor = true;
            this.solidBackgroundCheckbox.CheckedChanged += new System.EventHandler(this.solidColorCheckbox_CheckedChanged);
            // 
            // disableHwAccCheckBox
            // 
            resources.ApplyResources(this.disableHwAccCheckBox, "disableHwAccCheckBox");
            this.disableHwAccCheckBox.Name = "disableHwAccCheckBox";
            this.disableHwAccCheckBox.UseVisualStyleBackColor = true;
            this.disableHwAccCheckBox.CheckedChanged += new System.EventHandler(this.SelectedValueChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // visualEffectComboBox
            // 
            resources.ApplyResources(this.visualEffectComboBox, "visualEffectComboBox");
            this.visualEffectComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.visualEffectComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.visualEffectComboBox.FormattingEnabled = true;
            this.visualEffectComboBox.Name = "visualEffectComboBox";
            this.visualEffectComboBox.SelectedValueChanged += new System.EventHandler(this.SelectedValueChanged);
            // 
            // backgroundButton
            // 
            resources.ApplyResources(this.backgroundButton, "backgroundButton");
            this.backgroundButton.Name = "backgroundButton";
            this.backgroundButton.UseVisualStyleBackColor = true;
            this.backgroundButton.Click += new System.EventHandler(this.colorBtn_Click);
            // 
            // notificationGroupBox
            // 
            resources.ApplyResources(this.notificationGroupBox, "notificationGroupBox");
            this.notificationGroupBox.Controls.Add(this.disableNotificationsCheckBox);
            this.notificationGroupBox.Name = "notificationGroupBox";
            this.notificationGroupBox.TabStop = false;
            // 
            // disableNotificationsCheckBox
            // 
            resources.ApplyResources(this.disableNotificationsCheckBox, "disableNotificationsCheckBox");
            this.disableNotificationsCheckBox.Name = "disableNotificationsCheckBox";
            this.disableNotificationsCheckBox.UseVisualStyleBackColor = true;
            this.disableNotificationsCheckBox.CheckedChanged += new System.EventHandler(this.SelectedValueChanged);
            // 
            // windowsUpdateGroupBox
            // 
            resources.ApplyResources(this.windowsUpdateGroupBox, "windowsUpdateGroupBox");
            this.windowsUpdateGroupBox.Controls.Add(this.disableWindowsUpdateCheckBox);
            this.windowsUpdateGroupBox.Name = "windowsUpdateGroupBox";
            this.windowsUpdateGroupBox.TabStop = false;
            // 
            // disableWindowsUpdateCheckBox
            // 
            resources.ApplyResources(this.disableWindowsUpdateCheckBox, "disableWindowsUpdateCheckBox");
            this.disableWindowsUpdateCheckBox.Name = "disableWindowsUpdateCheckBox";
            this.disableWindowsUpdateCheckBox.UseVisualStyleBackColor = true;
            this.disableWindowsUpdateCheckBox.CheckedChanged += new System.EventHandler(this.SelectedValueChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // windowsSearchGroupBox
            // 
            resources.ApplyResources(this.windowsSearchGroupBox, "windowsSearchGroupBox");
            this.windowsSearchGroupBox.Controls.Add(this.showSearchboxAsIconCheckBox);
            this.windowsSearchGroupBox.Controls.Add(this.keepCortanaCheckBox);
            this.windowsSearchGroupBox.Name = "windowsSearchGroupBox";
            this.windowsSearchGroupBox.TabStop = false;
            // 
            // showSearchboxAsIconCheckBox
            // 
            resources.ApplyResources(this.showSearchboxAsIconCheckBox, "showSearchboxAsIconCheckBox");
            this.showSearchboxAsIconCheckBox.Name = "showSearchboxAsIconCheckBox";
            this.showSearchboxAsIconCheckBox.UseVisualStyleBackColor = true;
            this.showSearchboxAsIconCheckBox.CheckedChanged += new System.EventHandler(this.SelectedValueChanged);
            // 
            // keepCortanaCheckBox
            // 
            resources.ApplyResources(this.keepCortanaCheckBox, "keepCortanaCheckBox");
            this.keepCortanaCheckBox.Name = "keepCortanaCheckBox";
            this.keepCortanaCheckBox.UseVisualStyleBackColor = true;
            this.keepCortanaCheckBox.CheckedChanged += new System.EventHandler(this.SelectedValueChanged);
            // 
            // buildInAppGroupBox
            // 
            resources.ApplyResources(this.buildInAppGroupBox, "buildInAppGroupBox");
            this.buildInAppGroupBox.Controls.Add(this.groupBox2);
            this.buildInAppGroupBox.Controls.Add(this.removeAllAppsCheckBox);
            this.buildInAppGroupBox.Name = "buildInAppGroupBox";
            this.buildInAppGroupBox.TabStop = false;
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.alarmCheckBox);
            this.groupBox2.Controls.Add(this.paintCheckBox);
            this.groupBox2.Controls.Add(this.msTeamsCheckBox);
            this.groupBox2.Controls.Add(this.outlookCheckBox);
            this.groupBox2.Controls.Add(this.stickyNotecheckBox);
            this.groupBox2.Controls.Add(this.photoCheckBox);
            this.groupBox2.Controls.Add(this.cameraCheckBox);
            this.groupBox2.Controls.Add(this.webExtCheckBox);
            this.groupBox2.Controls.Add(this.soundRecorderCheckBox);
            this.groupBox2.Controls.Add(this.sketchCheckBox);
            this.groupBox2.Controls.Add(this.calculatorCheckBox);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // alarmCheckBox
            // 
            resources.ApplyResources(this.alarmCheckBox, "alarmCheckBox");
            this.alarmCheckBox.Name = "alarmCheckBox";
            this.alarmCheckBox.Tag = "Alarms";
            this.alarmCheckBox.UseVisualStyleBackColor = true;
            this.alarmCheckBox.CheckedChanged += new System.EventHandler(this.buildInApp_CheckedChanged);
            // 
            // paintCheckBox
            // 
            resources.ApplyResources(this.paintCheckBox, "paintCheckBox");
            this.paintCheckBox.Name = "paintCheckBox";
            this.paintCheckBox.Tag = "Paint";
            this.paintCheckBox.UseVisualStyleBackColor = true;
            this.paintCheckBox.CheckedChanged += new System.EventHandler(this.buildInApp_CheckedChanged);
            // 
            // msTeamsCheckBox
            // 
            resources.ApplyResources(this.msTeamsCheckBox, "msTeamsCheckBox");
            this.msTeamsCheckBox.Name = "msTeamsCheckBox";
            this.msTeamsCheckBox.Tag = "MSTeams";
            this.msTeamsCheckBox.UseVisualStyleBackColor = true;
            this.msTeamsCheckBox.CheckedChanged += new System.EventHandler(this.buildInApp_CheckedChanged);
            // 
            // outlookCheckBox
            // 
            resources.ApplyResources(this.outlookCheckBox, "outlookCheckBox");
            this.outlookCheckBox.Name = "outlookCheckBox";
            this.outlookCheckBox.Tag = "Outlook";
            this.outlookCheckBox.UseVisualStyleBackColor = true;
            this.outlookCheckBox.CheckedChanged += new System.EventHandler(this.buildInApp_CheckedChanged);
            // 
            // stickyNotecheckBox
            // 
            resources.ApplyResources(this.stickyNotecheckBox, "stickyNotecheckBox");
            this.stickyNotecheckBox.Name = "stickyNotecheckBox";
            this.stickyNotecheckBox.Tag = "StickyNotes";
            this.stickyNotecheckBox.UseVisualStyleBackColor = true;
            this.stickyNotecheckBox.CheckedChanged += new System.EventHandler(this.buildInApp_CheckedChanged);
            // 
            // photoCheckBox
            // 
            resources.ApplyResources(this.photoCheckBox, "photoCheckBox");
            this.photoCheckBox.Name = "photoCheckBox";
            this.photoCheckBox.Tag = "Photos";
            this.photoCheckBox.UseVisualStyleBackColor = true;
            this.photoCheckBox.CheckedChanged += new System.EventHandler(this.buildInApp_CheckedChanged);
            // 
            // cameraCheckBox
            // 
            resources.ApplyResources(this.cameraCheckBox, "cameraCheckBox");
            this.cameraCheckBox.Name = "cameraCheckBox";
            this.cameraCheckBox.Tag = "Camera";
            this.cameraCheckBox.UseVisualStyleBackColor = true;
            this.cameraCheckBox.CheckedChanged += new System.EventHandler(this.buildInApp_CheckedChanged);
            // 
            // webExtCheckBox
            // 
            resources.ApplyResources(this.webExtCheckBox, "webExtCheckBox");
            this.webExtCheckBox.Name = "webExtCheckBox";
            this.webExtCheckBox.Tag = "WebExtension";
            this.webExtCheckBox.UseVisualStyleBackColor = true;
            this.webExtCheckBox.CheckedChanged += new System.EventHandler(this.buildInApp_CheckedChanged);
            // 
            // soundRecorderCheckBox
            // 
            resources.ApplyResources(this.soundRecorderCheckBox, "soundRecorderCheckBox");
            this.soundRecorderCheckBox.Name = "soundRecorderCheckBox";
            this.soundRecorderCheckBox.Tag = "SoundRecorder";
            this.soundRecorderCheckBox.UseVisualStyleBackColor = true;
            this.soundRecorderCheckBox.CheckedChanged += new System.EventHandler(this.buildInApp_CheckedChanged);
            // 
            // sketchCheckBox
            // 
            resources.ApplyResources(this.sketchCheckBox, "sketchCheckBox");
            this.sketchCheckBox.Name = "sketchCheckBox";
            this.sketchCheckBox.Tag = "ScreenSketch";
            this.sketchCheckBox.UseVisualStyleBackColor = true;
            this.sketchCheckBox.CheckedChanged += new System.EventHandler(this.buildInApp_CheckedChanged);
            // 
            // calculatorCheckBox
            // 
            resources.ApplyResources(this.calculatorCheckBox, "calculatorCheckBox");
            this.calculatorCheckBox.Name = "calculatorCheckBox";
            this.calculatorCheckBox.Tag = "Calculator";
            this.calculatorCheckBox.UseVisualStyleBackColor = true;
            this.calculatorCheckBox.CheckedChanged += new System.EventHandler(this.buildInApp_CheckedChanged);
            // 
            // removeAllAppsCheckBox
            // 
            resources.ApplyResources(this.removeAllAppsCheckBox, "removeAllAppsCheckBox");
            this.removeAllAppsCheckBox.Name = "removeAllAppsCheckBox";
            this.removeAllAppsCheckBox.UseVisualStyleBackColor = true;
            this.removeAllAppsCheckBox.CheckedChanged += new System.EventHandler(this.removeAllAppsCheckBox_CheckedChanged);
            // 
            // securityGroupBox
            // 
            resources.ApplyResources(this.securityGroupBox, "securityGroupBox");
            this.securityGroupBox.Controls.Add(this.disableOneDriveCheckBox);
            this.securityGroupBox.Controls.Add(this.enableHVCICheckBox);
            this.securityGroupBox.Controls.Add(this.enableSmartScreenCheckBox);
            this.securityGroupBox.Controls.Add(this.disableAntivirusCheckBox);
            this.securityGroupBox.Controls.Add(this.disableFirewallCheckBox);
            this.securityGroupBox.Controls.Add(this.disableSecurityCenterCheckBox);
            this.securityGroupBox.Name = "securityGroupBox";
            this.securityGroupBox.TabStop = false;
            // 
            // disableOneDriveCheckBox
            // 
            resources.ApplyResources(this.disableOneDriveCheckBox, "disableOneDriveCheckBox");
            this.disableOneDriveCheckBox.Name = "disableOneDriveCheckBox";
            this.disableOneDriveCheckBox.UseVisualStyleBackColor = true;
            this.disableOneDriveCheckBox.CheckedChanged += new System.EventHandler(this.SelectedValueChanged);
            // 
            // enableHVCICheckBox
            // 
            resources.ApplyResources(this.enableHVCICheckBox, "enableHVCICheckBox");
            this.enableHVCICheckBox.Name = "enableHVCICheckBox";
            this.enableHVCICheckBox.UseVisualStyleBackColor = true;
            this.enableHVCICheckBox.CheckedChanged += new System.EventHandler(this.SelectedValueChanged);
            // 
            // enableSmartScreenCheckBox
            // 
            resources.ApplyResources(this.enableSmartScreenCheckBox, "enableSmartScreenCheckBox");
            this.enableSmartScreenCheckBox.Name = "enableSmartScreenCheckBox";
            this.enableSmartScreenCheckBox.UseVisualStyleBackColor = true;
            this.enableSmartScreenCheckBox.CheckedChanged += new System.EventHandler(this.SelectedValueChanged);
            // 
            // disableAntivirusCheckBox
            // 
            resources.ApplyResources(this.disableAntivirusCheckBox, "disableAntivirusCheckBox");
            this.disableAntivirusCheckBox.Name = "disableAntivirusCheckBox";
            this.disableAntivirusCheckBox.UseVisualStyleBackColor = true;
            this.disableAntivirusCheckBox.CheckedChanged += new System.EventHandler(this.SelectedValueChanged);
            // 
            // disableFirewallCheckBox
            // 
            resources.ApplyResources(this.disableFirewallCheckBox, "disableFirewallCheckBox");
            this.disableFirewallCheckBox.Name = "disableFirewallCheckBox";
            this.disableFirewallCheckBox.UseVisualStyleBackColor = true;
            this.disableFirewallCheckBox.CheckedChanged += new System.EventHandler(this.SelectedValueChanged);
            // 
            // disableSecurityCenterCheckBox
            // 
            resources.ApplyResources(this.disableSecurityCenterCheckBox, "disableSecurityCenterCheckBox");
            this.disableSecurityCenterCheckBox.BackColor = System.Drawing.SystemColors.Control;
            this.disableSecurityCenterCheckBox.Name = "disableSecurityCenterCheckBox";
            this.disableSecurityCenterCheckBox.UseVisualStyleBackColor = false;
            this.disableSecurityCenterCheckBox.CheckedChanged += new System.EventHandler(this.SelectedValueChanged);
            // 
            // commonOptionCheckbox
            // 
            resources.ApplyResources(this.commonOptionCheckbox, "commonOptionCheckbox");
            this.commonOptionCheckbox.Name = "commonOptionCheckbox";
            this.commonOptionCheckbox.UseVisualStyleBackColor = true;
            this.commonOptionCheckbox.CheckedChanged += new System.EventHandler(this.commonOptionCheckbox_CheckedChanged);
            // 
            // importSelectionButton
            // 
            resources.ApplyResources(this.importSelectionButton, "importSelectionButton");
            this.importSelectionButton.Name = "importSelectionButton";
            this.importSelectionButton.UseVisualStyleBackColor = true;
            this.importSelectionButton.Click += new System.EventHandler(this.importSelectionButton_Click);
            // 
            // importSelectionPathLabel
            // 
            resources.ApplyResources(this.importSelectionPathLabel, "importSelectionPathLabel");
            this.importSelectionPathLabel.Name = "importSelectionPathLabel";
            // 
            // OptimizeControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.importSelectionPathLabel);
            this.Controls.Add(this.importSelectionButton);
            this.Controls.Add(this.commonOptionCheckbox);
            this.Controls.Add(this.securityGroupBox);
            this.Controls.Add(this.buildInAppGroupBox);
            this.Controls.Add(this.windowsSearchGroupBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.windowsUpdateGroupBox);
            this.Controls.Add(this.notificationGroupBox);
            this.Controls.Add(this.visualEffectGroupBox);
            this.Controls.Add(this.templateComboBox);
            this.Controls.Add(this.templatePathLabel);
            this.Name = "OptimizeControl";
            this.Load += new System.EventHandler(this.OptimizeControl_Load);
            this.Controls.SetChildIndex(this.templatePathLabel, 0);
            this.Controls.SetChildIndex(this.templateComboBox, 0);
            this.Controls.SetChildIndex(this.visualEffectGroupBox, 0);
            this.Controls.SetChildIndex(this.notificationGroupBox, 0);
            this.Controls.SetChildIndex(this.windowsUpdateGroupBox, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.windowsSearchGroupBox, 0);
            this.Controls.SetChildIndex(this.buildInAppGroupBox, 0);
            this.Controls.SetChildIndex(this.securityGroupBox, 0);
            this.Controls.SetChildIndex(this.commonOptionCheckbox, 0);
            this.Controls.SetChildIndex(this.txtParentActionType, 0);
            this.Controls.SetChildIndex(this.txtParentActionDescription, 0);
            this.Controls.SetChildIndex(this.txtParentActionName, 0);
            this.Controls.SetChildIndex(this.importSelectionButton, 0);
            this.Controls.SetChildIndex(this.importSelectionPathLabel, 0);
            this.visualEffectGroupBox.ResumeLayout(false);
            this.visualEffectGroupBox.PerformLayout();
            this.notificationGroupBox.ResumeLayout(false);
            this.notificationGroupBox.PerformLayout();
            this.windowsUpdateGroupBox.ResumeLayout(false);
            this.windowsUpdateGroupBox.PerformLayout();
            this.windowsSearchGroupBox.ResumeLayout(false);
            this.windowsSearchGroupBox.PerformLayout();
            this.buildInAppGroupBox.ResumeLayout(false);
            this.buildInAppGroupBox.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.securityGroupBox.ResumeLayout(false);
            this.securityGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label templatePathLabel;
        private System.Windows.Forms.ComboBox templateComboBox;
        private System.Windows.Forms.GroupBox visualEffectGroupBox;
        private System.Windows.Forms.CheckBox disableHwAccCheckBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox visualEffectComboBox;
        private System.Windows.Forms.GroupBox notificationGroupBox;
        private System.Windows.Forms.CheckBox disableNotificationsCheckBox;
        private System.Windows.Forms.GroupBox windowsUpdateGroupBox;
        private System.Windows.Forms.CheckBox disableWindowsUpdateCheckBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox windowsSearchGroupBox;
        private System.Windows.Forms.CheckBox keepCortanaCheckBox;
        private System.Windows.Forms.CheckBox showSearchboxAsIconCheckBox;
        private System.Windows.Forms.GroupBox buildInAppGroupBox;
        private System.Windows.Forms.CheckBox removeAllAppsCheckBox;
        private System.Windows.Forms.Button backgroundButton;
        private System.Windows.Forms.GroupBox securityGroupBox;
        private System.Windows.Forms.CheckBox enableHVCICheckBox;
        private System.Windows.Forms.CheckBox enableSmartScreenCheckBox;
        private System.Windows.Forms.CheckBox disableAntivirusCheckBox;
        private System.Windows.Forms.CheckBox disableFirewallCheckBox;
        private System.Windows.Forms.CheckBox disableSecurityCenterCheckBox;
        private System.Windows.Forms.CheckBox alarmCheckBox;
        private System.Windows.Forms.CheckBox calculatorCheckBox;
        private System.Windows.Forms.CheckBox sketchCheckBox;
        private System.Windows.Forms.CheckBox stickyNotecheckBox;
        private System.Windows.Forms.CheckBox paintCheckBox;
        private System.Windows.Forms.CheckBox webExtCheckBox;
        private System.Windows.Forms.CheckBox cameraCheckBox;
        private System.Windows.Forms.CheckBox soundRecorderCheckBox;
        private System.Windows.Forms.CheckBox photoCheckBox;
        private System.Windows.Forms.CheckBox msTeamsCheckBox;
        private System.Windows.Forms.CheckBox outlookCheckBox;
        private System.Windows.Forms.CheckBox commonOptionCheckbox;
        private System.Windows.Forms.CheckBox bgCustomizationCheckbox;
        private System.Windows.Forms.CheckBox solidBackgroundCheckbox;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button importSelectionButton;
        private System.Windows.Forms.Label importSelectionPathLabel;
        private System.Windows.Forms.CheckBox disableOneDriveCheckBox;
    }
}
