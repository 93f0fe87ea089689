using System;
using CALTAVIA.PPSP.PrintService;

namespace CALTAVIA.PPSP.Services
{
    /// <summary>
    /// The print service's queue requests. Each answers through its callback.
    /// </summary>
    public interface IQueueService
    {
        /// <summary>
        /// Answers the input queues, each a PropDict, or null when the fetch fails.
        /// </summary>
        void GetQueueList(Action<PropArray> callback);

        /// <summary>
        /// The requests below take the queues as PropDicts with their VpId, and answer the names
        /// of the queues that failed.
        /// </summary>
        void DeleteQueues(PropArray queues, Action<ServiceResult, PropArray> callback);

        void QueueAcceptJobs(PropArray queues, bool accept, Action<ServiceResult, PropArray> callback);

        void QueueProcessJobs(PropArray queues, bool process, Action<ServiceResult, PropArray> callback);

        void AssignTemplateQueues(string templateName, PropArray queues, Action<ResourceResult, PropArray> callback);
    }

    /// <summary>
    /// Where the models find the print service. The caller hands it in.
    /// </summary>
    public static class ServiceLocator
    {
        public static IQueueService Queue { get; set; }
    }
}
