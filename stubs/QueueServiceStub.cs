// Stand-in for the print service, the server that drives the printers and can't be had here.
// It holds the input queues in memory, does the queue requests on them and answers at once, and
// tells every console of a changed JobAccept or JobProcess by a "queue" event.
using System;
using System.Collections.Generic;
using System.Linq;
using CALTAVIA.PPSP.PrintService;
using CALTAVIA.PPSP.Services;

namespace PrintServiceStub
{
    public class QueueServiceStub : IQueueService
    {
        private readonly List<PropDict> _queues;

        /// <summary>
        /// Seeds the input queues, each a PropDict as GetQueueList sends it, named by "VpName".
        /// </summary>
        public QueueServiceStub(params PropDict[] queues)
        {
            _queues = new List<PropDict>(queues);
        }

        public void GetQueueList(Action<PropArray> callback)
        {
            callback(new PropArray { item = _queues.ToArray<object>() });
        }

        public void DeleteQueues(PropArray queues, Action<ServiceResult, PropArray> callback)
        {
            PropArray failed = Apply(queues, queue => _queues.Remove(queue));
            callback(failed == null ? ServiceResult.Success : ServiceResult.Failure, failed);
        }

        public void QueueAcceptJobs(PropArray queues, bool accept, Action<ServiceResult, PropArray> callback)
        {
            PropArray failed = Apply(queues, queue => SetAndTell(queue, "JobAccept", accept));
            callback(failed == null ? ServiceResult.Success : ServiceResult.Failure, failed);
        }

        public void QueueProcessJobs(PropArray queues, bool process, Action<ServiceResult, PropArray> callback)
        {
            PropArray failed = Apply(queues, queue => SetAndTell(queue, "JobProcess", process));
            callback(failed == null ? ServiceResult.Success : ServiceResult.Failure, failed);
        }

        public void AssignTemplateQueues(string templateName, PropArray queues, Action<ResourceResult, PropArray> callback)
        {
            PropArray failed = Apply(queues, queue => Set(queue, "Template", templateName));
            callback(failed == null ? ResourceResult.Success : ResourceResult.Failure, failed);
        }

        /// <summary>
        /// Applies change to each held queue that the request names by VpId, and returns the names
        /// that it doesn't hold, or null when it holds them all.
        /// </summary>
        private PropArray Apply(PropArray queues, Action<PropDict> change)
        {
            List<object> failed = new List<object>();
            for (int i = 0; i < queues.Length; i++)
            {
                string vpId = queues.Get<PropDict>(i).Get<string>("VpId");
                PropDict queue = _queues.Find(q => q.Get<string>("VpName") == vpId);
                if (queue == null)
                {
                    failed.Add(vpId);
                }
                else
                {
                    change(queue);
                }
            }
            return failed.Count == 0 ? null : new PropArray { item = failed.ToArray() };
        }

        private static void Set(PropDict queue, string key, object val)
        {
            PropKeyValue kv = Array.Find(queue.item, x => x.key == key);
            if (kv == null)
            {
                queue.item = queue.item.Append(new PropKeyValue { key = key, val = val }).ToArray();
            }
            else
            {
                kv.val = val;
            }
        }

        /// <summary>
        /// Sets key of the queue and tells every console of it by a "queue" event.
        /// </summary>
        private static void SetAndTell(PropDict queue, string key, object val)
        {
            Set(queue, key, val);
            PropKeyValue[] args = { new PropKeyValue { key = "VpId", val = queue.Get<string>("VpName") }, new PropKeyValue { key = key, val = val } };
            ServerEventDispatcher.Dispatch("queue", new ServerEventArgs { args = new PropDict { item = args } });
        }
    }
}
