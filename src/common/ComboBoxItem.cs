/*
 * Pairs the text a combo box shows with the value it stores, for binding through
 * CommonUtil.BindDataToComboBox.
 */
namespace Renvivan.BDD.TaskAction.common
{
    public class ComboBoxItem
    {
        public ComboBoxItem(string text, string value)
        {
            DisplayText = text;
            ItemValue = value;
        }

        public string DisplayText { get; set; }

        public string ItemValue { get; set; }
    }
}
