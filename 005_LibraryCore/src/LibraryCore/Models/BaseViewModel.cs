/*
 * Base for view models that raise PropertyChanged with a given property name so that bound views
 * refresh.
 */
using System.ComponentModel;

namespace LibraryCore.Models
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            // The local copy keeps the null check and the call on the same handler list if
            // subscribers change meanwhile.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
