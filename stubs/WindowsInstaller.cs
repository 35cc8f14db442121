// Stand-in for the Windows Installer classes (Microsoft.Deployment.WindowsInstaller and .Linq).
// The served assemblies (package wix 3.14.1) call Windows' msi.dll, which these machines lack, so
// this replacement hands on to Debian's msitools: `msiinfo export FILE TABLE` prints a table, one
// tab-separated row a line after three header lines (names, types, table and keys).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Microsoft.Deployment.WindowsInstaller
{
    public class Database : IDisposable
    {
        private static readonly Regex Query = new Regex(
            @"^\s*SELECT\s+`(\w+)`\s+FROM\s+`(\w+)`\s+WHERE\s+`(\w+)`\s*=\s*'((?:[^']|'')*)'\s*$", RegexOptions.IgnoreCase);

        protected readonly string FilePath;
        private readonly Dictionary<string, List<Dictionary<string, string>>> _tables = new Dictionary<string, List<Dictionary<string, string>>>();

        /// <summary>Opens an installer package; a file that is not one throws.</summary>
        public Database(string filePath)
        {
            FilePath = filePath;
            Export("Property");
        }

        /// <summary>
        /// SELECT `col` FROM `table` WHERE `col` = 'value': the first match's column, or null.
        /// </summary>
        public object ExecuteScalar(string sqlFormat, params object[] args)
        {
            string sql = string.Format(sqlFormat, args);
            Match match = Query.Match(sql);
            if (!match.Success)
            {
                throw new NotSupportedException("The Windows Installer stand-in cannot run: " + sql);
            }
            string value = match.Groups[4].Value.Replace("''", "'");
            Dictionary<string, string> row = Export(match.Groups[2].Value)
                .FirstOrDefault(r => r[match.Groups[3].Value] == value);
            return row?[match.Groups[1].Value];
        }

        /// <summary>The rows of a table, each by column name; empty columns read "". Each table is read once.</summary>
        protected List<Dictionary<string, string>> Export(string table)
        {
            if (_tables.TryGetValue(table, out List<Dictionary<string, string>> rows))
            {
                return rows;
            }
            var info = new ProcessStartInfo("msiinfo", "export \"" + FilePath.Replace("\"", "\\\"") + "\" " + table)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            string output;
            string error;
            using (Process process = Process.Start(info))
            {
                var errorTask = process.StandardError.ReadToEndAsync();
                output = process.StandardOutput.ReadToEnd();
                error = errorTask.Result;
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new InstallerException("Cannot read table " + table + " of " + FilePath + ": " + error.Trim());
                }
            }
            string[] lines = output.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            string[] columns = lines[0].Split('\t');
            return _tables[table] = lines.Skip(3).Where(l => l.Length > 0)
                .Select(l => l.Split('\t'))
                .Select(cells => columns.Select((c, i) => new { c, v = i < cells.Length ? cells[i] : "" })
                    .ToDictionary(x => x.c, x => x.v))
                .ToList();
        }

        public void Dispose()
        {
        }
    }

    public class InstallerException : Exception
    {
        public InstallerException(string message) : base(message)
        {
        }
    }
}

namespace Microsoft.Deployment.WindowsInstaller.Linq
{
    public class QDatabase : Database
    {
        public QDatabase(string filePath) : base(filePath)
        {
        }

        /// <summary>The Feature table's rows.</summary>
        public IEnumerable<FeatureRecord> Features => Export("Feature").Select(r => new FeatureRecord
        {
            Feature = r["Feature"],
            Feature_Parent = r["Feature_Parent"],
            Title = r["Title"],
            Description = r["Description"],
            Display = r["Display"].Length == 0 ? (int?)null : int.Parse(r["Display"]),
            Level = int.Parse(r["Level"])
        }).ToList();
    }

    public class FeatureRecord
    {
        public string Feature { get; set; }
        public string Feature_Parent { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public int? Display { get; set; }
        public int Level { get; set; }
    }
}
