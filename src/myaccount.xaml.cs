/*
 * Shows either the signed-in member's profile with a list of notifications, or, when no member is
 * signed in, a registration form and a form to request an activation code by phone. Both
 * constructors pick the page language from the shared MainPage and then call initpage, which wires
 * the handlers, translates the labels, reads the device and player IDs from the local settings,
 * and chooses a layout from the shared member's MemberId. Activation goes through Core. On success
 * it saves the profile locally and calls loadnotifications, which fetches staff or member
 * notifications and binds them. Signing out clears the local tables and replaces MainPage with one
 * holding a member whose MemberId is -1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Net.Http;  
using System.Net.Http.Headers;
using FFImageLoading.Forms;
using Newtonsoft.Json;
using Acr.UserDialogs;
using torderex.edu.lb.listview;
using torderex.edu.lb.pages;

using System.Xml.Serialization;

using torderex.edu.lb.extra;
using Device = torderex.edu.lb.extra.Device;



#region pagemodel
namespace torderex.edu.lb
{
	#region Pages
    public partial class myaccount : ContentPage
    {

		/// <summary>
		/// Holds the array from the last Core notifications call and is replaced on every load.
		/// loadnotifications reads its Length straight after the call.
		/// </summary>
		public Notifications[] notificationslist;
		/// <summary>
		/// Both IDs come from the first Settings row in initpage and stay "" when there is no row.
		/// Both are sent with every Core request.
		/// </summary>
		public string currentDeviceID = "";
		public string currentPlayerID = "";

		/// <summary>
		/// 1 selects English and 2 French. Any other value leaves the titles and labels unset.
		/// </summary>
		public int CurrentLanguage;

		public listview.Menuitem CurrentMenu;

		/// <summary>
		/// Set whenever a member is shown or activated, so OnRefresh reloads for that member.
		/// Before that, MemberId is 0.
		/// </summary>
		public int MemberId;
		public MemberType Type;



		public myaccount()
		{
			

			InitializeComponent();
			// The cast requires the app's main page to be a MainPage; otherwise it throws.
			CurrentLanguage = ((MainPage)App.Current.MainPage).CurrentLanguage;

			if (this.CurrentLanguage == 1)
			{
				this.Title = " My Account  My Profile";
			}
			if (this.CurrentLanguage == 2)
			{
				this.Title = "My Compte  Mon Profile";
			}

			// Runs after InitializeComponent because it uses the named XAML controls.
			initpage();
		}


		public void initpage()
		{
			MyAccountHeaderlbl.Text = UiLang.MyAccountHeaderText(CurrentLanguage);


			// Handlers are added on each call, so a second call to initpage on the same instance
			// would make each event fire twice.
			listView.ItemSelected += OnItemSelected;
			listView.Refreshing += OnRefresh;

			ActivateBtn.Clicked += OnActivateClicked;
			RequestBtn.Clicked += OnRequestBtnClicked;

			clearDB.Clicked += OnClearClicked;

			if (CurrentLanguage == 1)
			{
				Namelbl.Text = "Enter your fullname(*)";
				Emailbl.Text = "Enter your email(*)";
				Phonelbl.Text = "Enter your phonenumber(*)";
				Codelbl.Text = "Enter your activation code(*)";
				ActivateBtn.Text = "Register";

				Nocodelbl.Text = "dont have a code?";
				NocodePhonelbl.Text = "Enter your phonenumber(*)";
				RequestBtn.Text = "Request Code";

			}

			if (CurrentLanguage == 2)
			{
				Namelbl.Text = "Votre nom complet (*)";
				Emailbl.Text = "Votre courriel (*)";
				Phonelbl.Text = "Votre numero de téléphone mobile(*)";
				Codelbl.Text = "Saisissez votre code d'activation(*)";
				ActivateBtn.Text = "Enregistrer";

				Nocodelbl.Text = "Vous n'avez pas un code?";
				NocodePhonelbl.Text = "Saisissez Votre numéro de téléphone(*)";
				RequestBtn.Text = "Demander un code";

			}


			// Any exception here is caught and dropped. The page then keeps whatever labels and
			// layout were set before the failure.
			try
			{
				ConnectionManager manager = new ConnectionManager();
				LocalDatabase localdb = new LocalDatabase(manager.getConnection());
				Settings setting = new Settings();

				List<Settings> Lset = localdb.GetSettings();
				if (Lset.Count > 0)
				{
					setting = Lset[0];
					currentDeviceID = setting.DeviceId;
					currentPlayerID = setting.PlayerId;
				}

				UserProfile Uitem = ((MainPage)App.Current.MainPage).member;
				// A MemberId of -1 means no one is signed in, the same value OnClearClicked puts
				// in the new MainPage.
				if (Uitem.MemberId != -1)
				{
					ActivateLayout.IsVisible = false;
					LoggedinLayout.IsVisible = true;

					lbl_ID.Text = Uitem.MemberId.ToString();
					lbl_Name.Text = Uitem.Name;
					lbl_Email.Text = Uitem.Email;
					lbl_Phone.Text = Uitem.Phone;
					lbl_Account.Text = UserProfile.getTypeName(Uitem.Type);
					lbl_AccountName.Text = Uitem.AccountName;
					lbl_AccountPhone.Text = Uitem.AccountPhone;
					lbl_AccountEmail.Text = Uitem.AccountEmail;

					SetLabels();

					this.MemberId = Uitem.MemberId;
					this.Type = Uitem.Type;
					// Type is passed by name so loadnotifications can compare it with
					// MemberType.Staff.ToString().
					loadnotifications(Uitem.MemberId, Uitem.Type.ToString());
				}
				else
				{
					ActivateLayout.IsVisible = true;
					LoggedinLayout.IsVisible = false;
					// No member means nothing to sign out of, so the sign-out button is hidden.
					clearDB.IsVisible = false;
				}

			}
			catch (Exception e)
			{
				var m = e.Message;
			}
		}



		public myaccount(Menuitem m, string param)
		{


			InitializeComponent();
			CurrentLanguage = ((MainPage)App.Current.MainPage).CurrentLanguage;
			// For example, category "School" with item "News/Events" gives the title "School /
			// News Events". Slashes in the item title become spaces.
			this.Title = m.Category.CategoryTitle + " / " + m.ItemTitle.Replace("/", " ");
			initpage();
		}



		public void SetLabels()
		{
			if (CurrentLanguage == 1)
			{
				lbl_IDtxt.Text = "ID";
				lbl_Nametxt.Text = "Name";
				lbl_Emailtxt.Text = "Email";
				lbl_Phonetxt.Text = "Phone";
				lbl_Accounttxt.Text = "Account Type";
				lbl_AccountNametxt.Text = "Account Name";
				lbl_AccountEmailtxt.Text = "Account Email";
				lbl_AccountPhonetxt.Text = "Account Phone";
				clearDB.Text = "Sign Out";
			}
			if (CurrentLanguage == 2)
			{
				lbl_IDtxt.Text = "ID";
				lbl_Nametxt.Text = "Nom";
				lbl_Emailtxt.Text = "Courriel";
				lbl_Phonetxt.Text = "Téléphone";
				lbl_Accounttxt.Text = "Type de compte";
				lbl_AccountNametxt.Text = "Nom du compte";
				lbl_AccountEmailtxt.Text = "Courriel du compte";
				lbl_AccountPhonetxt.Text = "Téléphone du compte";
				clearDB.Text = "Déconnexion";
		}
		}

		/// <summary>
		/// Empties the profile, content, menu, class section and calendar tables, then builds a new
		/// MainPage so pages created afterwards see no member.
		/// </summary>
		void OnClearClicked(object sender, EventArgs e)
		{
			try
			{
				ConnectionManager manager = new ConnectionManager();
				var sqlite = manager.getConnection();
				LocalDatabase localdb = new LocalDatabase(sqlite);
				localdb.DeleteAllUserProfile();

				localdb.DeleteAllLocalNews();
				localdb.DeleteAllLocalActivities();
				localdb.DeleteAllLocalClubs();
				localdb.DeleteAllLocalClassphotos();
				localdb.DeleteAllLocalEvents();
				localdb.DeleteAllLocalStaff();
				localdb.DeleteAllLocalPages();

				localdb.DeleteAllCategories();
				localdb.DeleteAllMenuItems();

				localdb.DeleteAllClassSections();
				localdb.DeleteAllgoogleCalendars();

				// The alert is not awaited, so the main page is replaced right after it appears.
				UserDialogs.Instance.Alert(this.CurrentLanguage==2?"Toutes les données ont été supprimées": "All data was deleted", "info", null);


				UserProfile u = new UserProfile();
				u.MemberId = -1;


				// The new MainPage keeps the current language and gets a member with MemberId -1.
				Application.Current.MainPage = new MainPage(u, CurrentLanguage);

				((MainPage)App.Current.MainPage).IsPresented = false;
			}
			catch (Exception ex)
			{
				var m = ex.Message;
			}

		}


		async void OnRequestBtnClicked(object sender, EventArgs e)
		{

			try
			{
				bool valide = true;
				// A null entry becomes "", so the Length check cannot throw.
				string phone = NocodePhone.Text ?? "";

				if (phone.Length <= 0 || !Validator.IsValidPhoneInt(phone))
				{
					valide = false;
					UserDialogs.Instance.Alert(UiLang.ValidePhoneInt(CurrentLanguage), CurrentLanguage==1?"Warning" : "Attention", "ok");
				}



				if (valide)
				{
					showLoading();
					MembersService getback = await Core.sendActivationCodeSMS(currentDeviceID, currentPlayerID, Device.platform(), Device.nameversion(), phone,CurrentLanguage );
					if (!getback.Status)
					{
						UserDialogs.Instance.Alert(getback.message, CurrentLanguage == 1 ? "Warning" : "Attention", "ok");
					}
					else
					{
						// A successful request hides every request-code control, so it cannot be
						// sent again from this page instance.
						RequestBtn.IsVisible = false;
						NocodePhonelbl.IsVisible = false;
						NocodePhone.IsVisible = false;
						Nocodelbl.IsVisible = false;
						

						UserDialogs.Instance.Alert(getback.message, CurrentLanguage == 1 ? "Warning" : "Attention", "ok");


					}


					HideLoading();
				}
			}
			catch (Exception ex)
			{
				HideLoading();
				UserDialogs.Instance.Alert(ex.Message, CurrentLanguage == 1 ? "Warning" : "Attention", "ok");
			}
		}

		async void OnActivateClicked(object sender, EventArgs e)
		{

			bool valide = true;
			string name = FullName.Text ?? "";
			string email = Email.Text ?? "";
			string phone = Phone.Text ?? "";
			string code = Code.Text ?? "";
			// Fields are checked in the order name, email, phone, code. Because of the else-if
			// chain, only the first invalid field gets an alert. IsGoodName is given a limit of 30
			// for the name and 10 for the code.
			if (name.Length <= 0 || !Validator.IsGoodName(name, 30))
			{
				valide = false;
				UserDialogs.Instance.Alert(UiLang.ValideName(CurrentLanguage, 30), CurrentLanguage == 1 ? "Warning" : "Attention", "ok");

			}
			else if (email.Length <= 0 || !Validator.IsEmailValid(email))
			{
				valide = false;
				UserDialogs.Instance.Alert(UiLang.ValideEmail(CurrentLanguage), CurrentLanguage == 1 ? "Warning" : "Attention", "ok");
			}
			else if (phone.Length <= 0 || !Validator.IsValidPhone(phone))
			{
				valide = false;
				UserDialogs.Instance.Alert(UiLang.ValidePhone(CurrentLanguage), CurrentLanguage == 1 ? "Warning" : "Attention", "ok");
			}
			else if (code.Length <= 0 || !Validator.IsGoodName(code, 10))
			{
				valide = false;
				
				UserDialogs.Instance.Alert(UiLang.ValidCode(CurrentLanguage), CurrentLanguage == 1 ? "Warning" : "Attention", "ok");

			}

			if (valide)
			{
				//Check ACtivation code
				showLoading();
				MembersService ret =await  Core.Activate(currentDeviceID, currentPlayerID,Device.platform(),Device.nameversion(),code,name,email,phone);

				if (!ret.Status)
				{
					
					UserDialogs.Instance.Alert("Info:" + ret.message, CurrentLanguage == 1 ? "Warning" : "Attention", "ok");
					HideLoading();

				}

				else
				{
					ActivateLayout.IsVisible = false;
					LoggedinLayout.IsVisible = true;

					// The personal labels show what the user typed, and the account labels show
					// the member record the server returned.
					Familylbl.Text = "";
					lbl_ID.Text = ret.member.MemberId.ToString();
					lbl_Name.Text = name;
					lbl_Email.Text = email;
					lbl_Phone.Text = phone;
					lbl_Account.Text = UserProfile.getTypeName(ret.member.Type);
					lbl_AccountName.Text = ret.member.Name;
					lbl_AccountPhone.Text = ret.member.phone;
					lbl_AccountEmail.Text = ret.member.Email;

					//save in local SQLITE
					try
					{
						//save to local
						ConnectionManager manager = new ConnectionManager();
						var sqlite = manager.getConnection();
						LocalDatabase localdb = new LocalDatabase(sqlite);
						UserProfile u = new UserProfile();

						// The profile is saved only when the local table is empty. If a row
						// already exists, neither SetLabels nor MainPage.member is updated here.
						if (localdb.GetUserProfile().Count <= 0)

						{

							u.Name = name;
							u.Email = email;
							u.Phone = phone;
							u.MemberId = ret.member.MemberId;
							u.Type = ret.member.Type;
							u.AccountName = ret.member.Name;
							u.AccountEmail = ret.member.Email;
							u.AccountPhone = ret.member.phone;


							SetLabels();

							((MainPage)App.Current.MainPage).member = u;

							localdb.SaveUserprofile(u);
						}

					}
					catch (Exception ex)
					{
						var m = ex.Message;
					}


					clearDB.IsVisible = true;

					HideLoading();
					// Waits 800 ms after the loading dialog closes, before loadnotifications opens
					// it again.
					await Task.Delay(800);

					// Type is stored too, so a later pull-to-refresh asks for the same member type.
					this.MemberId = ret.member.MemberId;
					this.Type = ret.member.Type;
					loadnotifications(ret.member.MemberId, ret.member.Type.ToString());
					
				}
			}
		}

		public void showLoading()
		{
			IsBusy = true;
			// Also sets the list's refresh indicator, so a pull-to-refresh and a button action
			// show the same busy state. HideLoading resets both.
			listView.IsRefreshing = true;
			UserDialogs.Instance.ShowLoading(Constants.ld(CurrentLanguage), Acr.UserDialogs.MaskType.Gradient);
		}

		public void HideLoading()
		{
			UserDialogs.Instance.HideLoading();
			IsBusy = false;
			listView.IsRefreshing = false;
		}

		void OnRefresh(object sender, EventArgs e)
		{
			// Clearing the source first removes the old items from view while the reload runs.
			listView.ItemsSource = null;
			loadnotifications(this.MemberId, this.Type.ToString());


		}


		/// <summary>
		/// A type equal to the Staff name uses GetStaffNotifications, and every other type uses
		/// GetMemberNotifications. Both get the member ID as a string.
		/// </summary>
		private async void loadnotifications(int Memberid, string typ)
		{
			showLoading();

			if (typ == MemberType.Staff.ToString())
			{
				notificationslist = await Core.GetStaffNotifications(Memberid.ToString(), typ);
			}
			else
			{
				notificationslist = await Core.GetMemberNotifications(Memberid.ToString(), typ);
			}


			List<Notifications> formnotifications = new List<Notifications>();

			msglbl.IsVisible = false;
			if (notificationslist.Length == 0)
			{
				msglbl.IsVisible = true;
				if (CurrentLanguage == 1) msglbl.Text = "no data available for the moment";
				if (CurrentLanguage == 2) msglbl.Text = "aucune donnée disponible pour le moment";
			}
			// A single entry whose Status is false carries an error text in its Error. That text
			// is shown instead of the list. An empty result shows the "no data" message and still
			// reaches the else branch, which binds an empty list.
			if (notificationslist.Length == 1 && !notificationslist[0].Status)
			{
				msglbl.IsVisible = true;
				msglbl.Text = notificationslist[0].Error;
			}
			else
			{
			

				// The array is copied into a new List that becomes the list's source, so each load
				// binds a separate list.
				for (var i = 0; i < notificationslist.Length; i++)
				{
					formnotifications.Add(notificationslist[i]);
				}

				listView.ItemsSource = formnotifications;
			}
			HideLoading();
		}

		void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			var item = e.SelectedItem as Notifications;
			if (item != null)
			{

				// Links are checked in this order: news, event, club, class photos, activity. The
				// first ID that is neither "0" nor "" wins and is parsed with int.Parse. For
				// example, Newsid "0" and Eventid "12" opens the details page for event 12.
				if (item.Newsid != "0" && item.Newsid != "")
				{
					((MainPage)App.Current.MainPage).Detail = new NavigationPage(new Newsdetails(int.Parse(item.Newsid),1));
				}
				else if (item.Eventid != "0" && item.Eventid != "")
				{

					((MainPage)App.Current.MainPage).Detail = new NavigationPage(new Eventsdetails(int.Parse(item.Eventid),1));
				}

				else if (item.Clubid != "0" && item.Clubid != "")
				{
					((MainPage)App.Current.MainPage).Detail = new NavigationPage(new Clubsdetails(int.Parse(item.Clubid)));
				}

				else if (item.Classphotosid != "0" && item.Classphotosid != "")
				{
					((MainPage)App.Current.MainPage).Detail = new NavigationPage(new Classphotosdetails(int.Parse(item.Classphotosid)));
				}

				else if (item.Activityid != "0" && item.Activityid != "")
				{
					((MainPage)App.Current.MainPage).Detail = new NavigationPage(new Activitiesdetails(int.Parse(item.Activityid)));
				}

				else
				{
					// A notification with no link is shown as a 3000 ms success message. The
					// selection is cleared so the same row can be tapped again.
					UserDialogs.Instance.ShowSuccess(item.Title + "\r\n" + item.Message + "\r\n" +item.Notificationdate, 3000);
					listView.SelectedItem = null;
				}


			}



		}

	}

	#endregion

	#region Members


		/// <summary>
		/// Result of the Core activation and code-request calls. The constructor starts with Status
		/// false, message "" and an empty Member, so callers can read member without a null check.
		/// </summary>
		public class MembersService
	{
		

		public string message { get; set; }
		public bool Status { get; set; }

		public Member member;

		public MembersService()
		{
			this.Status = false;
			this.message = "";
			member = new Member();
		}

	}


	/// <summary>
	/// Member data returned on activation. The constructor sets MemberId to 0, the texts to "" and
	/// Type to Family until the response fills them.
	/// </summary>
	public class Member
	{
		public int MemberId { get; set; }

		public string Name { get; set; }
		public string Email { get; set; }
		public string phone { get; set; }
		public MemberType Type { get; set; }

		public Member()
		{
			this.MemberId = 0;
			this.Name = "";
			this.Email = "";
			this.phone = "";
			this.Type = MemberType.Family;
		}
	}

	#endregion
}
#endregion
