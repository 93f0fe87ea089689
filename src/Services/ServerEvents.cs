using System;
using CALTAVIA.PPSP.PrintService;

namespace CALTAVIA.PPSP.Services
{
    /// <summary>
    /// An event that the print service tells every console, such as "queue".
    /// </summary>
    public class ServerEventArgs : EventArgs
    {
        public PropDict args;
    }
}
