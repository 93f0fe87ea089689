using System;
using System.Collections.Generic;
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

    /// <summary>
    /// Hands the events that the service's socket receives to the handlers registered for their
    /// name.
    /// </summary>
    public static class ServerEventDispatcher
    {
        private static readonly Dictionary<string, List<Action<ServerEventArgs>>> _handlers = new Dictionary<string, List<Action<ServerEventArgs>>>();

        public static void Register(string eventName, Action<ServerEventArgs> handler)
        {
            if (!_handlers.TryGetValue(eventName, out List<Action<ServerEventArgs>> list))
            {
                _handlers[eventName] = list = new List<Action<ServerEventArgs>>();
            }
            list.Add(handler);
        }

        public static void Dispatch(string eventName, ServerEventArgs e)
        {
            if (_handlers.TryGetValue(eventName, out List<Action<ServerEventArgs>> list))
            {
                foreach (Action<ServerEventArgs> handler in list.ToArray())
                {
                    handler(e);
                }
            }
        }
    }
}
