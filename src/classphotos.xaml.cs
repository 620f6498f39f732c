/*
 * Lists class photo entries page by page for the chosen menu item and sub-category, using
 * Core.GetClassPhotos for data and a local database as an offline cache. loadclassphotos brackets
 * the awaited request between showLoading and HideLoading. HideLoading decides between cached and
 * fresh rows, saves fresh ones, and sets the header, list items and page footer. Refresh and
 * load-more both work through CurrentPage, so each load fetches whatever page the last handler
 * left there.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using torderex.edu.lb.pages;
using torderex.edu.lb.listview;
using Acr.UserDialogs;

namespace torderex.edu.lb
{
	public partial class classphotos : ContentPage
	{
		/// <summary>
		/// Shared by every instance of this page, while each instance builds its own LocalDatabase
		/// from its connection.
		/// </summary>
		public static ConnectionManager c = new ConnectionManager();
		public Classphotos[] classphotoslist;
		public ClassphotosService service = new ClassphotosService();
		public Converter convo = new Converter();
		public LocalDatabase db = new LocalDatabase(c.getConnection());
		public int CurrentPage = 1;
		public int NbofPages = 1;
		public Menuitem currentMenu;
		public int  currentlang;
		public int SubCategoryId;
		public int Totalrows;
		public int ClassPhotoId;
		public classphotos()
		{
			InitializeComponent ();

		}
		public classphotos(Menuitem m, int SubCategoryId,string param)
		{
			InitializeComponent ();
			currentMenu = m;
			currentlang = ((MainPage)Xamarin.Forms.Application.Current.MainPage).CurrentLanguage;
			Title = m.Category.CategoryTitle + " / " + m.ItemTitle;
			this.SubCategoryId = SubCategoryId;
			listView.ItemsSource = null;
			loadclassphotos ();
			listView.ItemSelected += OnItemSelected;
	
			listView.Refreshing += OnRefresh;
			pagetotal.IsVisible = true;
			loadmore.IsVisible = true;

		}

		void OnRefresh(object sender, EventArgs e)
		{
			listView.ItemsSource = null;
			CurrentPage = 1;
			loadclassphotos ();

		}
		async void loadclassphotos()
		{
			showLoading ();
			service = await Core.GetClassPhotos (CurrentPage,SubCategoryId,ClassPhotoId,"0,1,2,3,"+currentlang);
			classphotoslist = service.listclassphotos;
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
			List<Classphotos> listclassphotos = new List<Classphotos> ();

			try
			{

				// When the service gives nothing usable, the stored rows are shown instead; with
				// SubCategoryId 0 all stored class photos are read.
				if((classphotoslist.Length == 0)||((classphotoslist.Length == 1)&&(!classphotoslist[0].Status)))
				{
					if(SubCategoryId!=0)
					{
						List<ClassphotosLocal> listclassphotoslocal = db.GetClassphotosLocal (SubCategoryId);
						classphotoslist = convo.ConvertToClassphotos (listclassphotoslocal);

					}
					else
					{
						List<ClassphotosLocal> listclassphotoslocal = db.GetClassphotosLocal ();
						classphotoslist = convo.ConvertToClassphotos (listclassphotoslocal);
					}

				}
				else
				{
					// Clearing only on page 1 means a fresh first page replaces the cache, while
					// later pages are appended to it.
					if (CurrentPage == 1)
					{

						db.DeleteAllLocalClassphotos();
					}


					List <ClassphotosLocal> listclassphotoslocal = convo.ConvertToLocalClassphotos(classphotoslist);
					foreach (ClassphotosLocal item in listclassphotoslocal)
					{

						db.SaveClassphoto(item);

					}
				}
			}
			catch (Exception e)
			{

				// Errors in the cache step are reported, and the header and list are still updated
				// below.
				Reporter.ReportError (e, "Classphotos");
			}


			var headerText = (Label)listView.Header;
			if(classphotoslist.Length == 0)
			{
				headerText.IsVisible = true;
				headerText.Text = currentlang==1?Constants.Nodatastr:Constants.NodatastrFR;
			}
			else
			{
				if((classphotoslist.Length == 1)&&(!classphotoslist[0].Status))
				{
					headerText.IsVisible = true;
					headerText.Text = classphotoslist[0].Title;
				}
				else
				{
					// A non-empty header is blanked to a single space rather than hidden.
					if(headerText.Text!="")
					{
						headerText.Text = " ";
						headerText.IsVisible = true;
					}

					for(int i=0;i<classphotoslist.Length;i++)
					{
						listclassphotos.Add(classphotoslist[i]);
					}
					listView.ItemsSource = listclassphotos;
				}
			}


			// Page, page count and row total come from the service only when it reports success.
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
			var item = e.SelectedItem as Classphotos;
			if (item != null)

			{
				((MainPage)Xamarin.Forms.Application.Current.MainPage).Detail = new NavigationPage (new Classphotosdetails (item,currentMenu,SubCategoryId));
				((MainPage)Xamarin.Forms.Application.Current.MainPage).IsPresented = false;
				// Clearing the selection lets the same row be tapped again; the null check above
				// ignores the event this raises.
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
			CurrentPage = CurrentPage + 1;
			// Past the last page, load-more starts over at page 1, which also clears the cache
			// again on that load.
			if(CurrentPage>NbofPages)
			{
				CurrentPage=1;
			}
			listView.ItemsSource = null;
			loadclassphotos ();
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();

		}

	}
}
