/*
 * Implements a landscape contact form page that turns the entered details into an email body and
 * passes it to the device's email composer. On submit, ValidateForm checks the required entries
 * and copies all entry texts into private fields, which the submit handler then formats into a
 * plain-text body. After the message is handed to the composer, the name, phone and message
 * entries are cleared. Leaving the page, by the hardware back button or the on-screen back
 * control, first asks the platform ad service to show an interstitial.
 */
using Plugin.Messaging;
using System;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElvoVia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactUs : ContentPage
    {
        /// <summary>
        /// Snapshot of the entries, written only by ValidateForm when validation passes, so the
        /// submit handler must run validation before reading them.
        /// </summary>
        private string firstNameText, lastNameText, emailText, phoneText, messageText;
        public ContactUs()
        {
            InitializeComponent();
            // Resolved through DependencyService, so each platform project must register an
            // IOrientation implementation or this call fails at construction.
            DependencyService.Get<IOrientation>().Forcelandscape();
            background.Source = ImageSource.FromResource("ElvoVia.Images.background1.png");
            LoadSmartBanner();
            LoadImages();
        }
        protected override void OnAppearing()
        {
            LoadSmartBanner();
            base.OnAppearing();
        }
        protected override bool OnBackButtonPressed()
        {
          LoadInterstitialAd();
            return base.OnBackButtonPressed();
        }
        private void LoadImages()
        {
            Back.Source = ImageSource.FromResource("ElvoVia.Images.btn_back.png");
        }
        private async void ButtonClicked(object sender, EventArgs e)
        {
          LoadInterstitialAd();
          // The interstitial is requested before the modal is popped, so the ad appears while this
          // page is still on the stack.
          await Navigation.PopModalAsync();
        }
        public void btn_submit_clicked(object sender, EventArgs e)
        {
            // Validation must run first because it is what fills the snapshot fields used below;
            // on failure the alert has already been shown.
            if (!ValidateForm())
            {
                return;
            }
            // With First "Ana", Last "Lee", Email "a@b", the body begins "FirstName: Ana",
            // "LastName: Lee", then a blank line, then "Email: a@b", and the message text sits on
            // its own line after "Message:".
            StringBuilder messageBuilder = new StringBuilder("");
            messageBuilder.Append("FirstName: ");
            messageBuilder.Append(firstNameText);
            messageBuilder.AppendLine();
            messageBuilder.Append("LastName: ");
            messageBuilder.Append(lastNameText);
            messageBuilder.AppendLine();
            messageBuilder.AppendLine();
            messageBuilder.Append("Email: ");
            messageBuilder.Append(emailText);
            messageBuilder.AppendLine();
            messageBuilder.Append("Phone: ");
            messageBuilder.Append(phoneText);
            messageBuilder.AppendLine();
            messageBuilder.AppendLine();
            messageBuilder.Append("Message: ");
            messageBuilder.AppendLine();
            messageBuilder.Append(messageText);
            messageBuilder.AppendLine();
            var email = CrossMessaging.Current.EmailMessenger;
            // When the device reports it cannot send email, nothing is sent and the entries keep
            // their text.
            if (email.CanSendEmail)
            {
                var emailMessenger = new EmailMessageBuilder()
                    .To("info@contact.example")
                    .Subject("ContactUs ElvoVia")
                    .Body(messageBuilder.ToString())
                    .Build();

                email.SendEmail(emailMessenger);
                First.Text="";
                Last.Text="";
                Number.Text="";
                Message.Text="";
            }
            else
                Acr.UserDialogs.UserDialogs.Instance.ShowError("Fields Empty!",1000);
        }
        private bool ValidateForm()
        {
            bool isValid = true;
            // Only first name, last name and email are required; phone and message may be empty or
            // null.
            if (string.IsNullOrEmpty(First.Text) || string.IsNullOrEmpty(Last.Text) || string.IsNullOrEmpty(Email.Text))
            {
                DisplayAlert("Validation Error", "Please fill required fields.", "Re-try");
                isValid = false;
            }
            else
            {
                firstNameText = First.Text;
                lastNameText = Last.Text;
                emailText = Email.Text;
                phoneText = Number.Text;
                messageText = Message.Text;
            }
                return isValid;
        }
        private void LoadInterstitialAd()
        {
                DependencyService.Get<IAdInterstitial>().ShowAd();
        }

        private void LoadSmartBanner()
        {
            var smartBanner = new AdBanner();
            smartBanner.Size = AdBanner.Sizes.SmartBannerPortrait;
        }
    }
}
