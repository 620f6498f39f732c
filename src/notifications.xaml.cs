/*
 * Shows a page listing notifications. Each constructor reads the language number from MainPage,
 * sets the title, starts loading and wires the selection and pull-to-refresh handlers. Loading
 * shows a dialog, awaits Core.GetNotifications into notificationslist, then HideLoading either
 * binds the entries or shows a message. Tapping an entry opens a details page in MainPage's Detail
 * for the first usable id, or else shows the entry's text in a toast.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using torderex.edu.lb;
using torderex.edu.lb.listview;
using Acr.UserDialogs;
using torderex.edu.lb.pages;

namespace torderex.edu.lb
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class notifications : ContentPage
    {
        public Notifications[] notificationslist;
        public int CurrentLanguage;
        public Menuitem CurrentMenu;
        public notifications()
        {
            InitializeComponent();
                
            // The language number drives the title. Value 1 or 2 sets a fixed title, and any other
            // value leaves Title unchanged.
            CurrentLanguage = ((MainPage)App.Current.MainPage).CurrentLanguage;
            CurrentMenu = null;
            if (CurrentLanguage == 1)
            {
                Title = " My Account  Notifications";
            }
            if (CurrentLanguage == 2)
            {
                Title = "My Compte  Notifications";
            }
            listView.ItemsSource = null;
            msglbl.IsVisible = false;
            // This is async void and not awaited, so the constructor returns while the fetch is
            // still pending.
            loadnotifications();
            listView.ItemSelected += OnItemSelected;
            listView.Refreshing += OnRefresh;
        }
            public notifications(Menuitem m, string param)
                {
                InitializeComponent();
                
            CurrentLanguage = ((MainPage)App.Current.MainPage).CurrentLanguage;
            CurrentMenu = m;
            // The title joins the menu item's category and item titles; for example, "School" and
            // "Alerts" give "School / Alerts".
            Title = m.Category.CategoryTitle + " / " + m.ItemTitle;
            listView.ItemsSource = null;
            msglbl.IsVisible = false;
            loadnotifications();
            listView.ItemSelected += OnItemSelected;
            listView.Refreshing += OnRefresh;
        }

        void OnRefresh(object sender, EventArgs e)
        {
            // Emptying the list first means stale rows are not shown while the new fetch runs.
            listView.ItemsSource = null;
            loadnotifications();

        }

        async void loadnotifications()
        {
            showLoading();
            // HideLoading reads notificationslist, so it has to run only after this await has
            // stored the new array.
            notificationslist = await Core.GetNotifications();
            HideLoading();
        }

        public void showLoading()
        {
            IsBusy = true;
            // Setting IsRefreshing here shows the spinner on the first load as well; HideLoading
            // clears it.
            listView.IsRefreshing = true;
            UserDialogs.Instance.ShowLoading(Constants.ld(CurrentLanguage), MaskType.None);
        }
        
        public void HideLoading()
        {
            UserDialogs.Instance.HideLoading();

            List<Notifications> source = new List<Notifications>();

            // An empty array shows this text and then still reaches the else branch below, which
            // binds an empty list.
            if (notificationslist.Length == 0)
            {
                msglbl.IsVisible = true;
                msglbl.Text = "no data available for the moment";
            }

            // A single entry with Status false is treated as an error or info message: its Error
            // is shown instead of a list.
            if (notificationslist.Length == 1 && !notificationslist[0].Status)
            {
                msglbl.IsVisible = true;
                msglbl.Text = notificationslist[0].Error;
            }else
            {
                for (int i = 0; i < notificationslist.Length; i++)
                {
                    source.Add(notificationslist[i]);
                }

                // The list gets a fresh List copy on every load rather than the fetched array
                // itself.
                listView.ItemsSource = source;
            }

            
            // These flags reset whichever branch ran, ending the spinner started in showLoading or
            // by pull-to-refresh.
            IsBusy = false;
            listView.IsRefreshing = false;
        }

        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var obj = e.SelectedItem as Notifications;
            // Setting SelectedItem to null below raises ItemSelected again with a null item; this
            // check ignores that second event.
            if (obj != null)
            {
                // Ids are tried in a fixed order: news, event, club, class photos, then activity.
                // An id counts only when it is neither "0" nor empty. For example, Newsid "0" and
                // Eventid "12" open Eventsdetails(12, 1). int.Parse throws on any other
                // non-numeric id.
                if (obj.Newsid != "0" && obj.Newsid !="")
                {
                    ((MainPage)App.Current.MainPage).Detail = new NavigationPage(new Newsdetails(int.Parse(obj.Newsid), 1));
                }else if (obj.Eventid != "0" && obj.Eventid != "")
                {
                    ((MainPage)App.Current.MainPage).Detail = new NavigationPage(new Eventsdetails(int.Parse(obj.Eventid), 1));
                }
                else if (obj.Clubid != "0" && obj.Clubid != "")
                {
                    ((MainPage)App.Current.MainPage).Detail = new NavigationPage(new Clubsdetails(int.Parse(obj.Clubid)));
                }else if (obj.Classphotosid != "0" && obj.Classphotosid != "")
                {
                    ((MainPage)App.Current.MainPage).Detail = new NavigationPage(new Classphotosdetails(int.Parse(obj.Classphotosid)));
                }else if (obj.Activityid != "0" && obj.Activityid != "")
                {
                    ((MainPage)App.Current.MainPage).Detail = new NavigationPage(new Activitiesdetails(int.Parse(obj.Activityid)));
                }
                else
                {
                    
                    // With no usable id, the toast shows the title, message and date on separate
                    // lines for 3000 ms.
                    UserDialogs.Instance.ShowSuccess(obj.Title +"\r\n"+ obj.Message +"\r\n"+ obj.Notificationdate, 3000);
                    // Clearing the selection lets the same row be tapped again, since ItemSelected
                    // fires only on a change.
                    listView.SelectedItem = null;

                }
            }
        }
    }
}
