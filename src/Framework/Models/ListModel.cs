using System;
using System.Collections.ObjectModel;

namespace CALTAVIA.PPSP.Framework.Models
{
    /// <summary>
    /// Base of the bindable list models: an observable collection that fills itself from the
    /// print service.
    /// </summary>
    public abstract class ListModel<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Reloads the list and calls completed with true on success, false on failure.
        /// </summary>
        public abstract void LoadAsync(Action<bool> completed);
    }
}
