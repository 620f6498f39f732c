/*
 * Shows one class-photo entry: its HTML description, date, embedded videos and a two-column grid
 * of photos, with a full-screen preview when a photo is tapped. An entry comes either straight
 * from the caller or, by id, from Core.GetClassPhotos while a loading dialog is shown. After that
 * call, HideLoading picks the outcome: a no-data message with a back button when the list is empty
 * or its single entry has Status not true, or the full layout when the single entry has Status
 * true. LoadClassphotosFromData builds that layout and remembers the menu and sub-category that
 * the back button uses to return to the classphotos list.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using LabelHtml.Forms.Plugin.Abstractions;
using torderex.edu.lb.pages;

using System.ComponentModel;
using torderex.edu.lb.listview;

namespace torderex.edu.lb
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Classphotosdetails : ContentPage
	{
		/// <summary>
		/// Passed to the service and to the list page on going back; HideLoading and
		/// LoadClassphotosFromData overwrite it.
		/// </summary>
		public int SubCategoryId = 0;
		/// <summary>
		/// Menu from which the back button rebuilds the classphotos list page; set by HideLoading
		/// and LoadClassphotosFromData.
		/// </summary>
		Menuitem currentMenu;
		/// <summary>
		/// Language code read from MainPage; 1 selects Nodatastr, any other value selects
		/// NodatastrFR.
		/// </summary>
		public int CurrentLanguage;
		ClassphotosService service;

		/// <summary>
		/// Result of the id lookup, filled by loadclassphotos and read by HideLoading.
		/// </summary>
		public Classphotos[] classphotoslist;

		public Classphotosdetails()
		{
			InitializeComponent();
		}
		public Classphotosdetails(int ClassPhotoId)
		{
			InitializeComponent();
			CurrentLanguage = ((MainPage)App.Current.MainPage).CurrentLanguage;

			// async void, so the constructor returns before the data arrives and the page fills
			// itself in later from HideLoading.
			loadclassphotos(ClassPhotoId);
		}
		async void loadclassphotos(int ClassPhotoId)
		{
			showLoading();
			// SubCategoryId is still 0 here, as this constructor never sets it.
			service = await Core.GetClassPhotos(1, SubCategoryId, ClassPhotoId, "0,1,2,3");
			classphotoslist = service.listclassphotos;
			// HideLoading both closes the dialog and lays out the page, so it must run only after
			// classphotoslist is assigned.
			HideLoading();
		}
		public void showLoading()
		{
			try
			{
				Acr.UserDialogs.UserDialogs.Instance.ShowLoading(Constants.ld(CurrentLanguage), MaskType.Black);
			}
			catch (Exception ex)
			{
				     // A failure to show the dialog is swallowed and loading goes on without it.
				     ex.Message.ToString();
			}
		}
		public void HideLoading()
		{
			try
			{
				Acr.UserDialogs.UserDialogs.Instance.HideLoading();



				// Fixed menu for the class-photos category, used for the page title and as the
				// back button's target.
				Menuitem menu = new Menuitem
				{
					ItemId = 1,
					ItemTitle = Utils.GetTous(CurrentLanguage),
					TargetType = typeof(classphotos),
								  SubCategoryId = 0,
								  Category = new Category
								  {
									  CategoryId = 3,
									  CategoryTitle = Utils.GetTitleClassPhotos(CurrentLanguage),
									  IconSource = "arrowright.png"
								  }
							  };
							  currentMenu = menu;
							  SubCategoryId = 0;


				if (classphotoslist == null || classphotoslist.Length == 0)
				{
					lstView.FindByName<Label>("SmallTextlbl").Text = (this.CurrentLanguage == 1 ? Constants.Nodatastr : Constants.NodatastrFR);
					GoBackbtn.Text = UiLang.GoBackBtnText(this.CurrentLanguage);
					GoBackbtn.Clicked += OnButtonClicked;
					Title = menu.Category.CategoryTitle + "   " + menu.ItemTitle;
					return;
				}
				else if (classphotoslist.Length == 1 && classphotoslist[0].Status != true)
				{
					lstView.FindByName<Label>("SmallTextlbl").Text = (this.CurrentLanguage == 1 ? Constants.Nodatastr : Constants.NodatastrFR);
					GoBackbtn.Text = UiLang.GoBackBtnText(this.CurrentLanguage);
					GoBackbtn.Clicked += OnButtonClicked;

					Title = menu.Category.CategoryTitle + "   " + menu.ItemTitle;
					return;
				}
				else if (classphotoslist.Length == 1 && classphotoslist[0].Status == true)
				{

					Classphotos e = classphotoslist[0];

					LoadClassphotosFromData(e, menu, 0);
				}


			}
			catch (Exception ex)
			{
				UserDialogs.Instance.Alert("error:" + ex.Message.ToString());
			}
		}
		public void LoadClassphotosFromData(Classphotos e,Menuitem menu,int SubCatId)
		{
			

			
			Title = menu.Category.CategoryTitle+" / "+menu.ItemTitle;
			currentMenu = menu;
			SubCategoryId = SubCatId;


			GoBackbtn.Text = UiLang.GoBackBtnText(this.CurrentLanguage);
			// Each call adds another handler; every path in this page calls it once per instance.
			GoBackbtn.Clicked += OnButtonClicked;

			CloseBtn.Clicked += OnCloseClicked;
			helplbl.Text = UiLang.CloseHelpText(this.CurrentLanguage);

			var items = new List<ImagesList>();
			// Photos are paired two per row, so 5 images give 3 rows and the last row's Image1 is
			// null. Photos with an empty name are left out first, so they take no place in a row.
			e.images.RemoveAll(x => x.N == "");
			for (int j = 0; j < e.images.Count; j = j + 2)
			{
				if (e.images[j].N != "")
				{
					ImagesList row = new ImagesList();
						row.Image = new Uri(Constants.WebSiteURL + e.Path + e.images[j].N).ToString();
					// URLs join WebSiteURL, the entry's Path and the file name with no separator
					// added between them.
					row.Image1 = (j + 1) < e.images.Count ? new Uri(Constants.WebSiteURL + e.Path + e.images[j + 1].N).ToString() : null;

					items.Add(row);
				}
			}
			var htmMsg = new HtmlLabel();
			htmMsg.FontSize = 14;
			double txMarg = 20;
			double widthframe = App.Current.MainPage.Width - 10;
			// Frames span the page width less 10 and a third of its height less 10; a 900-high
			// page gives 290.
			double heightframe = App.Current.MainPage.Height / 3 - 10;
			htmMsg.Margin = new Thickness(txMarg, 10, txMarg, 10);
			htmMsg.Text = e.Longdescription;
			htmMsg.IsVisible = true;
			htmMsg.VerticalOptions = LayoutOptions.StartAndExpand;
			// Inserted at the top of DetailsContent, ahead of whatever the XAML already holds
			// there.
			DetailsContent.Children.Insert(0, htmMsg);

			Label dateLabel = new Label();
			dateLabel.Margin = new Thickness(txMarg, 1, txMarg, 1);
			dateLabel.FontSize = 11;
			dateLabel.TextColor = Color.FromHex("#666666");
			dateLabel.Text = "Date : " + e.CDate;
			DetailsContent.Children.Insert(1, dateLabel);

			int videoIndex = 2;
			for (int i = 0; i < e.videos.Count; i++)
			{
				// Skips missing links, empty ones and the literal text "Null".
				if (e.videos[i].URL != null && e.videos[i].URL != "" && e.videos[i].URL != "Null")
				{
					WebView webview = new WebView();
					HtmlWebViewSource html = new HtmlWebViewSource();
					webview.IsVisible = true;
								String link = Utils.convertVideoYoutubeLink(e.videos[i].URL);
					// The link, after convertVideoYoutubeLink, is embedded in an iframe sized to
					// the frame values.
					html.Html = "<iframe width=\"" + widthframe + "\" height=\"" + heightframe + "\" src=\"" + link + "\" frameborder=\"0\" allowfullscreen></iframe>";
					webview.Source = html;
								 webview.WidthRequest = widthframe;
								 webview.HeightRequest = heightframe;
								 webview.VerticalOptions = LayoutOptions.FillAndExpand;
								 webview.HorizontalOptions = LayoutOptions.CenterAndExpand;

					// Videos go after the text at 0 and the date at 1, in their order.
					DetailsContent.Children.Insert(videoIndex++, webview);
				}
			}
			lstView.FindByName<Label>("SmallTextlbl").Text = e.Title;
			// Each row binds its two photos through Image and Image1.
			lstView.ItemsSource = items;
		}
		/// <summary>
		/// Used when the caller already holds the entry, so no service call or loading dialog takes
		/// place.
		/// </summary>
		public Classphotosdetails(Classphotos e, Menuitem menu, int SubCatId)
		{
			InitializeComponent();
			CurrentLanguage = ((MainPage)App.Current.MainPage).CurrentLanguage;
			LoadClassphotosFromData(e, menu, SubCatId);
		}
		/// <summary>
		/// Replaces the detail page with a fresh classphotos list for the remembered menu and
		/// sub-category rather than popping navigation.
		/// </summary>
		void OnButtonClicked(object sender, EventArgs e)
		{
			((MainPage)App.Current.MainPage).Detail = new NavigationPage(new classphotos(currentMenu, SubCategoryId, ""));
		}
		async void OnTapGestureRecognizerTapped(object sender, EventArgs args)
		{
			try {
				var img = ((FFImageLoading.Forms.CachedImage)sender);

				// The source is cleared and, after a 200 ms pause, set to the tapped image's
				// source, so the preview is emptied before it shows the new image.
				PreviewImage.Source = null;
					
				await Task.Delay(200);
				PreviewImage.Source = img.Source;
				// The preview overlay takes the place of the content layout; OnCloseClicked
				// reverses these three flags.
				PreviewImage.IsVisible = true;
				HiddLayout.IsVisible = true;
				contentLayout.IsVisible = false;
			}
				   catch (Exception e)
				   {
					   UserDialogs.Instance.Alert("error:" + e.Message.ToString());
				   }
		   }
		void OnPreviewTapped(object sender, EventArgs args)
		{
			try
			{
				// The cast throws for a sender that is not an Image, which ends in the alert
				// instead of closing.
				var img = (Image)sender;
				// Nulls are enough because OnCloseClicked reads neither argument.
				OnCloseClicked(null,null);
			}
			catch (Exception e)
			{
				UserDialogs.Instance.Alert("error:" + e.Message.ToString());
			}
		}
		void OnCloseClicked(object sender, EventArgs e)
		{
			try
			{
				PreviewImage.IsVisible = false;
				HiddLayout.IsVisible = false;
				contentLayout.IsVisible = true;
			}
			catch (Exception err)
			{
				UserDialogs.Instance.Alert("error:" + err.Message.ToString());
			}
		}
		protected override void OnDisappearing()
		{
			
			base.OnDisappearing();
		}

	}

}
