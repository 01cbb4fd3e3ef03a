/*
 * Tests online play against a relay peer and the data both boards exchange: a card placed by the
 * other player, block and bonus cell layouts written as text and rebuilt, and when a special rule
 * applies by division. World.RelayPeer opens a peer connection under an id; tab-separated lines
 * written to it inject room properties or game events, and the peer is closed in finally so a
 * failed assertion still releases it.
 */
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class OnlineTests
{
    /// <summary>
    /// Builds an event payload with byte keys 1 to 8: the first line-up card's id, row, column, the
    /// top, left, bottom and right side values, then 0.
    /// </summary>
    static Hashtable Play(int row, int column, int top, int left, int bottom, int right)
    {
        int card = User.instance.lineUpCards.Keys.First();
        return new Hashtable { { (byte)1, card }, { (byte)2, row }, { (byte)3, column }, { (byte)4, top }, { (byte)5, left }, { (byte)6, bottom }, { (byte)7, right }, { (byte)8, 0 } };
    }

    [Fact]
    public void ACardPlayedByTheOtherPlayerLandsOnTheSameCellWithTheSameFlips()
    {
        World.Login();
        PlayerPrefs.SetInt("easyBotPlayed", 1);
        TcpClient peer;
        StreamWriter send = World.RelayPeer("99", out peer);
        try
        {
            GameManager gm = World.Game();
            Assert.True(World.RunUntil(() => PhotonNetwork.inRoom, 3));
            // Sends a random-room property C0 holding the user's league.
            send.WriteLine("random\tC0 = " + User.instance.league);
            Assert.True(World.RunUntil(() => gm.gameStarted, 30));

            // If the other player starts, it plays in cell (2, 2) so the turn passes to the user.
            if (!gm.IsPlayerTurn(gm.userPlayer)) send.WriteLine("event\t1\t" + World.Encode(Play(2, 2, 1, 1, 1, 1)));
            Assert.True(World.RunUntil(() => gm.IsPlayerTurn(gm.userPlayer), 10));
            World.Run(1f);
            Host.Commands.Drag("Hand/Card(Clone)#1", "Cell00");
            Assert.True(World.RunUntil(() => !gm.IsPlayerTurn(gm.userPlayer), 5));
            // The card at (0, 1) has a left side of 11 facing the user's card at (0, 0), which is
            // then flipped to the remote player for a score of 1.
            send.WriteLine("event\t1\t" + World.Encode(Play(0, 1, 1, 11, 1, 1)));
            Assert.True(World.RunUntil(() => gm.board.GetCell(0, 1).getPlayerToken() != null, 5));
            World.Run(3f);

            Assert.Equal(gm.remotePlayer, gm.board.GetCell(0, 1).getPlayerToken().owner);
            Assert.Equal(gm.remotePlayer, gm.board.GetCell(0, 0).getPlayerToken().owner);
            Assert.Equal(1, gm.remotePlayer.getScore());
        }
        finally
        {
            World.CloseRelay(peer);
        }
    }

    [Fact]
    public void BlockedAndBonusCellsDrawnByOneBoardAreTheSameOnTheOther()
    {
        World.Login();
        BoardManager board = World.Game().board;
        // Cells in row-major order: index i maps to row i / 3 and column i % 3.
        var cells = Enumerable.Range(0, 9).Select(i => board.GetCell(i / 3, i % 3)).ToList();

        // A block layout is drawn, saved as text, cleared, then rebuilt from that text and must
        // match cell by cell.
        board.celdasReglasEspeciales.SetupBlockMatch();
        bool[] drawn = cells.Select(c => c.IsAvailable()).ToArray();
        string info = board.celdasReglasEspeciales.GetBlockCellInfo();
        cells.ForEach(c => c.SetBlocked(false));
        board.celdasReglasEspeciales.SetupBlockMatch(info);
        Assert.Equal(Config.specialMatchConfig.blockMatchaffectedCellsMax, drawn.Count(available => !available));
        Assert.Equal(drawn, cells.Select(c => c.IsAvailable()).ToArray());

        cells.ForEach(c => c.SetBlocked(false));
        // Passing null draws a new bonus layout rather than reading one.
        board.celdasReglasEspeciales.SetupBonusMatch(null);
        int[] bonuses = cells.Select(c => c.GetBonus()).ToArray();
        info = board.celdasReglasEspeciales.GetBonusCellInfo();
        cells.ForEach(c => c.SetBonus(0));
        board.celdasReglasEspeciales.SetupBonusMatch(info);
        // The drawn layout must hold both negative and positive bonuses.
        Assert.Contains(bonuses, b => b < 0);
        Assert.Contains(bonuses, b => b > 0);
        Assert.Equal(bonuses, cells.Select(c => c.GetBonus()).ToArray());
    }

    [Theory]
    [InlineData(10, 10, SpecialRule.FAST_MATCH)]
    [InlineData(10, 11, SpecialRule.NONE)]
    [InlineData(11, 10, SpecialRule.NONE)]
    public void ASpecialRuleComesOnlyWhenBothPlayersAreInItsDivisions(int userDivision, int rivalDivision, SpecialRule rule)
    {
        World.Login();
        GameManager gm = World.Game();
        // Probability 1 removes chance, so only the divisions decide.
        Config.specialMatchConfig.fastMatchData.probability = 1f;
        Config.specialMatchConfig.fastMatchData.minDivision = 10;
        User.instance.league = userDivision;
        gm.remotePlayer.SetUserID("99");
        gm.remotePlayer.SetDivision(rivalDivision);

        // DecideRules is private, so it is invoked through reflection.
        typeof(GameManager).GetMethod("DecideRules", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(gm, null);

        Assert.Equal(rule, gm.specialRule);
    }
}
