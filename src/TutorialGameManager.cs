/*
 * Runs the scripted tutorial match in place of the normal game flow. Start preloads faces, starts
 * the bot and hands control to the TutorialSequenceManager instead of tossing a coin. The lesson
 * scripts then set the public sequence flags, and GetTutorialSequence turns them into the single
 * sequence that the bot, hand and animation code read. The bot only takes turns on its own after
 * SetAsSequencesFinished, and the end of the match shows the pack reward screen after a delay.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;
using CotcSdk;
using UnityEngine.UI;
using System.Collections.Generic;
using Photon;
using UnityEngine.SceneManagement;

public class TutorialGameManager : GameManager {
	public GameObject endMatchDarkPanel;
	public GameObject packRewardScreen;
	public Text textFreePackGiven;
	public TutorialSequenceManager tutorialSequenceManager;

	// we use this flag to disable board clicks on some sequences
	[HideInInspector]
	public bool isDragDropSequence = false;
	[HideInInspector]
	public bool isFlipSequence = false;
	[HideInInspector]
	public bool isBotSecondPlaySequence = false;
	/// <summary>
	/// Stays false until a lesson script calls SetAsSequencesFinished. Until then CheckBotTurn
	/// never lets the bot play by itself.
	/// </summary>
	private bool sequencesFinished = false;

	private void Start(){

		// Queues the listed face ids with the FaceLoader before the match begins.
		PreloadFaces();

		remotePlayer.StartBot();
		SetUserLocalData();
		FlipInitialCoin ();

		board.SetInitialBorder(true);


		if (Facebook.Unity.FB.IsLoggedIn) {
			AnalyticsPRINOTRA.Event_Begin_Tutorial("Fb", "Not_Refered");
		}else{
			AnalyticsPRINOTRA.Event_Begin_Tutorial("Anonimous", "Not_Refered");
		}
	}

	private void PreloadFaces() {
		int[] faceIdsToPreload = new int[]{82, 120, 152, 170, 183, 197, 201, 209, 213, 215, 216, 217, 222, 223, 225, 227, 228, 231, 232,
			233, 235, 236, 237, 238, 239, 241, 242, 244, 245, 246, 247, 248};

		FaceLoader faceLoader = FaceLoader.instance;
		foreach(int id in faceIdsToPreload) {
			faceLoader.AddFacePlayer(id);
		}
	}

	protected override bool CanProcessBackButton() {
		return false;
	}

	/// <summary>
	/// Replaces the coin toss: the turn is fixed to 1 and the first lesson starts. The match itself
	/// is only initialised later, through StartMatchTutorial.
	/// </summary>
	protected override void FlipInitialCoin () {
		headerManager.SetHeaderInfo(userPlayer, remotePlayer);
		turnTimeStartedAt = Time.time;
		GameManager.turn = 1;

		tutorialSequenceManager.StartFirstSequence();
	}

	public void StartMatchTutorial() {
		headerManager.ActiveHeader();
		InitializeMatch();
	}

	protected override void InitializeMatch() {
		SetupColoresToken();
	}

	/// <summary>
	/// Left empty, so plays routed to this method do nothing during the tutorial.
	/// </summary>
	public override void PlayCard(CardUI card, Cell cell) {
		
	}

	public override void PlayPlayAnimations (int flips, int rarity = 1) {
		// The play animation is skipped during the flip lesson, but the flip sound still plays
		// whenever at least one token flipped.
		if(!isFlipSequence) {
			playsAnimationManager.PlayAnimation(flips, rarity);
		}

		if(flips > 0) {
			StartCoroutine(PlayTokenFlippedSound());
		}
	}

	public override void RestartGame() {
		// Pauses the Photon message queue so no network messages are dispatched while the Home
		// scene loads.
		PhotonNetwork.isMessageQueueRunning = false;
		SceneManager.LoadScene("Home");
	}

	public override void ShowFinalScreen () {
		gameEnded = true;
		StartCoroutine(ShowFinalScreenRoutine());
	}

	IEnumerator ShowFinalScreenRoutine() {
		// Waits three seconds before showing the reward screen. When the user has no pending
		// packs, the free-pack text is hidden and the tutorial is marked finished here; otherwise
		// this routine does neither.
		yield return new WaitForSeconds(3);

		endMatchDarkPanel.SetActive(true);

		var user = User.instance;
		if (user.pendingPacks == 0) {
			textFreePackGiven.gameObject.SetActive(false);
			user.SetHasTutorialFinish();
		}

		blurCamera.enabled = true;
		packRewardScreen.SetActive(true);

		AnalyticsPRINOTRA.Event_Finish_Tutorial_Step ("Fase 7 - Se le da sobre");

		AnalyticsPRINOTRA.EventTutorialGameFinished(
			this.userPlayer.getScore(),
			this.remotePlayer.getScore());

		AppsFlyerPRINOTRA.first_game_finished();
	}

	public override bool IsTutorial () {
		return true;
	}

	/// <summary>
	/// The flags are checked in a fixed order. If several are set, FLIP wins over DRAG_DROP, which
	/// wins over BOT_SECOND_PLAY; with none set the result is NONE.
	/// </summary>
	public override TutorialSequenceManager.TutorialSequences GetTutorialSequence() {
		if(isFlipSequence) {
			return TutorialSequenceManager.TutorialSequences.FLIP;
		} else if(isDragDropSequence) {
			return TutorialSequenceManager.TutorialSequences.DRAG_DROP;
		} else if(isBotSecondPlaySequence) {
			return TutorialSequenceManager.TutorialSequences.BOT_SECOND_PLAY;
		}
		return TutorialSequenceManager.TutorialSequences.NONE;
	}

	protected override void CheckLocalUserTurn() {
		//Don't do anything on tutorial.
	}

	protected override void CheckBotTurn() {
		// Does nothing unless the remote player is a bot, it is that player's turn, and all
		// lessons are done.
		if(!remotePlayer.IsBot() || !IsPlayerTurn(remotePlayer) || !sequencesFinished) {
			return;
		}

		remotePlayer.PrepareNextHandToPlay();
	}

	public void SetAsSequencesFinished() {
		sequencesFinished = true;
	}
}
