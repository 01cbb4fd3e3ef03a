/*
 * Checks the board's capture rule by playing hand-made cards around the centre cell (1, 1) and
 * following who owns its token and each player's score: a side flips a facing rival only when that
 * side plus its cell's bonus is greater than the rival's facing side.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardTests
{
    static GameManager Started()
    {
        World.Login();
        GameManager gm = World.Game();
        gm.gameStarted = true;
        gm.userPlayer.LoadLineUp();
        ((UserPlayer)gm.userPlayer).hand.DrawCardToHand();
        return gm;
    }

    /// <summary>
    /// User cards come from the first visible card in the hand and the others from a fresh prefab
    /// copy; the sides arrive as top, left, bottom, right and go to CardData as top, bottom, left,
    /// right.
    /// </summary>
    static CardUI Card(Player owner, int top, int left, int bottom, int right)
    {
        CardUI card = owner is UserPlayer
            ? ((UserPlayer)owner).hand.cards.First(c => c.gameObject.activeSelf)
            : Object.Instantiate(Host.Scenes.CardPrefab).GetComponent<CardUI>();
        card.Init(owner, new CardData(1, "Test", "1", "Team", 1, top, bottom, left, right, false, 1, false));
        return card;
    }

    static PlayerToken Play(GameManager gm, CardUI card, int row, int column)
    {
        // The shared turn is set to 1 for the user's card and -1 otherwise, and PlayCard must
        // accept the play.
        GameManager.turn = card.GetOwner() == gm.userPlayer ? 1 : -1;
        Assert.True(gm.board.PlayCard(card, gm.board.GetCell(row, column)));
        return gm.board.GetCell(row, column).getPlayerToken();
    }

    [Fact]
    public void APlacedCardFlipsWeakerFacingRivalsOnlyWithTheCellBonusCounted()
    {
        GameManager gm = Started();
        PlayerToken center = Play(gm, Card(gm.remotePlayer, 5, 5, 5, 5), 1, 1);

        Play(gm, Card(gm.userPlayer, 4, 10, 10, 10), 0, 1);  // top 4 below a bottom 5
        Play(gm, Card(gm.remotePlayer, 10, 10, 10, 10), 0, 0);
        Play(gm, Card(gm.userPlayer, 10, 10, 10, 5), 1, 0);  // right 5 against a left 5
        Assert.Equal(gm.remotePlayer, center.owner);
        Assert.Equal(0, gm.userPlayer.getScore());

        Play(gm, Card(gm.remotePlayer, 10, 10, 10, 10), 2, 0);
        gm.board.GetCell(1, 2).SetBonus(1);
        Play(gm, Card(gm.userPlayer, 1, 5, 1, 1), 1, 2);     // left 5 + 1 against a right 5
        Assert.Equal(gm.userPlayer, center.owner);
        Assert.Equal(1, gm.userPlayer.getScore());

        Play(gm, Card(gm.remotePlayer, 1, 1, 6, 1), 2, 1);   // bottom 6 above a top 5
        Assert.Equal(gm.remotePlayer, center.owner);
        Assert.Equal(1, gm.remotePlayer.getScore());
        Assert.False(gm.board.PlayCard(Card(gm.userPlayer, 9, 9, 9, 9), gm.board.GetCell(1, 1)));
    }
}
