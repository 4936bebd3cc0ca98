// Stand-in for the Facebook Developer Toolkit and Facebook's platform, whose data is in the file FACEBOOK_DATA
// names; FACEBOOK_UID stands for the login page.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Facebook.Schema;
using Facebook.Session;
using Facebook.Utility;

namespace Facebook.Session
{
    /// <summary>
    /// Login takes the session's user id from FACEBOOK_UID and reports a FacebookException when it
    /// isn't a number. Each Users, Status and Stream call goes through Platform.Call, which, given
    /// a valid id, rereads the JSON file, runs its work on the named arrays and writes the file
    /// back. It then runs the callback on its own thread and waits for it, passing any failure as a
    /// FacebookException.
    /// </summary>
    public class BrowserSession
    {
        public BrowserSession(string applicationKey)
        {
        }

        public event EventHandler<AsyncCompletedEventArgs> LoginCompleted;
        internal long? Uid { get; private set; }

        public void Login()
        {
            long uid;
            bool signedIn = long.TryParse(Environment.GetEnvironmentVariable("FACEBOOK_UID"), out uid);
            Uid = signedIn ? uid : null;
            LoginCompleted?.Invoke(this, new AsyncCompletedEventArgs(signedIn ? null : new FacebookException("Sign-in failed"), false, null));
        }
    }
}

namespace Facebook.Rest
{
    public class Api
    {
        public Api(BrowserSession session)
        {
            Users = new Users { Session = session };
            Status = new Status { Session = session };
            Stream = new Stream { Session = session };
        }

        public Users Users { get; }
        public Status Status { get; }
        public Stream Stream { get; }
    }

    public class Users : Platform
    {
        public void GetLoggedInUserAsync(Action<long, object, FacebookException> callback, object state)
        {
            Call((data, sessionUid) => sessionUid, callback, state);
        }

        public void GetInfoAsync(long uid, Action<IList<user>, object, FacebookException> callback, object state)
        {
            Call<IList<user>>((data, sessionUid) => Table(data, "users")
                .Where(u => (long)u["uid"] == uid).Select(u => u.Deserialize<user>()).ToList(), callback, state);
        }
    }

    public class Status : Platform
    {
        public void SetAsync(string status, Action<bool, object, FacebookException> callback, object state)
        {
            Call((data, sessionUid) =>
            {
                Table(data, "statuses").Add(new JsonObject { ["uid"] = sessionUid, ["message"] = status });
                return true;
            }, callback, state);
        }
    }

    public class Stream : Platform
    {
        public void PublishAsync(string message, attachment attachment, List<action_link> action_links, string target_id,
            long uid, Action<string, object, FacebookException> callback, object state)
        {
            Call((data, sessionUid) =>
            {
                JsonArray posts = Table(data, "posts");
                string id = sessionUid + "_" + (posts.Count + 1);
                posts.Add(JsonSerializer.SerializeToNode(new { id, message, attachment, action_links, target_id, uid }));
                return id;
            }, callback, state);
        }
    }

    public abstract class Platform
    {
        internal BrowserSession Session;

        internal void Call<T>(Func<JsonObject, long, T> work, Action<T, object, FacebookException> callback, object state)
        {
            T result = default(T);
            FacebookException error = null;
            try
            {
                long uid = Session.Uid ?? throw new FacebookException("Session key invalid or no longer valid");
                string path = Environment.GetEnvironmentVariable("FACEBOOK_DATA");
                JsonObject data = JsonNode.Parse(File.ReadAllText(path)).AsObject();
                result = work(data, uid);
                File.WriteAllText(path, data.ToJsonString());
            }
            catch (Exception e)
            {
                error = e as FacebookException ?? new FacebookException(e.Message, e);
            }
            Task.Factory.StartNew(() => callback(result, state, error), TaskCreationOptions.LongRunning).Wait();
        }

        internal static JsonArray Table(JsonObject data, string name)
        {
            return data[name] as JsonArray ?? throw new FacebookException("The platform's data holds no " + name);
        }
    }
}

namespace Facebook.Schema
{
    public class user
    {
        public string name { get; set; }
        public string pic_square { get; set; }
        public location current_location { get; set; }
    }

    public class location
    {
        public string city { get; set; }
        public string state { get; set; }
        public string zip { get; set; }
        public string country { get; set; }
    }

    public class attachment
    {
        public string name { get; set; }
        public string caption { get; set; }
        public string href { get; set; }
        public string description { get; set; }
        public List<attachment_media> media { get; set; }
    }

    public class attachment_media
    {
        public string href { get; set; }
        public string src { get; set; }
        public attachment_media_type type { get; set; }
    }

    public class attachment_media_image : attachment_media
    {
    }

    public enum attachment_media_type
    {
        image
    }

    public class action_link
    {
    }
}

namespace Facebook.Utility
{
    public class FacebookException : Exception
    {
        public FacebookException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
