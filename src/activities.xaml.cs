/*
 * Shows a paged list of activities for one menu item and sub-category, fetched through
 * Core.GetActivities and mirrored into a local database. Each load shows a busy dialog and awaits
 * the service. HideLoading then either shows cached rows when the fetch came back empty or failed,
 * or rewrites the cache with the new rows. It then fills the list header and items and, when the
 * service reports success, copies its paging counts into the footer. Pull-to-refresh restarts at
 * page 1 and the load-more button moves to the next page.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using torderex.edu.lb.pages;
using torderex.edu.lb.listview;
using Acr.UserDialogs;

namespace torderex.edu.lb
{
	public partial class activities : ContentPage
	{
		public static ConnectionManager c = new ConnectionManager();
		public Activities[] activitieslist;
		public ActivitiesService service = new ActivitiesService();
		public Converter convo = new Converter();
		public LocalDatabase db = new LocalDatabase(c.getConnection());
		public int CurrentPage = 1;
		public int NbofPages = 1;
		public Menuitem currentMenu;
		public int  currentlang;
		public int SubCategoryId;
		public int Totalrows;
		/// <summary>
		/// Not assigned in this class, so it reaches the service as 0 unless set from outside.
		/// </summary>
		public int ActivityId;
		public activities()
		{
			InitializeComponent ();

		}
		public activities(Menuitem m, int SubCategoryId,string param)
		{
			InitializeComponent ();
			currentMenu = m;
			currentlang = ((MainPage)Xamarin.Forms.Application.Current.MainPage).CurrentLanguage;
			Title = m.Category.CategoryTitle + " / " + m.ItemTitle;
			this.SubCategoryId = SubCategoryId;
			listView.ItemsSource = null;
			// The async load returns here at its first unfinished await, so the handlers below are
			// attached while the request is still pending.
			loadactivities ();
			listView.ItemSelected += OnItemSelected;
	
			listView.Refreshing += OnRefresh;
			pagetotal.IsVisible = true;
			loadmore.IsVisible = true;

		}

		void OnRefresh(object sender, EventArgs e)
		{
			listView.ItemsSource = null;
			CurrentPage = 1;
			loadactivities ();

		}
		async void loadactivities()
		{
			showLoading ();
			service = await Core.GetActivities (CurrentPage,SubCategoryId,ActivityId,"0,1,2,3,"+currentlang);
			activitieslist = service.listactivities;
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
			List<Activities> listactivities = new List<Activities> ();

			try
			{

				// An empty result, or a single item whose Status is false, is treated as a failed
				// fetch and replaced by cached rows, narrowed to SubCategoryId when it is not 0.
				if((activitieslist.Length == 0)||((activitieslist.Length == 1)&&(!activitieslist[0].Status)))
				{
					if(SubCategoryId!=0)
					{
						List<ActivitiesLocal> listactivitieslocal = db.GetActivitiesLocal (SubCategoryId);
						activitieslist = convo.ConvertToActivities (listactivitieslocal);

					}
					else
					{
						List<ActivitiesLocal> listactivitieslocal = db.GetActivitiesLocal ();
						activitieslist = convo.ConvertToActivities (listactivitieslocal);
					}

				}
				else
				{
					if (CurrentPage == 1)
					{

						// Only page 1 clears the cache, so rows of later pages accumulate until
						// the next page-1 load.
						db.DeleteAllLocalActivities();
					}


					List <ActivitiesLocal> listactivitieslocal = convo.ConvertToLocalActivities(activitieslist);
					foreach (ActivitiesLocal item in listactivitieslocal)
					{

						db.SaveActivity(item);

					}
				}
			}
			catch (Exception e)
			{

				Reporter.ReportError (e, "activities");
			}


			var headerText = (Label)listView.Header;
			if(activitieslist.Length == 0)
			{
				headerText.IsVisible = true;
				headerText.Text = currentlang==1?Constants.Nodatastr:Constants.NodatastrFR;
			}
			else
			{
				// A lone failed item carries its message in Title, which is shown in the header
				// instead of as a row.
				if((activitieslist.Length == 1)&&(!activitieslist[0].Status))
				{
					headerText.IsVisible = true;
					headerText.Text = activitieslist[0].Title;
				}
				else
				{
					if(headerText.Text!="")
					{
						headerText.Text = " ";
						headerText.IsVisible = true;
					}

					for(int i=0;i<activitieslist.Length;i++)
					{
						listactivities.Add(activitieslist[i]);
					}
					listView.ItemsSource = listactivities;
				}
			}


			// On failure the paging fields keep their previous values.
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
			var item = e.SelectedItem as Activities;
			if (item != null)

			{
				((MainPage)Xamarin.Forms.Application.Current.MainPage).Detail = new NavigationPage (new Activitiesdetails (item,currentMenu,SubCategoryId));
				((MainPage)Xamarin.Forms.Application.Current.MainPage).IsPresented = false;
				listView.SelectedItem = null;

			}

		}


		void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
		{
			var items = listView.ItemsSource as System.Collections.IList;
			if (items != null && e.Item == items[items.Count - 1])
			{
				pagetotal.IsVisible = true;
				loadmore.IsVisible = true;

			}


		}
		void OnLoadMoreClicked(object sender, EventArgs e)
		{
			// Wraps after the last page: with NbofPages 3, pressing at page 3 gives 4, which
			// resets to 1.
			CurrentPage = CurrentPage + 1;
			if(CurrentPage>NbofPages)
			{
				CurrentPage=1;
			}
			listView.ItemsSource = null;
			loadactivities ();
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();

		}

	}
}
