using System;

namespace CALTAVIA.PPSP.Foundation
{
    /// <summary>
    /// The framework's debug log, written to standard error.
    /// </summary>
    public static class Logger
    {
        public static void Debug(string format, params object[] args)
        {
            Console.Error.WriteLine(string.Format(format, args));
        }
    }
}
