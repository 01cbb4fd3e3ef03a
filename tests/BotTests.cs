/*
 * Checks that the bot, facing two user tokens whose sides are all 5, picks the card and cell that
 * flip the most and takes that card out of the hand list it was given.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BotTests
{
    [Fact]
    public void TheBotPlaysTheCardAndCellThatFlipMost()
    {
        World.Login();
        GameManager gm = World.Game();
        gm.gameStarted = true;
        gm.userPlayer.LoadLineUp();
        ((UserPlayer)gm.userPlayer).hand.DrawCardToHand();
        foreach (var place in new[] { new[] { 1, 1 }, new[] { 0, 0 } })
        {
            GameManager.turn = 1;
            CardUI mine = ((UserPlayer)gm.userPlayer).hand.cards.First(c => c.gameObject.activeSelf);
            mine.Init(gm.userPlayer, new CardData(1, "Mine", "1", "Team", 1, 5, 5, 5, 5, false, 1, false));
            gm.board.PlayCard(mine, gm.board.GetCell(place[0], place[1]));
        }
        CardUI weak = Object.Instantiate(Host.Scenes.CardPrefab).GetComponent<CardUI>();
        weak.Init(gm.remotePlayer, new CardData(2, "Weak", "1", "Team", 1, 3, 3, 3, 3, false, 1, false));
        CardUI strong = Object.Instantiate(Host.Scenes.CardPrefab).GetComponent<CardUI>();
        strong.Init(gm.remotePlayer, new CardData(3, "Strong", "1", "Team", 1, 6, 6, 6, 6, false, 1, false));
        var hand = new List<CardUI> { weak, strong };

        CardData chosen;
        Cell cell;
        new BotAI().ChoosePlay(hand, out chosen, out cell);

        Assert.Equal("Strong", chosen.Name);
        // Cells are coded as row times 10 plus column, so 1 is (0, 1) and 10 is (1, 0); from
        // either cell a card with sides of 6 beats both neighbouring 5s, while the weak card's 3s
        // beat none.
        Assert.Contains(cell.row * 10 + cell.column, new[] { 1, 10 });  // next to both of the user's tokens
        Assert.Equal(new[] { weak }, hand);
    }
}
