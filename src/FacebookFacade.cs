/*
 * The game's wrapper of the Facebook SDK: login (then linking the account, or registering with
 * Facebook), the profile and friends' pictures, the friends list with the division the server
 * reports and the status Photon reports, invitations and deep links. Other code waits for a step
 * with AddObserver: each observer fires once, when EventFinished reports that step (and, given a
 * condition, only for that Facebook id).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;

public class FacebookFacade
{
    public enum Events
    {
        DoLogin,
        DoServerLogin,
        LoadImage,
        LoadFriends
    }

    private class Observer
    {
        public Action callback;
        public string condition;
    }

    private static FacebookFacade _instance;

    public static FacebookFacade instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FacebookFacade();
            }
            return _instance;
        }
    }

    public static string userFBId = string.Empty;
    public static string userFBName;
    public static string userEmail;

    private static List<FacebookFriendData> friends = new List<FacebookFriendData>();

    public string deepLink;

    private Dictionary<Events, List<Observer>> observers = new Dictionary<Events, List<Observer>>();
    private Dictionary<string, Sprite> pictures = new Dictionary<string, Sprite>();

    public void AddObserver(Events action, Action callback, string condition = null)
    {
        if (!observers.ContainsKey(action))
        {
            observers[action] = new List<Observer>();
        }
        observers[action].Add(new Observer { callback = callback, condition = condition });
    }

    /// <summary>
    /// Fires, once each, the observers of a finished step (for a Facebook id, those waiting for it
    /// or for any id).
    /// </summary>
    public void EventFinished(Events action, bool failed, string identifier = null)
    {
        if (failed || !observers.ContainsKey(action))
        {
            return;
        }
        foreach (Observer observer in observers[action].ToList())
        {
            if (observer.condition != null && observer.condition != identifier)
            {
                continue;
            }
            observers[action].Remove(observer);
            if (observer.callback != null && !observer.callback.Target.Equals(null))
            {
                observer.callback();
            }
        }
    }

    public static bool IsLoggedIn()
    {
        return FB.IsLoggedIn && !string.IsNullOrEmpty(userFBId);
    }

    /// <summary>
    /// The Facebook user logged in is the one linked to this account.
    /// </summary>
    public static bool IsCorrectFacebookUser()
    {
        return IsLoggedIn() && userFBId == User.instance.idFB;
    }

    /// <summary>
    /// Logs in to Facebook and reads the profile. Then, to register, the account is created with
    /// Facebook; an account already linked logs in; any other account is linked.
    /// </summary>
    public void DoLogin(bool register)
    {
        FB.LogInWithReadPermissions(new[] { "public_profile", "email", "user_friends" }, result =>
        {
            if (result.Cancelled || !string.IsNullOrEmpty(result.Error) || result.AccessToken == null)
            {
                Debug.Log("Facebook login cancelled");
                EventFinished(Events.DoLogin, true);
                return;
            }
            userFBId = result.AccessToken.UserId;
            FB.API("me?fields=id,name,email", HttpMethod.GET, profile =>
            {
                if (string.IsNullOrEmpty(profile.Error))
                {
                    userFBName = profile.ResultDictionary["name"] as string;
                    userEmail = profile.ResultDictionary.ContainsKey("email") ? profile.ResultDictionary["email"] as string : null;
                }
                EventFinished(Events.DoLogin, false);
                LoadImage(userFBId);
                if (register)
                {
                    Services.instance.CompleteRegisterFB();
                }
                else if (User.instance.HasFacebook())
                {
                    EventFinished(Events.DoServerLogin, !IsCorrectFacebookUser());
                }
                else
                {
                    Services.instance.vincularFB(userFBId, userFBName, userEmail);
                }
            });
        });
    }

    public static void LogOut()
    {
        FB.LogOut();
        userFBId = string.Empty;
        userFBName = null;
        userEmail = null;
        friends = new List<FacebookFriendData>();
    }

    /// <summary>
    /// Reads the friends from Facebook (those who installed the game play it), then asks the server
    /// their divisions.
    /// </summary>
    public static void GetFriends()
    {
        if (!IsLoggedIn())
        {
            return;
        }
        FB.API("me/friends?fields=id,name,installed", HttpMethod.GET, result =>
        {
            if (!string.IsNullOrEmpty(result.Error))
            {
                return;
            }
            var loaded = new List<FacebookFriendData>();
            foreach (object entry in result.ResultList)
            {
                var data = (Dictionary<string, object>)entry;
                string id = data["id"] as string;
                FacebookFriendData known = GetFriendData(id);
                loaded.Add(new FacebookFriendData
                {
                    id = id,
                    name = data["name"] as string,
                    img = string.Empty,
                    registered = data.ContainsKey("installed") && (bool)data["installed"],
                    division = known != null ? known.division : 0,
                    status = known != null ? known.status : 0
                });
            }
            friends = loaded;
            ServicesFriends.GetInstance().GetFriendsDivision(GetFriendsID());
            instance.EventFinished(Events.LoadFriends, false);
        });
    }

    public static List<FacebookFriendData> GetFriendsList()
    {
        return friends;
    }

    public static FacebookFriendData GetFriendData(string id)
    {
        return friends.FirstOrDefault(f => f.id == id);
    }

    public static string[] GetFriendsID()
    {
        return friends.Select(f => f.id).ToArray();
    }

    /// <summary>
    /// A friend the server knows plays the game, in this division.
    /// </summary>
    public static void SetFriendDivision(string id, int division)
    {
        FacebookFriendData friend = GetFriendData(id);
        if (friend == null)
        {
            return;
        }
        friend.registered = true;
        friend.division = division;
        instance.EventFinished(Events.LoadFriends, false);
    }

    /// <summary>
    /// 0 offline, 1 online, 2 playing.
    /// </summary>
    public static void SetFriendStatus(string id, int status)
    {
        FacebookFriendData friend = GetFriendData(id);
        if (friend != null)
        {
            friend.status = status;
        }
    }

    public static void InviteFriends()
    {
        FB.AppRequest(I18NDictionary.Get("facebook_invite_message") ?? "Come and play with me!", null, null, null, null, string.Empty, string.Empty, result =>
        {
            if (!result.Cancelled && string.IsNullOrEmpty(result.Error))
            {
                Debug.Log("Friends invited: " + string.Join(",", result.To.ToArray()));
            }
        });
    }

    private void LoadImage(string fbId)
    {
        if (!pictures.ContainsKey(fbId))
        {
            Texture2D picture = new Texture2D(50, 50) { name = "facebook-" + fbId };
            pictures[fbId] = Sprite.Create(picture, new Rect(0, 0, 50, 50), new Vector2(0.5f, 0.5f));
        }
        EventFinished(Events.LoadImage, false, fbId);
    }

    public void LoadRivalImage(string fbId)
    {
        if (string.IsNullOrEmpty(fbId))
        {
            return;
        }
        LoadImage(fbId);
    }

    public Sprite GetImage(string fbId)
    {
        Sprite picture;
        return fbId != null && pictures.TryGetValue(fbId, out picture) ? picture : null;
    }

    public void RemovePicture(string fbId)
    {
        pictures.Remove(fbId);
    }

    /// <summary>
    /// Keeps the id of the link the app was opened with, for Home to send to the server.
    /// </summary>
    public void ProcessDeepLinks()
    {
        FB.GetAppLink(result =>
        {
            if (!string.IsNullOrEmpty(result.Ref))
            {
                deepLink = result.Ref;
            }
        });
    }
}
