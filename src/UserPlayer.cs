/*
 * Local player that removes cards through its HandManager, plays automatically when the user is
 * away, and loads either the tournament or the normal line-up.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class UserPlayer : Player
{
	public HandManager hand;

	public override void DestroyCard(CardUI c)
	{
		hand.DestroyCard(c);
	}

	public override void LoadLineUp()
	{
		// Tutorials always use the normal line-up, even in a tournament match. The dictionary is
		// copied, so removing played cards leaves the user's stored line-up unchanged.
		if (!hand.gameManager.IsTutorial() && PhotonManager.isTournamentMatch)
		{
			remainingLineUpCards = new Dictionary<int, CardData>(User.instance.tournamentLineUpCards);
		}
		else
		{
			remainingLineUpCards = new Dictionary<int, CardData>(User.instance.lineUpCards);
		}
	}

	public override void PlayAFK ()
	{
		afkPlayCounter++;
		// While the counter is within GameManager.maxAfkTurns, a random hand card is played where
		// the bot chooses. After that, the turn is just ended.
		if (afkPlayCounter <= GameManager.maxAfkTurns)
		{
			CardUI chosenCard = hand.GetRandomCard();
			hand.gameManager.GetBoardManager().PlayCard(chosenCard, botAI.choosePlayForUser(chosenCard));
		}
		else 
		{
			hand.gameManager.EndTurn();
		}
		if (!hand.gameManager.IsTutorial()) {
			AnalyticsPRINOTRA.Movement_time_out (User.instance.league, User.instance.stars);
		}
	}
	protected override CardData GetRandomCard()
	{
		if (GameManager.instance.IsTutorial())
		{
			// The tutorial gets the first value the dictionary enumerates, not a random one, or
			// null when the line-up is empty.
			foreach (CardData cd in remainingLineUpCards.Values)
			{
				return cd;
			}
			return null;        
		}
		return base.GetRandomCard();
	}
}
