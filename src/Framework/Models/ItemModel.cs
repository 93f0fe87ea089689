using System.ComponentModel;

namespace CALTAVIA.PPSP.Framework.Models
{
    /// <summary>
    /// Base of the bindable item models: raises PropertyChanged for the named property.
    /// </summary>
    public abstract class ItemModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
