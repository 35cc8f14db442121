using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;

namespace Renvivan.BDD.TaskAction.common
{
    /// <summary>
    /// Translated installer feature names and descriptions, read from the embedded file
    /// resource\&lt;product&gt;_&lt;language&gt;.txt: one line a feature, "Code|Name|Description".
    /// A lookup gives null where there is no file or no entry, so the caller keeps the MSI's text.
    /// </summary>
    public class Localization
    {
        private readonly Dictionary<string, string[]> _entries = new Dictionary<string, string[]>();

        public Localization(SupportProduct product, string language)
        {
            using (Stream stream = Assembly.GetExecutingAssembly()
                       .GetManifestResourceStream("Renvivan.BDD.TaskAction.resource." + product + "_" + language + ".txt"))
            {
                if (stream == null)
                {
                    return;
                }

                string line;
                var reader = new StreamReader(stream);
                while ((line = reader.ReadLine()) != null)
                {
                    string[] fields = line.Split('|');
                    if (fields.Length == 3)
                    {
                        _entries[fields[0]] = fields;
                    }
                }
            }
        }

        public static string GetTwoLetterLanguageName()
        {
            return Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
        }

        // A feature code is the key of the MSI Feature table, so the code alone finds the entry.
        public string GetFeatureName(string parent, string code)
        {
            return _entries.TryGetValue(code, out var fields) ? fields[1] : null;
        }

        public string GetFeatureDescription(string parent, string code)
        {
            return _entries.TryGetValue(code, out var fields) ? fields[2] : null;
        }
    }
}
