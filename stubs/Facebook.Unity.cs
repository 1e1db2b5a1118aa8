// Stands in for the Facebook SDK for Unity (namespace Facebook.Unity): init, login of a local
// player, the Graph calls the game makes, share, app events, app requests, invites and logout.
// No network: the signed-in player is LocalPlayer (id and name from settings). As the SDK keeps
// its access token between launches, the token is kept in a file of the save folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>The player that a login signs in. The host may set these; they default from
    /// FB_PLAYER_ID / FB_PLAYER_NAME; a null Name is a profile without a name.</summary>
    public static class LocalPlayer
    {
        public static string Id { get; set; } = Environment.GetEnvironmentVariable("FB_PLAYER_ID") ?? "100001";
        public static string Name { get; set; } = Environment.GetEnvironmentVariable("FB_PLAYER_NAME") ?? "Player";
    }

    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }
    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { Texture2D Texture { get; } }
    public interface IShareResult : IResult { string PostId { get; } }
    public interface IAppRequestResult : IResult { }

    class Result : IGraphResult, ILoginResult, IShareResult, IAppRequestResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public string RawResult { get; set; }
        public bool Cancelled { get; set; }
        public Texture2D Texture { get; set; }
        public string PostId { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; }
        public IEnumerable<string> Permissions { get; }

        internal AccessToken(string userId, IEnumerable<string> permissions)
        {
            UserId = userId;
            Permissions = permissions;
        }
    }

    public static class FB
    {
        public static bool IsInitialized { get; internal set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }
        static string TokenFile { get { return Path.Combine(Application.persistentDataPath, "facebook_token"); } }

        /// <summary>
        /// Initialization finishes at once: onInitComplete runs before this method returns, and
        /// onHideUnity is never called. The SDK finishes initializing later and calls onHideUnity
        /// when Facebook UI covers the game.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            if (File.Exists(TokenFile))
            {
                string[] token = File.ReadAllLines(TokenFile);   // the user id, then one permission a line
                AccessToken.CurrentAccessToken = new AccessToken(token[0], token.Skip(1).ToList());
            }
            Debug.Log("[Facebook] initialized");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
            Debug.Log("[Facebook] app activated");
        }

        /// <summary>
        /// Signs in LocalPlayer with every permission asked for, at once, with no dialog and no way
        /// to cancel or decline, unlike the SDK's login.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            var perms = new List<string>(permissions);
            AccessToken.CurrentAccessToken = new AccessToken(LocalPlayer.Id, perms);
            File.WriteAllLines(TokenFile, new[] { LocalPlayer.Id }.Concat(perms));
            Debug.Log("[Facebook] logged in " + LocalPlayer.Name + " (" + LocalPlayer.Id + ") with " + string.Join(", ", perms));
            callback?.Invoke(new Result());
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            File.Delete(TokenFile);
            Debug.Log("[Facebook] logged out " + LocalPlayer.Name + " (" + LocalPlayer.Id + ")");
        }

        /// <summary>
        /// Answers only me, me/picture and me/friends, from LocalPlayer and with no network
        /// request. The picture is a blank texture of the asked width and height, or 50 by 50 when
        /// these are not given.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
        {
            var result = new Result();
            string[] parts = query.TrimStart('/').Split('?');
            var args = new Dictionary<string, string>();
            if (parts.Length > 1)
            {
                foreach (string pair in parts[1].Split('&'))
                {
                    string[] kv = pair.Split('=');
                    args[kv[0]] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : "";
                }
            }

            if (!IsLoggedIn)
            {
                result.Error = "An active access token must be used to query information about the current user.";
            }
            else if (parts[0] == "me")
            {
                // Graph always answers id; of the asked fields, only those the local player has.
                var me = new Dictionary<string, object> { { "id", LocalPlayer.Id } };
                string fields;
                if (LocalPlayer.Name != null && (!args.TryGetValue("fields", out fields) || Array.IndexOf(fields.Split(','), "name") >= 0))
                    me["name"] = LocalPlayer.Name;
                result.ResultDictionary = me;
            }
            else if (parts[0] == "me/picture")
            {
                string w, h;
                result.Texture = new Texture2D(args.TryGetValue("width", out w) ? int.Parse(w) : 50,
                                               args.TryGetValue("height", out h) ? int.Parse(h) : 50);
            }
            else if (parts[0] == "me/friends")
            {
                // The local player has no friends who play the game.
                result.ResultDictionary = new Dictionary<string, object>
                {
                    { "data", new List<object>() },
                    { "summary", new Dictionary<string, object> { { "total_count", 0 } } }
                };
            }
            else
            {
                result.Error = "Unknown path components: /" + parts[0];
            }
            if (result.ResultDictionary != null)
                result.RawResult = Facebook.MiniJSON.Json.Serialize(result.ResultDictionary);

            Debug.Log("[Facebook] Graph " + method + " /" + query.TrimStart('/') + " -> " +
                      (result.Error ?? result.RawResult ?? ("picture " + result.Texture.width + "x" + result.Texture.height)));
            callback?.Invoke(result);
        }

        /// <summary>
        /// Only logs: no share dialog opens, and the result is never cancelled and has no PostId.
        /// </summary>
        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            Debug.Log("[Facebook] " + LocalPlayer.Name + " shared " + contentURL);
            callback?.Invoke(new Result());
        }

        public static void LogAppEvent(string logEvent, Dictionary<string, object> parameters = null)
        {
            var list = new List<string>();
            if (parameters != null)
                foreach (var p in parameters) list.Add(p.Key + "=" + p.Value);
            Debug.Log("[Facebook] app event " + logEvent + " {" + string.Join(", ", list) + "}");
        }

        /// <summary>
        /// Only logs the title and message: recipients, filters and data are ignored, and no
        /// request dialog opens.
        /// </summary>
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            Debug.Log("[Facebook] app request \"" + title + "\": " + message);
            callback?.Invoke(new Result());
        }

        public static class Mobile
        {
            /// <summary>
            /// Only logs; no invite is sent.
            /// </summary>
            public static void AppInvite(Uri appLinkUrl)
            {
                Debug.Log("[Facebook] app invite sent for " + appLinkUrl);
            }
        }
    }
}
