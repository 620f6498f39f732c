/*
 * Shows a view whose list, when built with a page, pops an alert on that page at each item
 * selection. CustomInlineEvents holds a list of Model items for binding and raises PropertyChanged
 * whenever the whole list is replaced.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using System.Collections;
using ICollection = System.Collections.ICollection;
using System.ComponentModel;
using Syncfusion.SfCalendar.XForms;

namespace torderex.edu.lb
{
    public partial class CustomInlineView : ContentView
    {
        public ContentPage MyPage { get; set; }

        public CustomInlineView()
        {
            InitializeComponent();
         
        }

        /// <summary>
        /// Only this constructor hooks selection; the parameterless one leaves MyPage null and
        /// selection unhandled.
        /// </summary>
        public CustomInlineView(ContentPage page)
        {
            InitializeComponent();

            MyPage = page;

            // subscribe for item selection
            list.ItemSelected += List_ItemSelected;
        }

        private void List_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (MyPage != null)
                MyPage.DisplayAlert("Alert", "Selection", "Ok");
        }


        
    }

    public class CustomInlineEvents : INotifyPropertyChanged
    {
        private List<Model> collection = new List<Model>();

        public List<Model> Collection
        {
            get { return collection; }
            set
            {
                // Only replacing the list notifies; adding to or removing from the existing list
                // raises no event.
                collection = value;
                this.OnPropertyChanged("Collection");

            }
        }
    

    protected virtual void OnPropertyChanged(string propertyName)
    {
        // The null-conditional call skips raising when no handler is subscribed.
        this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public event PropertyChangedEventHandler PropertyChanged;
}
}
