/*
 * Displays clubs for a menu item and sub-category one page at a time, taking data from
 * Core.GetClubs and keeping a local copy for when the service returns nothing usable. After the
 * awaited request, HideLoading syncs that copy and picks one of three outcomes: a no-data message,
 * a single status message or the full list. It then refreshes the page footer. Choosing a club
 * swaps the main page's detail for a Clubsdetails page that receives the same menu and
 * sub-category.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using torderex.edu.lb.pages;
using torderex.edu.lb.listview;
using Acr.UserDialogs;

namespace torderex.edu.lb
{
	public partial class clubs : ContentPage
	{
		public static ConnectionManager c = new ConnectionManager();
		public Clubs[] clubslist;
		public ClubsService service = new ClubsService();
		public Converter convo = new Converter();
		public LocalDatabase db = new LocalDatabase(c.getConnection());
		public int CurrentPage = 1;
		public int NbofPages = 1;
		public Menuitem currentMenu;
		public int  currentlang;
		public int SubCategoryId;
		public int Totalrows;
		public int ClubId;
		public clubs()
		{
			InitializeComponent ();

		}
		public clubs(Menuitem m, int SubCategoryId,string param)
		{
			InitializeComponent ();
			currentMenu = m;
			// The cast expects the application's main page to be a MainPage; a language value of 1
			// later selects Nodatastr, and any other value selects the FR text.
			currentlang = ((MainPage)Xamarin.Forms.Application.Current.MainPage).CurrentLanguage;
			Title = m.Category.CategoryTitle + " / " + m.ItemTitle;
			this.SubCategoryId = SubCategoryId;
			listView.ItemsSource = null;
			loadclubs ();
			listView.ItemSelected += OnItemSelected;
	
			listView.Refreshing += OnRefresh;
			pagetotal.IsVisible = true;
			loadmore.IsVisible = true;

		}

		void OnRefresh(object sender, EventArgs e)
		{
			listView.ItemsSource = null;
			CurrentPage = 1;
			loadclubs ();

		}
		async void loadclubs()
		{
			showLoading ();
			// ClubId is passed through as it stands; this class never assigns it, so it is 0
			// unless set from outside.
			service = await Core.GetClubs (CurrentPage,SubCategoryId,ClubId,"0,1,2,3,"+currentlang);
			clubslist = service.listclubs;
			HideLoading ();


		}

		public void showLoading()
		{
			IsBusy = true;
			listView.IsRefreshing = true;

			UserDialogs.Instance.ShowLoading (Constants.ld (currentlang), MaskType.None);

		}
		public void HideLoading()
		{
			UserDialogs.Instance.HideLoading ();
			List<Clubs> listclubs = new List<Clubs> ();

			try
			{

				// Fallback test: no rows, or exactly one row with Status false.
				if((clubslist.Length == 0)||((clubslist.Length == 1)&&(!clubslist[0].Status)))
				{
					if(SubCategoryId!=0)
					{
						List<ClubsLocal> listclubslocal = db.GetClubsLocal (SubCategoryId);
						clubslist = convo.ConvertToClubs (listclubslocal);

					}
					else
					{
						List<ClubsLocal> listclubslocal = db.GetClubsLocal ();
						clubslist = convo.ConvertToClubs (listclubslocal);
					}

				}
				else
				{
					if (CurrentPage == 1)
					{

						// Page 1 clears stored clubs before saving, so the cache holds the latest
						// first page plus any later pages loaded after it.
						db.DeleteAllLocalClubs();
					}


					List <ClubsLocal> listclubslocal = convo.ConvertToLocalClubs(clubslist);
					foreach (ClubsLocal item in listclubslocal)
					{

						db.SaveClubs(item);

					}
				}
			}
			catch (Exception e)
			{

				Reporter.ReportError (e, "Clubs");
			}


			var headerText = (Label)listView.Header;
			if(clubslist.Length == 0)
			{
				headerText.IsVisible = true;
				headerText.Text = currentlang==1?Constants.Nodatastr:Constants.NodatastrFR;
			}
			else
			{
				if((clubslist.Length == 1)&&(!clubslist[0].Status))
				{
					headerText.IsVisible = true;
					headerText.Text = clubslist[0].Title;
				}
				else
				{
					if(headerText.Text!="")
					{
						headerText.Text = " ";
						headerText.IsVisible = true;
					}

					for(int i=0;i<clubslist.Length;i++)
					{
						listclubs.Add(clubslist[i]);
					}
					listView.ItemsSource = listclubs;
				}
			}


			if(service.Status)
			{
				CurrentPage = service.Page;
				NbofPages = service.NbofPages;
				Totalrows = service.Totalrows;
				pagetotal.Text = Constants.pgfooter(currentlang) + Totalrows + " Page " + CurrentPage + " / " + NbofPages;
			}


			IsBusy = false;
			listView.IsRefreshing = false;

		}

		void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			var item = e.SelectedItem as Clubs;
			// For a club row, the detail area is replaced and the side menu is closed by setting
			// IsPresented to false.
			if (item != null)

			{
				((MainPage)Xamarin.Forms.Application.Current.MainPage).Detail = new NavigationPage (new Clubsdetails (item,currentMenu,SubCategoryId));
				((MainPage)Xamarin.Forms.Application.Current.MainPage).IsPresented = false;
				listView.SelectedItem = null;

			}

		}


		void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
		{
			var items = listView.ItemsSource as System.Collections.IList;
			// Compares by reference against the last element, so only the final row re-shows the
			// footer and load-more button.
			if (items != null && e.Item == items[items.Count - 1])
			{
				pagetotal.IsVisible = true;
				loadmore.IsVisible = true;

			}


		}
		void OnLoadMoreClicked(object sender, EventArgs e)
		{
			CurrentPage = CurrentPage + 1;
			if(CurrentPage>NbofPages)
			{
				CurrentPage=1;
			}
			// Emptying the list first makes the new page replace the current rows instead of
			// adding to them.
			listView.ItemsSource = null;
			loadclubs ();
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();

		}

	}
}
