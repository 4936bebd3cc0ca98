/*
 * Drives a Facebook session from three buttons. Login runs a chain of callbacks:
 * BrowserSession.Login, then LoginCompleted builds the Api and asks for the user id, then
 * GetLoggedInUserCompleted asks for that user's details, and GetUserInfoCompleted fills the
 * UserInformation control and enables the stream and status buttons. The status and stream buttons
 * send fixed test posts through the shared Api. Every completion callback applies its UI changes
 * through Dispatcher.BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Facebook;
using Facebook.Schema;
using Facebook.Rest;
using Facebook.Session;
using Facebook.Utility;

namespace FacebookMemoryPartIII
{
    public partial class MainPage : UserControl
    {
        private const string APPLICATION_KEY = "YOUR_APPLICATION_KEY";

        /// <summary>
        /// Null until LoginCompleted runs; the status and stream handlers dereference it, and their
        /// buttons are enabled in this code only after the user info arrives.
        /// </summary>
        private Api _facebookApi;
        private user _currentUser;
        /// <summary>
        /// Created once in the constructor and handed to the Api on each login completion.
        /// </summary>
        private readonly BrowserSession _browserSession;

        public MainPage()
        {
            InitializeComponent();

            _browserSession = new BrowserSession(APPLICATION_KEY);
            _browserSession.LoginCompleted += LoginCompleted;

            btnLogin.Click += btnLogin_Click;
            btnStream.Click += btnStream_Click;
            btnStatus.Click += btnStatus_Click;
        }

        private void btnStatus_Click(object sender, RoutedEventArgs e)
        {
            txtStatus.Text = "Updating status";
            // Completion lands in SetStatusCompleted; the null argument is the state object passed
            // back to it.
            _facebookApi.Status.SetAsync("Testing setting my status from the Silverlight Facebook SDK", SetStatusCompleted ,null);
        }

        private void btnStream_Click(object sender, RoutedEventArgs e)
        {
            txtStatus.Text = "Publishing to Wall and News Feed";

            var attachment = new attachment();
            attachment.name = "This is a Test";
            attachment.caption = "This is cool";
            attachment.href = "http://www.sample-site.example";
            attachment.description = "Here is a description that goes with this post. Here is more content to make this longer.";

            attachment_media_image media = new attachment_media_image();
            media.href = "http://www.sample-site.example";
            media.src = "http://www.sample-site.example/misc/cheerssmaller.jpg";
            media.type = attachment_media_type.image;

            var mediaList = new List<attachment_media>();
            mediaList.Add(media);
            attachment.media = mediaList;

            var message = "Testing publishing to the stream from the Silverlight Facebook SDK.";

            // The published message and attachment both appear in the post; completion lands in
            // StreamPublishCompleted.
            _facebookApi.Stream.PublishAsync(message, attachment,
                new List<action_link>(), "", 0, StreamPublishCompleted, null);
        }

        private void SetStatusCompleted(bool status, object state, FacebookException e)
        {
            if (e == null)
            {
                // The status text is cleared before the message box is queued, so the UI shows no
                // pending text behind the dialog.
                Dispatcher.BeginInvoke(() => txtStatus.Text = "");
                Dispatcher.BeginInvoke(() => MessageBox.Show("Your status was successfully updated"));
            }
            else
            {
                Dispatcher.BeginInvoke(() => MessageBox.Show("Error setting status:\n\n" + e.Message));
            }
        }

        private void StreamPublishCompleted(string status, object state, FacebookException e)
        {
            if (e == null)
            {
                Dispatcher.BeginInvoke(() => txtStatus.Text = "");
                Dispatcher.BeginInvoke(() => MessageBox.Show("Message was published to stream"));
            }
            else
            {
                Dispatcher.BeginInvoke(() => MessageBox.Show("Error publishing to stream:\n\n" + e.Message));
            }
        }

        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            _browserSession.Login();
            // The status text is set after Login returns; the chain continues later in
            // LoginCompleted.
            txtStatus.Text = "Logging in...";
        }

        private void GetLoggedInUserCompleted(long userId, object state, FacebookException e)
        {
            if (e == null)
            {
                Dispatcher.BeginInvoke(() => txtStatus.Text = "Get logged in user complete. Getting user information...");
                // The second request is issued directly from this callback, not through the
                // dispatcher; only the UI update is marshalled.
                _facebookApi.Users.GetInfoAsync(userId, GetUserInfoCompleted, null);
            }
            else
            {
                // Shows the inner exception's message when one exists, otherwise the Facebook
                // exception's own message.
                Dispatcher.BeginInvoke(() => MessageBox.Show("Error getting logged in user:\n\n" + (e.InnerException ?? e).Message));
            }
        }

        private void GetUserInfoCompleted(IList<user> userDetails, object state, FacebookException e)
        {
            if (e == null)
            {
                Dispatcher.BeginInvoke(() =>
                {
                    // Only the first user in the returned list is used, and it is stored inside
                    // the dispatched lambda.
                    _currentUser = userDetails[0];

                    // Bindings inside the control resolve against the user's current location, not
                    // the user object.
                    ucUserInformation.DataContext = _currentUser.current_location;
                    ucUserInformation.txtWelcome.Text = "Welcome " + _currentUser.name + "!";
                    ucUserInformation.imgProfile.Source = new BitmapImage(new Uri(_currentUser.pic_square));
                    txtStatus.Text = "";
                    btnStream.IsEnabled = true;
                    btnStatus.IsEnabled = true;
                });
            }
            else
            {
                Dispatcher.BeginInvoke(() => MessageBox.Show("Error getting user info:\n\n" + e.Message));
            }
        }

        private void LoginCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // A new Api wraps the session on each completed login, replacing any earlier one.
            _facebookApi = new Api(_browserSession);
            _facebookApi.Users.GetLoggedInUserAsync(GetLoggedInUserCompleted, null);
        }
    }
}
