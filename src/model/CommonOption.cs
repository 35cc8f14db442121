/*
 * Holds desktop and security options for two-way data binding. Each setter stores the new value
 * and then raises PropertyChanged with the property's name, even when the value has not changed.
 * The constructor assigns its defaults through these setters, but no handler can be attached yet,
 * so nothing is raised during construction.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace Renvivan.BDD.TaskAction.model {
    /// <summary>
    /// The string passed to OnPropertyChanged in each setter has to match the property name
    /// exactly, or bound controls will not refresh after a rename.
    /// </summary>
    public class CommonOption : INotifyPropertyChanged {
        private string _visualEffect;
        private bool _disableHardwareAcceleration;
        private bool _disableNotification;
        private bool _disableWindowsUpdate;
        private bool _keepCortana;
        private bool _showSearchboxAsIcon;
        private bool _removeAllApps;
        /// <summary>
        /// Maps app names to flags. Adding, removing or changing entries raises no event; only
        /// replacing the whole dictionary does.
        /// </summary>
        private Dictionary<string, bool> _remainedAppDic;
        private Color _backgroundColor;
        private bool _enableSolidBackground;
        private bool _enableBgCustomization;
        private bool _disableSecurityCenter;
        private bool _disableFirewall;
        private bool _disableAntivirus;
        private bool _enableSmartScreen;
        private bool _enableHVCI;
        private bool _disableOneDrive;

        /// <summary>
        /// KeepCortana and ShowSearchboxAsIcon are not assigned here, so they start false like the
        /// other field defaults.
        /// </summary>
        public CommonOption() {
            VisualEffect = "balanced";
            DisableHardwareAcceleration = true;
            DisableNotification = true;
            DisableWindowsUpdate = true;
            RemoveAllApps = true;
            RemainedAppDic = new Dictionary<string, bool>();
            // The three-argument FromArgb overload takes red, green and blue and sets alpha to
            // 255. The 0 here is the red value, so the colour is fully opaque.
            BackgroundColor = Color.FromArgb(0, 99, 177);
            EnableSolidBackground = true;
            EnableBgCustomization = true;
            DisableSecurityCenter = false;
            DisableFirewall = false;
            DisableAntivirus = false;
            EnableSmartScreen = false;
            EnableHVCI = false;
            DisableOneDrive = false;
        }

        public string VisualEffect {
            get { return _visualEffect; }
            set {
                _visualEffect = value;
                OnPropertyChanged("VisualEffect");
            }
        }
        public bool DisableHardwareAcceleration {
            get { return _disableHardwareAcceleration; }
            set {
                _disableHardwareAcceleration = value;
                OnPropertyChanged("DisableHardwareAcceleration");
            }
        }
        public bool DisableNotification {
            get { return _disableNotification; }
            set {
                _disableNotification = value;
                OnPropertyChanged("DisableNotification");
            }
        }
        public bool DisableWindowsUpdate {
            get { return _disableWindowsUpdate; }
            set {
                _disableWindowsUpdate = value;
                OnPropertyChanged("DisableWindowsUpdate");
            }
        }

        /// <summary>
        /// This setter raises PropertyChanged like the others, although the constructor never sets
        /// this property.
        /// </summary>
        public bool KeepCortana {
            get { return _keepCortana; }
            set {
                _keepCortana = value;
                OnPropertyChanged("KeepCortana");
            }
        }
        public bool ShowSearchboxAsIcon {
            get { return _showSearchboxAsIcon; }
            set {
                _showSearchboxAsIcon = value;
                OnPropertyChanged("ShowSearchboxAsIcon");
            }
        }
        public bool RemoveAllApps {
            get { return _removeAllApps; }
            set {
                _removeAllApps = value;
                OnPropertyChanged("RemoveAllApps");
            }
        }
        /// <summary>
        /// A set replaces the reference. Callers holding the old dictionary keep it and see none of
        /// the later entries.
        /// </summary>
        public Dictionary<string, bool> RemainedAppDic {
            get { return _remainedAppDic; }
            set {
                _remainedAppDic = value;
                OnPropertyChanged("RemainedAppDic");
            }
        }
        public Color BackgroundColor {
            get { return _backgroundColor; }
            set {
                _backgroundColor = value;
                OnPropertyChanged("BackgroundColor");
            }
        }
        public bool DisableSecurityCenter {
            get { return _disableSecurityCenter; }
            set {
                _disableSecurityCenter = value;
                OnPropertyChanged("DisableSecurityCenter");
            }
        }
        public bool DisableFirewall {
            get { return _disableFirewall; }
            set {
                _disableFirewall = value;
                OnPropertyChanged("DisableFirewall");
            }
        }
        public bool DisableAntivirus {
            get { return _disableAntivirus; }
            set {
                _disableAntivirus = value;
                OnPropertyChanged("DisableAntivirus");
            }
        }
        public bool EnableSmartScreen {
            get { return _enableSmartScreen; }
            set {
                _enableSmartScreen = value;
                OnPropertyChanged("EnableSmartScreen");
            }
        }
        public bool EnableHVCI {
            get { return _enableHVCI; }
            set {
                _enableHVCI = value;
                OnPropertyChanged("EnableHVCI");
            }
        }
        public bool DisableOneDrive {
            get { return _disableOneDrive; }
            set {
                _disableOneDrive = value;
                OnPropertyChanged("DisableOneDrive");
            }
        }
        public bool EnableBgCustomization {
            get { return _enableBgCustomization; }
            set {
                _enableBgCustomization = value;
                OnPropertyChanged("EnableBgCustomization");
            }
        }
        public bool EnableSolidBackground {
            get { return _enableSolidBackground; }
            set {
                _enableSolidBackground = value;
                OnPropertyChanged("EnableSolidBackground");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// With no handler attached, nothing is raised. Otherwise handlers are called
        /// synchronously, in this object's call, on the setter's thread.
        /// </summary>
        protected virtual void OnPropertyChanged(string propName) {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
    }
}
