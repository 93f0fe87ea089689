using System.Globalization;

namespace CALTAVIA.PPSP.Framework
{
    /// <summary>
    /// The console's settings.
    /// </summary>
    public class AppSettings
    {
        public static AppSettings Current { get; } = new AppSettings();

        /// <summary>
        /// The culture name that the display texts follow, such as "ja-JP".
        /// </summary>
        public string CurrentLocale { get; set; } = CultureInfo.CurrentUICulture.Name;
    }
}
