/*
 * Holds answer-file settings and renders them as one double-quoted string of single-quoted
 * key/value pairs. The two booleans are written unquoted and in lowercase.
 */
using System.Text;

namespace Renvivan.BDD.TaskAction.model {
    public class AnswerFileConfig {
        public string TimeZone { get; set; }
        public string InputLocale { get; set; }
        public string SystemLocale { get; set; }
        public string AdminUsername { get; set; }
        public string AdminPassword { get; set; }
        public bool Autologon { get; set; }
        public bool CopyProfile { get; set; }
        /// <summary>
        /// Both flags default to true. The user name is taken from the account running the process,
        /// and the password starts empty.
        /// </summary>
        public AnswerFileConfig() {
            Autologon = true;
            CopyProfile = true;
            AdminUsername = System.Environment.UserName;
            AdminPassword = string.Empty;
        }

        /// <summary>
        /// For example, with TimeZone "UTC" and the other strings null, the result starts with
        /// "{'TimeZone':'UTC','InputLocale':'', because appending a null string adds nothing, and
        /// it ends with 'Autologon':true,'CopyProfile':true}" inside the outer double quotes.
        /// </summary>
        public override string ToString() {
            StringBuilder addAnswerConfig = new StringBuilder("\"{");
            addAnswerConfig.Append("'TimeZone'").Append(":").Append("'").Append(TimeZone).Append("'").Append(",");
            addAnswerConfig.Append("'InputLocale'").Append(":").Append("'").Append(InputLocale).Append("'").Append(",");
            addAnswerConfig.Append("'SystemLocale'").Append(":").Append("'").Append(SystemLocale).Append("'").Append(",");
            addAnswerConfig.Append("'AdminUsername'").Append(":").Append("'").Append(AdminUsername).Append("'").Append(",");
            addAnswerConfig.Append("'AdminPassword'").Append(":").Append("'").Append(AdminPassword).Append("'").Append(",");
            addAnswerConfig.Append("'Autologon'").Append(":").Append(Autologon.ToString().ToLower()).Append(",");
            addAnswerConfig.Append("'CopyProfile'").Append(":").Append(CopyProfile.ToString().ToLower());
            addAnswerConfig.Append("}\"");
            return addAnswerConfig.ToString();
        }
    }
}
