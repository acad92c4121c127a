// Stands in for the Facebook SDK: sign-in, feed posts, app-request dialogs and its JSON reader.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Facebook
{
    public delegate void FacebookDelegate(FBResult result);

    public class FBResult
    {
        public FBResult(string text, string error = null)
        {
            Text = text;
            Error = error;
        }

        public string Text { get; }
        public string Error { get; }
    }

    public class FBAppRequestsFilterGroup
    {
        public FBAppRequestsFilterGroup(string name, List<string> ids)
        {
        }
    }

    public static class FB
    {
        const string TestUserId = "100001";
        const string Cancelled = "{\"cancelled\":true}";

        static int lastId;
        static bool cancelNext;
        static List<string> picked = new List<string>();

        public static bool IsLoggedIn { get; private set; }

        public static string UserId
        {
            get { return IsLoggedIn ? TestUserId : string.Empty; }
        }

        /// <summary>
        /// Login signs in at once as the fixed test user and always succeeds, with scope only
        /// printed; the SDK opens a login dialog that the player can refuse.
        /// </summary>
        public static void Login(string scope, FacebookDelegate callback)
        {
            IsLoggedIn = true;
            Console.Out.WriteLine("[facebook] logged in as " + TestUserId + " (" + scope + ")");
            string text = JsonSerializer.Serialize(new Dictionary<string, object> { { "user_id", TestUserId }, { "access_token", "test-token" } });
            callback?.Invoke(new FBResult(text));
        }

        /// <summary>
        /// Feed posts nothing and ignores every argument but link. Its result is the cancel text
        /// after Cancel, and otherwise a made-up post id; the SDK shows a feed dialog instead.
        /// </summary>
        public static void Feed(string to, string link, string title, string description, string caption,
            string pictureUrl, string sourceTitle, string sourceUrl, string sourceDescription, string sourceAlt,
            Dictionary<string, string[]> otherParams, FacebookDelegate callback)
        {
            string text;
            if (TakeCancel())
            {
                text = Cancelled;
                Console.Out.WriteLine("[facebook] feed cancelled: " + link);
            }
            else
            {
                string id = TestUserId + "_" + NextId();
                text = JsonSerializer.Serialize(new Dictionary<string, object> { { "id", id } });
                Console.Out.WriteLine("[facebook] feed posted " + id + ": " + link);
            }
            callback?.Invoke(new FBResult(text));
        }

        /// <summary>
        /// The recipients are the ids given to PickFriends, minus excludeIds and cut to
        /// maxRecipients, instead of the SDK's friend picker. The message, to, filters, data and
        /// title arguments are ignored, and if no one is picked the result is the cancel text.
        /// </summary>
        public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds,
            int? maxRecipients, string data, string title, FacebookDelegate callback)
        {
            List<string> friends = picked.Where(id => excludeIds == null || !excludeIds.Contains(id)).ToList();
            picked = new List<string>();
            if (maxRecipients != null && friends.Count > maxRecipients.Value)
                friends = friends.Take(Math.Max(0, maxRecipients.Value)).ToList();

            string text;
            if (TakeCancel() || friends.Count == 0)
            {
                text = Cancelled;
                Console.Out.WriteLine("[facebook] app request cancelled");
            }
            else
            {
                string id = NextId().ToString();
                text = JsonSerializer.Serialize(new Dictionary<string, object> { { "request", id }, { "to", friends } });
                Console.Out.WriteLine("[facebook] app request " + id + " sent to " + string.Join(",", friends));
            }
            callback?.Invoke(new FBResult(text));
        }

        public static void PickFriends(string ids)
        {
            picked = (ids ?? string.Empty).Split(',').Select(id => id.Trim()).Where(id => id.Length > 0).ToList();
            Console.Out.WriteLine("[facebook] friends picked for the next dialog: " + string.Join(",", picked));
        }

        public static void Cancel()
        {
            cancelNext = true;
            Console.Out.WriteLine("[facebook] the next dialog will be cancelled");
        }

        internal static void Reset()
        {
            IsLoggedIn = false;
            cancelNext = false;
            picked = new List<string>();
            lastId = 0;
        }

        static bool TakeCancel()
        {
            bool cancel = cancelNext;
            cancelNext = false;
            return cancel;
        }

        static int NextId()
        {
            return ++lastId;
        }
    }
}

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null)
                return null;
            try
            {
                using (JsonDocument document = JsonDocument.Parse(json))
                    return Convert(document.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object Convert(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    var map = new Dictionary<string, object>();
                    foreach (JsonProperty property in element.EnumerateObject())
                        map[property.Name] = Convert(property.Value);
                    return map;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray())
                        list.Add(Convert(item));
                    return list;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    if (element.TryGetInt64(out long whole))
                        return whole;
                    return element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}

namespace GraphApi
{
    internal static class Placeholder
    {
    }
}
