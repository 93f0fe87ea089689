/*
 * Drives QueueListModel against QueueServiceStub, or against AnsweringService for the answers that
 * QueueServiceStub never gives. Each test installs its service in the static ServiceLocator.Queue.
 * Both services call back before they return, so a request's result, log line, message and list
 * change can all be asserted straight after the call. Capture swaps standard output and standard
 * error so that the console log entries and the message texts can be compared. The constructor
 * resets DeviceInfo.Items to a single roll-fed printer before each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALTAVIA.PPSP.Framework.Printer;
using CALTAVIA.PPSP.Framework.Queue.Models;
using CALTAVIA.PPSP.PrintService;
using CALTAVIA.PPSP.Services;
using PrintServiceStub;
using Xunit;
using static QueueModels.Tests.Props;

namespace QueueModels.Tests
{
    public class QueueListModelTests
    {
        /// <summary>
        /// A queue service that answers as told, for the answers that the stand-in never gives: a
        /// failed fetch, Busy, a failure without names.
        /// </summary>
        class AnsweringService : IQueueService
        {
            /// <summary>
            /// Result is the answer given to delete, accept and process requests.
            /// </summary>
            public ServiceResult Result;
            /// <summary>
            /// Names are the failed queue names sent with each answer. They stay null unless a test
            /// sets them.
            /// </summary>
            public PropArray Names;
            /// <summary>
            /// A null answer is how the list learns of a failed fetch.
            /// </summary>
            public void GetQueueList(Action<PropArray> callback) => callback(null);
            public void DeleteQueues(PropArray queues, Action<ServiceResult, PropArray> callback) => callback(Result, Names);
            public void QueueAcceptJobs(PropArray queues, bool accept, Action<ServiceResult, PropArray> callback) => callback(Result, Names);
            public void QueueProcessJobs(PropArray queues, bool process, Action<ServiceResult, PropArray> callback) => callback(Result, Names);
            /// <summary>
            /// Assign always answers Failure, with Names as set (null by default), so a failure
            /// without names can be shown.
            /// </summary>
            public void AssignTemplateQueues(string templateName, PropArray queues, Action<ResourceResult, PropArray> callback) => callback(ResourceResult.Failure, Names);
        }

        public QueueListModelTests()
        {
            // xUnit creates a new instance for each test, so every test starts with one roll-fed
            // printer. A roll feed is what hides PclPrint queues on load.
            Feed(UPRTStructuresEnum.UPD_FEED.ROLL);
        }

        static void Feed(UPRTStructuresEnum.UPD_FEED feed)
        {
            // Items is static and outlives a test, so it is cleared before the single printer is
            // added.
            DeviceInfo.Items.Clear();
            DeviceInfo.Items.Add(new DeviceInfo { FeedType = feed });
        }

        static QueueListModel Loaded(IQueueService service)
        {
            // The locator is set before the list is created and loaded. The test at 762 swaps it
            // after loading, and the next load uses the new service, which shows the list reads
            // the locator on each request.
            ServiceLocator.Queue = service;
            QueueListModel list = new QueueListModel();
            list.LoadAsync(null);
            return list;
        }

        static string[] Names(QueueListModel list) => list.Select(m => m.VpName).ToArray();

        [Fact]
        public void LoadFillsTheListThenCallsCompletedAndRaisesListReloaded()
        {
            ServiceLocator.Queue = new QueueServiceStub(Queue("A"), Queue("B", "7"));
            QueueListModel list = new QueueListModel();
            List<string> calls = new List<string>();
            list.ListReloaded += (s, e) => calls.Add("reloaded " + list.Count);
            list.LoadAsync(ok => calls.Add("completed " + ok));

            // completed runs before ListReloaded, and by the time ListReloaded is raised the list
            // already holds both queues.
            Assert.Equal(new[] { "completed True", "reloaded 2" }, calls);
            Assert.Equal(new[] { "A : LGC3", "B : LGC7" }, list.Select(m => m.NameTypeLabel));
        }

        [Fact]
        public void LoadHidesBracketNamesAndPclPrintOnlyOnRollFeedAndCollectsNewQueueNames()
        {
            // "<BLADE>" is hidden, as is "PP" of type 8 on a roll feed. "Q<1", with only an
            // opening bracket, stays. Of the shown names, only "NewQueue2" is collected as a new
            // queue name.
            QueueServiceStub service = new QueueServiceStub(Queue("<BLADE>"), Queue("PP", "8"), Queue("NewQueue2"), Queue("Q<1"));
            QueueListModel list = Loaded(service);
            Assert.Equal(new[] { "NewQueue2", "Q<1" }, Names(list));
            Assert.Equal(new[] { "NewQueue2" }, list.NewQueueNames);

            Feed(UPRTStructuresEnum.UPD_FEED.SHEET);
            list.LoadAsync(null);
            // On a sheet feed the PclPrint queue "PP" is listed, in the order the service holds
            // it.
            Assert.Equal(new[] { "PP", "NewQueue2", "Q<1" }, Names(list));
            Assert.Equal(new[] { "NewQueue2" }, list.NewQueueNames);
        }

        [Fact]
        public void NullListAnswerClearsTheListAndGivesCompletedFalse()
        {
            QueueListModel list = Loaded(new QueueServiceStub(Queue("A")));
            ServiceLocator.Queue = new AnsweringService();
            bool reloaded = false;
            list.ListReloaded += (s, e) => reloaded = true;
            List<bool> results = new List<bool>();
            list.LoadAsync(results.Add);

            // A failed fetch gives completed false and empties the list, which was loaded before.
            // It does not raise ListReloaded.
            Assert.Equal(new[] { false }, results);
            Assert.Empty(list);
            Assert.False(reloaded);
        }

        [Fact]
        public void DeleteLogsDeletesAndReloads()
        {
            QueueListModel list = Loaded(new QueueServiceStub(Queue("A"), Queue("B")));
            List<bool> results = new List<bool>();
            var (output, errors) = Capture(() => list.DeleteSelectedQueue(Select("A"), results.Add));

            // The log entry is the operation type followed by the selected name. No message goes
            // to standard error.
            Assert.Equal("OPERATION_GATEWAY_LGCPRT_DEL A", output.Trim());
            Assert.Equal("", errors);
            Assert.Equal(new[] { true }, results);
            Assert.Equal(new[] { "B" }, Names(list));
        }

        [Fact]
        public void DeleteOfAQueueTheServiceLacksNamesItAndDeletesTheRest()
        {
            QueueListModel list = Loaded(new QueueServiceStub(Queue("A"), Queue("B")));
            List<bool> results = new List<bool>();
            var (_, errors) = Capture(() => list.DeleteSelectedQueue(Select("A", "GONE"), results.Add));

            // The message lists the failed names one per line. Results hold false, yet "A" is gone
            // from the list, so the list still reloads after a partly failed delete.
            Assert.Equal("These queues could not be deleted:\nGONE", errors.Trim());
            Assert.Equal(new[] { false }, results);
            Assert.Equal(new[] { "B" }, Names(list));
        }

        [Fact]
        public void LogNamesTheFirstFiveThenCountsTheRest()
        {
            string[] names = { "Q1", "Q2", "Q3", "Q4", "Q5", "Q6", "Q7" };
            QueueListModel list = Loaded(new QueueServiceStub(names.Select(n => Queue(n)).ToArray()));
            var (output, _) = Capture(() => list.ProcessJobs(Select(names), false, null));

            // Seven names are logged as the first five followed by "and 2 more".
            Assert.Equal("OPERATION_GATEWAY_LGCPRT_HOLD Q1,Q2,Q3,Q4,Q5 and 2 more", output.Trim());
        }

        [Fact]
        public void StopAndAcceptLogChangeTheQueuesAndRaiseVpAcceptChanged()
        {
            QueueListModel list = Loaded(new QueueServiceStub(Queue("A"), Queue("B")));
            List<VpAcceptChangedEventArgs> changes = new List<VpAcceptChangedEventArgs>();
            list.VpAcceptChanged += (s, e) => changes.Add(e);
            List<bool> results = new List<bool>();
            PropArray selected = Select("A");

            // Stopping a queue logs STOP. The event carries the very PropArray that was passed in,
            // together with Accept false.
            var (output, _) = Capture(() => list.AcceptJobs(selected, false, results.Add));
            Assert.Equal("OPERATION_GATEWAY_LGCPRT_STOP A", output.Trim());
            Assert.Equal(new[] { false, true }, list.Select(m => m.JobAccept));
            Assert.Same(selected, Assert.Single(changes).Items);
            Assert.False(changes[0].Accept);

            (output, _) = Capture(() => list.AcceptJobs(Select("A"), true, results.Add));
            Assert.Equal("OPERATION_GATEWAY_LGCPRT_START A", output.Trim());
            Assert.True(list.All(m => m.JobAccept));
            Assert.True(changes[1].Accept);
            Assert.Equal(new[] { true, true }, results);
        }

        [Fact]
        public void MaintenanceStartLogsEveryNameAndAcceptsJobs()
        {
            string[] names = { "Q1", "Q2", "Q3", "Q4", "Q5", "Q6" };
            QueueListModel list = Loaded(new QueueServiceStub(names.Select(n => Queue(n)).ToArray()));
            // All six queues are stopped first, with no callback, so the maintenance start has
            // something to change.
            list.AcceptJobs(Select(names), false, null);
            bool? accept = null;
            list.VpAcceptChanged += (s, e) => accept = e.Accept;
            List<bool> results = new List<bool>();

            var (output, _) = Capture(() => list.MaintenanceStart(Select(names), results.Add));
            // Maintenance logs all six names, with no cut-off after five as accept and hold have.
            Assert.Equal("OPERATION_GATEWAY_LGCPRT_MAINTENANCE Q1,Q2,Q3,Q4,Q5,Q6", output.Trim());
            Assert.True(accept);
            Assert.True(list.All(m => m.JobAccept));
            Assert.Equal(new[] { true }, results);
        }

        [Fact]
        public void FailedAcceptOrMaintenanceNamesTheQueuesAndRaisesNoEvent()
        {
            QueueListModel list = Loaded(new QueueServiceStub(Queue("A")));
            bool raised = false;
            list.VpAcceptChanged += (s, e) => raised = true;

            var (_, errors) = Capture(() => list.AcceptJobs(Select("A", "GONE"), false, null));
            Assert.Equal("Job acceptance could not be changed for these queues:\nGONE", errors.Trim());
            // "A" was held by the service and is stopped even though the answer failed on "GONE".
            // No event follows a failed answer.
            Assert.False(list[0].JobAccept);

            (_, errors) = Capture(() => list.MaintenanceStart(Select("GONE"), null));
            Assert.Equal("Maintenance could not be started for these queues:\nGONE", errors.Trim());

            // With no names in the answer, the message names every queue that was sent.
            ServiceLocator.Queue = new AnsweringService { Result = ServiceResult.Failure };
            (_, errors) = Capture(() => list.AcceptJobs(Select("A", "B"), true, null));
            // Without names in the answer, the VpIds that were sent take their place in the
            // message.
            Assert.Equal("Job acceptance could not be changed for these queues:\nA\nB", errors.Trim());
            (_, errors) = Capture(() => list.MaintenanceStart(Select("A", "B"), null));
            Assert.Equal("Maintenance could not be started for these queues:\nA\nB", errors.Trim());
            Assert.False(raised);
        }

        [Fact]
        public void HoldAndProcessLogAndChangeTheQueues()
        {
            QueueListModel list = Loaded(new QueueServiceStub(Queue("A"), Queue("B")));
            List<bool> results = new List<bool>();

            var (output, _) = Capture(() => list.ProcessJobs(Select("B"), false, results.Add));
            Assert.Equal("OPERATION_GATEWAY_LGCPRT_HOLD B", output.Trim());
            Assert.Equal(new[] { true, false }, list.Select(m => m.JobProcess));

            (output, _) = Capture(() => list.ProcessJobs(Select("B"), true, results.Add));
            Assert.Equal("OPERATION_GATEWAY_LGCPRT_PROC B", output.Trim());
            Assert.True(list.All(m => m.JobProcess));
            Assert.Equal(new[] { true, true }, results);
        }

        [Fact]
        public void ProcessShowsAMessageOnlyForBusyWithNames()
        {
            QueueListModel list = new QueueListModel();
            AnsweringService service = new AnsweringService { Result = ServiceResult.Failure, Names = new PropArray { item = new object[] { "A" } } };
            ServiceLocator.Queue = service;

            // A Failure answer with names shows no message. Of these answers, only Busy with names
            // shows one.
            Assert.Equal("", Capture(() => list.ProcessJobs(Select("A"), true, null)).Err);
            service.Result = ServiceResult.Busy;
            Assert.Equal("These queues are busy, and job processing could not be changed:\nA", Capture(() => list.ProcessJobs(Select("A"), true, null)).Err.Trim());
            service.Names = null;
            // Busy with no names is silent too.
            Assert.Equal("", Capture(() => list.ProcessJobs(Select("A"), true, null)).Err);
        }

        [Fact]
        public void EmptyOrNullSelectionDoesNothing()
        {
            QueueListModel list = new QueueListModel();
            // With no service in the locator, any request that reached it would throw, so the
            // empty output shows that nothing was sent.
            ServiceLocator.Queue = null;
            List<bool> results = new List<bool>();
            var (output, _) = Capture(() =>
            {
                // Null and an empty selection both count as nothing selected.
                foreach (PropArray none in new[] { null, Select() })
                {
                    list.DeleteSelectedQueue(none, results.Add);
                    list.AcceptJobs(none, true, results.Add);
                    list.MaintenanceStart(none, results.Add);
                    list.ProcessJobs(none, true, results.Add);
                    list.AssignTempalteQueues("T1", none, results.Add);
                }
            });
            Assert.Equal("", output);
            // Nothing was logged, and no callback ran for any of the ten calls.
            Assert.Empty(results);
        }

        [Fact]
        public void AssignSetsTheTemplateOfTheQueues()
        {
            QueueListModel list = Loaded(new QueueServiceStub(Queue("A"), Queue("B")));
            List<bool> results = new List<bool>();
            list.AssignTempalteQueues("T1", Select("A"), results.Add);
            // Assigning does not reload the list, so the Template shows only after this explicit
            // load.
            list.LoadAsync(null);

            Assert.Equal(new[] { true }, results);
            // "B" never had a Template key, so it reads null.
            Assert.Equal(new[] { "T1", null }, list.Select(m => m.Template));
        }

        [Fact]
        public void FailedAssignShowsAMessageWithOrWithoutNames()
        {
            QueueListModel list = Loaded(new QueueServiceStub(Queue("A")));
            List<bool> results = new List<bool>();

            var (_, errors) = Capture(() => list.AssignTempalteQueues("T1", Select("A", "GONE"), results.Add));
            Assert.Equal("The template could not be assigned to these queues:\nGONE", errors.Trim());

            ServiceLocator.Queue = new AnsweringService();
            (_, errors) = Capture(() => list.AssignTempalteQueues("T1", Select("A"), results.Add));
            // AnsweringService fails with null Names, so the message names no queues.
            Assert.Equal("The template could not be assigned.", errors.Trim());
            // Both failures gave false, the one with names and the one without.
            Assert.Equal(new[] { false, false }, results);
        }

        [Fact]
        public void QueueEventsUpdateEveryLoadedListWithoutAReload()
        {
            QueueListModel first = Loaded(new QueueServiceStub(Queue("A"), Queue("B")));
            QueueListModel second = new QueueListModel();
            // Both lists load from the same service, and only the first one sends requests.
            second.LoadAsync(null);
            bool reloaded = false;
            second.ListReloaded += (s, e) => reloaded = true;

            first.AcceptJobs(Select("A"), false, null);
            first.ProcessJobs(Select("B"), false, null);
            // The second list shows the changes that the first list requested, carried by the
            // service's "queue" events, without being reloaded.
            Assert.Equal(new[] { (false, true), (true, false) }, second.Select(m => (m.JobAccept, m.JobProcess)));
            Assert.False(reloaded);

            // An event for a VpId that no list holds must change nothing and must not throw.
            PropDict unknown = Dict(("VpId", "GONE"), ("JobAccept", true), ("JobProcess", true));
            ServerEventDispatcher.Dispatch("queue", new ServerEventArgs { args = unknown });
            Assert.Equal(new[] { (false, true), (true, false) }, second.Select(m => (m.JobAccept, m.JobProcess)));
        }
    }
}
