// Stand-in for the Facebook SDK for Unity: a service the player is signed out of. Login is refused, Graph
// requests answer with an error, on a later frame, as the real SDK answers.
using System.Collections.Generic;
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

    public static bool IsLoggedIn { get { return false; } }

    public static void Login(string scope, Facebook.FacebookDelegate callback)
    {
        if (callback != null) Later.Post(() => callback(new FBResult("{\"is_logged_in\":false}", SignedOut)));
    }

    public static void AppRequest(string message, Facebook.FacebookDelegate callback)
    {
        if (callback != null) Later.Post(() => callback(new FBResult("", SignedOut)));
    }

    public static void API(string query, Facebook.HttpMethod method, Facebook.FacebookDelegate callback, Dictionary<string, string> formData = null)
    {
        if (callback != null) Later.Post(() => callback(new FBResult("", SignedOut)));
    }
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
