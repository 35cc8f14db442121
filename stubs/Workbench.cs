// Stand-in for the deployment workbench host (namespace Microsoft.BDD.Workbench): the Windows-only
// program that loads these step pages. It is not served by any package registry, so this file
// gives the project's pages the host members that they call, and example/ the few it needs to play
// the host: a step's page data, its variables in the task sequence XML, the page base control with
// its header, and the deployment shares that the workbench persists.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace Microsoft.BDD.Workbench
{
    /// <summary>What the workbench hands a step page: the share's drive and the step's node.</summary>
    public class SmsPageData
    {
        public string PSDriveName { get; set; }

        public XmlNode currentNode { get; set; }
    }

    /// <summary>
    /// A step's variables: &lt;defaultVarList&gt;&lt;variable name="X" property="X"&gt;value&lt;/variable&gt;.
    /// </summary>
    public class TaskSequencePropertyManager
    {
        private readonly XmlNode _step;

        public TaskSequencePropertyManager(XmlNode step)
        {
            _step = step;
        }

        public TaskSequenceProperty this[string name] => new TaskSequenceProperty(_step, name);
    }

    public class TaskSequenceProperty
    {
        private readonly XmlNode _step;
        private readonly string _name;

        internal TaskSequenceProperty(XmlNode step, string name)
        {
            _step = step;
            _name = name;
        }

        private XmlNode Find()
        {
            return _step.SelectNodes("defaultVarList/variable").Cast<XmlElement>()
                .FirstOrDefault(v => v.GetAttribute("name") == _name);
        }

        public string StringValue
        {
            get { return Find()?.InnerText ?? string.Empty; }
            set
            {
                XmlNode variable = Find();
                if (variable == null)
                {
                    XmlDocument doc = _step.OwnerDocument;
                    XmlNode list = _step.SelectSingleNode("defaultVarList")
                                   ?? _step.AppendChild(doc.CreateElement("defaultVarList"));
                    XmlElement element = doc.CreateElement("variable");
                    element.SetAttribute("name", _name);
                    element.SetAttribute("property", _name);
                    variable = list.AppendChild(element);
                }
                if (string.IsNullOrEmpty(value))
                {
                    ((XmlElement)variable).IsEmpty = true;
                }
                else
                {
                    variable.InnerText = value;
                }
            }
        }

        public bool BooleanValue
        {
            get { return "true".Equals(StringValue, StringComparison.OrdinalIgnoreCase); }
            set { StringValue = value ? "true" : "false"; }
        }
    }

    /// <summary>
    /// Base of a step page: a header with the step's type, name and description above the page's
    /// own controls.
    /// </summary>
    public class TaskSequenceActionControl : UserControl
    {
        protected TextBox txtParentActionType;
        protected TextBox txtParentActionName;
        protected TextBox txtParentActionDescription;
        private readonly SmsPageData _pageData;
        private bool _initialized;

        public TaskSequenceActionControl()
        {
            Size = new Size(398, 512);
            txtParentActionType = AddHeaderRow("Type:", 10, true);
            txtParentActionName = AddHeaderRow("Name:", 40, false);
            txtParentActionDescription = AddHeaderRow("Description:", 70, false);
            txtParentActionName.TextChanged += (s, e) => SetDirtyFlag(true);
            txtParentActionDescription.TextChanged += (s, e) => SetDirtyFlag(true);
        }

        public TaskSequenceActionControl(SmsPageData pageData) : this()
        {
            _pageData = pageData;
            PropertyManager = new TaskSequencePropertyManager(pageData.currentNode);
        }

        private TextBox AddHeaderRow(string caption, int y, bool readOnly)
        {
            Controls.Add(new Label { Text = caption, Location = new Point(10, y + 3), Size = new Size(80, 20) });
            var box = new TextBox { Location = new Point(95, y), Size = new Size(290, 20), ReadOnly = readOnly };
            Controls.Add(box);
            return box;
        }

        public TaskSequencePropertyManager PropertyManager { get; }

        /// <summary>True once a change is made after the page was initialized.</summary>
        public bool IsDirty { get; private set; }

        public bool Initialized
        {
            get { return _initialized; }
            set
            {
                _initialized = value;
                IsDirty = false;
            }
        }

        public void SetDirtyFlag(bool dirty)
        {
            IsDirty = dirty;
        }

        /// <summary>A saved step keeps its own name and description over the page's defaults.</summary>
        protected override void OnLoad(EventArgs e)
        {
            var step = _pageData?.currentNode as XmlElement;
            if (step != null && !string.IsNullOrEmpty(step.GetAttribute("name")))
            {
                txtParentActionName.Text = step.GetAttribute("name");
                txtParentActionDescription.Text = step.GetAttribute("description");
                IsDirty = false;
            }
            base.OnLoad(e);
        }

        public bool HasError(out Control errorControl)
        {
            errorControl = string.IsNullOrWhiteSpace(txtParentActionName.Text) ? txtParentActionName : null;
            return errorControl != null;
        }

        public void FixErrors()
        {
            if (HasError(out Control errorControl))
            {
                errorControl.Focus();
            }
        }

        protected virtual bool ApplyChanges(out Control errorControl, out bool showError)
        {
            var step = (XmlElement)_pageData.currentNode;
            step.SetAttribute("name", txtParentActionName.Text);
            step.SetAttribute("description", txtParentActionDescription.Text);
            IsDirty = false;
            errorControl = null;
            showError = false;
            return true;
        }

        /// <summary>What the host calls on OK: true when the page wrote the step.</summary>
        public bool Apply()
        {
            return ApplyChanges(out _, out _);
        }
    }

    /// <summary>
    /// The deployment shares that the workbench opened, kept from one run to the next in
    /// &lt;application data&gt;/Microsoft.BDD.Workbench/PersistentDrives.txt, one "NAME|ROOT" a line.
    /// </summary>
    public static class PersistentDrives
    {
        public static string FilePath => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Microsoft.BDD.Workbench", "PersistentDrives.txt");

        public static void Add(string name, string root)
        {
            var drives = Read().Where(d => d.Key != name)
                .Append(new KeyValuePair<string, string>(name, root));
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, drives.Select(d => d.Key + "|" + d.Value));
        }

        public static IEnumerable<KeyValuePair<string, string>> Read()
        {
            if (!File.Exists(FilePath))
            {
                return Enumerable.Empty<KeyValuePair<string, string>>();
            }
            return File.ReadAllLines(FilePath).Select(l => l.Split(new[] { '|' }, 2))
                .Where(f => f.Length == 2)
                .Select(f => new KeyValuePair<string, string>(f[0], f[1])).ToList();
        }
    }
}
