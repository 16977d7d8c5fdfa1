// Stands in for the Facebook SDK (FB, FBResult, FacebookDelegate): a local sign-in of one test user, no network.
using System;
using System.Collections.Generic;

/// <summary>Answer handed to a FacebookDelegate: the response text, or an error.</summary>
public class FBResult
{
    public FBResult(string text, string error = null) { Text = text; Error = error; }

    /// <summary>The response body (JSON), "" when there is none.</summary>
    public string Text { get; private set; }

    /// <summary>Null on success, else the error message.</summary>
    public string Error { get; private set; }
}

public delegate void FacebookDelegate(FBResult result);

public delegate void InitDelegate();

public enum HttpMethod { GET, POST, DELETE }

/// <summary>Sign-in stand-in: Login signs in one local test user with a token made at login.
/// Callbacks are answered synchronously, inside the call.</summary>
public static class FB
{
    /// <summary>The test user that Login signs in.</summary>
    public const string TestUserId = "100000000000001";
    public const string TestUserName = "Test User";
    public const string TestUserEmail = "test.user@example.com";

    static string token;
    static int posts;

    public static bool IsInitialized { get; private set; }

    public static bool IsLoggedIn => token != null;

    /// <summary>The signed-in user's id; "" when logged out.</summary>
    public static string UserId => token != null ? TestUserId : "";

    /// <summary>The token made at login; "" when logged out.</summary>
    public static string AccessToken => token ?? "";

    public static void Init(InitDelegate onInitComplete)
    {
        IsInitialized = true;
        Console.Error.WriteLine("Facebook: Init");
        onInitComplete?.Invoke();
    }

    /// <summary>Signs in the test user (a fresh token each time) and answers
    /// {"user_id":..., "access_token":..., "is_logged_in":true}.</summary>
    public static void Login(string scope, FacebookDelegate callback = null)
    {
        token = Guid.NewGuid().ToString("N");
        Console.Error.WriteLine("Facebook: Login " + TestUserId + " (" + scope + ")");
        callback?.Invoke(new FBResult(global::MiniJSON.Json.Serialize(new Dictionary<string, object>
        {
            ["user_id"] = TestUserId, ["access_token"] = token, ["is_logged_in"] = true,
        })));
    }

    public static void Logout()
    {
        token = null;
        Console.Error.WriteLine("Facebook: Logout");
    }

    /// <summary>Graph query: "/me" (or "me", with or without "?fields=...") answers the test user's
    /// id, name and email; anything else, or no login, answers an error.</summary>
    public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
    {
        string path = (query ?? "").Split('?')[0].Trim('/');
        FBResult result;
        if (!IsLoggedIn) result = new FBResult("", "Not logged in");
        else if (path == "me")
            result = new FBResult(global::MiniJSON.Json.Serialize(new Dictionary<string, object>
            {
                ["id"] = TestUserId, ["name"] = TestUserName, ["email"] = TestUserEmail,
            }));
        else result = new FBResult("", "Unsupported query: " + query);
        Console.Error.WriteLine("Facebook: API " + method + " " + query + (result.Error != null ? " -> " + result.Error : ""));
        callback?.Invoke(result);
    }

    /// <summary>Posts to the signed-in user's feed: answers {"id":"&lt;userid&gt;_&lt;number&gt;"};
    /// without a login it answers an error.</summary>
    public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription,
        string picture, string mediaSource, string actionName, string actionLink, string reference,
        Dictionary<string, string[]> properties, FacebookDelegate callback)
    {
        FBResult result = IsLoggedIn
            ? new FBResult("{\"id\":\"" + TestUserId + "_" + (++posts) + "\"}")
            : new FBResult("", "Not logged in");
        Console.Error.WriteLine("Facebook: Feed \"" + linkCaption + "\" -> " + (result.Error ?? result.Text));
        callback?.Invoke(result);
    }
}
