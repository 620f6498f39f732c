/*
 * Extends ListView with a bindable LoadMoreCommand. The command runs when the last item of an
 * IList ItemsSource scrolls into view, so a bound view model can fetch the next page.
 */
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torderex.edu.lb
{
    public class InfiniteListView : ListView
    {
        public InfiniteListView()
        {
            ItemAppearing += InfiniteListView_ItemAppearing;
        }
        /// <summary>
        /// Registers LoadMoreCommand as a bindable property with a null default, so it can be bound
        /// from XAML.
        /// </summary>
        public static readonly BindableProperty LoadMoreCommandProperty =
         BindableProperty.Create<InfiniteListView, ICommand>(
          bp => bp.LoadMoreCommand, default(ICommand));
       
        public ICommand LoadMoreCommand
        {
            get { return (ICommand)GetValue(LoadMoreCommandProperty); }
            set { SetValue(LoadMoreCommandProperty, value); }
        }
       
        void InfiniteListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
           

            var items = ItemsSource as IList;
            // The comparison is by reference against the list's last element. An ItemsSource that
            // is not an IList never triggers loading. A CanExecute result of false lets the
            // command block repeated loads while one is running.
            if (items != null && e.Item == items[items.Count - 1]
                && LoadMoreCommand != null && LoadMoreCommand.CanExecute(null))
            {
                LoadMoreCommand.Execute(null);
            }
        }

    }
}
