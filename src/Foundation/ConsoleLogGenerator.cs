using System;

namespace CALTAVIA.PPSP.Foundation
{
    /// <summary>
    /// The operations that the operator console's log records.
    /// </summary>
    public enum ConsoleLogType
    {
        OPERATION_GATEWAY_LGCPRT_DEL,
        OPERATION_GATEWAY_LGCPRT_START,
        OPERATION_GATEWAY_LGCPRT_STOP,
        OPERATION_GATEWAY_LGCPRT_MAINTENANCE,
        OPERATION_GATEWAY_LGCPRT_PROC,
        OPERATION_GATEWAY_LGCPRT_HOLD
    }

    /// <summary>
    /// The operator console's log: each entry is one line on standard output, its type and its
    /// text.
    /// </summary>
    public class ConsoleLogGenerator
    {
        public static ConsoleLogGenerator Current { get; } = new ConsoleLogGenerator();

        public void AddLog(ConsoleLogType type, string text)
        {
            Console.WriteLine(type + " " + text);
        }
    }
}
