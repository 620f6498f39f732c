/*
 * Sends a contact message from the form to the web service. The constructor labels the form in
 * English for language 1 and in French otherwise, and fills name and email from the signed-in
 * member. On Send the fields are checked in order, and the first failing field raises an alert.
 * Otherwise the values are URL-encoded and passed to Core.ContactUS with the member's id and type.
 * The server's message is shown either way, and the text box is cleared only on success.
 */
using System;
using Acr.UserDialogs;
using torderex.edu.lb.extra;
using torderex.edu.lb.listview;
using torderex.edu.lb.pages;
using Xamarin.Forms;

namespace torderex.edu.lb
{
    /// <summary>
    /// A message to the school: name, email and text, sent with the signed-in member's id and type.
    /// </summary>
    public partial class Contactus : ContentPage
    {
        public int CurrentLanguage;

        public Contactus(Menuitem item, string param)
        {
            InitializeComponent();
            CurrentLanguage = ((MainPage)App.Current.MainPage).CurrentLanguage;
            Title = item.Category.CategoryTitle + " / " + item.ItemTitle;
            Namelbl.Text = CurrentLanguage == 1 ? "Enter your fullname(*)" : "Votre nom complet (*)";
            Emaillbl.Text = CurrentLanguage == 1 ? "Enter your email(*)" : "Votre courriel (*)";
            Messagelbl.Text = CurrentLanguage == 1 ? "Your message(*)" : "Votre message (*)";
            SendBtn.Text = CurrentLanguage == 1 ? "Send" : "Envoyer";
            SendBtn.Clicked += OnSendClicked;
            UserProfile m = ((MainPage)App.Current.MainPage).member;
            // MemberId -1 marks a signed-out user, as App.Start sets it, so the fields stay empty
            // for guests.
            if (m != null && m.MemberId != -1)
            {
                FullName.Text = m.Name;
                Email.Text = m.Email;
            }
        }

        async void OnSendClicked(object sender, EventArgs e)
        {
            // Empty fields come back as null, so they are turned into empty strings before the
            // length checks below, which would otherwise throw.
            string name = FullName.Text ?? "";
            string email = Email.Text ?? "";
            string message = Message.Text ?? "";
            string warning = CurrentLanguage == 1 ? "Warning" : "Attention";
            // Checked in order, one alert at a time, as myaccount's registration does.
            if (name.Length <= 0 || !Validator.IsGoodName(name, 30))
            {
                UserDialogs.Instance.Alert(UiLang.ValideName(CurrentLanguage, 30), warning, "ok");
            }
            else if (email.Length <= 0 || !Validator.IsEmailValid(email))
            {
                UserDialogs.Instance.Alert(UiLang.ValideEmail(CurrentLanguage), warning, "ok");
            }
            else if (message.Trim().Length <= 0)
            {
                UserDialogs.Instance.Alert(CurrentLanguage == 1 ? "Please enter your message" : "Veuillez saisir votre message", warning, "ok");
            }
            else
            {
                UserProfile m = ((MainPage)App.Current.MainPage).member;
                // Signed-out senders are sent as member -1 with an empty type.
                bool signedin = m != null && m.MemberId != -1;
                try { UserDialogs.Instance.ShowLoading(Constants.ld(CurrentLanguage), MaskType.Black); } catch (Exception ex) { ex.Message.ToString(); }
                // Core appends the values unencoded, so the caller encodes them.
                MembersService ret = await Core.ContactUS(Uri.EscapeDataString(name), Uri.EscapeDataString(email), Uri.EscapeDataString(message), signedin ? m.MemberId.ToString() : "-1", signedin ? m.Type.ToString() : "");
                try { UserDialogs.Instance.HideLoading(); } catch (Exception ex) { ex.Message.ToString(); }
                UserDialogs.Instance.Alert(ret.message, "Info", "ok");
                // Only a successful send clears the message, so a failed one can be retried
                // without retyping; name and email stay either way.
                if (ret.Status)
                {
                    Message.Text = "";
                }
            }
        }
    }
}
