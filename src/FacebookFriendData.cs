/*
 * A Facebook friend as the friends screen shows it: whether the friend plays the game, the
 * division the server reports and the online status Photon reports (0 offline, 1 online, 2 in a
 * match).
 */
public class FacebookFriendData
{
    public string id;
    public string name;
    public string img;
    public bool registered;
    public int division;
    public int status;
}
