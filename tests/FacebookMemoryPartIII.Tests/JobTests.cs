/*
 * Runs the application through the host on a temporary copy of facebook.json, feeding button
 * captions as input lines. It checks the printed screens and message boxes, the data written back
 * and the script sent to standard error.
 */
using System;
using System.IO;
using Xunit;

namespace FacebookMemoryPartIII.Tests
{
    public class JobTests
    {
        private readonly string _data = Path.GetTempFileName();
        private readonly StringWriter _error = new StringWriter();

        /// <summary>
        /// xUnit creates a new instance for each test, so each test works on its own fresh copy.
        /// </summary>
        public JobTests()
        {
            File.Copy("facebook.json", _data, true);
        }

        /// <summary>
        /// Environment variables and the console are process-wide, so each call sets them again;
        /// standard error goes to one writer kept across a test's calls.
        /// </summary>
        private string Run(string uid, string captions)
        {
            Environment.SetEnvironmentVariable("FACEBOOK_DATA", _data);
            Environment.SetEnvironmentVariable("FACEBOOK_UID", uid);
            var output = new StringWriter();
            Console.SetOut(output);
            Console.SetError(_error);
            Silverlight.Host.Program.Run(new App(), new StringReader(captions));
            return output.ToString();
        }

        [Fact]
        public void StartShowsLoginWithStreamAndStatusDisabled()
        {
            Assert.Equal("[Login]\n\n\nimage: \n\n\n\n\n[Publish to Stream] (disabled)\n[Set Status] (disabled)\n", Run("4", ""));
        }

        [Fact]
        public void LoginShowsTheUserAndEnablesStreamAndStatus()
        {
            Assert.EndsWith("\nWelcome Ada Example!\nimage: http://pic.example/4.jpg\nSeattle\nWashington\n98101\nUnited States\n"
                + "[Publish to Stream]\n[Set Status]\n", Run("4", "Login"));
        }

        [Fact]
        public void SetStatusStoresTheStatus()
        {
            Assert.Contains("[MessageBox] Your status was successfully updated\n[Login]\n\n", Run("4", "Login\nSet Status"));
            Assert.Contains("[{\"uid\":4,\"message\":\"Testing setting my status", File.ReadAllText(_data));
        }

        [Fact]
        public void PublishToStreamStoresThePost()
        {
            Assert.Contains("[MessageBox] Message was published to stream\n[Login]\n\n", Run("4", "Login\nPublish to Stream"));
            Assert.Matches("\\[{\"id\":\"4_1\",\"message\":\"Testing publishing.*/cheerssmaller.jpg", File.ReadAllText(_data));
        }

        [Fact]
        public void ErrorsAreReported()
        {
            // An empty FACEBOOK_UID leaves the session without a uid, so Platform.Call fails with
            // the session-key message.
            string output = Run("", "Login");
            Assert.Contains("Error getting logged in user:\n\nSession key invalid or no longer valid\n", output);
            Assert.EndsWith("[Publish to Stream] (disabled)\n[Set Status] (disabled)\n", output);

            // Uid 999 has no row in users; the test expects one script line about an unhandled
            // error on standard error.
            Run("999", "Login");
            Assert.Matches(@"^throw new Error\(""Unhandled Error in Silverlight Application [^\n]+\\n[^\n]+\n$", _error.ToString());

            // With no statuses or posts array, Platform.Table fails for both calls.
            File.WriteAllText(_data, "{\"users\":[{\"uid\":1,\"pic_square\":\"http://a.example/a\"}]}");
            output = Run("1", "Login\nSet Status\nPublish to Stream");
            Assert.Contains("Error setting status:\n\nThe platform's data holds no statuses", output);
            Assert.Contains("Error publishing to stream:\n\nThe platform's data holds no posts", output);
        }
    }
}
