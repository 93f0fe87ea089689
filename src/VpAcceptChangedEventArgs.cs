/*
 * Carries the requested accept flag and the queue items that QueueListModel passes with its
 * VpAcceptChanged event.
 */
using CALTAVIA.PPSP.PrintService;
using System;

namespace CALTAVIA.PPSP.Framework.Queue.Models
{
	public class VpAcceptChangedEventArgs : EventArgs
	{
        public VpAcceptChangedEventArgs(bool accept, PropArray items)
        {
            Accept = accept;
            Items = items;
        }
        public bool Accept;
        public PropArray Items;
    }
}
