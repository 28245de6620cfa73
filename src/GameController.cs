/*
 * Runs a 24-slot board game as a state machine driven by button listeners and FixedUpdate. Bet
 * buttons move credits from the ValueController wallet into betCoinList. goSlot then starts a spin
 * whose light steps around slotItems until it stops at desirePos, and checkTurn pays into
 * winCredits, starts a lucky round with extra lights, or returns to betting. From a win the player
 * can stake winCredits on a big/small counter or withdraw, which drains winCredits into the wallet
 * one credit per fixed tick. Each handler acts only in the states it checks, so currentState sets
 * the order of calls.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
	/// <summary>
	/// Handlers and FixedUpdate branch on these states. FixedUpdate has no luckyWait branch, so
	/// that state only holds the board while dolucky waits.
	/// </summary>
	private enum GameState
	{
		bet,
		running,
		winning,
		winningBigSmall,
		withraw,
		bigSmall,
		luckyWait,
		luckyRun,
		luckyWin
	};

	/// <summary>
	/// Start fills this with 0..23 five times over, so ITEMS_POS[i] is i mod 24 for 0..119. Lucky
	/// lights keep indices past 23 and map them to a slot through it; for example, index 30 gives
	/// slot 6.
	/// </summary>
	private int[] ITEMS_POS;
	[SerializeField]
	private GameObject[] slotItems;
	[SerializeField]
	private GameObject lightPrefab;
	private GameObject lightIcon;

	[SerializeField]
	private Button goButton;
	[SerializeField]
	private Button addAllOneButton;
	[SerializeField]
	private Button smallBetButton;
	[SerializeField]
	private Button bigBetButton;
	[SerializeField]
	private Button resetButton;
	[SerializeField]
	private Button quitButton;
	[SerializeField]
	private Button guideButton;

	[SerializeField]
	private Text[] betCoinTexts;
	[SerializeField]
	private Text creditText;
	[SerializeField]
	private Text winCreditsText;
	[SerializeField]
	private Text bigSmallText;

	/// <summary>
	/// Big-slot pay per coin, indexed like betCoinList. For example, index 3 with 2 coins on
	/// MELON_BIG pays 20 * 2 = 40.
	/// </summary>
	private readonly int[] BET_RATE = { 100, 40, 30, 20, 20, 15, 10, 5 };

	private GameObject[] betButtons;
	private int[] betCoinList;
	/// <summary>
	/// Copy of the bet from the last spin. goSlot charges and replays it while it is nonzero, and
	/// placing any new coin clears it.
	/// </summary>
	private int[] savedBetList;
	/// <summary>
	/// Credits won but not yet in the wallet. They can be staked on big/small or moved to the
	/// wallet in withraw.
	/// </summary>
	private int winCredits;

	/// <summary>
	/// Seconds between animation steps. Each spin or big/small round resets it to 0.01, and it
	/// grows as the round slows down.
	/// </summary>
	private float timeScale = 0.01f;

	[SerializeField]
	private GameObject gameCanvas;

	private GameObject[] luckyLights;

	[SerializeField]
	private Button moreBetButton;
	[SerializeField]
	private Button lessBetButton;
	/// <summary>
	/// Top-up limit for winCredits in big/small, set to twice winCredits after each win.
	/// </summary>
	private int maxBetBigSmall;
	private int betBigSmallCredits;

	//state logic
	private int betIndex;
	private int bigSmallIndex;
	private int totalBigSmallTravel;
	private float timeAmount;
	private int desirePos;
	private int totalBetItemTravel;
	private int betBigSmallNumber;
	private int randomBetBigSmallNumber;
	private int[] initIndexLucky;
	private int[] luckyNumberList;
	private int currentBestCredits;
	/// <summary>
	/// Coins placed since the last spin started. resetCreditBet refunds exactly this many, and
	/// goSlot zeroes it once a spin starts.
	/// </summary>
	private int tempBet;
	private GameState currentState;

	private void Start ()
	{
		currentBestCredits = ValueController.instance.getBestCredits ();
		currentState = GameState.bet;
		winCredits = 0;
		betCoinList = new int[8];
		savedBetList = new int[8];

		ITEMS_POS = new int[120];
		int tempPos = 0;
		for (int i = 0; i < 120; i++) {
			if (tempPos == 24)
				tempPos = 0;
			ITEMS_POS [i] = tempPos;
			tempPos++;
		}

		goButton.onClick.AddListener (goSlot);
		addAllOneButton.onClick.AddListener (addAllOneCoin);
		betButtons = GameObject.FindGameObjectsWithTag ("BetButton");

		smallBetButton.onClick.AddListener (()=> {
			onBetBigSmall (6);
		});
		bigBetButton.onClick.AddListener (()=> {
			onBetBigSmall (8);
		});
		moreBetButton.onClick.AddListener (()=> {
			onMoreLessBetButton (1);
		});
		lessBetButton.onClick.AddListener (()=> {
			onMoreLessBetButton (-1);
		});
		quitButton.onClick.AddListener (showQuitBox);
		guideButton.onClick.AddListener (showGuideBox);
		resetButton.onClick.AddListener (resetCreditBet);

		// Each listener passes its own button's name, and getBetButtonIndex reads the bet index
		// from that name.
		foreach (GameObject buttonObj in betButtons) {
			buttonObj.GetComponent<Button> ().onClick.AddListener (() => {
				clickBetButton (buttonObj.name);
			});
		}

		// The single running light starts on slot 0.
		lightIcon = Instantiate (lightPrefab, gameCanvas.transform);
		lightIcon.transform.position = slotItems [0].transform.position;
	}

	private void showQuitBox ()
	{
		if (GameObject.FindGameObjectWithTag (Ultility.TAG_BOX) == null) {
			Instantiate (Resources.Load ("Quitbox", typeof(GameObject)), gameCanvas.transform);	
		}
	}

	private void showGuideBox ()
	{
		if (GameObject.FindGameObjectWithTag (Ultility.TAG_BOX) == null) {
			Instantiate (Resources.Load ("GuideBox", typeof(GameObject)), gameCanvas.transform);	
		}
	}

	/// <summary>
	/// num 1 tops the stake up to maxBetBigSmall from the wallet, or moves the whole wallet if it
	/// holds less; any other value moves one credit back. Example: winCredits 10, limit 20 and
	/// wallet 50 give wallet 40 and winCredits 20; with wallet 4 they give wallet 0 and winCredits
	/// 14.
	/// </summary>
	private void onMoreLessBetButton (int num)
	{
		if (currentState == GameState.winning || currentState == GameState.winningBigSmall) {
			SoundController.instance.playSound (SoundController.BUTTON1_SOUND);
			if (num == 1) {
				if (ValueController.instance.getCurrentCredits () >= maxBetBigSmall - winCredits) {
					ValueController.instance.addCredits (-(maxBetBigSmall - winCredits));
					winCredits = maxBetBigSmall;
				} else {
					winCredits += ValueController.instance.getCurrentCredits ();
					ValueController.instance.setCurrentCredit (0);
				}
			} else {
				if (winCredits > 0) {
					ValueController.instance.addCredits (1);
					winCredits -= 1;
				}
			}
		}
	}

	private void onBetBigSmall (int betNum)
	{
		// 6 means small and 8 means big, as wired in Start. The choice is kept for
		// checkBigSmallResult.
		if (currentState == GameState.winning || currentState == GameState.winningBigSmall) {
			SoundController.instance.playSound (SoundController.BUTTON1_SOUND);
			betBigSmallNumber = betNum;
			doBetBigSmall (betNum);
		}
	}

	private void doBetBigSmall (int betNum)
	{
		if (winCredits <= 0)
			return;

		SoundController.instance.playSound (SoundController.BUTTON1_SOUND);

		// Range excludes its upper bound, so randomCase is 0..4. The 0 branch, taken one time in
		// five, draws on the player's side: 1..6 for small, 8..13 for big. The other branch draws
		// from the opposite side, where big's 1..7 can also give 7.
		int randomCase = UnityEngine.Random.Range (0, 5);

		if (randomCase == 0) {
			//random case
			if (betNum == 6) {
				randomBetBigSmallNumber = UnityEngine.Random.Range (1, 7);
			} else {
				randomBetBigSmallNumber = UnityEngine.Random.Range (8, 14);
			}
		} else {
			if (betNum == 6) {
				randomBetBigSmallNumber = UnityEngine.Random.Range (8, 14);
			} else {
				randomBetBigSmallNumber = UnityEngine.Random.Range (1, 8);
			}
		}

		// The counter shows 0..13, then 1..13 on every later lap, so after 53 + n steps the last
		// number shown is n. Example: n = 5 gives 58 steps; steps 41..53 show 1..13, and step 58
		// shows 5.
		totalBigSmallTravel = 53 + randomBetBigSmallNumber;
		bigSmallIndex = 0;
        timeAmount = 0;
		timeScale = 0.01f;
		currentState = GameState.bigSmall;
	}

	private void checkBigSmallResult ()
	{
		// 7 belongs to neither side, so the stake is kept and paid out through withraw.
		if (randomBetBigSmallNumber == 7) {
			currentState = GameState.withraw;

		} else if (betBigSmallNumber == 6 && randomBetBigSmallNumber <= 6) {
			winBetBigSmall ();
		} else if (betBigSmallNumber == 8 && randomBetBigSmallNumber >= 8) {
			winBetBigSmall ();
		} else {
			// A loss forfeits the stake and clears the board before betting resumes.
			MusicController.instance.playLoseMusic ();
			lightIcon.GetComponent<Animator> ().SetInteger ("LightState", Ultility.LIGHT_IDLE);
			winCredits = 0;
			Ultility.ResetIntArray (ref betCoinList);
			ValueController.instance.savePlayerCredits();
			currentState = GameState.bet;
		}
	}

	private void winBetBigSmall ()
	{
		MusicController.instance.playWinMusic (UnityEngine.Random.Range (1, 4));
		currentState = GameState.winningBigSmall;
		// Example: a stake of 10 becomes 20, and the top-up limit becomes 40.
		winCredits *= 2;
		maxBetBigSmall = winCredits*2;
	}

	private void resetCreditBet ()
	{
		// Works only while betting. It refunds tempBet and clears both bet arrays.
		if (currentState == GameState.bet) {
			SoundController.instance.playSound (SoundController.BUTTON1_SOUND);
			Ultility.ResetIntArray (ref savedBetList);
			Ultility.ResetIntArray (ref betCoinList);
			ValueController.instance.addCredits (tempBet);
			tempBet = 0;
		}
	}

	private void clickBetButton (string buttonName)
	{
		// With an empty wallet, the save-me or tip box opens instead of a bet being placed.
		if (ValueController.instance.getCurrentCredits () > 0) {
			if (currentState == GameState.bet) {
				int buttonIndex = getBetButtonIndex (buttonName);
				SoundController.instance.playSound (SoundController.DOO_SOUND - buttonIndex);
				// The coins left on the board by the last spin go with the remembered bet, here and
				// in addAllOneCoin, so they are not spun again for free.
				if (Ultility.isIntArrayNotZero (savedBetList))
					Ultility.ResetIntArray (ref betCoinList);
				// IsStillBetMore decides from the wallet and this slot's count whether one more
				// coin fits. A placed coin clears savedBetList, so goSlot does not also replay the
				// old bet.
				if (Ultility.IsStillBetMore (ValueController.instance.getCurrentCredits (), betCoinList [buttonIndex])) {
					betCoinList [buttonIndex]++;
					ValueController.instance.addCredits (-1);
					tempBet += 1;
					Ultility.ResetIntArray (ref savedBetList);
				} else {
					SoundController.instance.playSound (SoundController.ERROR_SOUND);
				}
			}
		} else {
			SoundController.instance.playSound (SoundController.ERROR_SOUND);
			showSaveMeBox ();
		}
	}

	private void addAllOneCoin ()
	{
		// Needs 8 credits because one coin goes on every slot.
		if (ValueController.instance.getCurrentCredits () >= 8) {
			if (currentState == GameState.bet) {
				SoundController.instance.playSound (SoundController.DOREMI_SOUND);
				if (Ultility.isIntArrayNotZero (savedBetList))
					Ultility.ResetIntArray (ref betCoinList);
				// The first pass checks every slot before any count changes, so the eight coins go
				// on together or not at all. Both passes read the same wallet, because credits are
				// taken only after the loops.
				for (int i = 0; i < 8; i++) {
					if (!Ultility.IsStillBetMore (ValueController.instance.getCurrentCredits (), betCoinList [i]))
						return;
				}
				for (int i = 0; i < 8; i++) {
					if (!Ultility.IsStillBetMore (ValueController.instance.getCurrentCredits (), betCoinList [i]))
						return;
					betCoinList [i]++;
				}

				ValueController.instance.addCredits (-8);
				tempBet += 8;
				Ultility.ResetIntArray (ref savedBetList);
			}
		} else {
			SoundController.instance.playSound (SoundController.ERROR_SOUND);
			showSaveMeBox ();
		}
	}

	private void showSaveMeBox ()
	{
		if (GameObject.FindGameObjectWithTag (Ultility.TAG_BOX) == null) {
			// If a reward ad is loaded, the save-me box opens; otherwise the tip box does.
			if (isRewardAdsLoaded ())
				Instantiate (Resources.Load ("SaveMeBox", typeof(GameObject)), gameCanvas.transform);	
			else
				Instantiate (Resources.Load ("TipBox", typeof(GameObject)), gameCanvas.transform);	
		}
	}

	private bool isRewardAdsLoaded ()
	{
		return AdmobController.instance.isRewardAdsLoaded ();
	}

	private int getBetButtonIndex (string name)
	{
		// Example: a name whose fourth character is 5 gives index 5. A name shorter than four
		// characters makes Substring throw, and a non-digit there makes int.Parse throw.
		return int.Parse (name.Substring (3, 1));
	}

	/// <summary>
	/// Runs as a coroutine after checkTurn sets luckyWait. After half a second it places numOfLuck
	/// lights on the stop slot, takes their target slots from Ultility.generateLuckynumberList, and
	/// switches to luckyRun with 0.05 s steps.
	/// </summary>
	IEnumerator dolucky (int numOfLuck)
	{
		yield return new WaitForSeconds (0.5f);
		luckyLights = new GameObject[numOfLuck];
		initIndexLucky = new int[numOfLuck];
		luckyNumberList = Ultility.generateLuckynumberList (numOfLuck);

		for (int i = 0; i < numOfLuck; i++) {
			luckyLights [i] = Instantiate (lightPrefab, gameCanvas.transform);
			luckyLights [i].GetComponent<Animator> ().SetInteger ("LightState", Ultility.LIGHT_RUN);
			luckyLights [i].transform.position = slotItems [desirePos].transform.position;

			// Even lights count up from desirePos and odd lights count down from desirePos + 24.
			// Through ITEMS_POS they start on the same slot and circle in opposite directions.
			if (i % 2 == 0)
				initIndexLucky [i] = desirePos;
			else
				initIndexLucky [i] = desirePos + 24;
		}

		timeScale = 0.05f;
		currentState = GameState.luckyRun;
	}

	private void checkTurn ()
	{
		// A lucky slot starts a lucky round instead of paying bets, and LUCKY_BIG always gives 4
		// lights.
		if (Ultility.LUCKY_BIG == desirePos) {
			MusicController.instance.playLuckMusic ();
			StartCoroutine (dolucky (4));
			currentState = GameState.luckyWait;
		} else if (Ultility.LUCKY_S == desirePos) {
			MusicController.instance.playLuckMusic ();

			// Range(0, 100) gives 0..99, so 4 lights come 5% of the time, 3 lights 15%, 2 lights
			// 30% and 1 light 50%.
			int randomNumber = UnityEngine.Random.Range (0, 100);
			if (randomNumber < 5)
				randomNumber = 4;
			else if (randomNumber < 20)
				randomNumber = 3;
			else if (randomNumber < 50)
				randomNumber = 2;
			else
				randomNumber = 1;
			
			StartCoroutine (dolucky (randomNumber));
			currentState = GameState.luckyWait;
		} else {
			// Only the first paying bet index is scored, since the loop returns on it.
			// showOnlyBetWin then leaves just that index on the board.
			for (int i = 0; i < 8; i++) {
				if (betCoinList [i] == 0)
					continue;
				if (checkIfPlayerWinBet (i, desirePos)) {
					//play light glow
					showOnlyBetWin (i);
					lightIcon.GetComponent<Animator> ().SetInteger ("LightState", Ultility.LIGHT_WIN);
					maxBetBigSmall = winCredits * 2;
					MusicController.instance.playWinMusic (UnityEngine.Random.Range (1, 4));
					currentState = GameState.winning;
					return;
				}
			}
			//no player bet win
			MusicController.instance.playLoseMusic ();
			ValueController.instance.savePlayerCredits();
			currentState = GameState.bet;
		}
	}

	/// <summary>
	/// Called when a withdraw finishes. It saves the wallet and raises the stored best only when
	/// the wallet beats the cached currentBestCredits.
	/// </summary>
	private void saveBestCredit ()
	{
		ValueController.instance.savePlayerCredits ();
		if (ValueController.instance.getCurrentCredits () > currentBestCredits) {
			currentBestCredits = ValueController.instance.getCurrentCredits ();
			ValueController.instance.setBestCredits (ValueController.instance.getCurrentCredits ());
		}
	}

	private bool betAtleastOneCoin ()
	{
		foreach (int item in betCoinList) {
			if (item != 0)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Zeros every bet count except skipWinPos; passing -1 clears all eight.
	/// </summary>
	private void showOnlyBetWin (int skipWinPos)
	{
		for (int i = 0; i < 8; i++) {
			if (i != skipWinPos)
				betCoinList [i] = 0;
		}
	}

	/// <summary>
	/// Adds the payout to winCredits as a side effect and returns true only when it paid. Example:
	/// 2 coins on index 7 landing on a GRAPE_BIG slot adds 5 * 2 = 10. Small slots pay 3 per coin.
	/// For index 0, BAR_100 pays 100 per coin and BAR_50 pays 50.
	/// </summary>
	private bool checkIfPlayerWinBet (int index, int winPos)
	{
		switch (index) {
		case 0: 
			if (winPos == Ultility.BAR_100) {
				winCredits += BET_RATE[index] * betCoinList[index];
				break;
			} else if (winPos == Ultility.BAR_50) {
				winCredits += 50 * betCoinList [index];
				break;
			} else
				return false;
		case 1:
			if (winPos == Ultility.SEVEN_BIG) {
				winCredits += BET_RATE[index] * betCoinList[index];
				break;
			} else if (winPos == Ultility.SEVEN_S) {
				winCredits += 3 * betCoinList [index];
				break;
			} else
				return false;
		case 2:
			if (winPos == Ultility.STAR_BIG) {
				winCredits += BET_RATE[index] * betCoinList[index];
				break;
			} else if (winPos == Ultility.STAR_S) {
				winCredits += 3 * betCoinList [index];
				break;
			} else
				return false;
		case 3:
			if (winPos == Ultility.MELON_BIG) {
				winCredits += BET_RATE[index] * betCoinList[index];
				break;
			} else if (winPos == Ultility.MELON_S) {
				winCredits += 3 * betCoinList [index];
				break;
			} else
				return false;
		case 4:
			if (winPos == Ultility.BELL_BIG1 || winPos == Ultility.BELL_BIG2) {
				winCredits += BET_RATE[index] * betCoinList[index];
				break;
			} else if (winPos == Ultility.BELL_S) {
				winCredits += 3 * betCoinList [index];
				break;
			} else
				return false;
		case 5:
			if (winPos == Ultility.LEMON_BIG1 || winPos == Ultility.LEMON_BIG2) {
				winCredits += BET_RATE[index] * betCoinList[index];
				break;
			} else if (winPos == Ultility.LEMON_S) {
				winCredits += 3 * betCoinList [index];
				break;
			} else
				return false;
		case 6:
			if (winPos == Ultility.ORANGE_BIG1 || winPos == Ultility.ORANGE_BIG2) {
				winCredits += BET_RATE[index] * betCoinList[index];
				break;
			} else if (winPos == Ultility.ORANGE_S) {
				winCredits += 3 * betCoinList [index];
				break;
			} else
				return false;
		case 7:
			if (winPos == Ultility.GRAPE_BIG1 || winPos == Ultility.GRAPE_BIG2 || winPos == Ultility.GRAPE_BIG3 || winPos == Ultility.GRAPE_BIG4) {
				winCredits += BET_RATE[index] * betCoinList[index];
				break;
			} else if (winPos == Ultility.GRAPE_S) {
				winCredits += 3 * betCoinList [index];
				break;
			} else
				return false;
		default:
			return false;
		}
		return true;
	}

	/// <summary>
	/// Destroys the lucky lights after 0.1 s and nulls the lucky arrays, which dolucky allocates
	/// again for the next round.
	/// </summary>
	private void removeAllLuckyItem ()
	{
		foreach (GameObject item in luckyLights) {
			Destroy (item,0.1f);
		}
		luckyLights = null;
		luckyNumberList = null;
		initIndexLucky = null;
	}

	private void goSlot ()
	{
		// In luckyWin the go button collects: any winnings are withdrawn, otherwise the board
		// returns to betting.
		if (currentState == GameState.luckyWin) {
			if (winCredits > 0) {
				SoundController.instance.playSound (SoundController.BUTTON2_SOUND);
				currentState = GameState.withraw;
				removeAllLuckyItem ();
				showOnlyBetWin (-1);
			} else {
				removeAllLuckyItem ();
				currentState = GameState.bet;
			}
		} else if (currentState == GameState.winning) {
			SoundController.instance.playSound (SoundController.BUTTON2_SOUND);
			currentState = GameState.withraw;
			showOnlyBetWin (-1);
		} else if (currentState == GameState.winningBigSmall) {
			SoundController.instance.playSound (SoundController.BUTTON2_SOUND);
			currentState = GameState.withraw;
			showOnlyBetWin (-1);
		} else if (currentState == GameState.bet) {
			// Repeats the last spin's bet. The wallet must hold at least its total, otherwise
			// both bet arrays are cleared.
			if (Ultility.isIntArrayNotZero (savedBetList)) {
				int totalValue = Ultility.getTotalValueOfArray (savedBetList);
				if (ValueController.instance.getCurrentCredits () >= totalValue) {
					ValueController.instance.addCredits (-totalValue);
					Ultility.CopyIntArray (savedBetList, ref betCoinList, 8);
				} else {
					SoundController.instance.playSound (SoundController.ERROR_SOUND);
					Ultility.ResetIntArray (ref betCoinList);
					Ultility.ResetIntArray (ref savedBetList);
					showSaveMeBox ();
					return;
				}
			}

			if (betAtleastOneCoin ()) {
				// The bet just spun becomes savedBetList for the next replay, and tempBet is
				// zeroed so resetCreditBet can no longer refund these coins.
				Ultility.CopyIntArray (betCoinList, ref savedBetList, 8);
				lightIcon.GetComponent<Animator> ().SetInteger ("LightState", Ultility.LIGHT_RUN);
				desirePos = Ultility.getDesireNumber ();
				// The light starts on slot 0, and step k lands on slot (k - 1) mod 24. Since 96 is
				// four laps, a desirePos of 0..23 is where it stops. Example: desirePos 5 gives
				// 102 steps, and the last lands on slot 101 mod 24 = 5.
				totalBetItemTravel = desirePos + 97;
				currentState = GameState.running;
                timeAmount = 0;
				timeScale = 0.01f;
				betIndex = 0;
				tempBet = 0;
			}
		}
	}

	/// <summary>
	/// Scores one lucky light's slot against every bet index. Unlike checkTurn it does not stop at
	/// the first payout, so payouts from all indices and all lights add up in winCredits.
	/// </summary>
	private void checkTurnLuck (int checkNumber, int position)
	{
		for (int i = 0; i < 8; i++) {
			if (betCoinList [i] == 0)
				continue;
			if (checkIfPlayerWinBet (i, checkNumber)) {
				luckyLights [position].GetComponent<Animator> ().SetInteger ("LightState", Ultility.LIGHT_WIN);
			}
		}
	}

	private bool checkAllLuckFinished ()
	{
		// The round is finished when every light's index maps through ITEMS_POS to its target
		// slot.
		for (int i = 0; i < luckyLights.Length; i++) {
			if (ITEMS_POS [initIndexLucky [i]] != luckyNumberList [i])
				return false;
		}
		return true;
	}

	private void handleLuckWinning ()
	{
		for (int i = 0; i < luckyLights.Length; i++) {
			checkTurnLuck (luckyNumberList [i], i);
		}
	}

	/// <summary>
	/// Each fixed tick refreshes the texts and drains one withdraw credit. Once timeAmount reaches
	/// timeScale, it advances by one step whichever animation the state names.
	/// </summary>
	private void FixedUpdate ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			showQuitBox ();
		}

		for (int i = 0; i < 8; i++) {
			betCoinTexts [i].text = string.Empty + betCoinList [i];
		}
		creditText.text = string.Empty + ValueController.instance.getCurrentCredits ();
		winCreditsText.text = string.Empty + winCredits;
		if (currentState == GameState.withraw) {
			// Withdraw moves one credit per tick, so 30 winnings take 30 ticks. After that the
			// round ends and the best score is saved.
			if (winCredits == 0) {
				currentState = GameState.bet;
				lightIcon.GetComponent<Animator> ().SetInteger ("LightState", Ultility.LIGHT_IDLE);
				saveBestCredit ();
			} else {
				winCredits--;
				ValueController.instance.addCredits (1);
			}
		}
		// luckyWin waits for goSlot, so the step timer stops.
		if (currentState == GameState.luckyWin)
			return;

		timeAmount += Time.deltaTime;
		if (timeAmount >= timeScale) {
			if (currentState == GameState.running) {
				SoundController.instance.playSound (SoundController.STEP_SOUND);
				lightIcon.transform.position = slotItems [betIndex].transform.position;
				betIndex++;
				totalBetItemTravel--;

				// Each full lap slows the steps by 0.02 s.
				if (betIndex == 24) {
                    betIndex = 0;
					timeScale += 0.02f;
				}
                
                timeAmount = 0;

				// Travel values 7 down to 0 each add 0.05 s, which gives the final eight steps a
				// slowdown before the stop.
				if (totalBetItemTravel < 8) {
					timeScale += 0.05f;
				}
				if (totalBetItemTravel == 0) {
					checkTurn ();
				}
			} else if (currentState == GameState.bigSmall) {
				bigSmallText.text = string.Empty + bigSmallIndex;
				bigSmallIndex++;
				totalBigSmallTravel--;
				SoundController.instance.playSound (SoundController.STEP_SOUND);
				// The counter wraps to 1, not 0, so 0 appears only on the first step.
				if (bigSmallIndex == 14) {
					bigSmallIndex = 1;
					timeScale += 0.02f;
				}
				timeAmount = 0;
				if (totalBigSmallTravel < 8) {
					timeScale += 0.01f;
				}
				if (totalBigSmallTravel == 0) {
					checkBigSmallResult ();
				}
			} else if (currentState == GameState.luckyRun) {
                timeAmount = 0;
				for (int i = 0; i < luckyLights.Length; i++) {
					// A light already on its target stays put. The round ends only when a light on
					// target finds every light on target, so the end is detected on the step after
					// the last light arrives.
					if (ITEMS_POS [initIndexLucky [i]] == luckyNumberList [i]) {
						if (checkAllLuckFinished ()) {
							handleLuckWinning ();
							currentState = GameState.luckyWin;
							return;
						}
					} else {
						if (i % 2 == 0)
							initIndexLucky [i] += 1;
						else
							initIndexLucky [i] -= 1;
						SoundController.instance.playSound (SoundController.STEP_SOUND);
						luckyLights [i].transform.position = slotItems [ITEMS_POS [initIndexLucky [i]]].transform.position;
					}
				}
			}
		}
	}
}
