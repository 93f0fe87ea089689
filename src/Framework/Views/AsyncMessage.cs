using System;
using CALTAVIA.PPSP.Foundation.Resources.Messages;

namespace CALTAVIA.PPSP.Framework.Views
{
    public class AsyncMessageNotifyEventArgs : EventArgs
    {
    }

    /// <summary>
    /// The console's message box. No window can open in this library, so the message goes to
    /// standard error and is taken as closed at once.
    /// </summary>
    public static class AsyncMessage
    {
        /// <summary>
        /// Shows the message named messageKey in MessageStrings, formatted with args, then calls
        /// closed, when given, as the operator's close of the message would.
        /// </summary>
        public static void ShowErrorMessage(EventHandler<AsyncMessageNotifyEventArgs> closed, string messageKey, params object[] args)
        {
            Console.Error.WriteLine(string.Format(MessageStrings.ResourceManager.GetString(messageKey, MessageStrings.Culture), args));
            closed?.Invoke(null, new AsyncMessageNotifyEventArgs());
        }
    }
}
