/*
 * Static helpers for a Windows Forms task-action UI. They bind ComboBoxItem lists to combo boxes
 * and restore saved choices, and they find and check MSI and EXE installers under the
 * DeploymentPath root. They also unpack bundled installers into deployment share subfolders,
 * validate host, port, user name and password text, and build option lists from PowerShell, an
 * embedded resource and the installed input languages. DeploymentPath must be set before any
 * installer lookup, because every search root and every DeploymentShareFolder path is combined
 * from it. Installer searches scan the folder named by the Renvivan constant before "Other Tools"
 * and return the first match, so file order decides ties.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Deployment.WindowsInstaller.Linq;
using Renvivan.BDD.TaskAction.model;
using Microsoft.BDD.Workbench;
using SHDocVw;

namespace Renvivan.BDD.TaskAction.common
{
    public class CommonUtil
    {
        /// <summary>
        /// Root of the deployment share, assigned from outside this class. Every installer search
        /// and every DeploymentShareFolder property combines paths from it, so it must be set
        /// before any of them run. While it is null, Path.Combine throws ArgumentNullException.
        /// </summary>
        public static string DeploymentPath;
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        // constants
        private const string EvteToInc = "EvteTo, Inc.";
        private const string EvteToLLC = "EvteTo LLC";
        private const string Renvivan = "Renvivan";
        private const string BroadcomInc = "Broadcom Inc.";

        /// <summary>
        /// DisplayMember and ValueMember name the ComboBoxItem properties, so the list shows
        /// DisplayText and SelectedValue returns ItemValue. DropDownList stops the user from typing
        /// a value that is not in the list.
        /// </summary>
        public static void BindDataToComboBox(ComboBox comboBox, List<ComboBoxItem> data)
        {
            comboBox.DataSource = data;
            comboBox.DisplayMember = "DisplayText";
            comboBox.ValueMember = "ItemValue";
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        }
        public static List<InstallationFeature> QueryInstallerFeature(string installerPath)
        {
            List<InstallationFeature> features = new List<InstallationFeature>();
            try
            {
                using (QDatabase database = new QDatabase(installerPath))
                {
                    var query = from feature in database.Features select feature;

                    foreach (var item in query)
                    {
                        // A feature whose Display column is null gets order 0, so it sorts ahead
                        // of every feature with a positive Display value.
                        features.Add(new InstallationFeature(item.Feature, item.Title, item.Description, item.Display ?? 0, item.Level, item.Feature_Parent));
                    }
                }
                // order it by display number
                return features.OrderBy(o => o.Order).ToList();
            }
            catch (Exception)
            {
                // The message box is shown and the exception is rethrown, so callers still receive
                // the original failure with its stack.
                MessageBox.Show("Unable to read installer feature table");
                throw;
            }
        }

        /// <summary>
        /// feature is a comma-separated tag list, as produced by GetInstallFeature. Wrapping both
        /// the list and each tag in commas makes the test match whole tags only. For "A,AB" the
        /// text is ",A,AB,", so a box tagged "A" is checked and a box tagged "B" is not. Every
        /// control in the collection must be a CheckBox, because the foreach cast throws
        /// InvalidCastException on any other control. A null feature or Tag becomes an empty entry,
        /// so a null feature checks only the boxes whose Tag is null.
        /// </summary>
        public static void LoadLastCheckboxSelection(string feature, Control.ControlCollection gbControl)
        {
            string temp = "," + feature + ",";
            foreach (CheckBox control in gbControl)
            {
                if (!temp.Contains("," + control.Tag?.ToString() + ","))
                {
                    control.Checked = false;
                    continue;
                }

                control.Checked = true;
            }
        }

        /// <summary>
        /// Selects the item whose ItemValue equals value under an ordinal, case-sensitive
        /// comparison. The loop does not stop at a match, so with duplicate values the last one
        /// wins. With no match, or an empty value, the current selection stays as it is. Every item
        /// must be a ComboBoxItem, as the foreach cast requires.
        /// </summary>
        public static void LoadLastComboboxSelection(string value, ComboBox cb)
        {
            if (!string.IsNullOrEmpty(value))
            {
                foreach ( ComboBoxItem item in cb.Items)
                {
                    if (item.ItemValue.Equals(value))
                    {
                        cb.SelectedItem = item;
                    }
                }
            }
        }
        /// <summary>
        /// Follows the same matching rules as LoadLastComboboxSelection but compares DisplayText,
        /// so when two items share the same text the later one is selected.
        /// </summary>
        public static void LoadLastComboboxSelectionByDisplayText(string value, ComboBox cb)
        {
            if (!string.IsNullOrEmpty(value))
            {
                foreach ( ComboBoxItem item in cb.Items)
                {
                    if (item.DisplayText.Equals(value))
                    {
                        cb.SelectedItem = item;
                    }
                }
            }
        }
        /// <summary>
        /// Reads the saved value from the property named pName, then applies the same last-match
        /// selection as the string overload.
        /// </summary>
        public static void LoadLastComboboxSelection(TaskSequencePropertyManager pManager, string pName, ComboBox cb)
        {
            var value = pManager[pName].StringValue;
            if (!string.IsNullOrEmpty(value))
            {
                foreach ( ComboBoxItem item in cb.Items)
                {
                    if (item.ItemValue.Equals(value))
                    {
                        cb.SelectedItem = item;
                    }
                }
            }
        }
        
        /// <summary>
        /// Both folders are listed with Directory.GetFiles, which throws if either folder is
        /// missing, and nothing here catches that. Only the EvteToTools and HorizonAgent products
        /// are recognised, each by a file name prefix, and the first file with a matching prefix is
        /// returned. Any other product, or no match, gives null.
        /// </summary>
        public static string ValidateExtractedMsi(SupportProduct product)
        {
            var deploymentAgentPath = Path.Combine(DeploymentPath, Renvivan);
            var deploymentOtPath = Path.Combine(DeploymentPath, "Other Tools");
            var msiFilesAgent = Directory.GetFiles(deploymentAgentPath, "*.msi", SearchOption.AllDirectories);
            var msiFilesOt = Directory.GetFiles(deploymentOtPath, "*.msi", SearchOption.AllDirectories);
            var msiFiles = msiFilesAgent.Concat(msiFilesOt).ToArray();
            foreach (var path in msiFiles)
            {
                var msiFile = new FileInfo(path);
                if (SupportProduct.EvteToTools == product && msiFile.Name.StartsWith("EvteTo Tools"))
                {
                    return path;
                }

                if (SupportProduct.HorizonAgent == product && msiFile.Name.StartsWith("Renvivan-Horizon-Agent"))
                {
                    return path;
                }
            }
            return null;
        }
        public static string GetOsotVersion()
        {
            try
            {
                var version = Assembly.GetExecutingAssembly().GetName().Version;
                var arc = Environment.Is64BitOperatingSystem ? "x86_64" : "x86";
                return $"RenvivanHorizonOSOptimizationTool-{arc}-{version.Major}.{version.Minor}_{version.Revision}.exe";
            }
            catch (Exception)
            {
                return string.Empty;
            }

        }
        
        public static string GetProductVersion()
        {
            var productVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductVersion;
            var versions = productVersion.Split('.');
            return versions[0] + "." + versions[1];
        }
        
       
        /// <summary>
        /// Takes the first matching MSI from GetMsi and accepts it only if its product name,
        /// manufacturer, version and path are all non-empty and the manufacturer rule for the
        /// product passes. The out values are filled as soon as the empty checks pass, so they can
        /// hold a name and version even when the method then returns null. Only DEM and
        /// AppVolumesAgent have a rule; for any other product isValid stays false and the result is
        /// null.
        /// </summary>
        public static string GetValidMsiPath(SupportProduct product, string expectedProductName, out string productName, out string version)
        {
            var msi = GetMsi(product, expectedProductName);
            productName = null;
            version = null;

            if (msi == null) return null;
            if (string.IsNullOrEmpty(msi.productName)) return null;
            if (string.IsNullOrEmpty(msi.manufacturer)) return null;
            if (string.IsNullOrEmpty(msi.productVersion)) return null;
            if (string.IsNullOrEmpty(msi.path)) return null;
            productName = msi.productName;
            version = msi.productVersion;
            var isValid = false;
            switch (product)
            {
                case SupportProduct.DEM:
                    isValid = IsDemOk(msi.manufacturer);
                    break;
                case SupportProduct.AppVolumesAgent:
                    // IsAppVolumesOk parses the version, so a version string that Version cannot
                    // parse throws out of this method.
                    isValid = IsAppVolumesOk(msi.productVersion, msi.manufacturer);
                    break;

            }

            if (isValid)
            {
                return msi.path;
            }

            return null;
        }
        
        /// <summary>
        /// manufacturer must not be null, since Trim is called on it; GetValidMsiPath calls this
        /// only after its empty checks.
        /// </summary>
        public static bool IsDemOk(string manufacturer)
        {
            // Inc and LLC must match exactly after trimming, but Renvivan only needs to appear
            // somewhere in the name.
            var isEvteToIncValid = manufacturer.Trim().Equals(EvteToInc);
            var isEvteToLlcValid = manufacturer.Trim().Equals(EvteToLLC);
            var isRenvivanValid = manufacturer.Trim().Contains(Renvivan);

            return isEvteToIncValid || isEvteToLlcValid || isRenvivanValid;
        }
        
        public static bool IsAppVolumesOk(string productVersion, string manufacturer)
        {
            // new Version throws on values such as "4.x" or single numbers like "4". The vendor
            // rule switches at 4.13: older versions accept only "EvteTo, Inc.", while 4.13 and
            // later accept "EvteTo LLC" or any name containing Renvivan.
            var currentVersion = new Version(productVersion);
            // Version compares its parts as numbers, so "4.9" is below "4.13" even though it sorts
            // after it as text. "4.13.0" compares above "4.13" because a missing part counts as
            // lower. Both of those 4.13 forms take the else branch.
            var m4dot13 = new Version("4.13");

            bool isValid;
            if (currentVersion.CompareTo(m4dot13) < 0)
            {
                isValid = manufacturer.Trim().Equals(EvteToInc);
            }
            else
            {
                var isEvteToLlcValid = manufacturer.Trim().Equals(EvteToLLC);
                var isRenvivanValid = manufacturer.Trim().Contains(Renvivan);
                isValid = isEvteToLlcValid || isRenvivanValid;
            }

            return isValid;
        }
        
        /// <summary>
        /// Opens each package with the Windows Installer Database class and reads ProductName,
        /// ProductVersion and Manufacturer from its Property table. The three variables are
        /// overwritten for each file, and the as cast yields null for a result that is not a
        /// string. Any error outside the per-file read, such as a missing search folder, makes the
        /// whole method return null, so a caller cannot tell a failure apart from no match.
        /// </summary>
        public static MSI GetMsi(SupportProduct product, string expectedProductName)
        {
            try
            {
                var deploymentAgentPath = Path.Combine(DeploymentPath, Renvivan);
                var deploymentOtPath = Path.Combine(DeploymentPath, "Other Tools");
                var msiFilesAgent = Directory.GetFiles(deploymentAgentPath, "*.msi", SearchOption.AllDirectories);
                var msiFilesOt = Directory.GetFiles(deploymentOtPath, "*.msi", SearchOption.AllDirectories);
                var msiFiles = msiFilesAgent.Concat(msiFilesOt).ToArray();
                var productName = string.Empty;
                var productVersion = string.Empty;
                var manufacturer = string.Empty;
                foreach (var path in msiFiles)
                {
                    try
                    {
                        using (var db = new Database(path))
                        {
                            productName = db.ExecuteScalar("SELECT `Value` FROM `Property` WHERE `Property` = '{0}'", "ProductName") as string;
                            productVersion = db.ExecuteScalar("SELECT `Value` FROM `Property` WHERE `Property` = '{0}'", "ProductVersion") as string;
                            manufacturer = db.ExecuteScalar("SELECT `Value` FROM `Property` WHERE `Property` = '{0}'", "Manufacturer") as string;
                        }
                    }
                    catch (Exception)
                    {
                        // A package that cannot be read is skipped, so the ones after it are
                        // still checked.
                        continue;
                    }
                    
                    if (!string.IsNullOrEmpty(productName))
                    {
                        // A package matches on an exact name or when its name contains the
                        // expected name. Files under the Renvivan folder are scanned before "Other
                        // Tools", and the first match wins.
                        if (expectedProductName.Equals(productName) || productName.Contains(expectedProductName))
                        {
                            return new MSI
                            {
                                productName = productName,
                                productVersion = productVersion,
                                manufacturer = manufacturer,
                                path = path
                            };
                        }

                    }
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }

        }

        /// <summary>
        /// Both search folders are listed first, so a missing folder throws into the catch below,
        /// which reports the error text and returns null. Every message goes through
        /// ShowMessageBox, which returns at once, so this method returns null without waiting for
        /// the user to close the dialog.
        /// </summary>
        public static string ValidateExeInstaller(SupportProduct productType, string expectedProductName,  string productVersion, string companyName = EvteToInc)
        {
            try
            {
                var deploymentAgentPath = Path.Combine(DeploymentPath, Renvivan);
                var deploymentOtPath = Path.Combine(DeploymentPath, "Other Tools");
                var exeFilesAgent = Directory.GetFiles(deploymentAgentPath, "*.exe", SearchOption.AllDirectories);
                var exeFilesOt = Directory.GetFiles(deploymentOtPath, "*.exe", SearchOption.AllDirectories);
                var exeFiles = exeFilesAgent.Concat(exeFilesOt).ToArray();
                // A duplicate check is done first. Two or more exes with exactly this ProductName
                // stop the search before any company check runs. An exe without version
                // information has no ProductName and matches nothing.
                if (exeFiles.Count(fPath =>
                {
                    var f = FileVersionInfo.GetVersionInfo(fPath);
                    return expectedProductName.Equals(f.ProductName);
                }) > 1)
                {
                    
                    ShowMessageBox("More than 1 " + expectedProductName + " was found. Ensure that there is only 1 "
                                   + expectedProductName + " installer");
                    return null;
                }

                foreach (var path in exeFiles)
                {
                    // This uses the same exact ProductName test as the duplicate count, so once
                    // that check passes, at most one file reaches the company checks.
                    var versionInfo = FileVersionInfo.GetVersionInfo(path);
                    if (!expectedProductName.Equals(versionInfo.ProductName))
                        continue;
                    
                    var companyNameFromFile = versionInfo.CompanyName;
                    // Only these four company names, or any name containing Renvivan, are
                    // accepted. The companyName parameter is not consulted.
                    if (EvteToInc.Equals(companyNameFromFile)) return path; 
                    if (EvteToLLC.Equals(companyNameFromFile)) return path; 
                    if (companyNameFromFile?.Contains(Renvivan) == true) return path; 
                    if (BroadcomInc.Equals(companyNameFromFile)) return path; 
                }

                ShowMessageBox("Expected product " + expectedProductName + " was not found");
                return null;
            }
            catch (Exception e)
            {
                ShowMessageBox("Expected product " + expectedProductName + " was not found. Error Details: " +
                               e.Message + ".");
                return null;
            }
        }
        
        public static FileVersionInfo GetExeInstallerVersionInfo(string path)
        {
            return FileVersionInfo.GetVersionInfo(path);
        }
        
        /// <summary>
        /// The label reads the resource prefix, the product name and the version, joined by single
        /// spaces. A null name or version leaves an empty gap between the spaces.
        /// </summary>
        public static void PrintVersionInfo(Label label, string productName, string version)
        {
            var prefix = Properties.Message.VerLabelPrefix;
            label.Text = prefix + " " + productName + " " + version;
        }

        /// <summary>
        /// Uses the same folder scan and name match as GetMsi, but catches nothing, so a missing
        /// folder or an unreadable package throws to the caller. The out values are overwritten by
        /// every package read. On a match they describe that package. On no match they keep
        /// whatever the last scanned file held, or null when there are no files at all.
        /// </summary>
        public static string ValidateMsiInstaller(SupportProduct product, string expectedProductName, out string productName, out string version)
        {
            var deploymentAgentPath = Path.Combine(DeploymentPath, Renvivan);
            var deploymentOtPath = Path.Combine(DeploymentPath, "Other Tools");
            var msiFilesAgent = Directory.GetFiles(deploymentAgentPath, "*.msi", SearchOption.AllDirectories);
            var msiFilesOt = Directory.GetFiles(deploymentOtPath, "*.msi", SearchOption.AllDirectories);
            var msiFiles = msiFilesAgent.Concat(msiFilesOt).ToArray();
            productName = null;
            version = null;
            foreach (var path in msiFiles)
            {
                using (var db = new Database(path))
                {
                    productName = db.ExecuteScalar("SELECT `Value` FROM `Property` WHERE `Property` = '{0}'", "ProductName") as string;
                    var manufacturer  = db.ExecuteScalar("SELECT `Value` FROM `Property` WHERE `Property` = '{0}'", "Manufacturer") as string;
                    version = db.ExecuteScalar("SELECT `Value` FROM `Property` WHERE `Property` = '{0}'", "ProductVersion") as string;
                }
                if (productName != null)
                {
                    if (expectedProductName.Equals(productName) || productName.Contains(expectedProductName))
                    { 
                        return path;
                    }
                }

            }
            return null;
        }
        
        /// <summary>
        /// Show informative message
        /// </summary>
        /// <param name="message"></param>
        public static void ShowMessageBox(string message, string title=null)
        {
            new Thread(() => 
                MessageBox.Show(message, title == null ? "Warning":title, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly)
            ).Start();
        }
        
        
        /// <summary>
        /// Produces the comma-separated tag list that LoadLastCheckboxSelection reads back. Each
        /// checked box adds a comma followed by its Tag, and the first comma is cut off at the end:
        /// checked tags A and C give ",A,C" and then "A,C". Controls that are not CheckBoxes are
        /// skipped here. When no box is checked the result is null rather than an empty string.
        /// </summary>
        public static string GetInstallFeature(GroupBox groupBox)
        {
            var featureString = new StringBuilder();
            foreach (var control in groupBox.Controls)
            {
                if (control is CheckBox checkBox && checkBox.Checked)
                {
                    featureString.Append(",").Append(checkBox.Tag);
                }
            }

            if (featureString.ToString().Length > 0)
            {
                return featureString.ToString().Substring(1);
            }

            return null;
        }
        
        /// <summary>
        /// Copies every file, and every subfolder recursively when copySubDirs is true, into
        /// destDirName. CopyTo is called with overwrite false, so a file that already exists in the
        /// destination throws IOException and stops the copy partway through. Subfolders are listed
        /// before the destination is created, so a destination made directly inside the source is
        /// not in the list that gets copied.
        /// </summary>
        public static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            // Get the subdirectories for the specified directory.
            var dir = new DirectoryInfo(sourceDirName);

            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException(
                    "Source directory does not exist or could not be found: "
                    + sourceDirName);
            }

            DirectoryInfo[] dirs = dir.GetDirectories();
            // If the destination directory doesn't exist, create it.
            Directory.CreateDirectory(destDirName);

            // Get the files in the directory and copy them to the new location.
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                var temppath = Path.Combine(destDirName, file.Name);
                file.CopyTo(temppath, false);
            }

            // If copying subdirectories, copy them and their contents to new location.
            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    var temppath = Path.Combine(destDirName, subdir.Name);
                    DirectoryCopy(subdir.FullName, temppath, true);
                }
            }
        }

        /// <summary>
        /// Runs the bundled installer with /x through cmd and waits for it to exit. It then polls
        /// the open shell windows until an Explorer window shows a folder whose name has the
        /// expected prefix and ends in ".tmp". That folder is copied to msi under the HorizonAgent
        /// share folder, and its window is closed. The while loop ends only when such a window is
        /// found.
        /// </summary>
        public static void ExtractAgentMsi(string exePath)
        {
            // The doubled outer quotes let cmd /C strip one pair and still see a quoted path. For
            // C:\a b\setup.exe the arguments are /C ""C:\a b\setup.exe" /x".
            string parameters = string.Format("/C \"\"{0}\" /x\"", exePath);
            using (Process p = new Process())
            {
                p.StartInfo.Arguments = parameters;
                p.StartInfo.FileName = "CMD.exe";
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.Start();
                p.WaitForExit();
            }


            string productVersion = FileVersionInfo.GetVersionInfo(exePath).ProductVersion;
            // The product version picks which folder name prefix to look for; only a version of
            // exactly "2412" selects the first prefix.
            string prefix = productVersion.Equals("2412") ? "VMW" : "OMN";
            Guid type = new Guid("9BA05972-F6A8-11CF-A442-00A0C90A8F39");
            // The type from this CLSID is instantiated again on every pass and cast to
            // ShellWindows, so each pass sees the windows that are open at that moment.
            Type shellWindowType = Type.GetTypeFromCLSID(type);
            bool waitForMsiWindow = true;
            while (waitForMsiWindow)
            {
                foreach (InternetExplorer window in (ShellWindows)Activator.CreateInstance(shellWindowType))
                {
                    // Only Explorer windows with an absolute URL are considered, and LocalPath
                    // turns their file URL into a file system path.
                    if (Path.GetFileNameWithoutExtension(window.FullName).ToLowerInvariant() == "explorer" &&
                        Uri.IsWellFormedUriString(window.LocationURL, UriKind.Absolute))
                    {
                        string folderPath = new Uri(window.LocationURL).LocalPath;
                        string folderName = Path.GetFileName(folderPath);

                        if (folderName.StartsWith(prefix) && folderName.EndsWith(".tmp"))
                        {
                            DirectoryCopy(folderPath, DeploymentShareFolder.HorizonAgent + @"\msi\", true);
                            var intptr = new IntPtr(window.HWND);
                            CloseWindow(intptr);
                            // break leaves the foreach, and clearing waitForMsiWindow ends the
                            // outer while; the window is closed only after the copy has finished.
                            waitForMsiWindow = false;
                            break;
                        }

                    }
                }
            }
        }
        
        
        /// <summary>
        /// close msi window after finish extracting
        /// </summary>
        /// <param name="hwnd"></param>
        public static void CloseWindow(IntPtr hwnd)
        {
            SendMessage(hwnd, 0x0010, IntPtr.Zero, IntPtr.Zero); // WM_CLOSE = 0x0010 
        }

        /// <summary>
        /// Runs the installer with "/s /x" and no window, waits for it to exit, then copies the
        /// newest temp folder ending in "}~setup" to msi under the EvteToTools share folder.
        /// Process.Start can return null, which the ?. call allows for. Any failure, including a
        /// missing TEMP variable or no matching folder, is rethrown as a plain Exception that
        /// carries only the original message.
        /// </summary>
        public static void ExtractEvteToToolsMsi(string exePath)
        {
            try
            {
                using (var process = Process.Start(new ProcessStartInfo()
                {
                    FileName = exePath,
                    Arguments = "/s /x",
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Hidden
                }))
                {
                    process?.WaitForExit();
                }

                string sourcePathToCopy = null;
                DirectoryInfo d = new DirectoryInfo(Environment.GetEnvironmentVariable("temp") ??
                                                    throw new InvalidOperationException());
                // This picks the newest temp folder whose name ends in "}~setup", assumed to be
                // the one this run's "/s /x" just created. If there are none, there is nothing to
                // copy and the extraction fails.
                DirectoryInfo[] infos = d.GetDirectories().Where(p => p.Name.EndsWith("}~setup"))
                    .OrderByDescending(p => p.LastWriteTime).ToArray();
                if (0 != infos.Length)
                {
                    sourcePathToCopy = infos[0].FullName;
                }
                else
                {
                    throw new DirectoryNotFoundException("No {guid}~setup folder was found in " + d.FullName);
                }
                // better to use powershell here than C# methods because of permission issue
                using (var runspace = RunspaceFactory.CreateRunspace())
                {
                    runspace.Open();

                    var pipeline = runspace.CreatePipeline();
                    // Each path goes in single quotes with any embedded single quote doubled,
                    // which is how PowerShell escapes a single-quoted string: a'b becomes 'a''b'.
                    // -recurse copies the whole folder tree.
                    pipeline.Commands.AddScript(
                        $"copy '{sourcePathToCopy?.Replace("'", "''")}' '{Path.Combine(DeploymentShareFolder.EvteToTools, @"msi\").Replace("'", "''")}' -force -recurse");
                    pipeline.Invoke();
                }
            }
            catch (Exception e)
            {
                throw new Exception("Failed to extract EvteTo Tools installer. \r\nError:" + e.Message);
            }
        }
        
        public static bool ValidateFQDN(string ipText)
        {
            var fqdn1 = @"^([1-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])(\.([0-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])){3}$";
            var fqdn2 = @"^(?=^.{4,253}$)(^((?!-)[a-zA-Z0-9-]{0,62}[a-zA-Z0-9]\.)+[a-zA-Z]{2,63}$)$";
            var regex1 = new Regex(fqdn1);
            var regex2 = new Regex(fqdn2);
            // Null or empty input is rejected before matching, because IsMatch throws on null.
            if (string.IsNullOrEmpty(ipText))
                return false;
            return regex1.IsMatch(ipText) || regex2.IsMatch(ipText);
        }
        
        /// <summary>
        /// int.TryParse with its default style allows surrounding whitespace and a leading sign, so
        /// " 80" and "+80" both pass. Only 1 to 65535 is accepted: "0" and "65536" fail, and text
        /// that is not an integer fails at the parse.
        /// </summary>
        public static bool ValidatePort(string portText)
        {
            if (!int.TryParse(portText, out int number))
                return false;
            if (string.IsNullOrEmpty(portText))
                return false;
            if (number < 1 || number >= 65536)
                return false;
            return true;
        }
        
        public static bool ValidateLGPO()
        {
            // OSOT ends with a backslash, so plain concatenation gives a path inside that folder.
            return File.Exists(DeploymentShareFolder.OSOT + "LGPO.exe");
        }
        public static bool ValidateSdelete()
        {
            // The executable name follows the bitness of the running OS, not the bitness of this
            // process.
            return File.Exists(Path.Combine(DeploymentShareFolder.OSOT, Environment.Is64BitOperatingSystem?"sdelete64.exe":"sdelete.exe"));
        }
        /// <summary>
        /// Accepts 1 to 64 characters containing none of " \ / [ ] : ; | = , + * ? &lt; &gt;.
        /// Spaces and any other characters are allowed.
        /// </summary>
        public static bool ValidateOsUserName(string username)
        {
            if (string.IsNullOrEmpty(username) || username.Length > 64)
            {
                return false;
            }
            var regex = new Regex("[\"\\\\/\\[\\]:;|=,+*?<>]", RegexOptions.Singleline);
            if (regex.IsMatch(username))
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// password must not be null, because Trim runs first, and whitespace-only input fails.
        /// Otherwise it needs 8 to 120 characters, counted on the untrimmed text, with at least one
        /// lowercase letter, one uppercase letter and one digit. "Abcdefg1" passes and "abcdefg1"
        /// fails. A line break in the middle also fails, since . does not match a newline.
        /// </summary>
        public static bool ValidateOsPassword(string password)
        {
            if (!string.IsNullOrEmpty(password.Trim()))
            {
                var regex = new Regex("^(?=.*[a-z])(?=.*[A-Z])(?=.*\\d).{8,120}$");
                return regex.IsMatch(password);
            }
            return false;
        }
        
        /// <summary>
        /// Runs Get-TimeZone -ListAvailable in an in-process PowerShell. Each result becomes an
        /// item that shows DisplayName and stores Id, in the order PowerShell returns them.
        /// </summary>
        public static List<ComboBoxItem> GetTimeZoneComboBoxOption()
        {
            var timezoneBOs = new List<ComboBoxItem>();
            using (PowerShell PowerShellInstance = PowerShell.Create())
            {
                PowerShellInstance.AddScript("Get-TimeZone -ListAvailable");

                var results = PowerShellInstance.Invoke();
                foreach (var result in results)
                {
                    timezoneBOs.Add(new ComboBoxItem(result.Members["DisplayName"].Value.ToString(), result.Members["Id"].Value.ToString()));
                }
            }

            return timezoneBOs;
        }
        
        /// <summary>
        /// Starts PowerShell in a separate process, imports the deployment toolkit module from the
        /// MDT install folder, restores the persistent drives and lists the MDTProvider drives. It
        /// returns the Root of the drive whose Name equals psName, compared case-sensitively. If
        /// several drives share that name the last one wins, and if none matches the result is
        /// null. Unlike MdtBasicInfo.CurrentDeploymentShareLocation, nothing is cached.
        /// </summary>
        public static string GetPsDriveLocalPath(string psName)
        {
            string currentDeploymentLocation = null;
            using (var process = new PowerShellProcessInstance())
            {
                string filename = process.Process.StartInfo.FileName;
                // Replacing syswow64 with sysnative makes a 32-bit host start the 64-bit
                // PowerShell, since WOW64 redirects System32 access for 32-bit processes. The
                // whole path is lowercased first, so this replacement ignores case.
                filename = filename.ToLowerInvariant().Replace(@"\syswow64\", @"\sysnative\");
                process.Process.StartInfo.FileName = filename;
                using (var runspace = RunspaceFactory.CreateOutOfProcessRunspace(null, process))
                {
                    runspace.Open();
                    using (var PowerShellInstance = PowerShell.Create())
                    {
                        PowerShellInstance.Runspace = runspace;
                        // Doubling single quotes keeps an install path that contains ' inside the
                        // quoted module path.
                        PowerShellInstance.AddScript("Import-Module '" + MdtBasicInfo.InstallLocation?.Replace("'", "''") + @"\bin\MicrosoftDeploymentToolkit.psd1'");
                        PowerShellInstance.AddScript("Restore-MDTPersistentDrive");
                        PowerShellInstance.AddScript("Get-PSDrive -PSProvider MDTProvider");

                        var results = PowerShellInstance.Invoke();
                        foreach (var result in results)
                        {
                            if (result.Properties["Name"].Value.ToString().Equals(psName))
                            {
                                currentDeploymentLocation = result.Properties["Root"].Value.ToString();
                            }
                        }
                    }
                }
            }
            return currentDeploymentLocation;
        }

        
        /// <summary>
        /// get keyboard layout with company name + input locale number to dictionary
        /// </summary>
        /// <returns></returns>
        public static List<ComboBoxItem> GetInputLocaleComboBoxOption()
        {
            string result = null;
            var inputLocaleBOs = new List<ComboBoxItem>();
            var regexPattern = "^\\s+$[\\r\\n]*";

            using (Stream stream = Assembly.GetExecutingAssembly()
                       .GetManifestResourceStream("Renvivan.BDD.TaskAction.resource.input_locale.txt"))
            {
                if (stream != null)
                {
                    result = new StreamReader(stream).ReadToEnd();
                }
            }

            if (result != null)
            {
                var strArr = Regex.Split(result, regexPattern, RegexOptions.Multiline);
                foreach (var s in strArr)
                {
                    // Splitting can leave empty pieces, for example at the start or end of the
                    // text, and these are skipped.
                    if (s.Length == 0)
                        continue;
                    string[] keyboard = Regex.Split(s, ":");
                    inputLocaleBOs.Add(new ComboBoxItem(keyboard[0], keyboard[1].TrimEnd()));
                }
            }
            return inputLocaleBOs;
        }

        /// <summary>
        /// init list of system locale options
        /// </summary>
        /// <returns></returns>
        public static List<ComboBoxItem> InitSystemLocaleOption()
        {
            var systemLocaleBOs = new List<ComboBoxItem>();
            foreach (InputLanguage lang in InputLanguage.InstalledInputLanguages)
            {
                systemLocaleBOs.Add(
                    new ComboBoxItem(lang.Culture.EnglishName, lang.Culture.Name));
            }

            return systemLocaleBOs;
        }
        
        /// <summary>
        /// The offsets are relative, so negative values move the control left or up.
        /// </summary>
        public static void MoveControl(Control control, int xDistance, int yDistance)
        {
            control.Location = new Point(control.Location.X + xDistance, control.Location.Y + yDistance);
        }
        /// <summary>
        /// width and height are added to the current size rather than replacing it: a control 200
        /// wide given width 30 becomes 230 wide.
        /// </summary>
        public static void ResizeControl(Control control, uint width, uint height)
        {
            // A uint above int.MaxValue wraps to a negative value when cast.
            control.Size = new Size(control.Width + (int)width, control.Height + (int)height);
        }
    }

    /// <summary>
    /// Each property is recomputed from CommonUtil.DeploymentPath on every read, so a later change
    /// to that path takes effect at once. Every path ends with a backslash, which ValidateLGPO
    /// relies on when it appends a file name.
    /// </summary>
    public class DeploymentShareFolder
    {
        public static string HorizonAgent => Path.Combine(CommonUtil.DeploymentPath, @"Renvivan\HorizonAgent\");
        public static string EvteToTools => Path.Combine(CommonUtil.DeploymentPath,  @"Other Tools\");
        public static string DEM => Path.Combine(CommonUtil.DeploymentPath, @"Renvivan\DEM\");
        public static string AppVolumesAgent => Path.Combine(CommonUtil.DeploymentPath,  @"Renvivan\AppVolumesAgent\");
        public static string OSOT => Path.Combine(CommonUtil.DeploymentPath, @"Renvivan\OSOT\");
    }

    public class MdtBasicInfo
    {
        /// <summary>
        /// The parent folder of the application base directory, as returned by Directory.GetParent;
        /// the MDT module path is built under it.
        /// </summary>
        public static string InstallLocation => System.IO.Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory)?.ToString();

        /// <summary>
        /// Holds the first non-null root found. Once it is set, every later call returns it
        /// whatever psName is passed. While it stays null, each call starts PowerShell again.
        /// </summary>
        private static string _currentDeploymentLocation = null;
        
        public static string CurrentDeploymentShareLocation(string psName)
        {
            if (_currentDeploymentLocation != null)
            {
                return _currentDeploymentLocation;
            }
            using (var process = new PowerShellProcessInstance())
            {
                string filename = process.Process.StartInfo.FileName;
                filename = filename.ToLowerInvariant().Replace(@"\syswow64\", @"\sysnative\");
                process.Process.StartInfo.FileName = filename;
                using (var runspace = RunspaceFactory.CreateOutOfProcessRunspace(null, process))
                {
                    runspace.Open();
                    using (var PowerShellInstance = PowerShell.Create())
                    {
                        PowerShellInstance.Runspace = runspace;
                        PowerShellInstance.AddScript("Import-Module '" + InstallLocation?.Replace("'", "''") + @"\bin\MicrosoftDeploymentToolkit.psd1'");
                        PowerShellInstance.AddScript("Restore-MDTPersistentDrive");
                        PowerShellInstance.AddScript("Get-PSDrive -PSProvider MDTProvider");

                        var results = PowerShellInstance.Invoke();
                        foreach (var result in results)
                        {
                            // The last drive whose Name equals psName sets the cached value.
                            if (result.Properties["Name"].Value.ToString().Equals(psName))
                              _currentDeploymentLocation = result.Properties["Root"].Value.ToString();
                        }
                    }
                }
            }
            return _currentDeploymentLocation;
        }
    }
}
