namespace CALTAVIA.PPSP.PrintService
{
    /// <summary>
    /// Input queue types. A queue's VpType holds the number as a string.
    /// </summary>
    public enum VP_TYPE
    {
        LGC3 = 3,
        LGC4 = 4,
        LGC7 = 7,
        LGC8 = 8  // PclPrint
    }

    public enum JobTemplateType
    {
        None,
        IJP_PRINT,
        AFP,
        PCL,
        OneBitTiff,
        FIMP
    }

    public enum ServiceResult
    {
        Success,
        Busy,
        Failure
    }

    public enum ResourceResult
    {
        Success,
        Failure
    }

    public static class UPRTStructuresEnum
    {
        /// <summary>
        /// How a printer is fed: from a roll or by sheet.
        /// </summary>
        public enum UPD_FEED
        {
            ROLL,
            SHEET
        }
    }
}
