/*
 * Base for components that share a screenshot of the match on Facebook. ShareScreenshotOnFB opens
 * the native share view with empty text, and its callback FinishedSharing sends an analytics
 * event, then destroys this game object unless canDestroy is false. Subclasses can override either
 * callback to add their own events.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

public abstract class AbstractShareMatch : MonoBehaviour
{

    /// <summary>
    /// Set to false by a subclass to keep the object alive after the share view closes.
    /// </summary>
    protected bool canDestroy = true;

    protected void ShareScreenshotOnFB()
    {
        FBShareComposer _shareComposer       = new FBShareComposer();
        _shareComposer.Text                  = string.Empty;
        _shareComposer.AttachScreenShot ();

        NPBinding.Sharing.ShowView(_shareComposer, FinishedSharing);
    }

    protected virtual void FinishedSharing(eShareResult _result)
    {
        SendEvents();

        if (canDestroy && gameObject != null)
        {
            Destroy(gameObject);
        }
    }
    protected virtual void SendEvents()
    {
        if(GameManager.instance ==null)
        {
            return;
        }
        if (!GameManager.instance.conAmigo)
        {
            AnalyticsPRINOTRA.Event_Shared_Game(GetUserRankingOrDivision());
        }else{
            AnalyticsPRINOTRA.Event_Shared_game_won_friend(GetUserRankingOrDivision());
        }
    }

    /// <summary>
    /// Returns the legend rank in the max division and the league number otherwise, so analytics
    /// get one number in both cases.
    /// </summary>
    protected int GetUserRankingOrDivision()
    {
        if (DivisionManager.instance.IsMaxDivision(User.instance.league))
        {
            return User.instance.legendRank;
        } 
        else
        {
            return User.instance.league;
        }
    }
}
