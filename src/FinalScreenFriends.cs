/*
 * Shows the end of a match between friends. SetData picks the draw, win or loss panel, sets the
 * result text, pays coins for flips and decides whether the share button shows. Awake runs first
 * and shows share or invite at random. BackHome leaves the Photon room and loads Home, and it also
 * runs after any share finishes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FinalScreenFriends : AbstractShareMatch
{

  /// <summary>
  /// Text whit the result of the match
  /// </summary>
  public Text victoryText;

  /// <summary>
  /// Amount of coins won in the match
  /// </summary>
  public Text rewardCoinsFlips;

  public Text rewardCoinsTotal;

  public Text flipText;

  /// <summary>
  /// Ctrl for victory.
  /// </summary>
  public FriendScreenCtrl winMatch;

  /// <summary>
  /// Ctrl for draw.
  /// </summary>
  public FriendScreenCtrl drawMatch;

  /// <summary>
  /// CTRL screen for lose a match among friends
  /// </summary>
  public FriendScreenCtrl loseMatch;

  public GameObject FbShareButton;
  public GameObject FbInviteFriendsButton;

  void Awake()
  {
    // With int arguments the upper bound is excluded, so the result is 0 or 1, each half the time.
    // SetData later overrides the share button.
    if(UnityEngine.Random.Range(0,2)==0)
    {
      FbShareButton.SetActive(true);
    }
    else
    {
      FbInviteFriendsButton.SetActive(true);
    }
  }
  /// <summary>
  /// Establish data for statistics, victory defeat and coins won
  /// </summary>
  public void SetData(int result, int flips, int userDivision, int friendDivision, bool disconnection)
  {
    // The popup depends only on the limit being reached just now. Whether coins are paid is
    // checked separately below.
    if (User.instance.coinsLimitJustReached)
    {
      UIOverlayManager.CreatePopuLimiteCoins();
    }

    // Not enable data reward because it is exceded
    int coinsReward = 0;
    if (!User.instance.coinsLimitReached)
    {
      // For example, 3 flips at 10 coins per flip pay 30. Once the limit is reached the reward
      // stays 0, and both texts show 0.
      coinsReward = flips * Config.coinsFlip;
    }

    // Only 1 is a win and 0 a draw. Any other value, negatives included, counts as a loss. Only a
    // win leaves the share button visible.
    switch (result)
    {
      case 0: //empate
        this.victoryText.text = I18NDictionary.Get("game_draw", false);
        DrawMatch(userDivision, friendDivision);
        FbShareButton.SetActive(false);
        break;

      case 1: //gana
        this.victoryText.text = I18NDictionary.Get("game_victory", false);
        WinMatch(userDivision, friendDivision);
        FbShareButton.SetActive(true);
        break;

      default: //pierde
        this.victoryText.text = I18NDictionary.Get("game_defeat", false);
        LoseMatch(userDivision, friendDivision, disconnection);
        FbShareButton.SetActive(false);
        break;
    }

    this.victoryText.gameObject.SetActive(true);

    this.rewardCoinsFlips.text = coinsReward.ToString();
    this.rewardCoinsTotal.text = coinsReward.ToString();

    // The reward is added straight to the balance, so SetData must run once per screen or the
    // coins are paid twice.
    User.instance.coins += coinsReward;

    if (PlayerPrefs.GetString("Language") == "Arabian")
    {
      flipText.text = I18NDictionary.Get("flips", false);
    }
  }

  public void WinMatch(int userDiv, int friendDiv)
  {
    this.winMatch.gameObject.SetActive(true);
    winMatch.Init(userDiv, friendDiv);
  }

  public void LoseMatch(int userDiv, int friendDiv, bool abandoned)
  {
    this.loseMatch.gameObject.SetActive(true);
    loseMatch.Init(userDiv, friendDiv);    
  }

  public void DrawMatch(int userDiv, int friendDiv)
  {
    this.drawMatch.gameObject.SetActive(true);

    drawMatch.Init(userDiv, friendDiv);
  }

  /// <summary>
  /// Returns home screen
  /// </summary>
  public void BackHome()
  {
    NetworkManager.instance.LeaveRoom();
    FriendRequestManager.GetInstance().FinishRequest();
    // Pausing the queue before the scene load stops Photon from dispatching incoming messages
    // while Home loads.
    PhotonNetwork.isMessageQueueRunning = false;
    UnityEngine.SceneManagement.SceneManager.LoadScene("Home");
  }

  #region Facebook sharing
  /// <summary>
  /// Share to pressed from FB button
  /// </summary>
  public void FacebookSharing()
  {
    //disable the button to avoid multiple click
    FbShareButton.SetActive(false);
    
    ShareScreenshotOnFB();
  }

  protected override void FinishedSharing(VoxelBusters.NativePlugins.eShareResult _result)
  {
    // canDestroy is cleared before the base handler runs. Afterwards the screen always returns
    // home, whatever the share result.
    canDestroy = false;
    base.FinishedSharing(_result);
    BackHome();
  }
  #endregion
  #region Invite friends
  /// <summary>
  /// Invite friends pressed from FB button
  /// </summary>
  public void InviteFriends()
  {
    FacebookFacade.InviteFriends();
  }
  #endregion
}
