/*
 * Base for objects that notify bindings of changes, raising PropertyChanged with the calling
 * member's name whenever a subclass calls OnPropertyChanged.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace torderex.edu.lb
{
    public abstract class ObservableObject
        : INotifyPropertyChanged
    {
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Reading the event into a local first keeps a handler removed between the null check
            // and the call from causing a null invocation.
            var changed = PropertyChanged;
            if (changed != null)
            {
                changed(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public virtual event PropertyChangedEventHandler PropertyChanged;
    }
}
