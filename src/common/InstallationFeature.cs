/*
 * Holds one Windows Installer feature row read by CommonUtil.QueryInstallerFeature: its code,
 * title, description, display order, install level and parent feature.
 */
namespace Renvivan.BDD.TaskAction.common
{
    public class InstallationFeature
    {
        public InstallationFeature(string code, string text, string description, int order, int level, string parent)
        {
            Code = code;
            Text = text;
            Description = description;
            Order = order;
            Level = level;
            Parent = parent;
        }

        public string Code { get; set; }

        public string Text { get; set; }

        public string Description { get; set; }

        public int Order { get; set; }

        public int Level { get; set; }

        public string Parent { get; set; }

        /// <summary>
        /// A level of 100 or less counts as selected by default, so a level of 1 gives true and 101
        /// gives false.
        /// </summary>
        public bool IsSelectedByDefault()
        {
            return Level <= 100;
        }
    }
}
