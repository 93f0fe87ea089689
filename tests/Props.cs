using System;
using System.IO;
using System.Linq;
using CALTAVIA.PPSP.PrintService;
using Xunit;

// ServiceLocator, DeviceInfo, AppSettings and the console are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QueueModels.Tests
{
    static class Props
    {
        public static PropDict Dict(params (string key, object val)[] pairs)
        {
            return new PropDict { item = pairs.Select(p => new PropKeyValue { key = p.key, val = p.val }).ToArray() };
        }

        /// <summary>
        /// An input queue as the service sends it, accepting and processing jobs.
        /// </summary>
        public static PropDict Queue(string name, string type = "3")
        {
            return Dict(("VpName", name), ("VpType", type), ("JobAccept", true), ("JobProcess", true));
        }

        /// <summary>
        /// The selected queues as the list's requests take them.
        /// </summary>
        public static PropArray Select(params string[] vpIds)
        {
            return new PropArray { item = vpIds.Select(id => (object)Dict(("VpId", id))).ToArray() };
        }

        /// <summary>
        /// Runs action and returns what it wrote to standard output and standard error.
        /// </summary>
        public static (string Out, string Err) Capture(Action action)
        {
            TextWriter stdout = Console.Out, stderr = Console.Error;
            StringWriter o = new StringWriter(), e = new StringWriter();
            Console.SetOut(o);
            Console.SetError(e);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(stdout);
                Console.SetError(stderr);
            }
            return (o.ToString(), e.ToString());
        }
    }
}
