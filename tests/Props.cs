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
    }
}
