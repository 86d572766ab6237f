// Stand-in for the Facebook SDK for Unity: a plain sign-in service, not a rebuilt one. Login signs the player in;
// before that every other call answers with an error. Graph requests are answered from the stand-in's own store:
// the player's friends, read from facebook_friends.txt in the save folder (one friend a line: id, score and name,
// separated by spaces; no file, no friends), the scores POST /{id}/scores writes, and the posts to /me/feed and
// /me/photos (answered with an id). AppRequest answers with every friend as the ones picked. Each answer comes on a
// later frame, as the real SDK answers.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SdkStandIns;

namespace Facebook
{
    public enum HttpMethod { GET = 0, POST = 1, DELETE = 2 }

    public delegate void FacebookDelegate(FBResult result);
}

public class FBResult
{
    public FBResult(string text, string error)
    {
        Text = text;
        Error = error;
    }

    public string Text { get; private set; }
    public string Error { get; private set; }
    public UnityEngine.Texture2D Texture { get { return null; } }
}

public static class FB
{
    private const string SignedOut = "The user is not logged in";
    private static readonly Dictionary<string, string> scores = new Dictionary<string, string>();
    private static readonly List<string> posts = new List<string>();

    public static bool IsLoggedIn { get; private set; }

    public static void Login(string scope, Facebook.FacebookDelegate callback)
    {
        Later.Post(() =>
        {
            IsLoggedIn = true;
            if (callback != null) callback(new FBResult("{\"is_logged_in\":true}", null));
        });
    }

    public static void AppRequest(string message, Facebook.FacebookDelegate callback)
    {
        Answer(callback, () => "{\"to\":[" + string.Join(",", Friends().Select(f => Quote(f[0]))) + "]}");
    }

    public static void API(string query, Facebook.HttpMethod method, Facebook.FacebookDelegate callback, Dictionary<string, string> formData = null)
    {
        Answer(callback, () =>
        {
            if (query == "/me/friends")
                return "{\"data\":[" + string.Join(",", Friends().Select(f => "{\"id\":" + Quote(f[0]) + ",\"name\":" + Quote(f[2]) + "}")) + "]}";
            if (query.EndsWith("/scores"))
            {
                string id = query.Split('/')[1];
                if (method == Facebook.HttpMethod.POST)
                {
                    scores[id] = formData["score"];
                    return "true";
                }
                string[] friend = Friends().FirstOrDefault(f => f[0] == id);
                string score = scores.ContainsKey(id) ? scores[id] : friend != null ? friend[1] : null;
                return "{\"data\":[" + (score == null ? "" : "{\"score\":" + score + "}") + "]}";
            }
            if (method == Facebook.HttpMethod.POST && (query == "/me/feed" || query == "/me/photos"))
            {
                posts.Add(formData["message"]);
                return "{\"id\":\"" + posts.Count + "\"}";
            }
            return null;
        });
    }

    /// <summary>Answers on a later frame with the reply's text, or an error when signed out or the reply is null.</summary>
    private static void Answer(Facebook.FacebookDelegate callback, System.Func<string> reply)
    {
        Later.Post(() =>
        {
            string text = IsLoggedIn ? reply() : null;
            if (callback == null) return;
            callback(text != null ? new FBResult(text, null) : new FBResult("", IsLoggedIn ? "Unknown request" : SignedOut));
        });
    }

    /// <summary>The friends in the save folder's friends file: id, score, name.</summary>
    private static IEnumerable<string[]> Friends()
    {
        string file = Path.Combine(UnityEngine.Application.persistentDataPath, "facebook_friends.txt");
        if (!File.Exists(file)) return new string[0][];
        return File.ReadAllLines(file).Where(l => l.Trim().Length > 0).Select(l => l.Trim().Split(' ', 3));
    }

    private static string Quote(string text) { return System.Text.Json.JsonSerializer.Serialize(text); }
}

public static class FBUtil
{
    /// <summary>The Graph path of a user's picture of the given size.</summary>
    public static string GetPictureURL(string facebookID, int width, int height)
    {
        return "/" + facebookID + "/picture?type=square&width=" + width + "&height=" + height;
    }
}

public static class FbDebug
{
    public static void Log(string msg) { UnityEngine.Debug.Log(msg); }
}
