/*
 * Keeps an observable list of print queues in step with the print service. LoadAsync clears the
 * list and refills it from the service's queue array, dropping some entries. The delete, accept,
 * maintenance and process operations each write a console log entry, call the service, show an
 * error message on failure and then reload through LoadAsync, while template assignment only
 * reports its result. "queue" server events, registered in the constructor, patch the JobAccept
 * and JobProcess flags of an already-loaded item in place without a reload. Two events tell
 * listeners about a successful accept change and about a completed reload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CALTAVIA.PPSP.Framework.Models;
using CALTAVIA.PPSP.Framework.Printer;
using CALTAVIA.PPSP.Foundation;
using CALTAVIA.PPSP.Foundation.Resources.Messages;
using CALTAVIA.PPSP.PrintService;
using CALTAVIA.PPSP.Services;
using CALTAVIA.PPSP.Framework.Views;

namespace CALTAVIA.PPSP.Framework.Queue.Models
{
    /// <summary>
    /// キュー（Vp）のモデルリスト
    /// </summary>
    public class QueueListModel : ListModel<QueueItemModel>
    {
        #region VpAcceptChangedEventHandler

        public delegate void VpAcceptChangedEventHandler(object sender, VpAcceptChangedEventArgs e);
        /// <summary>
        /// Raised only after a successful QueueAcceptJobs call, from AcceptJobs or
        /// MaintenanceStart. It carries the requested flag and the same items array that was sent
        /// to the service.
        /// </summary>
        public event VpAcceptChangedEventHandler VpAcceptChanged;

        #endregion
        #region ListReloadedHandler

        public delegate void ListReloadedEventHandler(object sender, EventArgs e);
        /// <summary>
        /// Raised with null event args after a non-null result has been loaded and the completion
        /// callback has run; a failed load does not raise it.
        /// </summary>
        public event ListReloadedEventHandler ListReloaded;

        #endregion

        #region Properties

        #region NewQueueNames

        private List<string> _newQueueNames;
        public List<string> NewQueueNames
        {
            get
            {
                // Created on first read so callers never see null; LoadAsync empties and refills
                // it.
                return _newQueueNames ?? (_newQueueNames = new List<string>());
            }
        }

        /// <summary>
        /// Resource text that marks default-named queues; any kept queue whose name contains it is
        /// recorded in NewQueueNames. It is read once, when the model is created.
        /// </summary>
        private string _newQueueString = ApplicationStrings.vpSetting_newQueueName;

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// キューリストモデルを作成します
        /// </summary>
        public QueueListModel() : base()
        {
            Logger.Debug("creating queue list");
            // From here on, every "queue" server event is routed to queueEventReceived.
            ServerEventDispatcher.Register("queue", queueEventReceived);
        }

        #endregion

        #region ソケット受信処理

        #region queueEventReceived

        // "queue" イベント連絡を受けた時の処理
        private void queueEventReceived(ServerEventArgs e)
        {
            string queueId = e.args.Get<string>("VpId");
            // VpId normally equals VpName, because the VpName setter copies it. An id that is not
            // in the current list is ignored, for example a queue that LoadAsync filtered out.
            QueueItemModel item = this.FirstOrDefault(x => x.VpId == queueId);
            if (item != null)
            {
                // Only flags present in the event are applied, so an event carrying just
                // "JobAccept" leaves JobProcess untouched; each assignment fires the item's change
                // notification.
                if (e.args.Contains("JobAccept"))
                {
                    item.JobAccept = e.args.Get<bool>("JobAccept");
                }
                if (e.args.Contains("JobProcess"))
                {
                    item.JobProcess = e.args.Get<bool>("JobProcess");
                }
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Replaces the whole list with the service's current queues. completed may be null; it
        /// receives true once the list is rebuilt, even when the service returned zero queues.
        /// </summary>
        public override void LoadAsync(Action<bool> completed)
        {
            ServiceLocator.Queue.GetQueueList((PropArray result) =>
            {
                // Clearing happens before the null check, so a failed fetch leaves both the list
                // and NewQueueNames empty rather than stale.
                this.Clear();
                this.NewQueueNames.Clear();
                if (result == null) completed?.Invoke(false);
                else
                {
                    if (result.Length > 0)
                    {
                        foreach (object dictObject in result.item)
                        {
                            QueueItemModel m = new QueueItemModel((PropDict)dictObject);
                            // UPD側キュー名称（<BLADE>など）は非表示に対応
                            if (m.VpName.Contains("<") && m.VpName.Contains(">"))
                            {
                                // The test is two independent Contains calls, so a name like
                                // "A>B<" is hidden just as "<BLADE>" is.
                                continue;
                            }

                            // RD4機にPclPrintしかないのにシートフィードテーブルが設定されているキューを表示させない。
                            if (DeviceInfo.Items[0].FeedType == UPRTStructuresEnum.UPD_FEED.ROLL && int.Parse(m.VpType) == (int)VP_TYPE.LGC8)   // 8: PclPrint
                            {
                                // int.Parse runs only when the first device reports roll feed,
                                // because && short-circuits. On such a device, a non-numeric
                                // VpType throws FormatException.
                                continue;
                            }

                            Add(m);
                            if (m.VpName.Contains(_newQueueString))
                            {
                                NewQueueNames.Add(m.VpName);
                            }
                        }
                    }
                    // completed runs before ListReloaded, so ListReloaded listeners run after the
                    // caller's callback has already seen the new list.
                    completed?.Invoke(true);
                    ListReloaded?.Invoke(this, null);
                }
            });
        }

        /// <summary>
        /// Does nothing, and never calls completed, when array is null or empty. Otherwise it logs
        /// the request, asks the service to delete the queues and reloads the list whatever the
        /// outcome.
        /// </summary>
        public void DeleteSelectedQueue(PropArray array, Action<bool> completed)
        {
            if (array != null && array.Length > 0)
            {
                string queueNames = string.Empty;
                for (int i = 0; i < array.Length; i++)
                {
                    // Only the first five ids enter the log text. For example, seven selections A
                    // to G give "A,B,C,D,E", and the remaining count 2 is passed to the resource
                    // format string below.
                    if (i < 5)
                    {
                        queueNames += array.Get<PropDict>(i).Get<string>("VpId") + ",";
                    }
                }
                queueNames = queueNames.TrimEnd(',');
                if (array.Length > 5)
                {
                    queueNames = string.Format(MessageStrings.Resource_ConsoleLog_Operate_VpNames, queueNames, array.Length - 5);
                }

                ConsoleLogGenerator.Current.AddLog(ConsoleLogType.OPERATION_GATEWAY_LGCPRT_DEL, queueNames);

                ServiceLocator.Queue.DeleteQueues(array, (ServiceResult result, PropArray errArray) =>
                {
                    if (result == ServiceResult.Success)
                    {
                        completed?.Invoke(true);
                    }
                    else if (errArray != null && errArray.Length > 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach (string queueName in errArray.item)
                        {
                            sb.Append("\n").Append(queueName);
                        }

                        // On this path, completed(false) runs only when the error message raises
                        // its notify callback, which can be after the reload below has started.
                        AsyncMessage.ShowErrorMessage((object sender, AsyncMessageNotifyEventArgs e) =>
                        {
                            completed?.Invoke(false);
                        }, "vpManager_delete_fail", sb.ToString());
                    }
                    else
                    {
                        completed?.Invoke(false);
                    }
                    // The reload runs after every outcome with a null callback, so the caller is
                    // not told when the refreshed list is ready.
                    this.LoadAsync(null);
                });
            }
        }

        /// <summary>
        /// Builds the same five-name log summary as DeleteSelectedQueue, with the log type chosen
        /// by accept. completed is handed to LoadAsync, so it reports whether the reload succeeded,
        /// not whether the accept change did, and it fires after any error message has been
        /// requested.
        /// </summary>
        public void AcceptJobs(PropArray items, bool accept, Action<bool> completed)
        {
            if (items != null && items.Length > 0)
            {
                string vpNames = string.Empty;
                for (int i = 0; i < items.Length; i++)
                {
                    if (i < 5)
                    {
                        vpNames += items.Get<PropDict>(i).Get<string>("VpId") + ",";
                    }
                }
                vpNames = vpNames.TrimEnd(',');
                if (items.Length > 5)
                {
                    vpNames = string.Format(MessageStrings.Resource_ConsoleLog_Operate_VpNames, vpNames, items.Length - 5);
                }

                if (accept)
                {
                    ConsoleLogGenerator.Current.AddLog(ConsoleLogType.OPERATION_GATEWAY_LGCPRT_START, vpNames);
                }
                else
                {
                    ConsoleLogGenerator.Current.AddLog(ConsoleLogType.OPERATION_GATEWAY_LGCPRT_STOP, vpNames);
                }

                ServiceLocator.Queue.QueueAcceptJobs(items, accept, (ServiceResult result, PropArray array) =>
                {
                    if (result == ServiceResult.Success)
                    {
                        VpAcceptChanged?.Invoke(this, new VpAcceptChangedEventArgs(accept, items));
                    }
                    else if (array != null && array.Length > 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach (string acceptFailVpName in array.item)
                        {
                            sb.Append(acceptFailVpName).Append("\n");
                        }
                        AsyncMessage.ShowErrorMessage(null, "vpManager_fail_accept", sb.ToString());
                    }
                    else
                    {
                        // With neither success nor a failure list, every requested id is named in
                        // the message, since the service gave no narrower list.
                        StringBuilder sb = new StringBuilder();
                        for (int i = 0; i < items.Length; i++)
                        {
                            sb.Append(items.Get<PropDict>(i).Get<string>("VpId")).Append("\n");
                        }
                        AsyncMessage.ShowErrorMessage(null, "vpManager_fail_accept", sb.ToString());
                    }
                    this.LoadAsync(completed);
                });
            }
        }

        /// <summary>
        /// Requests job acceptance (accept = true) for the items and then reloads. Unlike the other
        /// operations, the log text lists every id, with no five-name cap.
        /// </summary>
        public void MaintenanceStart(PropArray items, Action<bool> completed)
        {
            if (items != null && items.Length > 0)
            {
                string vpNames = string.Empty;
                for (int i = 0; i < items.Length; i++)
                {
                    vpNames += items.Get<PropDict>(i).Get<string>("VpId") + ",";
                }
                vpNames = vpNames.TrimEnd(',');

                ConsoleLogGenerator.Current.AddLog(ConsoleLogType.OPERATION_GATEWAY_LGCPRT_MAINTENANCE, vpNames);

                ServiceLocator.Queue.QueueAcceptJobs(items, true, (ServiceResult result, PropArray array) =>
                {
                    if (result == ServiceResult.Success)
                    {
                        // The event args match those AcceptJobs sends for accept = true, so
                        // listeners cannot tell the two calls apart.
                        VpAcceptChanged?.Invoke(this, new VpAcceptChangedEventArgs(true, items));
                    }
                    else if (array != null && array.Length > 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach (string failVpName in array.item)
                        {
                            sb.Append(failVpName).Append("\n");
                        }
                        AsyncMessage.ShowErrorMessage(null, "vpManager_fail_maintnanceStart", sb.ToString());
                    }
                    else
                    {
                        StringBuilder sb = new StringBuilder();
                        for (int i = 0; i < items.Length; i++)
                        {
                            sb.Append(items.Get<PropDict>(i).Get<string>("VpId")).Append("\n");
                        }
                        AsyncMessage.ShowErrorMessage(null, "vpManager_fail_maintnanceStart", sb.ToString());
                    }
                    this.LoadAsync(completed);
                });
            }
        }

        public void ProcessJobs(PropArray items, bool isProcess, Action<bool> completed)
        {
            if (items != null && items.Length > 0)
            {
                string vpNames = string.Empty;
                for (int i = 0; i < items.Length; i++)
                {
                    if (i < 5)
                    {
                        vpNames += items.Get<PropDict>(i).Get<string>("VpId") + ",";
                    }
                }
                vpNames = vpNames.TrimEnd(',');
                if (items.Length > 5)
                {
                    vpNames = string.Format(MessageStrings.Resource_ConsoleLog_Operate_VpNames, vpNames, items.Length - 5);
                }

                if (isProcess)
                {
                    ConsoleLogGenerator.Current.AddLog(ConsoleLogType.OPERATION_GATEWAY_LGCPRT_PROC, vpNames);
                }
                else
                {
                    ConsoleLogGenerator.Current.AddLog(ConsoleLogType.OPERATION_GATEWAY_LGCPRT_HOLD, vpNames);
                }

                ServiceLocator.Queue.QueueProcessJobs(items, isProcess, (ServiceResult result, PropArray array) =>
                {
                    // The first test is implied by the second, so a message appears only for a
                    // Busy result that comes with failed names; any other failure goes straight to
                    // the reload without a message.
                    if (result != ServiceResult.Success && result == ServiceResult.Busy && array != null && array.Length > 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach (string failVpName in array.item)
                        {
                            sb.Append(failVpName).Append("\n");
                        }
                        AsyncMessage.ShowErrorMessage(null, "vpManager_fail_process", sb.ToString());
                    }
                    // As in AcceptJobs, completed reflects the reload, not the process request.
                    this.LoadAsync(completed);
                });
            }
        }

        /// <summary>
        /// Writes no console log entry and does not reload. completed is invoked without a null
        /// check, so callers must pass one; a null or empty array returns without calling it.
        /// </summary>
        public void AssignTempalteQueues(string templateName, PropArray array, Action<bool> completed)
        {
            if ((array != null) && (array.Length > 0))
            {
                ServiceLocator.Queue.AssignTemplateQueues(templateName, array, (ResourceResult result, PropArray errArray) =>
                {
                    if (result == ResourceResult.Success)
                    {
                        completed.Invoke(true);
                    }
                    else
                    {
                        if ((errArray != null) && (errArray.Length > 0))
                        {
                            StringBuilder sb = new StringBuilder();
                            foreach (string queueName in errArray.item)
                            {
                                sb.Append("\n").Append(queueName);
                            }

                            // The message callback is empty, and completed(false) below runs right
                            // after the message is requested rather than after it is dismissed.
                            AsyncMessage.ShowErrorMessage((object sender, AsyncMessageNotifyEventArgs e) =>
                            {
                            }, "vpManager_assign_fail_w_name", sb.ToString());
                        }
                        else
                        {
                            AsyncMessage.ShowErrorMessage((object sender, AsyncMessageNotifyEventArgs e) =>
                            {
                            }, "vpManager_assign_fail");
                        }
                        completed.Invoke(false);
                    }
                });
            }
        }
    }
}
