/*
 * Plays the tutorial match from login to the pack reward. Lessons are closed in order, and the
 * scripted drag-and-drop and flip steps are checked against the board before the remaining turns
 * are played out. StartTutorial relies on a new player's login opening the Tutorial scene, Showing
 * detects a lesson by its Overlay child, and Drag turns a hand slot into the host's card path.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    static TutorialGameManager StartTutorial()
    {
        World.Login();
        Assert.True(World.RunUntil(() => World.Scene == "Tutorial" && GameManager.instance != null, 2));
        // The cast fails if the scene's manager is not a TutorialGameManager.
        return (TutorialGameManager)GameManager.instance;
    }

    static bool Showing(string lesson)
    {
        // GameObject.Find returns only active objects, so this holds only while the lesson's
        // overlay is shown.
        GameObject overlay = GameObject.Find(lesson + "/Overlay");
        return overlay != null;
    }

    /// <summary>Drags the hand's card in slot i (as the screen names it) onto a cell.</summary>
    static void Drag(GameManager gm, int slot, int row, int column)
    {
        CardUI card = ((UserPlayer)gm.userPlayer).hand.cards[slot];
        // The host names a card by its name and its 1-based position among active siblings of that
        // name; if slot 3 holds the second active "Card(Clone)", the path is "Hand/Card(Clone)#2".
        var cards = card.transform.parent.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.name == card.name).ToList();
        Host.Commands.Drag("Hand/" + card.name + "#" + (cards.IndexOf(card.transform) + 1), "Cell" + row + column);
    }

    [Fact]
    public void TheLessonsRunInOrderAndTheMatchEndsWithThePackReward()
    {
        TutorialGameManager gm = StartTutorial();
        Assert.True(World.RunUntil(() => Showing("Welcome"), 2));
        Host.Commands.Tap("CloseLessonButton");
        Assert.True(World.RunUntil(() => Showing("HandLesson"), 3));
        Host.Commands.Tap("CloseLessonButton");

        Assert.True(World.RunUntil(() => gm.isDragDropSequence, 5));
        Drag(gm, 3, 2, 2);                                      // any drop plays on (1,1)
        Assert.NotNull(gm.board.GetCell(1, 1).getPlayerToken());
        Assert.True(World.RunUntil(() => Showing("DragDropLesson"), 3));
        Host.Commands.Tap("CloseLessonButton");
        Assert.True(World.RunUntil(() => Showing("DrawLesson"), 3));
        Host.Commands.Tap("CloseLessonButton");

        Assert.True(World.RunUntil(() => gm.isFlipSequence && gm.board.GetCell(0, 1).getPlayerToken() != null, 5));
        World.Run(4f);
        Drag(gm, 3, 1, 2);                                      // only (0,2) takes the card
        // The drop on (1,2) is refused and leaves the cell empty.
        Assert.Null(gm.board.GetCell(1, 2).getPlayerToken());
        World.Run(1f);
        Drag(gm, 3, 0, 2);
        // Playing on (0,2) flips the token on (0,1) to the user.
        Assert.Equal(gm.userPlayer, gm.board.GetCell(0, 1).getPlayerToken().owner);
        // The flip lesson pauses the game with timeScale 0, and closing the lesson sets it back to
        // 1.
        Assert.True(World.RunUntil(() => Time.timeScale == 0f, 3));
        Host.Commands.Tap("CloseLessonButton");
        Assert.Equal(1f, Time.timeScale);

        Assert.True(World.RunUntil(() => gm.board.GetCell(1, 2).getPlayerToken() != null, 3));
        // The cap of 10 plays makes a match that never ends fail instead of looping.
        for (int play = 0; play < 10 && !gm.gameEnded; play++)
        {
            Assert.True(World.RunUntil(() => gm.gameEnded || gm.IsPlayerTurn(gm.userPlayer), 30));
            World.Run(3f);
            Cell cell = gm.board.GetFirstEmptyCell();
            // The match can end during the wait, so gameEnded is checked again before dragging.
            if (!gm.gameEnded) Drag(gm, 0, cell.row, cell.column);
        }
        Assert.True(World.RunUntil(() => gm.packRewardScreen.activeInHierarchy, 5));
        Host.Commands.Tap("ContinueButton");
        Assert.True(World.RunUntil(() => World.Scene == "Home", 2));
        Assert.Equal(1, User.instance.pendingPacks);
        Assert.False(User.instance.IsTutorialActive());
    }
}
