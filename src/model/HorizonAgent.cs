/*
 * Holds agent install options as bindable properties named after installer property names. Each
 * setter stores the value and then raises PropertyChanged with that exact name, so bound controls
 * refresh after every assignment, even a repeated one.
 */
using System.ComponentModel;
using System.IO;

namespace Renvivan.BDD.TaskAction.model {

    public class HorizonAgent : INotifyPropertyChanged {
        private string _VDM_IP_PROTOCOL_USAGE;
        private string _INSTALLDIR;
        private string _RDP_CHOICE;
        private bool _ENABLE_UNC_REDIRECTION;
        private bool _URL_FILTERING_ENABLED;

        public string VDM_IP_PROTOCOL_USAGE {
            get { return _VDM_IP_PROTOCOL_USAGE; }
            set
            {
                _VDM_IP_PROTOCOL_USAGE = value;
                OnPropertyChanged("VDM_IP_PROTOCOL_USAGE");
            }
        }
        public string INSTALLDIR {
            get { return _INSTALLDIR; }
            set
            {
                _INSTALLDIR = value;
                OnPropertyChanged("INSTALLDIR");
            }
        }
        public string RDP_CHOICE {
            get { return _RDP_CHOICE; }
            set
            {
                _RDP_CHOICE = value;
                OnPropertyChanged("RDP_CHOICE");
            }
        }
        public bool ENABLE_UNC_REDIRECTION {
            get { return _ENABLE_UNC_REDIRECTION; }
            set
            {
                _ENABLE_UNC_REDIRECTION = value;
                OnPropertyChanged("ENABLE_UNC_REDIRECTION");
            }
        }
        public bool URL_FILTERING_ENABLED {
            get { return _URL_FILTERING_ENABLED; }
            set
            {
                _URL_FILTERING_ENABLED = value;
                OnPropertyChanged("URL_FILTERING_ENABLED");
            }
        }

        public HorizonAgent() {
            // INSTALLDIR is built from the ProgramFiles environment variable plus a fixed
            // subfolder. If that variable is missing, Path.Combine gets null and throws
            // ArgumentNullException, so the object is never built.
            INSTALLDIR = Path.Combine(System.Environment.GetEnvironmentVariable("ProgramFiles"), @"Renvivan\Horizon\Agent");
            // The remaining defaults are fixed literals. Both flags start false.
            VDM_IP_PROTOCOL_USAGE = "IPv4";
            RDP_CHOICE = "1";
            ENABLE_UNC_REDIRECTION = false;
            URL_FILTERING_ENABLED = false;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propName) {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

    }
}
