/*
 * Lazily created singleton that asks the server for the leagues of a list of friend ids and
 * records each result through FacebookFacade.SetFriendDivision. It posts through
 * Services.instance.GetService, so Services must already exist, and the usual session handling
 * applies.
 */
using System;
using SimpleJSON;
using UnityEngine;

public class ServicesFriends {
    private static ServicesFriends instance;

    public static ServicesFriends GetInstance() {
        if (instance == null) {
            instance = new ServicesFriends();
        }
        return instance;
    }

    /// <summary>
    /// An empty array sends nothing; ids are joined with a trailing comma, so a and b give a,b,.
    /// </summary>
    public void GetFriendsDivision(string[] friendsIdArray) {

        if (friendsIdArray.Length == 0)
        {
            return;
        }

        string csv = String.Empty;

        foreach (string friendId in friendsIdArray)
        {
            csv += friendId + ",";
        }

        var form = new WWWForm();
        form.AddField("ticket", Services.userTicket);
        form.AddField("friends", csv);

        string service = "Social";
        string op = "getFriendsLeague";
        Services.instance.GetService(service, op, form, GetFriendsDivisionCB);
    }

    /// <summary>
    /// Replies without a Social node are ignored.
    /// </summary>
    public void GetFriendsDivisionCB(JSONNode response)
    {
        if (response["Social"] == null)
        {
            return;
        }

        foreach (JSONNode friend in response["Social"].Childs)
        {
            FacebookFacade.SetFriendDivision(friend["id"].Value, friend["league"].AsInt);
        }
        
    }
}
