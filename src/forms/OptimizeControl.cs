/*
 * Provides the settings UI for a task-sequence step that runs the OSOT optimizer. It lists the
 * templates, collects the common options and turns them into the argument string saved as
 * OptimizeCfg. On load it looks up the optimizer executable, fills the template and visual-effect
 * lists, and binds most checkboxes to the shared _commonOption cache. It then restores earlier
 * choices through ReloadData, whose Load*Cfg parsers read back the strings that the matching
 * Get*Cfg builders wrote. The built-in app checkboxes are not bound and feed
 * _commonOption.RemainedAppDic through buildInApp_CheckedChanged. ApplyChanges saves every piece
 * to PropertyManager, and GetSecurityCfg also edits the GeneralizeCfg variable in the
 * task-sequence XML.
 */
using Renvivan.BDD.TaskAction.common;
using Renvivan.BDD.TaskAction.model;
using Renvivan.BDD.TaskAction.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Message = Renvivan.BDD.TaskAction.Properties.Message;
using System.Xml;

namespace Renvivan.BDD.TaskAction.forms
{
    /// <summary>
    /// User control to wrap up the UI of Horizon optimization
    /// </summary>
    public partial class OptimizeControl : Microsoft.BDD.Workbench.TaskSequenceActionControl
    {
        /// <summary>
        /// Parameterless constructor that only builds the controls; it does not set _pageData or
        /// _osotDsFolder, which the page-data constructor fills in.
        /// </summary>
        public OptimizeControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Tokens written into the generated switches and compared against them when parsing; the
        /// comparisons in the Load*Cfg methods are case-sensitive.
        /// </summary>
        private const string ENABLE = "Enable";
        private const string DISABLE = "Disable";
        /// <summary>
        /// Set by OptimizeControl_Load. Until then ApplyChanges returns the base result without
        /// writing any property, because the combo boxes and bindings it reads are not set up yet.
        /// </summary>
        private bool _uiLoaded = false;
        /// <summary>
        /// Whether the current template accepts common options; it comes from the template item's
        /// flag or from the saved EnableCommonOptions value.
        /// </summary>
        private bool _supportCommonOption = false;
        /// <summary>
        /// Path returned by the executable lookup in OptimizeControl_Load. Null means the tool was
        /// not found, and ApplyChanges then refuses to save; only the file name is stored.
        /// </summary>
        private string _osotExe;
        /// <summary>
        /// Display text of the selected template, such as "My Templates\a.xml". ApplyChanges saves
        /// it as TemplateCfg, and the selection handler compares it with that saved value.
        /// </summary>
        private string _selectedTemplate;
        /// <summary>
        /// OSOT folder: the dialog's start folder and the prefix stripped from imported selection
        /// paths.
        /// </summary>
        private string _osotDsFolder;
        /// <summary>
        /// Kept for UpdateDisabledStatusForAntivirusStep, which climbs from its currentNode to
        /// reach the whole task-sequence XML.
        /// </summary>
        private Microsoft.BDD.Workbench.SmsPageData _pageData;

        /// <summary>
        /// cache all UI configuration
        /// </summary>
        private readonly CommonOption _commonOption = new CommonOption();

        /// <summary>
        /// Initialize with supplied pageData
        /// </summary>
        /// <param name="pageData">context</param>
        public OptimizeControl(Microsoft.BDD.Workbench.SmsPageData pageData)
            : base(pageData)
        {
            // The designer controls must exist before the inherited text boxes are filled and the
            // layout is adjusted below.
            InitializeComponent();

            txtParentActionType.Text = "Windows OS Optimization Tool for Renvivan Horizon";
            txtParentActionName.Text = "Optimize";
            // Static and shared: LoadAppliedOptimizationCfg later joins this path with the OSOT
            // folder to check that an imported selection file still exists.
            CommonUtil.DeploymentPath = MdtBasicInfo.CurrentDeploymentShareLocation(pageData.PSDriveName);
            _osotDsFolder = DeploymentShareFolder.OSOT;
            _pageData = pageData;

            // Only the two-letter code is used, so for example "fr-CA" and "fr-FR" both select the
            // "fr" layout.
            string currentLan = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
            ChangeLayoutByLanguage(currentLan);

            // Marks the control as initialized only after the layout has been adjusted.
            Initialized = true;
        }

        /// <summary>
        /// Change layout by local language
        /// </summary>
        /// <param name="language">current local language</param>
        private void ChangeLayoutByLanguage(string language)
        {
            // Every language other than "en" gets a scrollable control sized between 398x512 and
            // 650x1060, plus wider groups. zh, ja, ko, es and fr then get further per-control
            // shifts, and any other language keeps just these common adjustments.
            if (!LanguageSupport.en.ToString().Equals(language))
            {
                this.MinimumSize = new Size(398, 512);
                this.MaximumSize = new Size(650, 1060);
                this.AutoScroll = true;

                CommonUtil.ResizeControl(visualEffectGroupBox, 70, 0);
                CommonUtil.ResizeControl(notificationGroupBox, 20, 0);
                CommonUtil.ResizeControl(windowsUpdateGroupBox, 50, 0);
                CommonUtil.ResizeControl(windowsSearchGroupBox, 70, 0);
                CommonUtil.ResizeControl(securityGroupBox, 40, 0);
                CommonUtil.ResizeControl(buildInAppGroupBox, 30, 0);
                CommonUtil.ResizeControl(groupBox2, 30, 0);


                // windowsUpdateGroupBox is moved twice, so its total shift is the sum of both
                // calls.
                CommonUtil.MoveControl(windowsUpdateGroupBox, 20, 0);
                CommonUtil.MoveControl(windowsUpdateGroupBox, 20, 0);

                CommonUtil.MoveControl(visualEffectComboBox, 6, 0);
                CommonUtil.MoveControl(showSearchboxAsIconCheckBox, 30, 0);
                CommonUtil.MoveControl(securityGroupBox, 30, 0);

                // The codes are compared with the enum member names, so they must match exactly,
                // for example "zh".
                if (LanguageSupport.zh.ToString().Equals(language))
                {
                    CommonUtil.MoveControl(backgroundButton, -60, 0);
                }
                else if (LanguageSupport.ja.ToString().Equals(language))
                {
                    CommonUtil.MoveControl(templateComboBox, 6, 0);
                    CommonUtil.MoveControl(commonOptionCheckbox, 6, 0);
                    CommonUtil.MoveControl(backgroundButton, -50, 0);
                }
                else if (LanguageSupport.ko.ToString().Equals(language))
                {
                    CommonUtil.MoveControl(templateComboBox, 6, 0);
                    CommonUtil.MoveControl(commonOptionCheckbox, 6, 0);
                    CommonUtil.MoveControl(backgroundButton, -50, 0);
                }
                else if (LanguageSupport.es.ToString().Equals(language)
                    || LanguageSupport.fr.ToString().Equals(language))
                {
                    // For es and fr the search-box checkbox stops auto-sizing and gets a fixed
                    // 230x40, top-left aligned box. The search group grows by 13, and the two
                    // groups below move down by 12 to match.
                    CommonUtil.MoveControl(showSearchboxAsIconCheckBox, 40, 0);
                    CommonUtil.ResizeControl(showSearchboxAsIconCheckBox, 70, 0);
                    showSearchboxAsIconCheckBox.AutoSize = false;
                    showSearchboxAsIconCheckBox.Width = 230;
                    showSearchboxAsIconCheckBox.Height = 40;
                    showSearchboxAsIconCheckBox.CheckAlign = ContentAlignment.TopLeft;
                    showSearchboxAsIconCheckBox.TextAlign = ContentAlignment.TopLeft;

                    CommonUtil.ResizeControl(windowsSearchGroupBox, 0, 13);

                    CommonUtil.MoveControl(buildInAppGroupBox, 0, 12);
                    CommonUtil.MoveControl(securityGroupBox, 0, 12);

                    CommonUtil.MoveControl(photoCheckBox, 0, 20);
                    CommonUtil.MoveControl(paintCheckBox, 0, 20);
                    if (LanguageSupport.fr.ToString().Equals(language))
                    {
                        CommonUtil.MoveControl(backgroundButton, 20, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Reload data from property manager
        /// </summary>
        private void ReloadData()
        {
            // Each saved string is applied only when it is non-empty; a missing key leaves its
            // controls at the defaults set in OptimizeControl_Load. The template is matched by its
            // display text.
            if (!string.IsNullOrEmpty(PropertyManager["TemplateCfg"].StringValue))
            {
                CommonUtil.LoadLastComboboxSelectionByDisplayText(PropertyManager["TemplateCfg"].StringValue, this.templateComboBox);
            }

            // The bindings already exist when this runs, so checkbox values set by the parsers
            // also reach _commonOption.
            string vfCfg = PropertyManager["VisualEffectCfg"].StringValue;
            if (!string.IsNullOrEmpty(vfCfg))
            {
                LoadVisualEffectCfg(vfCfg);
            }

            if (!string.IsNullOrEmpty(PropertyManager["ApplyOptimization"].StringValue))
            {
                LoadAppliedOptimizationCfg(PropertyManager["ApplyOptimization"].StringValue);
            }

            if (!string.IsNullOrEmpty(PropertyManager["NotificationCfg"].StringValue))
            {
                LoadNotificationCfg(PropertyManager["NotificationCfg"].StringValue);
            }

            if (!string.IsNullOrEmpty(PropertyManager["WindowsUpdateCfg"].StringValue))
            {
                LoadWindowsUpdateCfg(PropertyManager["WindowsUpdateCfg"].StringValue);
            }

            if (!string.IsNullOrEmpty(PropertyManager["WindowsSearchCfg"].StringValue))
            {
                LoadWindowsSearchCfg(PropertyManager["WindowsSearchCfg"].StringValue);
            }

            if (!string.IsNullOrEmpty(PropertyManager["StoreAppCfg"].StringValue))
            {
                LoadStoreAppCfg(PropertyManager["StoreAppCfg"].StringValue);
            }

            if (!string.IsNullOrEmpty(PropertyManager["BackgroundColorCfg"].StringValue))
            {
                LoadBackgroundColorCfg(PropertyManager["BackgroundColorCfg"].StringValue);
            }

            if (!string.IsNullOrEmpty(PropertyManager["SecurityCfg"].StringValue))
            {
                LoadSecurityCfg(PropertyManager["SecurityCfg"].StringValue);
            }

            // An empty value counts as true. Otherwise bool.Parse is used, which accepts "true" or
            // "false" in any case and throws on anything else; ApplyChanges always writes
            // lowercase.
            string supportCommonOption = PropertyManager["EnableCommonOptions"].StringValue;
            _supportCommonOption = string.IsNullOrEmpty(supportCommonOption) ? true : bool.Parse(supportCommonOption);

            // Setting Checked raises commonOptionCheckbox_CheckedChanged only when the value
            // changes, so the explicit visibility call also covers an unchanged value.
            commonOptionCheckbox.Checked = _supportCommonOption;
            ChangeCommonOptionVisibility(_supportCommonOption);
        }

        /// <summary>
        /// Save configure to property manager
        /// </summary>
        /// <param name="errorControl">error control</param>
        /// <param name="showError">determine if show error message</param>
        /// <returns>save result</returns>
        protected override bool ApplyChanges(out Control errorControl, out bool showError)
        {
            // Without the Load event the combo boxes are empty and _osotExe is null, so nothing is
            // written here.
            if (!_uiLoaded)
            {
                return base.ApplyChanges(out errorControl, out showError);
            }

            // When validation fails the step is not saved: FixErrors runs and the method reports
            // failure with no error control.
            if (this.HasError(out errorControl))
            {
                this.FixErrors();
                errorControl = null;
                showError = false; return false;
            }

            // Shows the same message as OptimizeControl_Load; the save keeps failing until the
            // executable is present.
            if (_osotExe == null)
            {
                CommonUtil.ShowMessageBox(Message.NotFound_PromptText_1 + " Renvivan Horizon OSOT " + Message.Application + ". \r\n" + Message.NotFound_PromptText_2 + " " + DeploymentShareFolder.OSOT, txtParentActionName.Text);
                errorControl = null;
                showError = false; return false;
            }

            StringBuilder optimizeCfg = new StringBuilder("-o");

            string templatePath;
            if (!string.IsNullOrEmpty(PropertyManager["ApplyOptimization"].StringValue))
            {
                // The path is stored relative to the OSOT folder, so the ".\" prefix makes the
                // optimizer resolve it relative to its own working folder. Escaping turns spaces
                // into %20 so the value remains one command-line token.
                string apply = System.Uri.EscapeUriString(string.Format(@".\{0}", PropertyManager["ApplyOptimization"].StringValue));
                optimizeCfg.Append(" ").Append("no-item")
                    .Append(" -ApplyOptimization " + apply);
            }
            // Separates "-o", or the -ApplyOptimization value, from the "-t" switch that follows.
            optimizeCfg.Append(" ");

            // The template is saved unescaped for ReloadData; only the copy used on the command
            // line is escaped.
            PropertyManager["TemplateCfg"].StringValue = _selectedTemplate;
            // Written as lowercase "true" or "false", which ReloadData parses back.
            PropertyManager["EnableCommonOptions"].StringValue = commonOptionCheckbox.Checked.ToString().ToLower();
            templatePath = System.Uri.EscapeUriString(PropertyManager["TemplateCfg"].StringValue);

            // With common options on, each Get*Cfg result is both saved for ReloadData and
            // appended after the template with single spaces, in this order: visual effect,
            // notification, update, search, store apps, background, security.
            if (commonOptionCheckbox.Checked)
            {
                PropertyManager["VisualEffectCfg"].StringValue = GetVisualEffectCfg();
                PropertyManager["NotificationCfg"].StringValue = GetNotificationCfg();
                PropertyManager["WindowsUpdateCfg"].StringValue = GetWindowsUpdateCfg();
                PropertyManager["WindowsSearchCfg"].StringValue = GetWindowsSearchCfg();
                PropertyManager["StoreAppCfg"].StringValue = GetStoreAppCfg();
                PropertyManager["BackgroundColorCfg"].StringValue = GetBackgroundColorCfg();
                // Besides returning the switches, GetSecurityCfg updates the GeneralizeCfg
                // variable in the task-sequence XML.
                PropertyManager["SecurityCfg"].StringValue = GetSecurityCfg();

                optimizeCfg.Append("-t ").Append(templatePath);
                optimizeCfg.Append(" ");
                optimizeCfg.Append(PropertyManager["VisualEffectCfg"].StringValue);
                optimizeCfg.Append(" ");
                optimizeCfg.Append(PropertyManager["NotificationCfg"].StringValue);
                optimizeCfg.Append(" ");
                optimizeCfg.Append(PropertyManager["WindowsUpdateCfg"].StringValue);
                optimizeCfg.Append(" ");
                optimizeCfg.Append(PropertyManager["WindowsSearchCfg"].StringValue);
                optimizeCfg.Append(" ");
                optimizeCfg.Append(PropertyManager["StoreAppCfg"].StringValue);
                optimizeCfg.Append(" ");
                optimizeCfg.Append(PropertyManager["BackgroundColorCfg"].StringValue);
                optimizeCfg.Append(" ");
                optimizeCfg.Append(PropertyManager["SecurityCfg"].StringValue);
            }
            else
            {
                // Clearing these makes ReloadData skip their parsers next time, so the controls
                // start from their defaults.
                PropertyManager["VisualEffectCfg"].StringValue = string.Empty;
                PropertyManager["NotificationCfg"].StringValue = string.Empty;
                PropertyManager["WindowsUpdateCfg"].StringValue = string.Empty;
                PropertyManager["WindowsSearchCfg"].StringValue = string.Empty;
                PropertyManager["StoreAppCfg"].StringValue = string.Empty;
                PropertyManager["BackgroundColorCfg"].StringValue = string.Empty;
                PropertyManager["SecurityCfg"].StringValue = string.Empty;

                optimizeCfg.Append("-t ").Append(templatePath);
            }

            // "-v" always ends the argument string, whichever branch ran.
            PropertyManager["OptimizeCfg"].StringValue = optimizeCfg.Append(" ").Append("-v").ToString();

            // Only the file name is stored, not the full path.
            PropertyManager["OsotToolFileName"].StringValue = Path.GetFileName(_osotExe);

            return base.ApplyChanges(out errorControl, out showError);
        }

        /// <summary>
        /// Gets the visual effect configure.
        /// </summary>
        /// <returns></returns>
        private string GetVisualEffectCfg()
        {
            // The level comes from the combo item value through the binding, and the flag comes
            // straight from the checkbox. For example, balanced with the box checked gives
            // "-VisualEffect balanced DisableHardwareAcceleration".
            return string.Format("-VisualEffect {0} {1}"
                , _commonOption.VisualEffect
                , disableHwAccCheckBox.Checked ? "DisableHardwareAcceleration" : "EnableHardwareAcceleration");
        }

        /// <summary>
        /// Load visual effect configure
        /// </summary>
        /// <param name="cfg">optimize configure</param>
        private void LoadVisualEffectCfg(string cfg)
        {
            // Expects at least three space-separated tokens, as written by GetVisualEffectCfg.
            // Token 1 maps to the item order of InitVisualEffectComboBox (quality 0, balanced 1,
            // performance 2); an unknown token leaves the selection as it is.
            string[] str = cfg.Split(new[] { ' ' });
            if (str[1].Equals("quality"))
            {
                visualEffectComboBox.SelectedIndex = 0;
            }
            else if (str[1].Equals("balanced"))
            {
                visualEffectComboBox.SelectedIndex = 1;
            }
            else if (str[1].Equals("performance"))
            {
                visualEffectComboBox.SelectedIndex = 2;
            }

            if ("EnableHardwareAcceleration".Equals(str[2]))
            {
                disableHwAccCheckBox.Checked = false;
            }
            else if ("DisableHardwareAcceleration".Equals(str[2]))
            {
                disableHwAccCheckBox.Checked = true;
            }
        }

        /// <summary>
        /// Gets the notification configure.
        /// </summary>
        /// <returns></returns>
        private string GetNotificationCfg()
        {
            // Gives "-Notification Disable" when the option is checked, otherwise "-Notification
            // Enable".
            return string.Format("-Notification {0}", _commonOption.DisableNotification ? DISABLE : ENABLE);
        }

        /// <summary>
        /// Gets the LoadAppliedOptimizationConfiguration
        /// </summary>
        /// <param name="cfg"></param>
        private void LoadAppliedOptimizationCfg(string cfg)
        {
            // Any %XX sequences are unescaped before the existence check. If the file is gone the
            // property is cleared, so ApplyChanges leaves out -ApplyOptimization, and the label
            // falls back to "Not selected".
            string value = Uri.UnescapeDataString(cfg);
            // The value is appended straight to the folder string, matching how
            // importSelectionButton_Click stores the remainder after that folder prefix.
            string filePath = Path.Combine(CommonUtil.DeploymentPath, _osotDsFolder + value);
            bool fileExists = File.Exists(filePath);
            PropertyManager["ApplyOptimization"].StringValue = fileExists ? value : string.Empty;
            importSelectionPathLabel.Text = fileExists ? filePath : "Not selected";
        }

        /// <summary>
        /// Load notification configure
        /// </summary>
        /// <param name="cfg">optimize configure</param>
        private void LoadNotificationCfg(string cfg)
        {
            // Expects "-Notification Enable" or "-Notification Disable"; any other token leaves
            // the checkbox unchanged.
            string[] str = cfg.Split(new[] { ' ' });
            if (DISABLE.Equals(str[1]))
            {
                disableNotificationsCheckBox.Checked = true;
            }
            else if (ENABLE.Equals(str[1]))
            {
                disableNotificationsCheckBox.Checked = false;
            }
        }

        /// <summary>
        /// Gets the Windows Update configure.
        /// </summary>
        /// <returns></returns>
        private string GetWindowsUpdateCfg()
        {
            // Gives "-WindowsUpdate Disable" when the option is checked, otherwise "-WindowsUpdate
            // Enable".
            return string.Format("-WindowsUpdate {0}", _commonOption.DisableWindowsUpdate ? DISABLE : ENABLE);
        }

        /// <summary>
        /// Load Windows Update configure
        /// </summary>
        /// <param name="cfg">optimize configure</param>
        private void LoadWindowsUpdateCfg(string cfg)
        {
            string[] str = cfg.Split(new[] { ' ' });
            if (DISABLE.Equals(str[1]))
            {
                disableWindowsUpdateCheckBox.Checked = true;
            }
            else if (ENABLE.Equals(str[1]))
            {
                disableWindowsUpdateCheckBox.Checked = false;
            }
        }

        /// <summary>
        /// Gets the Windows search configure.
        /// </summary>
        /// <returns></returns>
        private string GetWindowsSearchCfg()
        {
            // The Cortana token is optional, so the result has two or three tokens, for example
            // "-WindowsSearch EnableCortana SearchBoxAsIcon" or "-WindowsSearch
            // SearchBoxAsInputBox".
            return string.Format("-WindowsSearch{0}{1}"
                , _commonOption.KeepCortana ? " EnableCortana" : string.Empty
                , _commonOption.ShowSearchboxAsIcon ? " SearchBoxAsIcon" : " SearchBoxAsInputBox");
        }

        /// <summary>
        /// Load Windows search configure
        /// </summary>
        /// <param name="cfg">optimize configure</param>
        private void LoadWindowsSearchCfg(string cfg)
        {
            // Token 1 is either the Cortana marker or the box-style token, and token 2 exists only
            // when Cortana was kept. Cortana is cleared first because a missing marker means it
            // was not kept.
            string[] str = cfg.Split(new[] { ' ' });
            keepCortanaCheckBox.Checked = false;
            if ("EnableCortana".Equals(str[1]))
            {
                keepCortanaCheckBox.Checked = true;
            }
            else if ("SearchBoxAsIcon".Equals(str[1]))
            {
                showSearchboxAsIconCheckBox.Checked = true;
            }
            else if ("SearchBoxAsInputBox".Equals(str[1]))
            {
                showSearchboxAsIconCheckBox.Checked = false;
            }

            if (str.Length > 2)
            {
                if ("SearchBoxAsIcon".Equals(str[2]))
                {
                    showSearchboxAsIconCheckBox.Checked = true;
                }
                else if ("SearchBoxAsInputBox".Equals(str[2]))
                {
                    showSearchboxAsIconCheckBox.Checked = false;
                }
            }
        }

        /// <summary>
        /// Get the store app configure.
        /// </summary>
        /// <returns></returns>
        private string GetStoreAppCfg()
        {
            // RemoveAllApps off gives "-StoreApp keep-all". With it on and RemainedAppDic {Alarms:
            // true, Paint: false, Calculator: true}, the kept names follow "--exclude" in
            // enumeration order: "-StoreApp remove-all --exclude Alarms Calculator". With none
            // kept, or an empty dictionary, the result is "-StoreApp remove-all".
            string cfgTemplate = "-StoreApp {0}";

            if (_commonOption.RemoveAllApps)
            {
                if (_commonOption.RemainedAppDic.Count > 0)
                {
                    string remainedString = string.Empty;
                    foreach (var item in _commonOption.RemainedAppDic)
                    {
                        if (item.Value)
                        {
                            remainedString += (" " + item.Key);
                        }
                    }

                    if (string.IsNullOrWhiteSpace(remainedString))
                    {
                        return string.Format(cfgTemplate, "remove-all");
                    }

                    cfgTemplate += (" --exclude" + remainedString);
                }

                return string.Format(cfgTemplate, "remove-all");
            }
            else
            {
                return string.Format(cfgTemplate, "keep-all");
            }
        }

        /// <summary>
        /// Load build-in app configure
        /// </summary>
        /// <param name="cfg">optimize configure</param>
        private void LoadStoreAppCfg(string cfg)
        {
            // keep-all resets every app checkbox to its default, which leaves only WebExtension
            // checked.
            if (cfg.EndsWith("keep-all"))
            {
                removeAllAppsCheckBox.Checked = false;
                alarmCheckBox.Checked = false;
                calculatorCheckBox.Checked = false;
                sketchCheckBox.Checked = false;
                stickyNotecheckBox.Checked = false;
                paintCheckBox.Checked = false;
                webExtCheckBox.Checked = true;
                cameraCheckBox.Checked = false;
                soundRecorderCheckBox.Checked = false;
                photoCheckBox.Checked = false;
                msTeamsCheckBox.Checked = false;
                outlookCheckBox.Checked = false;
            }
            else if (cfg.Contains("remove-all"))
            {
                // Names are matched as substrings anywhere in the string. This branch only checks
                // boxes and never clears one, so boxes checked earlier stay checked; each
                // assignment raises CheckedChanged, which records the app in RemainedAppDic.
                removeAllAppsCheckBox.Checked = true;
                if (cfg.Contains("--exclude"))
                {
                    if (cfg.Contains("Alarms"))
                    {
                        alarmCheckBox.Checked = true;
                    }
                    if (cfg.Contains("Calculator"))
                    {
                        calculatorCheckBox.Checked = true;
                    }
                    if (cfg.Contains("ScreenSketch"))
                    {
                        sketchCheckBox.Checked = true;
                    }
                    if (cfg.Contains("StickyNotes"))
                    {
                        stickyNotecheckBox.Checked = true;
                    }
                    if (cfg.Contains("WebExtension"))
                    {
                        webExtCheckBox.Checked = true;
                    }
                    if (cfg.Contains("Paint"))
                    {
                        paintCheckBox.Checked = true;
                    }
                    if (cfg.Contains("MSTeams"))
                    {
                        msTeamsCheckBox.Checked = true;
                    }
                    if (cfg.Contains("Outlook"))
                    {
                        outlookCheckBox.Checked = true;
                    }
                    if (cfg.Contains("Photos"))
                    {
                        photoCheckBox.Checked = true;
                    }
                    if (cfg.Contains("Camera"))
                    {
                        cameraCheckBox.Checked = true;
                    }
                    if (cfg.Contains("SoundRecorder"))
                    {
                        soundRecorderCheckBox.Checked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Get the background color configure.
        /// </summary>
        /// <returns></returns>
        private string GetBackgroundColorCfg()
        {
            // A color is written only when solid background is on, as "#RRGGBB" with two uppercase
            // hex digits per channel; for example R=255, G=0, B=16 gives "#FF0010". Without it the
            // template leaves two spaces: "-Background  DisableCustomization".
            string cfgTemplate = "-Background {0} {1}";
            string colorCfg = string.Empty;
            if (_commonOption.EnableSolidBackground)
            {
                Color selectedColor = _commonOption.BackgroundColor;
                colorCfg = "#" + selectedColor.R.ToString("X2") + selectedColor.G.ToString("X2") + selectedColor.B.ToString("X2");
            }

            string bgCust = _commonOption.EnableBgCustomization ? "EnableCustomization" : "DisableCustomization";

            return string.Format(cfgTemplate, colorCfg, bgCust);
        }

        /// <summary>
        /// Load background color configure
        /// </summary>
        /// <param name="cfg">optimize configure</param>
        private void LoadBackgroundColorCfg(string cfg)
        {
            // Splitting "-Background  DisableCustomization" on single spaces gives an empty token
            // 1, so the else branch runs and the customization token still sits at index 2.
            var values = cfg.Split(new[] { ' ' });
            if (values[1].StartsWith("#"))
            {
                Color setColor = ColorTranslator.FromHtml(values[1]);
                _commonOption.BackgroundColor = setColor;
                backgroundButton.BackColor = setColor;
                solidBackgroundCheckbox.Checked = true;
            }
            else
            {
                // With no stored color, a fixed default goes to both the cache and the button.
                // Solid background is unchecked, which hides the button through
                // solidColorCheckbox_CheckedChanged.
                Color setColor = Color.FromArgb(0, 99, 177);
                _commonOption.BackgroundColor = setColor;
                backgroundButton.BackColor = setColor;
                solidBackgroundCheckbox.Checked = false;

            }

            bgCustomizationCheckbox.Checked = values[2].Equals("EnableCustomization");
        }

        /// <summary>
        /// Get the security configure.
        /// </summary>
        /// <returns></returns>
        private string GetSecurityCfg()
        {
            // Runs every time the security switches are built, which is each save with common
            // options on, so GeneralizeCfg follows the current antivirus choice.
            UpdateDisabledStatusForAntivirusStep(_commonOption.DisableAntivirus);
            // Values sit at token positions 1, 3, 5, 7, 9 and 11, which LoadSecurityCfg reads
            // back. SmartScreen and HVCI map the other way round from the rest because their
            // options are enable flags.
            string cfgTemplate = "-SecurityCenter {0} -Firewall {1} -AntiVirus {2} -SmartScreen {3} -HVCI {4} -OneDrive {5}";

            string securityCenter = _commonOption.DisableSecurityCenter ? DISABLE : ENABLE;
            string firewall = _commonOption.DisableFirewall ? DISABLE : ENABLE;
            string antiVirus = _commonOption.DisableAntivirus ? DISABLE : ENABLE;
            string smartScreen = _commonOption.EnableSmartScreen ? ENABLE : DISABLE;
            string hvci = _commonOption.EnableHVCI ? ENABLE : DISABLE;
            string oneDrive = _commonOption.DisableOneDrive ? DISABLE : ENABLE;

            return string.Format(cfgTemplate, securityCenter, firewall, antiVirus, smartScreen, hvci, oneDrive);
        }

        /// <summary>
        /// Keeps the "-DisableAntivirus" switch of the GeneralizeCfg variable in step with the antivirus option.
        /// If "Disable Antivirus" is selected, GeneralizeCfg gets "-DisableAntivirus" appended.
        /// If "Disable Antivirus" is unselected, the trailing "-DisableAntivirus" is removed from GeneralizeCfg.
        /// </summary>
        /// <param name="disabled">Antivirus option is disabled.</param>
        private void UpdateDisabledStatusForAntivirusStep(bool disabled)
        {
            // Climbs to the node with no parent, the document, so the XPath below searches the
            // whole task sequence rather than only this step.
            XmlNode xml = _pageData.currentNode;

            while (xml.ParentNode != null)
            {
                xml = xml.ParentNode;
            }

            string targetStr = "-DisableAntivirus";

            // Only the first variable named GeneralizeCfg is edited; when there is none the method
            // does nothing.
            XmlNode generalPropertyNode = xml.SelectSingleNode("//variable[@name='GeneralizeCfg']");
            if (generalPropertyNode == null)
            {
                return;
            }

            // The check ignores case and looks only at the end of the text, so the switch is found
            // only when it is the last thing in the value.
            bool containsDisableAntivirus = generalPropertyNode.InnerText.ToLower().EndsWith(targetStr.ToLower());

            if (disabled)
            {
                // Append "-DisableAntivirus" if it is missing
                if (!containsDisableAntivirus)
                {
                    generalPropertyNode.InnerText += (" " + targetStr);
                }
            }
            else
            {
                // Remove the trailing "-DisableAntivirus"
                if (containsDisableAntivirus)
                {
                    // For "abc -DisableAntivirus" the lowercased match starts at index 4,
                    // Substring(0, 4) is "abc ", and Trim leaves "abc".
                    int index = generalPropertyNode.InnerText.ToLower().LastIndexOf(targetStr.ToLower());
                    generalPropertyNode.InnerText = generalPropertyNode.InnerText.Substring(0, index).Trim();
                }
            }
        }

        /// <summary>
        /// Load security configure
        /// </summary>
        /// <param name="cfg">optimize configure</param>
        private void LoadSecurityCfg(string cfg)
        {
            // Expects the layout written by GetSecurityCfg, with names at even indexes and values
            // at odd ones; an unrecognized value leaves that checkbox unchanged.
            string[] str = cfg.Split(new[] { ' ' });
            
            // 1
            if (DISABLE.Equals(str[1]))
            {
                disableSecurityCenterCheckBox.Checked = true;
            }
            else if (ENABLE.Equals(str[1]))
            {
                disableSecurityCenterCheckBox.Checked = false;
            }
            
            // 3
            if (DISABLE.Equals(str[3]))
            {
                disableFirewallCheckBox.Checked = true;
            }
            else if (ENABLE.Equals(str[3]))
            {
                disableFirewallCheckBox.Checked = false;
            }

            // 5
            if (DISABLE.Equals(str[5]))
            {
                disableAntivirusCheckBox.Checked = true;
            }
            else if (ENABLE.Equals(str[5]))
            {
                disableAntivirusCheckBox.Checked = false;
            }

            // 7
            if (DISABLE.Equals(str[7]))
            {
                // Inverted mapping: a Disable token unchecks the enable-style SmartScreen box.
                enableSmartScreenCheckBox.Checked = false;
            }
            else if (ENABLE.Equals(str[7]))
            {
                enableSmartScreenCheckBox.Checked = true;
            }

            // 9
            if (DISABLE.Equals(str[9]))
            {
                enableHVCICheckBox.Checked = false;
            }
            else if (ENABLE.Equals(str[9]))
            {
                enableHVCICheckBox.Checked = true;
            }

            // 11
            if (11 <= str.Length - 1)
            {
                // The OneDrive pair is optional; a ten-token value ends at HVCI, and the OneDrive
                // checkbox then keeps its current state.
                if (ENABLE.Equals(str[11]))
                {
                    disableOneDriveCheckBox.Checked = false;
                }
                else if (DISABLE.Equals(str[11]))
                {
                    disableOneDriveCheckBox.Checked = true;
                }
            }
        }

        /// <summary>
        /// Control the form layout while it is loading
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OptimizeControl_Load(object sender, EventArgs e)
        {
            // Set first, even when the method returns early below, so ApplyChanges then runs its
            // checks and reports the missing tool.
            _uiLoaded = true;

            // A null result means the tool was not found; the rest of the setup, including
            // ReloadData, is then skipped.
            _osotExe = CommonUtil.ValidateExeInstaller(SupportProduct.OSOT, "RenvivanOSOptimizationTool", CommonUtil.GetProductVersion(), "EvteTo, Inc.");
            if (_osotExe == null)
            {
                CommonUtil.ShowMessageBox(Message.NotFound_PromptText_1 + " Renvivan Horizon OSOT " + Message.Application + ". \r\n" + Message.NotFound_PromptText_2 + " " + DeploymentShareFolder.OSOT, txtParentActionName.Text);
                return;
            }

            // Initialize template combobox. Binding selects the first template, whose handler
            // clears ApplyOptimization when another one is saved, so it is kept for ReloadData.
            string appliedOptimization = PropertyManager["ApplyOptimization"].StringValue;
            InitTemplateComboBox();
            PropertyManager["ApplyOptimization"].StringValue = appliedOptimization;

            // Initialize visual effect
            InitVisualEffectComboBox();

            // cache binding
            visualEffectComboBox.DataBindings.Add("SelectedValue", _commonOption, "VisualEffect", true, DataSourceUpdateMode.OnPropertyChanged);
            // With OnPropertyChanged, _commonOption updates as soon as a control changes, and the
            // Get*Cfg builders read only that cache. The bindings come before ReloadData so
            // restored values reach the cache too.
            disableHwAccCheckBox.DataBindings.Add("Checked", _commonOption, "DisableHardwareAcceleration", true, DataSourceUpdateMode.OnPropertyChanged);
            disableNotificationsCheckBox.DataBindings.Add("Checked", _commonOption, "DisableNotification", true, DataSourceUpdateMode.OnPropertyChanged);
            disableWindowsUpdateCheckBox.DataBindings.Add("Checked", _commonOption, "DisableWindowsUpdate", true, DataSourceUpdateMode.OnPropertyChanged);
            keepCortanaCheckBox.DataBindings.Add("Checked", _commonOption, "KeepCortana", true, DataSourceUpdateMode.OnPropertyChanged);
            showSearchboxAsIconCheckBox.DataBindings.Add("Checked", _commonOption, "ShowSearchboxAsIcon", true, DataSourceUpdateMode.OnPropertyChanged);
            removeAllAppsCheckBox.DataBindings.Add("Checked", _commonOption, "RemoveAllApps", true, DataSourceUpdateMode.OnPropertyChanged);
            backgroundButton.DataBindings.Add("BackColor", _commonOption, "BackgroundColor", true, DataSourceUpdateMode.OnPropertyChanged);
            bgCustomizationCheckbox.DataBindings.Add("Checked", _commonOption, "EnableBgCustomization", true, DataSourceUpdateMode.OnPropertyChanged);
            solidBackgroundCheckbox.DataBindings.Add("Checked", _commonOption, "EnableSolidBackground", true, DataSourceUpdateMode.OnPropertyChanged);

            // The app checkboxes are not bound. Both the designer-wired CheckedChanged and this
            // Click route to buildInApp_CheckedChanged, which writes the current Checked value, so
            // a second call per click stores the same value.
            alarmCheckBox.Click += buildInApp_CheckedChanged;
            cameraCheckBox.Click += buildInApp_CheckedChanged;
            webExtCheckBox.Click += buildInApp_CheckedChanged;
            calculatorCheckBox.Click += buildInApp_CheckedChanged;
            soundRecorderCheckBox.Click += buildInApp_CheckedChanged;
            paintCheckBox.Click += buildInApp_CheckedChanged;
            msTeamsCheckBox.Click += buildInApp_CheckedChanged;
            outlookCheckBox.Click += buildInApp_CheckedChanged;
            sketchCheckBox.Click += buildInApp_CheckedChanged;
            photoCheckBox.Click += buildInApp_CheckedChanged;
            stickyNotecheckBox.Click += buildInApp_CheckedChanged;

            disableSecurityCenterCheckBox.DataBindings.Add("Checked", _commonOption, "DisableSecurityCenter", true, DataSourceUpdateMode.OnPropertyChanged);
            disableFirewallCheckBox.DataBindings.Add("Checked", _commonOption, "DisableFirewall", true, DataSourceUpdateMode.OnPropertyChanged);
            disableAntivirusCheckBox.DataBindings.Add("Checked", _commonOption, "DisableAntivirus", true, DataSourceUpdateMode.OnPropertyChanged);
            enableSmartScreenCheckBox.DataBindings.Add("Checked", _commonOption, "EnableSmartScreen", true, DataSourceUpdateMode.OnPropertyChanged);
            enableHVCICheckBox.DataBindings.Add("Checked", _commonOption, "EnableHVCI", true, DataSourceUpdateMode.OnPropertyChanged);
            disableOneDriveCheckBox.DataBindings.Add("Checked", _commonOption, "DisableOneDrive", true, DataSourceUpdateMode.OnPropertyChanged);

            // Raises these groups in z-order above any overlapping siblings.
            buildInAppGroupBox.BringToFront();
            // Extra group box
            groupBox2.BringToFront();
            securityGroupBox.BringToFront();
            // Runs last, so the restored values land in bound controls and can replace the
            // template selection made while the list was filled.
            ReloadData();
        }

        /// <summary>
        /// Initialize Template combobox
        /// </summary>
        private void InitTemplateComboBox()
        {
            List<ComboBoxItem> comboLst = new List<ComboBoxItem>();

            // Format is "display:flag" entries joined by ';'. The built-in template is always
            // first and supports common options, for example "Renvivan Templates\Windows 11 and
            // Server 2022, 2025:true;My Templates\a.xml:false".
            string itemValue = @"Renvivan Templates\Windows 11 and Server 2022, 2025:true";

            // Each *.xml file directly in the OSOT folder whose root element is a non-empty
            // "sequence" is added. It is flagged true only when its supportCommonOptions attribute
            // is exactly "true".
            IEnumerable<string> xmlFiles = Directory.GetFiles(DeploymentShareFolder.OSOT, "*.xml");
            foreach (string file in xmlFiles)
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, Load does not fetch external entities or DTDs referenced by
                // the file.
                doc.XmlResolver = null;
                doc.Load(file);
                // Matches only when the document's root element is named "sequence".
                XmlNode node = doc.SelectSingleNode("sequence");

                if (node != null && !string.IsNullOrEmpty(node.InnerXml))
                {
                    XmlAttribute option = node.Attributes["supportCommonOptions"];

                    itemValue = itemValue + @";My Templates\" + Path.GetFileName(file) + ":" + (option != null && "true".Equals(option.Value) ? "true" : "false");
                }
            }

            // Each entry is split on ':' into display text and a flag string, which
            // templateComboBox_SelectedIndexChanged later parses with bool.Parse.
            if (!string.IsNullOrEmpty(itemValue))
            {
                string[] vals = itemValue.Split(new[] { ';' });
                foreach (string val in vals)
                {
                    if (!string.IsNullOrEmpty(val))
                    {
                        string[] strVals = val.Split(new[] { ':' });
                        comboLst.Add(new ComboBoxItem(strVals[0], strVals[1]));
                    }
                }

                CommonUtil.BindDataToComboBox(templateComboBox, comboLst);
            }
        }

        /// <summary>
        /// Initialize visual effect combobox
        /// </summary>
        private void InitVisualEffectComboBox()
        {
            List<ComboBoxItem> items = new List<ComboBoxItem>();
            // The item values are the tokens GetVisualEffectCfg emits, and their order must match
            // the indexes LoadVisualEffectCfg sets.
            items.Add(new ComboBoxItem(Message.VisualEffect_BestQuality, "quality"));
            items.Add(new ComboBoxItem(Message.VisualEffect_Balanced, "balanced"));
            items.Add(new ComboBoxItem(Message.VisualEffect_BestPerformance, "performance"));

            CommonUtil.BindDataToComboBox(this.visualEffectComboBox, items);

            // Default is balanced
            visualEffectComboBox.SelectedIndex = 1;
        }

        private void buildInApp_CheckedChanged(object sender, EventArgs e)
        {
            // Tag holds the app name used in the --exclude list, such as "Alarms"; true means the
            // app is kept when all the others are removed.
            CheckBox chk = sender as CheckBox;
            _commonOption.RemainedAppDic[chk.Tag.ToString()] = chk.Checked;
            this.SetDirtyFlag(true);
        }

        /// <summary>
        /// Control the visibility of options
        /// </summary>
        /// <param name="visible">visible or not</param>
        private void ChangeCommonOptionVisibility(bool visible)
        {
            // groupBox2 is not listed because it sits inside buildInAppGroupBox;
            // commonOptionCheckbox itself stays visible.
            visualEffectGroupBox.Visible = visible;
            notificationGroupBox.Visible = visible;
            windowsUpdateGroupBox.Visible = visible;
            windowsSearchGroupBox.Visible = visible;
            buildInAppGroupBox.Visible = visible;
            securityGroupBox.Visible = visible;
        }

        /// <summary>
        /// The per-app choices only matter with remove-all, so the boxes are disabled otherwise but
        /// keep their values.
        /// </summary>
        private void EnableBuildInAppOption(bool enable)
        {
            alarmCheckBox.Enabled = enable;
            calculatorCheckBox.Enabled = enable;
            sketchCheckBox.Enabled = enable;
            cameraCheckBox.Enabled = enable;
            soundRecorderCheckBox.Enabled = enable;
            photoCheckBox.Enabled = enable;
            msTeamsCheckBox.Enabled = enable;
            outlookCheckBox.Enabled = enable;
            webExtCheckBox.Enabled = enable;
            paintCheckBox.Enabled = enable;
            stickyNotecheckBox.Enabled = enable;
        }

        // events handled by event handler
        private void removeAllAppsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Runs for programmatic changes too, including those made by LoadStoreAppCfg.
            EnableBuildInAppOption(((CheckBox)sender).Checked);
            this.SetDirtyFlag(true);
        }

        private void SelectedValueChanged(object sender, EventArgs e)
        {
            // Shared by many checkboxes and the visual-effect combo; it only marks the step dirty,
            // because the bindings already update the cache.
            this.SetDirtyFlag(true);
        }

        private void templateComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // ItemValue is the "true" or "false" flag built in InitTemplateComboBox.
            var varOption = ((ComboBox)sender).SelectedItem as ComboBoxItem;
            _supportCommonOption = bool.Parse(varOption.ItemValue);
            _selectedTemplate = varOption.DisplayText;

            string templateName = PropertyManager["TemplateCfg"].StringValue;
            // Reselecting the saved template, as ReloadData does, changes nothing, so saved
            // options and the selection file survive. Switching to another template resets the
            // common-option checkbox to what that template supports and clears the selection file.
            if (_selectedTemplate != templateName)
            {
                commonOptionCheckbox.Visible = _supportCommonOption;
                commonOptionCheckbox.Checked = _supportCommonOption;
                ChangeCommonOptionVisibility(_supportCommonOption);

                importSelectionPathLabel.Text = "Not selected";
                PropertyManager["ApplyOptimization"].StringValue = string.Empty;
                this.SetDirtyFlag(true);
            }
        }

        private void colorBtn_Click(object sender, EventArgs e)
        {
            // The chosen color goes into the button's BackColor, which the binding copies into
            // _commonOption.BackgroundColor.
            using (ColorDialog color = new ColorDialog())
            {
                // AllowFullOpen ends up true, because the later assignment wins.
                color.AllowFullOpen = false;
                color.ShowHelp = true;
                color.AllowFullOpen = true;

                if (color.ShowDialog() == DialogResult.OK)
                {
                    ((Button)sender).BackColor = color.Color;
                }
            }

            // Reached whether the dialog was confirmed or cancelled.
            this.SetDirtyFlag(true);
        }

        private void commonOptionCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            // Only toggles visibility; ApplyChanges reads Checked to decide whether the option
            // switches are emitted.
            ChangeCommonOptionVisibility(((CheckBox)sender).Checked);
            this.SetDirtyFlag(true);
        }

        private void solidColorCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            // The color button is shown only with solid background on, matching
            // GetBackgroundColorCfg, which emits a color only then.
            backgroundButton.Visible = ((CheckBox)sender).Checked;
            this.SetDirtyFlag(true);
        }
        private void bgCustomizationCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            this.SetDirtyFlag(true);
        }
        private void importSelectionButton_Click(object sender, EventArgs e)
        {
            // The dialog opens in the OSOT folder and lists .json files first.
            using (OpenFileDialog openFileDialog = new OpenFileDialog()
            {
                InitialDirectory = _osotDsFolder,
                Filter = "Json files (*.json)|*.json|Text files (*.txt)|*.txt",
                FilterIndex = 1,
                RestoreDirectory = true
            })
            {
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // Only files in the OSOT folder or below it work, because the path is stored
                    // relative to that folder and later resolved there. The comparison is
                    // case-sensitive.
                    if (!openFileDialog.FileName.StartsWith(_osotDsFolder))
                    {
                        CommonUtil.ShowMessageBox(Message.OptimizeImportSelection_Alert + " " + _osotDsFolder, txtParentActionType.Text);
                        return;
                    }

                    // Stores only the part of the chosen path after the OSOT folder prefix;
                    // LoadAppliedOptimizationCfg and ApplyChanges resolve it against that folder
                    // again.
                    PropertyManager["ApplyOptimization"].StringValue = openFileDialog.FileName.Substring(_osotDsFolder.Length);
                    importSelectionPathLabel.Text = Path.Combine(_osotDsFolder, PropertyManager["ApplyOptimization"].StringValue);
                }
                else
                {
                    // Cancelling returns before the dirty flag is set, so the step stays
                    // unchanged.
                    return;
                }
            }

            this.SetDirtyFlag(true);
        }
    }
}
