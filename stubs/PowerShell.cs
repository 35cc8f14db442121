// Stand-in for PowerShell (System.Management.Automation): the reference package for net48 has no
// runtime under Mono, and PowerShell's Windows cmdlets and the deployment toolkit's module are not
// on this machine. It runs, for real, the script lines that the project sends, and fails on any
// other, naming it: Get-TimeZone -ListAvailable, Get-WinSystemLocale, Import-Module '<path>',
// Restore-MDTPersistentDrive (the shares in Microsoft.BDD.Workbench.PersistentDrives),
// Get-PSDrive -PSProvider MDTProvider and copy '<src>' '<dst>' -force -recurse.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Management.Automation.Runspaces;

namespace System.Management.Automation
{
    public class PowerShell : IDisposable
    {
        private readonly List<string> _scripts = new List<string>();

        private PowerShell()
        {
        }

        public static PowerShell Create()
        {
            return new PowerShell();
        }

        /// <summary>Where the commands run; a new one when none is given.</summary>
        public Runspace Runspace { get; set; }

        public PowerShell AddScript(string script)
        {
            _scripts.Add(script);
            return this;
        }

        /// <summary>Runs the scripts in order and gives the last one's output.</summary>
        public Collection<PSObject> Invoke()
        {
            Pipeline pipeline = (Runspace ?? RunspaceFactory.CreateRunspace()).CreatePipeline();
            _scripts.ForEach(pipeline.Commands.AddScript);
            return pipeline.Invoke();
        }

        public void Dispose()
        {
        }
    }

    public class PSObject
    {
        private readonly PSMemberInfoCollection _members;

        public PSObject(IDictionary<string, object> values)
        {
            _members = new PSMemberInfoCollection(values);
        }

        public PSMemberInfoCollection Members => _members;

        public PSMemberInfoCollection Properties => _members;
    }

    public class PSMemberInfoCollection
    {
        private readonly IDictionary<string, object> _values;

        internal PSMemberInfoCollection(IDictionary<string, object> values)
        {
            _values = values;
        }

        public PSPropertyInfo this[string name] =>
            _values.TryGetValue(name, out object value) ? new PSPropertyInfo(value) : null;
    }

    public class PSPropertyInfo
    {
        internal PSPropertyInfo(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }
}

namespace System.Management.Automation.Runspaces
{
    public static class RunspaceFactory
    {
        public static Runspace CreateRunspace()
        {
            return new Runspace();
        }

        /// <summary>Runs in this process: the commands here need no separate PowerShell.</summary>
        public static Runspace CreateOutOfProcessRunspace(TypeTable typeTable, PowerShellProcessInstance processInstance)
        {
            return new Runspace();
        }
    }

    /// <summary>One session: the modules it imported and the drives it restored.</summary>
    public class Runspace : IDisposable
    {
        private const string MdtModule = "MicrosoftDeploymentToolkit.psd1";
        private static readonly Regex Quoted = new Regex("'((?:[^']|'')*)'");
        private readonly HashSet<string> _modules = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly List<PSObject> _drives = new List<PSObject>();

        internal Runspace()
        {
        }

        public void Open()
        {
        }

        public Pipeline CreatePipeline()
        {
            return new Pipeline(this);
        }

        public void Dispose()
        {
        }

        private static List<string> QuotedArguments(string script)
        {
            return Quoted.Matches(script).Cast<Match>()
                .Select(m => m.Groups[1].Value.Replace("''", "'").Replace('\\', Path.DirectorySeparatorChar)).ToList();
        }

        internal Collection<PSObject> Run(string script)
        {
            var output = new Collection<PSObject>();
            string command = script.Trim();
            List<string> quoted = QuotedArguments(command);
            if (command == "Get-TimeZone -ListAvailable")
            {
                // The machine's own zone is listed too, as Windows does, even where Mono leaves it out.
                var zones = TimeZoneInfo.GetSystemTimeZones().Where(z => z.Id != TimeZoneInfo.Local.Id)
                    .Append(TimeZoneInfo.Local).OrderBy(z => z.BaseUtcOffset).ThenBy(z => z.Id);
                foreach (TimeZoneInfo zone in zones)
                {
                    string offset = (zone.BaseUtcOffset < TimeSpan.Zero ? "-" : "+") + zone.BaseUtcOffset.ToString(@"hh\:mm");
                    output.Add(new PSObject(new Dictionary<string, object> { { "Id", zone.Id }, { "DisplayName", "(UTC" + offset + ") " + zone.Id } }));
                }
            }
            else if (command == "Get-WinSystemLocale")
            {
                output.Add(new PSObject(new Dictionary<string, object> { { "Name", CultureInfo.CurrentCulture.Name } }));
            }
            else if (command.StartsWith("Import-Module ") && quoted.Count == 1)
            {
                _modules.Add(Path.GetFileName(quoted[0]));
            }
            else if (command == "Restore-MDTPersistentDrive" && _modules.Contains(MdtModule))
            {
                _drives.Clear();
                foreach (var drive in Microsoft.BDD.Workbench.PersistentDrives.Read())
                {
                    _drives.Add(new PSObject(new Dictionary<string, object> { { "Name", drive.Key }, { "Root", drive.Value } }));
                }
            }
            else if (command == "Get-PSDrive -PSProvider MDTProvider" && _modules.Contains(MdtModule))
            {
                _drives.ForEach(output.Add);
            }
            else if (command.StartsWith("copy ") && command.EndsWith(" -force -recurse") && quoted.Count == 2)
            {
                Copy(quoted[0], quoted[1]);
            }
            else
            {
                throw new NotSupportedException("The PowerShell stand-in cannot run: " + script);
            }
            return output;
        }

        /// <summary>
        /// As Copy-Item -Recurse: into a new folder, or inside an existing one. A missing source is
        /// a non-terminating error, as in PowerShell: it is written out, and the script goes on.
        /// </summary>
        private static void Copy(string source, string destination)
        {
            if (!Directory.Exists(source))
            {
                Console.Error.WriteLine("Cannot find path '" + source + "' because it does not exist.");
                return;
            }
            if (Directory.Exists(destination))
            {
                destination = Path.Combine(destination, Path.GetFileName(source.TrimEnd(Path.DirectorySeparatorChar)));
            }
            Directory.CreateDirectory(destination);
            foreach (string file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(destination, Path.GetFileName(file)), true);
            }
            foreach (string folder in Directory.GetDirectories(source))
            {
                Copy(folder, Path.Combine(destination, Path.GetFileName(folder)));
            }
        }
    }

    public class Pipeline
    {
        private readonly Runspace _runspace;

        internal Pipeline(Runspace runspace)
        {
            _runspace = runspace;
        }

        public CommandCollection Commands { get; } = new CommandCollection();

        public Collection<PSObject> Invoke()
        {
            var output = new Collection<PSObject>();
            foreach (string script in Commands.Scripts)
            {
                output = _runspace.Run(script);
            }
            return output;
        }
    }

    public class CommandCollection
    {
        internal List<string> Scripts { get; } = new List<string>();

        public void AddScript(string script)
        {
            Scripts.Add(script);
        }
    }

    /// <summary>Only passed on; the commands here need no type data.</summary>
    public class TypeTable
    {
    }

    /// <summary>Names the PowerShell program that would host the session; nothing starts.</summary>
    public class PowerShellProcessInstance : IDisposable
    {
        public Process Process { get; } = new Process
        {
            StartInfo = { FileName = @"C:\Windows\System32\WindowsPowerShell\v1.0\powershell.exe" }
        };

        public void Dispose()
        {
            Process.Dispose();
        }
    }
}
