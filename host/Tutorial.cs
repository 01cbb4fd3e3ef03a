// The Tutorial scene: the match board with the tutorial's manager, hand, board and bot, and its
// lessons in order, each with its overlay (a text and the button that closes it).
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		static void Tutorial()
		{
			GameObject canvas = Root("Canvas");
			// Match is given the tutorial subclasses. The casts below depend on that, since a cast
			// to a type the object is not throws InvalidCastException.
			TutorialGameManager gm = Match<TutorialGameManager, TutorialHandManager, TutorialBoardManager, TutorialRemotePlayer>(canvas);
			var hand = (TutorialHandManager)((UserPlayer)gm.userPlayer).hand;
			var board = (TutorialBoardManager)gm.board;
			hand.posicionesTutorial = new System.Collections.Generic.List<RectTransform>();
			// Five lesson slots sit under the hand at x = 150 + i × 180, which gives 150, 330,
			// 510, 690 and 870, all at y = 700.
			for (int i = 0; i < 5; i++)
			{
				var position = (RectTransform)Obj("LessonSlot" + i, hand.gameObject).transform;
				position.localPosition = new Vector3(150 + i * 180, 700, 0);
				hand.posicionesTutorial.Add(position);
			}
			// The dark background and the pointing hand are each a single object shared by several
			// lessons.
			GameObject dark = Obj("DarkBackground", canvas, false);
			GameObject handSprite = Obj("HandSprite", canvas, false);
			Label("Pointer", handSprite, "Drag this card here");
			handSprite.AddComponent<Animator>();

			GameObject lessons = Obj("Lessons", canvas);
			gm.tutorialSequenceManager = lessons.AddComponent<TutorialSequenceManager>();

			// Each lesson is its own object under Lessons, with its overlay built as that object's
			// child.
			WelcomeSequence welcome = Obj("Welcome", lessons).AddComponent<WelcomeSequence>();
			welcome.gm = gm;
			welcome.welcomeOverlay = Lesson(welcome, "Welcome to the game! Let's play your first match.");

			HandSequence handLesson = Obj("HandLesson", lessons).AddComponent<HandSequence>();
			handLesson.handManager = hand;
			handLesson.darkBackground = dark;
			handLesson.handOverlayObject = Lesson(handLesson, "These are your cards: each side has a value.");

			DragDropSequence dragDrop = Obj("DragDropLesson", lessons).AddComponent<DragDropSequence>();
			dragDrop.handManager = hand;
			dragDrop.boardManager = board;
			dragDrop.gameManager = gm;
			dragDrop.darkBackground = dark;
			dragDrop.handSpriteObject = handSprite;
			dragDrop.protectedOverlayObject = Lesson(dragDrop, "Your card is on the board. Cards next to it can be flipped.");

			DrawSequence draw = Obj("DrawLesson", lessons).AddComponent<DrawSequence>();
			draw.handManager = hand;
			draw.darkBackground = dark;
			draw.drawOverlayObject = Lesson(draw, "After each play you draw a new card.");

			FlipSequence flip = Obj("FlipLesson", lessons).AddComponent<FlipSequence>();
			flip.handManager = hand;
			flip.gameManager = gm;
			flip.boardManager = board;
			flip.darkBackground = dark;
			flip.handSpriteObject = handSprite;
			flip.drawOverlayObject = Lesson(flip, "Your side is higher than the rival's facing side: the card is yours!");

			BotSecondPlaySequence botPlay = Obj("BotPlayLesson", lessons).AddComponent<BotSecondPlaySequence>();
			botPlay.gameManager = gm;
			// The array sets the order the lessons run in. botPlay is last and is the only one
			// without an overlay.
			gm.tutorialSequenceManager.sequences = new SequenceBase[] { welcome, handLesson, dragDrop, draw, flip, botPlay };

			gm.endMatchDarkPanel = Obj("EndMatchPanel", canvas, false);
			gm.packRewardScreen = Obj("PackReward", canvas, false);
			Label("PackRewardTitle", gm.packRewardScreen, "Tutorial complete!");
			gm.textFreePackGiven = Label("FreePack", gm.packRewardScreen, "You get a free pack");
			// Continue on the pack reward calls the manager's RestartGame.
			Btn("ContinueButton", gm.packRewardScreen, gm, "RestartGame");
			Wake(canvas);
		}

		/// <summary>A lesson's overlay: its text and the button that closes it (ClosedOverlay).</summary>
		static GameObject Lesson(SequenceBase lesson, string text)
		{
			GameObject overlay = Obj("Overlay", lesson.gameObject, false);
			Label("LessonText", overlay, text);
			// The close button calls ClosedOverlay on the lesson that owns the overlay.
			Btn("CloseLessonButton", overlay, lesson, "ClosedOverlay");
			return overlay;
		}
	}
}
