using CALTAVIA.PPSP.Foundation.Resources.Messages;

namespace CALTAVIA.PPSP.Framework.Controls
{
    /// <summary>
    /// The combo lists of the console. Each entry of a list is the application string named
    /// after the list and the entry's value, such as "QueuePropType_8".
    /// </summary>
    public static class ComboBox
    {
        /// <summary>
        /// Returns the display text of value in the named list, or null when the list has no
        /// such entry.
        /// </summary>
        public static string GetStringFromValue(string listName, string value)
        {
            return ApplicationStrings.ResourceManager.GetString(listName + "_" + value, ApplicationStrings.Culture);
        }
    }
}
