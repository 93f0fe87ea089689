using System.Collections.Generic;
using CALTAVIA.PPSP.PrintService;

namespace CALTAVIA.PPSP.Framework.Printer
{
    /// <summary>
    /// What the console knows of one printer. Items holds the printers that the console works
    /// with, filled by the program's start from the printers themselves.
    /// </summary>
    public class DeviceInfo
    {
        public static List<DeviceInfo> Items { get; } = new List<DeviceInfo>();

        public UPRTStructuresEnum.UPD_FEED FeedType { get; set; }
    }
}
