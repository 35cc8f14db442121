using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Microsoft.BDD.Workbench;
using Microsoft.CSharp;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Renvivan.BDD.TaskAction.Tests
{
    /// <summary>
    /// The one deployment share of this test run (MdtBasicInfo keeps the first it resolves), laid
    /// out as the README says and persisted as DS001 through the workbench stand-in.
    /// </summary>
    public static class Share
    {
        public static readonly string Drive = "DS001";
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "share-" + Process.GetCurrentProcess().Id);
        public static readonly string Osot = Path.Combine(Root, "Renvivan", "OSOT");
        public static readonly string Horizon = Path.Combine(Root, "Renvivan", "HorizonAgent");
        public static readonly string AppVolumes = Path.Combine(Root, "Renvivan", "AppVolumesAgent");
        public static readonly string OtherTools = Path.Combine(Root, "Other Tools");
        public static readonly string HorizonMsi = Path.Combine(Horizon, "msi", "Renvivan-Horizon-Agent-x86_64-8.12.0.msi");
        public static readonly string AppVolumesMsi = Path.Combine(AppVolumes, "App Volumes Agent.msi");
        private static readonly string Work = Root + "-work";

        static Share()
        {
            Directory.CreateDirectory(Osot);
            Directory.CreateDirectory(Path.GetDirectoryName(HorizonMsi));
            Directory.CreateDirectory(AppVolumes);
            Directory.CreateDirectory(OtherTools);
            Directory.CreateDirectory(Work);
            Exe(Path.Combine(Osot, "RenvivanOSOT.exe"), "RenvivanOSOptimizationTool", "EvteTo, Inc.", "1.2.3.4");
            File.WriteAllText(Path.Combine(Osot, "mytemplate.xml"), "<sequence supportCommonOptions=\"true\"><group /></sequence>");
            File.WriteAllText(Path.Combine(Osot, "empty.xml"), "<sequence supportCommonOptions=\"true\" />");
            File.WriteAllText(Path.Combine(Osot, "selection.json"), "{}");
            Exe(Path.Combine(Horizon, "Renvivan-Horizon-Agent-x86_64.exe"), "Renvivan Horizon Agent", "EvteTo, Inc.", "8.12.0");
            Msi(HorizonMsi, "Renvivan Horizon Agent", "8.12.0", "EvteTo, Inc.",
                "<Feature Id='Core' Title='Core' Description='Core agent' Level='1'><ComponentRef Id='C' />"
                + "<Feature Id='USB' Title='USB Redirection' Description='USB devices' Level='1' />"
                + "<Feature Id='ScannerRedirection' Title='Scanner Redirection' Description='Scanners' Level='200' />"
                + "<Feature Id='UNCRedirection' Title='UNC' Description='UNC' Level='1' />"
                + "<Feature Id='URLRedirection' Title='URL' Description='URL' Level='1' />"
                + "<Feature Id='HybridLogon' Title='Hybrid Logon' Description='Hybrid' Level='1' />"
                + "<Feature Id='RDSH3D' Title='3D' Description='3D' Level='1' />"
                + "<Feature Id='Hidden' Title='Hidden' Description='Hidden' Level='1' Display='hidden' /></Feature>");
            Msi(AppVolumesMsi, "App Volumes Agent", "4.14.0", "EvteTo LLC", "<Feature Id='Main' Title='Main' Level='1'><ComponentRef Id='C' /></Feature>");
            string toolsMsi = Path.Combine(Work, "EvteTo Tools64.msi");
            Msi(toolsMsi, "EvteTo Tools", "12.5.0", "EvteTo, Inc.",
                "<Feature Id='Toolbox' Title='Toolbox' Description='Services' Level='1'><ComponentRef Id='C' />"
                + "<Feature Id='Unity' Title='Unity' Description='Unity mode' Level='1' />"
                + "<Feature Id='Perfmon' Title='Performance monitor' Description='Counters' Level='1' /></Feature>"
                + "<Feature Id='Drivers' Title='Drivers' Description='Drivers' Level='1'>"
                + "<Feature Id='Audio' Title='Audio driver' Description='Sound' Level='1' />"
                + "<Feature Id='VMXNet' Title='VMXNet driver' Description='Network' Level='1' />"
                + "<Feature Id='MouseUsb' Title='Mouse driver' Description='Mouse' Level='1' />"
                + "<Feature Id='VMCI' Title='VMCI driver' Description='VMCI' Level='1'>"
                + "<Feature Id='VSockets' Title='Sockets driver' Description='Sockets' Level='1' />"
                + "<Feature Id='FileIntrospection' Title='File introspection' Description='Files' Level='200' /></Feature></Feature>");
            // Run with "/s /x", it unpacks its msi into a new {guid}~setup folder under temp.
            Exe(Path.Combine(OtherTools, "EvteTo-Tools-setup.exe"), "EvteTo Tools", "EvteTo, Inc.", "12.5.0",
                "if (a.Length == 2 && a[0] == \"/s\" && a[1] == \"/x\") { var d = System.IO.Path.Combine(System.Environment.GetEnvironmentVariable(\"temp\"), \"{\" + System.Guid.NewGuid() + \"}~setup\"); "
                + "System.IO.Directory.CreateDirectory(d); System.IO.File.Copy(@\"" + toolsMsi + "\", System.IO.Path.Combine(d, \"EvteTo Tools64.msi\")); }");
            PersistentDrives.Add(Drive, Root);
        }

        /// <summary>An installer stand-in: a managed exe with the given version information.</summary>
        public static void Exe(string path, string product, string company, string version, string body = "")
        {
            string source = "using System.Reflection;\n[assembly: AssemblyProduct(\"" + product + "\")]\n[assembly: AssemblyCompany(\""
                + company + "\")]\n[assembly: AssemblyFileVersion(\"" + version + "\")]\nclass P { static void Main(string[] a) { " + body + " } }";
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters { GenerateExecutable = true, OutputAssembly = path }, source);
            Assert.False(results.Errors.HasErrors, string.Join("\n", results.Errors.Cast<CompilerError>()));
        }

        /// <summary>An installer package built by wixl, with the given Feature elements.</summary>
        public static void Msi(string path, string name, string version, string manufacturer, string features)
        {
            string wxs = Path.Combine(Work, Guid.NewGuid() + ".wxs");
            File.WriteAllText(wxs, "<Wix xmlns='http://schemas.microsoft.com/wix/2006/wi'><Product Id='*' Name='" + name + "' Version='" + version
                + "' Manufacturer='" + manufacturer + "' Language='1033' UpgradeCode='" + Guid.NewGuid() + "'><Package Compressed='yes' />"
                + "<Directory Id='TARGETDIR' Name='SourceDir'><Directory Id='ProgramFilesFolder'><Directory Id='INSTALLDIR' Name='P'>"
                + "<Component Id='C' Guid='" + Guid.NewGuid() + "'><File Id='F' Source='" + Path.GetFileName(wxs) + "' /></Component></Directory></Directory></Directory>"
                + features + "</Product></Wix>");
            using (Process wixl = Process.Start(new ProcessStartInfo("wixl", "-o \"" + path + "\" \"" + wxs + "\"") { UseShellExecute = false, WorkingDirectory = Work }))
            {
                wixl.WaitForExit();
                Assert.Equal(0, wixl.ExitCode);
            }
        }

        /// <summary>Moves a file out of the share while the action runs.</summary>
        public static void Without(string path, Action action)
        {
            File.Move(path, path + ".away");
            try
            {
                action();
            }
            finally
            {
                File.Move(path + ".away", path);
            }
        }
    }

    /// <summary>Hosts a step's page as example/ does and reads what it shows.</summary>
    public static class Host
    {
        private static readonly List<Exception> Faults = new List<Exception>();

        /// <summary>
        /// As a host does, handles what the UI threads throw, so that Mono does not end the
        /// application. Mono's own fault when a message box thread closes its box ends that thread.
        /// </summary>
        static Host()
        {
            Application.ThreadException += (s, e) =>
            {
                if (e.Exception is NullReferenceException && e.Exception.StackTrace.Contains("ApplicationContext.OnMainFormClosed"))
                {
                    // The box's thread would stay in its loop and keep the test run from ending.
                    Application.ExitThread();
                    return;
                }
                lock (Faults)
                {
                    Faults.Add(e.Exception);
                }
            };
        }


        /// <summary>A task sequence with one step of each page, as the README's.</summary>
        public static XmlDocument Sequence()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<sequence><group name='Build'>"
                + "<step type='Renvivan.BDD.TaskAction.forms.OptimizeControl' name='Optimize' description='' />"
                + "<step type='Renvivan.BDD.TaskAction.forms.GeneralizeControl' name='Generalize' description='' />"
                + "<step type='Renvivan.BDD.TaskAction.forms.HorizonAgentControl' name='Horizon Agent' description='' />"
                + "<step type='Renvivan.BDD.TaskAction.forms.AppVolumesAgentControl' name='App Volumes Agent' description='' />"
                + "<step type='Renvivan.BDD.TaskAction.forms.EvteToToolsControl' name='EvteTo Tools' description='' />"
                + "</group></sequence>");
            return doc;
        }

        public static XmlElement Step(XmlDocument doc, string name)
        {
            return doc.SelectNodes("//step").Cast<XmlElement>().Single(s => s.GetAttribute("name") == name);
        }

        public static TaskSequencePropertyManager Variables(XmlDocument doc, string name)
        {
            return new TaskSequencePropertyManager(Step(doc, name));
        }

        /// <summary>Creates the page that the step's type names, in a shown window.</summary>
        public static TaskSequenceActionControl Open(XmlDocument doc, string name)
        {
            XmlElement step = Step(doc, name);
            Type type = typeof(Renvivan.BDD.TaskAction.forms.OptimizeControl).Assembly.GetType(step.GetAttribute("type"), true);
            var page = (TaskSequenceActionControl)Activator.CreateInstance(type, new SmsPageData { PSDriveName = Share.Drive, currentNode = step });
            var form = new Form { ClientSize = page.Size };
            page.Dock = DockStyle.Fill;
            form.Controls.Add(page);
            form.Show();
            return page;
        }

        public static void Close(Control page)
        {
            ((Form)page.Parent).Dispose();
            lock (Faults)
            {
                Assert.Empty(Faults);
            }
        }

        public static T Find<T>(Control page, string name) where T : Control
        {
            return (T)page.Controls.Find(name, true).Single();
        }

        /// <summary>Waits for the one warning box with this title, closes it and gives its text.</summary>
        public static string TakeMessageBox(string title)
        {
            return TakeMessageBoxes(1)[title];
        }

        /// <summary>
        /// Waits for this many warning boxes, closes them and gives their texts by title. Each box
        /// is modal on its own thread, and Mono closes only the top one: close all until none stays.
        /// No messages are pumped here: libgdiplus can crash when two threads paint at once.
        /// </summary>
        public static Dictionary<string, string> TakeMessageBoxes(int count)
        {
            var boxes = new Dictionary<Form, KeyValuePair<string, string>>();
            for (int i = 0; i < 150; i++)
            {
                foreach (Form box in MessageBoxes().Where(b => !boxes.ContainsKey(b)))
                {
                    // Mono's message box keeps its text in this field.
                    string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                    boxes.Add(box, new KeyValuePair<string, string>(box.Text, text));
                }
                List<Form> open = MessageBoxes();
                if (boxes.Count == count && open.Count == 0)
                {
                    return boxes.Values.ToDictionary(b => b.Key, b => b.Value);
                }
                foreach (Form box in open.Where(b => boxes.Count == count && b.IsHandleCreated && b.Visible))
                {
                    box.BeginInvoke(new Action(() =>
                    {
                        if (box.Visible)
                        {
                            box.Close();
                        }
                    }));
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("Expected " + count + " message boxes, saw: " + string.Join(" | ", boxes.Values.Select(b => b.Key + ": " + b.Value)));
        }

        private static List<Form> MessageBoxes()
        {
            while (true)
            {
                try
                {
                    return Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList();
                }
                catch (InvalidOperationException)
                {
                    // Another thread opened or closed a form meanwhile.
                }
            }
        }
    }
}
