/*
 * Human tutorial player: destroyed cards go to its hand, the line-up is copied from the user's
 * stored cards, and idle turns are auto-played by the bot AI until the AFK limit, after which
 * turns just end.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialUserPlayer : TutorialPlayer
{

	public TutorialHandManager hand;
	public TutorialBotAI ai;

	public TutorialUserPlayer (int id)
	{
	}

	public override void DestroyCard (TutorialCard c)
	{
		hand.DestroyCard (c);
	}

	public override void LoadLineUp ()
	{
		remainingLineUpCards = new Dictionary<int, CardData> (User.lineUpCards);
	}

	public override void PlayAFK ()
	{
		afkPlayCounter++;
		if (afkPlayCounter <= TutorialGameManager.maxAfkTurns) {
			TutorialCard c = hand.GetRandomCard ();
			c.PlayCard (ai.choosePlay (c));
		} else {
			TutorialGameManager gm = FindObjectOfType<TutorialGameManager> ();
			gm.endTurn ();
		}
	}
}
