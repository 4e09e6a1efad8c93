/*
 * Runs the main menu scene. Start restores sound, music and notification settings, the XP level
 * bar and the currency labels, then picks one of three entry layouts. After that, button handlers
 * move between screens kept in currentView by tweening panels to indexed positions. Update turns
 * the environment camera, refreshes the energy and health readouts every frame, and maps Escape or
 * P to closing the open popup, or else to OnBackButtonPressed. Starting a mission runs
 * OnPlayButtonPressed, then UpgradePanel.SendItemsUpgradeRequest, then onStartBattle and
 * LoadGameAfterAllChecks, whose server success animates one energy being spent and loads
 * LoadingScene three seconds later.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MainMenu : MonoBehaviour
{
	/// <summary>
	/// Each event starts with an empty delegate, so raising it needs no null check even when
	/// nothing has subscribed.
	/// </summary>
	public static event Action OnPlayPressed = delegate {};
	public static event Action OnPlayFromStore = delegate {};
	public static event Action OnLevel1Pressed = delegate {};
	public static event Action OnUpgradePressedEvent = delegate {};
	public static event Action OnBackPressed = delegate {};
	
	public GameObject LevelScroll;
	
	public GameObject StorePrefab;
	
	public GameObject SigIn_Btn;

	public GameObject LevelSelectScreen;
	
	public AnimateTweenUsingPositionArray MainMenuBottomBar;
	
	public AnimateTweenUsingPositionArray StoreCategoryBottom;

	public Transform environmentCamera;

	/// <summary>
	/// Degrees per second that Update yaws the environment camera while freezeEnvironmentRotation
	/// is false. At 10, a full turn takes 36 seconds at any frame rate, because the step is scaled
	/// by Time.deltaTime.
	/// </summary>
	public float cameraRotSpeed = 10f;
	
	public Animator anim;

	/// <summary>
	/// OnPlayButtonPressed and OnBackButtonPressed both branch on this value, so every transition
	/// must set it to match the panels it shows.
	/// </summary>
	public MainMenu.View currentView = MainMenu.View.START;
	
	public AnimateTweenUsingPositionArray BackButton;
	
	public AnimateTweenUsingPositionArray OptionsMenu;
	
	public AnimateTweenUsingPositionArray BG;
	
	public AnimateTweenUsingPositionArray Main2;
	
	public AnimateTweenUsingPositionArray Energy;
	
	public AnimateTweenUsingPositionArray Health;
	
	public AnimateTweenUsingPositionArray Leaderboard;
	
	public AnimateTweenUsingPositionArray LevelsMain;
	
	public AnimateTweenUsingPositionArray RateUs;
	
	public AnimateTweenUsingPositionArray LevelUp;
	
	public AnimateTweenUsingPositionArray StoreTitle;
	
	public AnimateTweenUsingPositionArray OffersButtons;
	
	public AnimateTweenUsingPositionArray GunsModel;
	
	public AnimateTweenUsingPositionArray CategoryUpgradeSection;
	
	public AnimateTweenUsingPositionArray MachineBottomBar;
	
	public AnimateTweenUsingPositionArray RifleBottomBar;
	
	public AnimateTweenUsingPositionArray SpecialBottomBar;
	
	public AnimateTweenUsingPositionArray UpgradeSectionBottomBar;
	
	public AnimateTweenUsingPositionArray UpgradeSectionUpgradePanel;
	
	public AnimateTweenUsingPositionArray UpgradeSectionTimer;
	
	public AnimateTweenUsingPositionArray UpgradeSectionButtons;
	
	public AnimateTweenUsingPositionArray ButtonsCategorySection;
	
	public AnimateTweenUsingPositionArray IAPScreen;
	
	public AnimateTweenUsingPositionArray SniperAlertText;
	
	public AnimateTweenUsingPositionArray ConnectingScreen;
	
	public AnimateTweenUsingPositionArray UpgradeConfirmation;
	
	public ErrorScreenHandler errorScreen;
	
	public TextMesh connectingScreenTxt;

	/// <summary>
	/// Base text that LoadingAnim writes to connectingScreenTxt with one, two or three dots
	/// appended.
	/// </summary>
	private string messageToShowOnConnectionScreen = "Connecting";
	
	public TextMesh coinCurrency;
	
	public TextMesh cashCurrency;
	
	public TextMesh levelNumber;
	
	public Transform levelBar;
	
	public TextMesh levelUpScreenVal;
	
	public TextMesh levelUpScreenReward;
	
	public TextMesh soundLabel;
	
	public TextMesh musicLabel;
	
	public TextMesh notificationLabel;
	
	public TextMesh energyTime;
	
	public TextMesh healthTime;

	public GameObject[] energyBars;

	public GameObject[] healthBars;

	public GameObject SwapOutBtn;
	
	public GameObject sparks;
	
	public ParticleEmitter[] fire;
	
	public LevelButtonsInitializer Episode1;
	
	public LevelButtonsInitializer Episode2;
	
	/// <summary>
	/// Count of open holds on input taken through SetIgnoreInput(true) and not yet released.
	/// </summary>
	private int PopUps;

	public AnimateTweenUsingPositionArray tutorialFlow1;

	public AnimateTweenUsingPositionArray tutorialFlow2;

	public AnimateTweenUsingPositionArray tutorialFlow4;

	public AnimateTweenUsingPositionArray tutorialFlow5;

	/// <summary>
	/// Local Euler rotation of storeCamera taken in Start; LeanTween turns the camera back to it
	/// whenever the gun screen opens or reopens.
	/// </summary>
	public Vector3 cameraBaseRotation = Vector3.zero;
	
	/// <summary>
	/// Static so other scripts can read it; Start sets it from Constants.FromNextOrMenu each time
	/// the menu loads.
	/// </summary>
	public static bool IsTutorialAllowed = false;
	
	/// <summary>
	/// Works as a reference count: each true adds a hold and blocks input, each false removes one,
	/// and input is released only when the count reaches zero. Clamping to zero keeps extra
	/// releases from going negative. Example: ItemSelected takes a hold (1), ShowLevelUpScreen
	/// takes another (2), SelectionAnimationEnded releases one (1), and input stays blocked until
	/// OnLevelUpContinuePressed releases the last (0).
	/// </summary>
	public void SetIgnoreInput (bool flag)
	{
		if (flag) {
			PopUps++;
			ignoreInput = flag;
		} else {
			PopUps--;
			if (PopUps <= 0) {
				PopUps = 0;
				ignoreInput = flag;
			}
		}
		Debug.Log ("PopUp"+ PopUps );
	}
	
	/// <summary>
	/// Sets only ignoreInput2 and does not touch the PopUps counter.
	/// </summary>
	public  void SetIgnoreInput2 (bool flag)
	{
		ignoreInput2 = flag;
	}
	
	/// <summary>
	/// Turns off obj's collider for half a second and then turns it back on, so nothing can hit obj
	/// during that time; obj must have a collider.
	/// </summary>
	IEnumerator DiableEnable (GameObject obj)
	{
		obj.collider.enabled = false;
		yield return new WaitForSeconds(0.5f);
		obj.collider.enabled = true;
	}
	
	/// <summary>
	/// Gold price charged by UnlockEpisode; if the balance is below it, the coin IAP screen opens
	/// and nothing is charged.
	/// </summary>
	int UnlockCost = 500;
	
	/// <summary>
	/// XP that a paid unlock writes both to ServerPreference and to the cached server data,
	/// replacing the current value.
	/// </summary>
	int UnlockXP = 7000;
	
	/// <summary>
	/// Checks gold first, then deducts the price, writes XP, unlocks episode two, redraws the level
	/// number and bar, refreshes currency, sets the level number to 11 and re-runs both episode
	/// initializers so their buttons show the unlock.
	/// </summary>
	void UnlockEpisode ()
	{
		if (UnlockCost > ServerPreference.GetGold ()) {
			OnAdCoinsPressed ();
			return;
		}
		ServerPreference.AddGold (-1 * UnlockCost);
		ServerPreference.SetXP (UnlockXP);
		Constants.CachedServerData_GangBO.experiencePoints = UnlockXP;
		PreferenceManager.UnlockEpisodeTwo ();
		int levelXP = 1;
		int levelReqXP = 1;
		// getXP_LEVEL returns the level and fills the two ref values with progress and
		// requirement; the 1 defaults only hold if it leaves them unset.
		int levelNum = PreferenceManager.getXP_LEVEL (ref levelXP, ref levelReqXP);
		levelNumber.text = levelNum.ToString ();
		// The cast to float avoids integer division, which would keep the bar at zero until it is
		// full. Example: 300 of 1200 gives an x scale of 0.25.
		levelBar.localScale = new Vector3 (levelXP / (float)levelReqXP, 1, 1);
		reloadCash ();
		PreferenceManager.setLevelNumber (11);
		Episode1.StartPublic ();
		Episode2.StartPublic ();
	}
	
	/// <summary>
	/// Runs the same unlock and refresh as UnlockEpisode but charges no gold and leaves XP as it
	/// is; Start calls it.
	/// </summary>
	void UnlockEpisodeFree ()
	{
		PreferenceManager.UnlockEpisodeTwo ();
		int levelXP = 1;
		int levelReqXP = 1;
		int levelNum = PreferenceManager.getXP_LEVEL (ref levelXP, ref levelReqXP);
		levelNumber.text = levelNum.ToString ();
		levelBar.localScale = new Vector3 (levelXP / (float)levelReqXP, 1, 1);
		reloadCash ();
		PreferenceManager.setLevelNumber (11);
		Episode1.StartPublic ();
		Episode2.StartPublic ();
	}
	
	void Start ()
	{
		 // Must run before any handler calls LeanTween.rotateLocal with cameraBaseRotation, or the
		 // camera would turn back to zero.
		 cameraBaseRotation = storeCamera.transform.localRotation.eulerAngles;
		// Started by name so that ReduceEnergyWithAnim can stop it with
		// StopCoroutine("UpdateEnergyRoutine"); a coroutine started by name can only be stopped by
		// name.
		StartCoroutine ("UpdateEnergyRoutine");
		
		// Unlocks episode two without charge once saved XP reaches 6625 while it is still locked.
		if (((ServerPreference.GetXP () >= 6625) && (!PreferenceManager.IsEpisodeTwoUnlocked ()))) {
			UnlockEpisodeFree ();
		}
	
		if (Constants.FromNextOrMenu) {
			IsTutorialAllowed = true;
		} else {
			IsTutorialAllowed = false;
		}
		
		GAManager.LogDesignEvent ("SplashStart:LoadingStart:LoadingEnd:MainMenuScreen");
		GAManager.LogDesignEvent ("MainMenuScreen");
		Constants.reset ();
		data = Methods.loadAndGetLevelData (1, 1);
		StartCoroutine (LoadingAnim ());
		StartCoroutine (idle ());
		LoadLeaderboard ();

		
		if (PreferenceManager.getSoundStatus ()) {
			soundLabel.text = "Sounds / On";
			Methods.isSoundEnabled = true;
		} else {
			soundLabel.text = "Sounds / Off";
			Methods.isSoundEnabled = false;
		}
		
		if (PreferenceManager.getMusicStatus ()) {
			musicLabel.text = "Music / On";
			Methods.isMusicEnabled = true;
			Methods.playMusic (BG.GetComponent<AudioSource> ());
		} else {
			musicLabel.text = "Music / Off";
			Methods.isMusicEnabled = false;
			Methods.stopMusic (BG.GetComponent<AudioSource> ());
		}	
		
		if (PreferenceManager.getNotificationStatus ()) {
			notificationLabel.text = "Notification / On";
		} else {
			notificationLabel.text = "Notification / Off";
		}
		
		// Chooses the entry layout: back from gameplay, back from the tutorial, or a fresh start.
		if (Constants.isComingFromGameplay) {
			// Once the bottom bar is in place, a player who chose to continue goes straight into
			// the play flow, but only after the post-play tutorial is done. FromNext is cleared
			// first so this happens only once.
			MainMenuBottomBar.MoveToPostion (0, false, 0f, delegate {
				enableFire ();
				if (Constants.FromNext && Tank3DMenuTutorialManager.IsPostPlayTutorialDone()) {
					Constants.FromNext = false;
					Constants.Current_Scene = Constants.Android_Scene.MENU;
					OnPlayButtonPressed();
				}
			});
		} else if (Constants.isComingFromTutorial) {
			Main2.MoveToPostion (0, false, 0f);
			GunsModel.MoveToPostion (0, false, 0f);
			CategoryUpgradeSection.MoveToPostion (0, false, 0f);
			tutorialFlow1.gameObject.SetActive (true);
			tutorialFlow1.MoveToPostion (0, false, 0f);
			BG.MoveToPostion (0, false, 0f, delegate {
				freezeEnvironmentRotation = true;
			});
			BackButton.MoveToPostion (0, false, 1f);
			reloadCash ();
			return;
		} else {
			MainMenuBottomBar.MoveToPostion (0, false, 0f, delegate {
				enableFire ();
			});
		}
		
		Constants.Current_Scene = Constants.Android_Scene.MENU;
		int levelNo = 1;
		int maxLevel = 1;
		int level = PreferenceManager.getXP_LEVEL (ref levelNo, ref maxLevel);
		
		levelNumber.text = level.ToString ();
		levelBar.localScale = new Vector3 (levelNo / (float)maxLevel, 1, 1);
		// The flag is cleared as it is read, so each time it is set the level-up screen shows
		// once.
		if (Constants.ShouldShowLevelUp) {
			Constants.ShouldShowLevelUp = false;
			ShowLevelUpScreen (level);
		}
		InAppHandler.initialize ();
		reloadCash ();
		AdManager.ShowPHContent ("main_menu");
		// Signs in again silently only if an earlier sign-in was recorded; OnAuthCB handles the
		// result.
		if (PreferenceManager.HasLogIn) {
			Social.localUser.Authenticate (OnAuthCB);
		}
		killCount.text = Constants.CachedServerData_GangBO.killPoints.ToString ();
	}
	
	// Leaderboard related stuff
	void LoadLeaderboard ()
	{
		// 0 while the request is pending, 1 after success, -1 after failure; OnLeaderboardPressed
		// reads it to choose between a loading screen and the monthly tab.
		leaderboardStatus = 0;
		// On both outcomes the connecting screen is hidden only if OnLeaderboardPressed showed it
		// while the request was pending.
		ServerCallHandler.LoadLeaderboard (this, 3, delegate(ServerConstants.ResponceStatusCodes code, string message, LeaderBoard leaderBoard, List<LeaderBoardNewsBo> news) {
			switch (code) {
				case ServerConstants.ResponceStatusCodes.Success:
					ServerCallHandler.PrintMessageInLog("Leaderboard Success: " + message);
					leaderboardStatus = 1;
					LoadValuesFromLeaderboard (leaderBoard, news);
					if (isShowingConnectingForLeaderboard) {
						isShowingConnectingForLeaderboard = false;
						HideConnectingScreen ();
					}
					break;
				default:
					ServerCallHandler.PrintMessageInLog("Network error: " + message);
					leaderboardStatus = -1;
					if (isShowingConnectingForLeaderboard) {
						isShowingConnectingForLeaderboard = false;
						HideConnectingScreen ();
					}
					break;
			}
		});
	}
	
	/// <summary>
	/// Sets the top-bar percentile, then passes the board, its monthly countdown and rewards, and
	/// the news to LeaderboardViewHandler.
	/// </summary>
	public void LoadValuesFromLeaderboard(LeaderBoard board, List<LeaderBoardNewsBo> news) {
		SetupTopBarLeaderboardPosition (board);
		Leaderboard.GetComponent<LeaderboardViewHandler> ().SetupLeaderboard (
			board, board.MonthlyRemainingSeconds, board.MonthlyRewardLeaderBoard, 3, news);
	}
	
	/// <summary>
	/// Takes the first threshold that board.count reaches, checking 1% first, then 5%, 20% and 50%;
	/// a count of zero or less, or one below every threshold, shows 100%. Example: count 40 with
	/// Top1Percent 100 and Top5Percent 30 shows "5%".
	/// </summary>
	public void SetupTopBarLeaderboardPosition(LeaderBoard board) {
		if (board.count > 0) {
			if (board.count >= board.Top1Percent) {
				position.text = "1%";
			} else if (board.count >= board.Top5Percent) {
				position.text = "5%";
			} else if (board.count >= board.Top20Percent) {
				position.text = "20%";
			} else if (board.count >= board.Top50Percent) {
				position.text = "50%";
			} else {
				position.text = "100%";
			}
		} else {
			position.text = "100%";
		}
	}
	
	/// <summary>
	/// Blocks input for 0.9 seconds. SelectionAnimationEnded releases exactly the one hold taken
	/// here, so other open popups stay blocking.
	/// </summary>
	public void ItemSelected ()
	{
		SetIgnoreInput (true);
		Invoke ("SelectionAnimationEnded", 0.9f);
	}
	
	void SelectionAnimationEnded ()
	{
		SetIgnoreInput (false);
	}
	
	/// <summary>
	/// Cycles one, two and three dots once a second, forever. When the text mesh is missing it
	/// yields a single frame instead, so the loop never runs without yielding.
	/// </summary>
	IEnumerator LoadingAnim ()
	{
		while (true) {
			if (connectingScreenTxt != null) {
				connectingScreenTxt.text = messageToShowOnConnectionScreen + ".";
				yield return new WaitForSeconds(1f);
			} else {
				yield return null;
			}
			if (connectingScreenTxt != null) {
				connectingScreenTxt.text = messageToShowOnConnectionScreen + "..";
				yield return new WaitForSeconds(1f);
			} else {
				yield return null;
			}
			if (connectingScreenTxt != null) {
				connectingScreenTxt.text = messageToShowOnConnectionScreen + "...";
				yield return new WaitForSeconds(1f);
			} else {
				yield return null;
			}
		}
	}
	
	public void ShowConnectingScreen (string mesage)
	{
	}
	
	public void HideConnectingScreen ()
	{
	}
	
	void enableFire ()
	{
	}
	
	public void disableFire ()
	{
		// Turns off emission on every legacy emitter in fire; particles already emitted are not
		// cleared here.
		for (int i = 0; i < fire.Length; i++) {
			fire [i].emit = false;
		}
	}
	
	void OnEnable ()
	{
		// The InAppHandler events are static, so the matching unsubscribe in OnDisable keeps them
		// from calling into a disabled or destroyed menu.
		InAppHandler.AdStatusRecieved += AdStatus;
		InAppHandler.CashPurchased += updateCash;
	}
	
	void OnDisable ()
	{
		InAppHandler.AdStatusRecieved -= AdStatus;
		InAppHandler.CashPurchased -= updateCash;
	}
	
	public bool freezeEnvironmentRotation;
	
	void Update ()
	{
		// Tutorial and overlay screens set the freeze so the background holds still behind them.
		if (!freezeEnvironmentRotation) {
			environmentCamera.Rotate (0, cameraRotSpeed * Time.deltaTime, 0);
		}
		
		if (EnergyManager.EnergyPercentage == 1) {
			energyTime.text = "is currently full";
		} else {
			// Adding one to the truncated minutes rounds the time up. Example: 130 seconds gives 2
			// + 1 = 3 minutes, and so does exactly 120 seconds.
			energyTime.text = "will increase in " + ( ( int ) ( EnergyManager.TimeTillNextEnergy / 60 ) + 1 ) + " minutes";
		}
		
		if (HealthManager.HealthPercentage == 1) {
			healthTime.text = "is currently full";
		} else {
			healthTime.text =  "refills automatically in " + ( ( int ) ( HealthManager.RemainingSeconds / 60 ) + 1 ) + " minutes";
		}
		
		// Bar i is lit when i + 1 is at most the energy value. Example: energy 3 lights bars 0 to
		// 2 and hides the rest.
		for (int i = 0; i < energyBars.Length; i++) {
			if ((i + 1) <= EnergyManager.EnergyValue) {
				energyBars [i].SetActive (true);
			} else {
				energyBars [i].SetActive (false);
			}
		}
		
		for (int i = 0; i < healthBars.Length; i++) {
			// Health is scaled onto ten segments. Example: 0.45 becomes 4.5, which lights bars 0
			// to 3.
			if ((i + 1) <= (10 * HealthManager.HealthPercentage)) {
				healthBars [i].SetActive (true);
			} else {
				healthBars [i].SetActive (false);
			}
		}
		
		
		// The back key is ignored while input is blocked, before the pre-play tutorial is done, or
		// while back is disabled globally. Otherwise it closes one popup in fixed order (energy,
		// health, leaderboard, IAP) and falls back to view navigation only when none is open.
		if (Input.GetKeyUp (KeyCode.Escape) || Input.GetKeyUp (KeyCode.P)) {
			if (isOnConnectingScreen || ignoreInput) {
				return;
			}
			
			if (!Tank3DMenuTutorialManager.IsPrePlayTutorialDone ()) {
				return;
			}

			if (Constants.isBackButtonDisabled) {
				return;
			}
			Debug.Log ("isIAp==" + isIAPView);
			if (isEnergyView) {
				isEnergyView = false;
				OnEnergyRefillCanceled ();
			} else if (isHealthView) {
				isHealthView = false;
				OnHealthRefillCanceled ();
			} else if (isLeaderboardView) {
				isLeaderboardView = false;
				OnLeaderboardBack ();
			} else if (isIAPView) {
			
				// Closing is left to the IAP screen's own onBACK handler.
				IAPScreen.SendMessage("onBACK");
				
			} else {
				OnBackButtonPressed ();
			}
		}
	}
	
	public void reloadCash ()
	{
		// Concatenating with string.Empty turns the numbers into label text.
		coinCurrency.text = string.Empty + Constants.getPlayerCoins ();
		cashCurrency.text = string.Empty + Constants.getPlayerCash ();
	}
	
	void AdStatus (bool status)
	{
		print ("Ad Status = " + status.ToString ());
		// Only a true status is saved; false leaves any earlier ad removal in place.
		if (status) {
			PreferenceManager.AdsRemoved = true;
		} 
	}
	
	void updateCash (int c)
	{
		// The amount is only logged; the labels are re-read from Constants.
		print ("Coins bought" + c.ToString ());
		reloadCash ();
	}
	
	public void OnStoreButtonPressed ()
	{
		AdManager.ShowPHContent ("store_open");
		SniperAlertText.MoveToPostion (1, false, 0f);
		disableFire ();
		Main2.MoveToPostion (1, false, 0f);
		GunsModel.MoveToPostion (1, false, 0f);
		CategoryUpgradeSection.MoveToPostion (1, false, 0f);
			
	}
	
	/// <summary>
	/// Switches to the UPGRADE view, moves Main2 and the category section to position 1, and brings
	/// in the upgrade bar, then the panel, timer and buttons with 0.5 as the third argument.
	/// </summary>
	void OnUpgradePressed ()
	{
		GAManager.LogDesignEvent ("ShipArea:Upgrades");
		Constants.Current_Scene = Constants.Android_Scene.STORE;
		this.currentView = MainMenu.View.UPGRADE;
		disableFire ();
		Main2.MoveToPostion (1, false, 0f);
		CategoryUpgradeSection.MoveToPostion (1, false, 0f);
		UpgradeSectionBottomBar.MoveToPostion (0, false, 0f);	
		UpgradeSectionUpgradePanel.MoveToPostion (0, false, 0.5f);
		UpgradeSectionTimer.MoveToPostion (0, false, 0.5f);
		UpgradeSectionButtons.MoveToPostion (0, false, 0.5f);
	}
	
	public void OnLoginPressed ()
	{
		// On success this does the same as OnAuthCB: records the sign-in, loads achievements and
		// hides the sign-in button. On failure it only logs.
		Social.localUser.Authenticate ((bool success) => {
			if (success) {
		   		Debug.Log ("Log In successfull with google play games"); 
				PreferenceManager.HasLogIn = true;
				Social.LoadAchievements (OnLoadAC);
				SigIn_Btn.SetActive (false);
			} else {
				Debug.Log ("Failed to sign in with Google Play Games.");
			}
		});
	}
	
	public void OnAchievementsPressed ()
	{
		PlayServicesManager.ShowAchievement ();
	}
	
	void OnAuthCB (bool result)
	{
		Debug.Log ("GPGUI: Got Login Response: " + result);
		if (result) {
			PreferenceManager.HasLogIn = true;
			Social.LoadAchievements (OnLoadAC);
			SigIn_Btn.SetActive (false);
		}
	}
		
	public void OnLoadAC (UnityEngine.SocialPlatforms.IAchievement[] achievements)
	{
		// Only logs how many achievements were loaded.
		Debug.Log ("GPGUI: Loaded Achievements: " + achievements.Length);
	}
	
	IEnumerator idle ()
	{
		while (true) {
			// Waits 5 to 10 seconds between idle animations.
			yield return new WaitForSeconds (UnityEngine.Random.Range (5f, 10f));
			// Random.Range(0, 100) above 70 picks GroundIdle1 about 30% of the time and
			// GroundIdle2 otherwise.
			if (UnityEngine.Random.Range (0f, 100f) > 70) {
				anim.SetTrigger ("GroundIdle1");
			} else {
				anim.SetTrigger ("GroundIdle2");
			}
		}
	}
	
	void OnMoreGamePressed ()
	{
	}
	
	/// <summary>
	/// One button that moves the flow forward by view. START opens the gun screen (START2), or goes
	/// straight to battle on the tutorial shortcut. START2 opens the level list (LEVELSSERIAL).
	/// LEVELSSERIAL and LEVELSMAIN start the mission. ItemSelected runs first, so input is held for
	/// 0.9 seconds.
	/// </summary>
	public void OnPlayButtonPressed ()
	{
		ItemSelected ();
		
		if (currentView == MainMenu.View.START)
		{
			// Tutorial shortcut: the level button named "2" supplies NextLevelExp, level 1 is
			// selected and the mission starts without showing the gun screen. If no child has that
			// name NextLevelExp stays as it was; if several do, the last one wins.
			if(Tank3DBeforePlayTutorial.GoToGameplay)
			{
				string key = "2";

				LevelButtonController[] lbcs = LevelsMain.gameObject.GetComponentsInChildren<LevelButtonController>();
				foreach (LevelButtonController lbc in lbcs)
				{
					if (lbc.gameObject.name.Equals(key))
					{
						Constants.NextLevelExp = lbc.unlockXP;
					}
				}

				Constants.Selected_Level = 1;
				// onStartBattle is passed as the continuation of the upgrade request, so the
				// mission only starts through that callback.
				UpgradePanel.SendItemsUpgradeRequest(onStartBattle);
				return;
			}
			
			Constants.LevelSwitchFromMenu = true;
			disableFire ();
			MainMenuBottomBar.MoveToPostion (1, false, 0f);
			BackButton.MoveToPostion (0, false, 1f);
			OnPlayPressed ();
			currentView = MainMenu.View.START2;
			freezeEnvironmentRotation = true;
			Main2.MoveToPostion (0, false, 0.25f);
			CategoryUpgradeSection.MoveToPostion (0, false, 0.7f);
			LevelsMain.MoveToPostion (1, false, 0.5f);
			BG.MoveToPostion (1, false, 0.25f);
			// Turns the store camera back to the rotation saved in Start over 0.5 seconds.
			LeanTween.rotateLocal(storeCamera,cameraBaseRotation,0.5f);
			setIsGunSelected ();
			// Selected guns 1 to 8 send the matching RifleN message to the store prefab; any other
			// value sends nothing.
			switch (PreferenceManager.getSelectedGun ()) {
			case 1:
				StorePrefab.SendMessage ("Rifle1"); break;
			case 2:
				StorePrefab.SendMessage ("Rifle2"); break;
			case 3:
				StorePrefab.SendMessage ("Rifle3"); break;
			case 4:
				StorePrefab.SendMessage ("Rifle4"); break;
			case 5:
				StorePrefab.SendMessage ("Rifle5"); break;
			case 6:
				StorePrefab.SendMessage ("Rifle6"); break;
			case 7:
				StorePrefab.SendMessage ("Rifle7"); break;
			case 8:
				StorePrefab.SendMessage ("Rifle8"); break;
			}
			GAManager.LogDesignEvent ("MainMenuScreen:PlayButtonMainMenu");
			GAManager.LogDesignEvent ("MainMenuScreen:PlayButtonMainMenu:ShipArea");
			
		} else if (currentView == MainMenu.View.LEVELSSERIAL) {
			// loadingEnergy is set from the mission start request until the scene loads, so a
			// second press cannot start another mission.
			if (loadingEnergy) {
				return;
			}
			if(Constants.isComingFromTutorial)
			{
				Constants.isComingFromTutorial = false;
				PreferenceManager.setGameTutorialShown();
				PlayServicesManager.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
			}
			OnPlayPressed ();
			// Energy is checked locally before any server call; too little opens the energy popup
			// instead.
			if (EnergyManager.HasEnoughEnergyToPlay ()) {
			    UpgradePanel.SendItemsUpgradeRequest(onStartBattle);
			} else {
				OnEnergyPressed ();
			}
		} else if (currentView == MainMenu.View.LEVELSMAIN) {
			if (loadingEnergy) {
				return;
			}
			if(Constants.isComingFromTutorial)
			{
				Constants.isComingFromTutorial = false;
				PreferenceManager.setGameTutorialShown();
				PlayServicesManager.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER");

			}
			OnPlayPressed ();
			if (EnergyManager.HasEnoughEnergyToPlay ()) {
			    UpgradePanel.SendItemsUpgradeRequest(onStartBattle);
            } else {
				OnEnergyPressed ();
			}
		} else if (currentView == MainMenu.View.START2) {
			Constants.LevelSwitchFromMenu = true;
			
				currentView = MainMenu.View.LEVELSSERIAL;
				disableFire ();
				MainMenuBottomBar.MoveToPostion (1, false, 0f);
				BackButton.MoveToPostion (0, false, 1f);
				LevelsMain.MoveToPostion (0, false, 0.5f);
				BG.MoveToPostion (0, false, 0.25f);
				Main2.MoveToPostion (1, false, 0f);
				CategoryUpgradeSection.MoveToPostion (1, false, 0f);
				UpgradeConfirmation.MoveToPostion (1, false, 0f);
				// If UpgradeConfirmation sits closer to its position 0 than to position 1 when it
				// is sent away, one input hold is released.
				if (Vector3.Distance (UpgradeConfirmation.positionTarget [0], UpgradeConfirmation.transform.localPosition) < Vector3.Distance (UpgradeConfirmation.positionTarget [1], UpgradeConfirmation.transform.localPosition)) {
					SetIgnoreInput (false);
				}
				
				storeCamera.GetComponent<AnimateTweenUsingPositionArray>().MoveToPostion(4);
				freezeEnvironmentRotation = false;
				StorePrefab.GetComponent<NewStoreScript>().resetUpgradeButtonsPanel();
				OnPlayFromStore ();
			
			GAManager.LogDesignEvent ("MainMenuScreen:PlayButtonMainMenu:ShipArea:PlayArrow");
			GAManager.LogDesignEvent ("MainMenuScreen:PlayButtonMainMenu:ShipArea:PlayArrow:MissionScreen");
		}
		
	}

	/// <summary>
	/// The same transition to the level list as the START2 branch of OnPlayButtonPressed, without
	/// the confirmation handling, the analytics events or setting LevelSwitchFromMenu.
	/// </summary>
	public void MoveToLevelsSection ()
	{
		currentView = MainMenu.View.LEVELSSERIAL;
		disableFire ();
		MainMenuBottomBar.MoveToPostion (1, false, 0f);
		BackButton.MoveToPostion (0, false, 1f);
		LevelsMain.MoveToPostion (0, false, 0.5f);
		BG.MoveToPostion (0, false, 0.25f);
		Main2.MoveToPostion (1, false, 0f);
		CategoryUpgradeSection.MoveToPostion (1, false, 0f);
		storeCamera.GetComponent<AnimateTweenUsingPositionArray>().MoveToPostion(4);
		freezeEnvironmentRotation = false;
		StorePrefab.GetComponent<NewStoreScript>().resetUpgradeButtonsPanel();
		OnPlayFromStore ();
	}

	/// <summary>
	/// Opens the gun screen. After the category section arrives it sends OnSelectedGunUpgrade
	/// (skipped during the tutorial) and, if hasCash, the upgrade message for id 0 to 3; other ids
	/// send nothing. It also selects the highest unlocked level.
	/// </summary>
	public void MoveToUpgradeSection (int id, bool hasCash, bool isTutorial)
	{
		currentView = MainMenu.View.START2;
		MainMenuBottomBar.MoveToPostion (1, false, 0f);
		BackButton.MoveToPostion (0, false, 1f);
		freezeEnvironmentRotation = true;
		Main2.MoveToPostion (0, false, 0.25f);
		CategoryUpgradeSection.MoveToPostion (0, false, 0.7f, delegate {
			if (!isTutorial) {
				StorePrefab.SendMessage ("OnSelectedGunUpgrade");
			}
			switch (id) {
			case 0: 
				if (hasCash) {
					StorePrefab.SendMessage ("upgradeDamage");
				}
				break;
			case 1: 
				if (hasCash) {
					StorePrefab.SendMessage ("upgradeStability");
				}
				break;
			case 2: 
				if (hasCash) {
					StorePrefab.SendMessage ("upgradeZoom");
				}
				break;
			case 3: 
				if (hasCash) {
					StorePrefab.SendMessage ("upgradeClipSize");
				}
				break;
			}
		});
		LevelsMain.MoveToPostion (1, false, 0.5f);
		BG.MoveToPostion (1, false, 0.25f);
		LeanTween.rotateLocal(storeCamera,cameraBaseRotation,0.5f);
		setIsGunSelected ();
		switch (PreferenceManager.getSelectedGun ()) {
		case 1:
			StorePrefab.SendMessage ("Rifle1"); break;
		case 2:
			StorePrefab.SendMessage ("Rifle2"); break;
		case 3:
			StorePrefab.SendMessage ("Rifle3"); break;
		case 4:
			StorePrefab.SendMessage ("Rifle4"); break;
		case 5:
			StorePrefab.SendMessage ("Rifle5"); break;
		case 6:
			StorePrefab.SendMessage ("Rifle6"); break;
		case 7:
			StorePrefab.SendMessage ("Rifle7"); break;
		case 8:
			StorePrefab.SendMessage ("Rifle8"); break;
		}
		
		int level = LevelButtonController.MaxUnlockedLevel;
        Constants.Selected_Level = level;
        // Level data is indexed from zero, so level 5 reads index 4.
        LevelData levelData = LevelDataLoader.Instance.getLevelData(Constants.CURRENT_EPISODE, level - 1);
		LMC.currentLevelData = levelData;
	}

	/// <summary>
	/// gunMoveCounter counts from zero and the selected gun from one, hence the +1 and -1. Example:
	/// counter 2 with gun 3 selected shows the equipped button. For a locked gun both buttons are
	/// left as they were.
	/// </summary>
	public void setIsGunSelected ()
	{
		if (!Constants.getIsGunUnLocked (StorePrefab.GetComponent<NewStoreScript> ().gunMoveCounter + 1)) {
			return;
		}
		if (StorePrefab.GetComponent<NewStoreScript> ().gunMoveCounter == PreferenceManager.getSelectedGun () - 1) {
			equipButton.SetActive (false);
			equippedButton.SetActive (true);
		} else {
			equipButton.SetActive (true);
			equippedButton.SetActive (false);
		}
	}
	
	private void onStartBattle() {
		Debug.Log ("Current Gun" + PreferenceManager.getSelectedGun ());
		LoadGameAfterAllChecks ();
	}
	
	/// <summary>
	/// loadingEnergy is set before the request so repeat presses are ignored. Success keeps it set
	/// until loadGameplayScene clears it; a shortage or an error clears it at once. The error
	/// screen's retry calls this method again.
	/// </summary>
	private void LoadGameAfterAllChecks() {
		loadingEnergy = true;
		ServerCallHandler.SyncMissionStart(this, EnergyManager.EnergyValue, HealthManager.HealthValue, 3.0f, 1, Constants.Selected_Level, delegate(ServerConstants.ResponceStatusCodes code, string msg) {
			switch (code) {
			case ServerConstants.ResponceStatusCodes.Success:
				AllChecksSuccessfullLoadGameplay();
				break;
			case ServerConstants.ResponceStatusCodes.NotEnoughEnergy:
				loadingEnergy = false;
				OnEnergyPressed();
				break;
			default:
				loadingEnergy = false;
				errorScreen.ShowErrorScreen(msg, delegate {
					LoadGameAfterAllChecks();
				});
				break;
			}
		});
	}
	
	/// <summary>
	/// Plays the spend sound, starts the bar animation and loads the scene after 3 seconds, which
	/// leaves time for the 1-second wait and 1-second shrink in MakeEnergyBarDisappear.
	/// </summary>
	private void AllChecksSuccessfullLoadGameplay() {
		Methods.playSound (energyConsumedSound);
		ReduceEnergyWithAnim ();
		Invoke ("loadGameplayScene", 3f);
	}
	
	private void ReduceEnergyWithAnim() {
		// Stops the periodic onEnergyUpdate broadcast, which would otherwise keep reporting the
		// unspent value during the 3 seconds before loadGameplayScene spends it.
		StopCoroutine ("UpdateEnergyRoutine");
		mEnergyBar.updateBar (EnergyManager.EnergyValue - 1.0f);
		// EnergyValue - 1 is the last lit bar; energy 4 picks bar 3, and its first child is shown
		// with the sparks.
		GameObject obj = energyBars [((int)EnergyManager.EnergyValue) - 1].transform.GetChild (0).gameObject;
		obj.SetActive (true);
		sparks.SetActive (true);

		Invoke ("MakeEnergyBarDisappear", 1f);
	}

	/// <summary>
	/// Every 5 seconds passes the current energy to the static onEnergyUpdate callback, if one is
	/// set.
	/// </summary>
	IEnumerator UpdateEnergyRoutine ()
	{
		while (true) {
			yield return new WaitForSeconds (5);
			if (EnergyManager.onEnergyUpdate != null) {
				EnergyManager.onEnergyUpdate (EnergyManager.EnergyValue);
			}
		}
	}

	void MakeEnergyBarDisappear ()
	{
		sparks.SetActive (false);
		// Still the same bar ReduceEnergyWithAnim lit, because UseEnergy runs only at the 3-second
		// mark. Timeline: 0 s sparks, 1 s shrink begins, 2 s shrink ends, 3 s energy is spent and
		// the scene loads.
		iTween.ScaleTo (energyBars [((int)EnergyManager.EnergyValue) - 1], new Vector3 (0, 0, 1), 1);
	}

	void loadGameplayScene ()
	{
		EnergyManager.UseEnergy ();
		loadingEnergy = false;

		print ("Selected level is " + Constants.Selected_Level);
		GAManager.LogDesignEvent ("MainMenuScreen:PlayButtonMainMenu:ShipArea:PlayArrow:MissionScreen:Mission" + Constants.Selected_Level.ToString ());	
	
		// Until the cinematic has played, the cinematic scene is the target; after that, level 4
		// targets "ShipLevel4".
		if (PreferenceManager.IsCinematicHasplayed ()) {
			SwitchScreenScript.Target = "ShipLevel" + Constants.Selected_Level;
		} else {
			SwitchScreenScript.Target = "Cinematics";
		}

		Constants.Bullet_Fired = 0;
		// The target is set in the static SwitchScreenScript.Target before LoadingScene is loaded.
		Application.LoadLevel ("LoadingScene");
	}
	
	void OnOptionsPressed ()
	{
		ItemSelected ();
		currentView = MainMenu.View.OPTIONS;
		disableFire ();
		MainMenuBottomBar.MoveToPostion (1, false, 0f);
		BackButton.MoveToPostion (0, false, 1f);
		OptionsMenu.MoveToPostion (0, false, 0.5f);
		BG.MoveToPostion (0, false, 0.25f,delegate {
			freezeEnvironmentRotation = true;
		});
	}
	
	/// <summary>
	/// Unlike the ad handlers below, this takes its hold only through ItemSelected for 0.9 seconds,
	/// not for the whole slide-in; the back button is enabled after the panel arrives.
	/// </summary>
	void OnOffersPressed ()
	{
		Constants.IAPEventFlowString = "IAPScreen";
			GAManager.LogDesignEvent(Constants.IAPEventFlowString);	
		ItemSelected ();
		isIAPView = true;
		
		IAPScreen.MoveToPostion (0, false, 0f,
				delegate {
					IAPScreen.SendMessage("EnableBackBtn");
				}
			);
		AdManager.ShowPHContent ("iap_open");
		
	}
	
	void OnAdCoinsPressed ()
	{
		// Holds input until the IAP screen has arrived and its back button is enabled, then
		// releases the same hold.
		SetIgnoreInput (true);
		Constants.IAPEventFlowString = "IAPScreen";
		GAManager.LogDesignEvent (Constants.IAPEventFlowString);	
		isIAPView = true;
		IAPScreen.MoveToPostion (0, false, 0f, delegate {
			IAPScreen.SendMessage ("EnableBackBtn");
			SetIgnoreInput (false);
		});
		AdManager.ShowPHContent ("iap_open");
	}
	
	void OnAdCashPressed ()
	{
		SetIgnoreInput (true);
		Constants.IAPEventFlowString = "IAPScreen";
		GAManager.LogDesignEvent (Constants.IAPEventFlowString);	
		isIAPView = true;
		IAPScreen.MoveToPostion (0, false, 0f, delegate {
			IAPScreen.SendMessage ("EnableBackBtn");
			SetIgnoreInput (false);
		});
		AdManager.ShowPHContent ("iap_open");
	}
	
	void OnStarterPressed ()
	{
	}
	
	/// <summary>
	/// Navigates back one level from the current view. START quits the app. START2 and UPGRADE
	/// first send the upgrade request and continue in backFromUpgradeMenu. LEVELSMAIN goes to
	/// Episode, and LEVELSSERIAL, STOREMAIN and StoreCategory go to START2.
	/// </summary>
	public void OnBackButtonPressed ()
	{
		print(currentView);
		if (ignoreInput) {
			return;
		}
		
		if (currentView == MainMenu.View.START) {
			Application.Quit ();
			
		} else if (currentView == MainMenu.View.OPTIONS) {
			ItemSelected ();
			this.currentView = MainMenu.View.START;
			MainMenuBottomBar.MoveToPostion (0, false, 0.5f, delegate {
				enableFire ();
			});
			BackButton.MoveToPostion (1, false, 0f);
			OptionsMenu.MoveToPostion (1, false, 0f);
			BG.MoveToPostion (1, false, 0.125f);
			freezeEnvironmentRotation = false;
		} else if (currentView == MainMenu.View.START2) {
			UpgradePanel.SendItemsUpgradeRequest(backFromUpgradeMenu);
		} else if (currentView == MainMenu.View.Episode) {
			this.currentView = MainMenu.View.START;
			MainMenuBottomBar.MoveToPostion (0, false, 0.5f, delegate {
				enableFire ();
			});
			BackButton.MoveToPostion (1, false, 0f);
			BG.MoveToPostion (1, false, 0.125f);
			freezeEnvironmentRotation = false;
			LevelsMain.MoveToPostion (1, false, 0f);
			CategoryUpgradeSection.MoveToPostion (1, false, 0f);
		} else if (currentView == MainMenu.View.LEVELSMAIN) {
			LevelsMain.MoveToPostion (1, false, 0f);
			currentView = MainMenu.View.Episode;
		} else if (currentView == MainMenu.View.LEVELSSERIAL) {	
			this.currentView = MainMenu.View.START2;
			Main2.MoveToPostion (0, false, 0.5f);
			LevelsMain.MoveToPostion (1, false, 0f);
			CategoryUpgradeSection.MoveToPostion (0, false, 0.6f);
			freezeEnvironmentRotation = true;
			LeanTween.rotateLocal (storeCamera, cameraBaseRotation, 0.5f);
			BG.MoveToPostion (1, false, 0.125f);
			switch (PreferenceManager.getSelectedGun ()) {
			case 1:
				StorePrefab.SendMessage ("Rifle1"); break;
			case 2:
				StorePrefab.SendMessage ("Rifle2"); break;
			case 3:
				StorePrefab.SendMessage ("Rifle3"); break;
			case 4:
				StorePrefab.SendMessage ("Rifle4"); break;
			case 5:
				StorePrefab.SendMessage ("Rifle5"); break;
			case 6:
				StorePrefab.SendMessage ("Rifle6"); break;
			case 7:
				StorePrefab.SendMessage ("Rifle7"); break;
			case 8:
				StorePrefab.SendMessage ("Rifle8"); break;
			}
		} else if (currentView == MainMenu.View.UPGRADE) {
			UpgradePanel.SendItemsUpgradeRequest(backFromUpgradeMenu);
		} else if (currentView == MainMenu.View.STOREMAIN) {
			this.currentView = MainMenu.View.START2;
			StoreCategoryBottom.MoveToPostion (1, false, 0f);
			StoreTitle.MoveToPostion (1, false, 0f);
			OffersButtons.MoveToPostion (1, false, 0f);
			Main2.MoveToPostion (0, false, 0.5f, delegate {
				enableFire ();
			});
			NewStoreScript scriptRef = StorePrefab.GetComponent<NewStoreScript> ();
			scriptRef.ChangeGun (PreferenceManager.getSelectedGun ());
			
			CategoryUpgradeSection.MoveToPostion (0, false, 0.6f);
			// In the tutorial, leaving the store moves panel 4 away and brings in panel 5.
			if (Constants.isComingFromTutorial) {
				tutorialFlow4.MoveToPostion (1, true, 0.5f);
				tutorialFlow5.gameObject.SetActive (true);
				tutorialFlow5.MoveToPostion (0, false, 0.9f);
			}
		} else if (currentView == MainMenu.View.StoreCategory) {
			this.currentView = MainMenu.View.START2;
			ButtonsCategorySection.MoveToPostion (1, false, 0.5f);
			RifleBottomBar.MoveToPostion (1, false, 0f);
			CategoryUpgradeSection.MoveToPostion (1, false, 0f);
			GunsModel.MoveToPostion (1, false, 0f);
			Main2.MoveToPostion (0, false, 0.5f);
			NewStoreScript scriptRef = StorePrefab.GetComponent<NewStoreScript> ();
			scriptRef.ChangeGun (PreferenceManager.getSelectedGun ());
			scriptRef.resetUpgradeButtonsPanel ();
			CategoryUpgradeSection.MoveToPostion (0, false, 0.6f);
		}
		
	}
	
	public void UpgradeNow ()
	{
		// Sends the pending upgrades with no callback, so the view does not change afterward.
		UpgradePanel.SendItemsUpgradeRequest(null);
	}
	
	/// <summary>
	/// Returns to START and resets the store's upgrade buttons after the upgrade request completes.
	/// </summary>
	void backFromUpgradeMenu ()
	{
		ItemSelected ();
		this.currentView = MainMenu.View.START;
		MainMenuBottomBar.MoveToPostion (0, false, 0.5f, delegate {
		});
		LevelsMain.MoveToPostion (1, false, 0f);
		freezeEnvironmentRotation = false;
		storeCamera.GetComponent<AnimateTweenUsingPositionArray>().MoveToPostion(4);
		BackButton.MoveToPostion (1, false, 0f);
		Main2.MoveToPostion (1, false, 0f);
		BG.MoveToPostion (1, false, 0.25f);
		
		CategoryUpgradeSection.MoveToPostion (1, false, 0f);
		StorePrefab.GetComponent<NewStoreScript>().resetUpgradeButtonsPanel();
	}
	
	void OnSoundsPressed ()
	{
		// Each toggle flips the saved preference, the runtime flag and the label together, so the
		// three stay in step.
		if (PreferenceManager.getSoundStatus ()) {
			PreferenceManager.setSoundStatus (false);
			Methods.isSoundEnabled = false;
			soundLabel.text = "Sounds / Off";
		} else {
			PreferenceManager.setSoundStatus (true);
			Methods.isSoundEnabled = true;
			soundLabel.text = "Sounds / On";
		}
	}
	
	void OnMusicPressed ()
	{
		if (PreferenceManager.getMusicStatus ()) {
			PreferenceManager.setMusicStatus (false);
			Methods.isMusicEnabled = false;
			musicLabel.text = "Music / Off";
			Methods.stopMusic (BG.GetComponent<AudioSource> ());
		} else {
			PreferenceManager.setMusicStatus (true);
			Methods.isMusicEnabled = true;
			musicLabel.text = "Music / On";
			Methods.playMusic (BG.GetComponent<AudioSource> ());
		}
	}
	
	void OnNotificationPressed ()
	{
		if (PreferenceManager.getNotificationStatus ()) {
			PreferenceManager.setNotificationStatus (false);
			notificationLabel.text = "Notification / Off";
		} else {
			PreferenceManager.setNotificationStatus (true);
			notificationLabel.text = "Notification / On";
		}
	}
	
	void OnRemoveAdsPressed ()
	{
		InAppHandler.Purchase_AdRemoval ();
	}
	
	void OnFBLikePressed ()
	{
		Application.OpenURL ("https://www.facebook.com/examplestudio");
	}
	
	void OnRestorePressed ()
	{
		InAppHandler.RestorePurchases ();
	}
	
	void OnEnergyPressed ()
	{
			ItemSelected ();
			// The flag lets the back key close this popup through OnEnergyRefillCanceled.
			isEnergyView = true;
			Energy.MoveToPostion (0, false, 0f);
	}
	
	void OnHealthPressed ()
	{
			ItemSelected ();
			isHealthView = true;
			Health.MoveToPostion (0, false, 0f);
	}
	
	void OnLeaderboardPressed ()
	{
			ItemSelected ();
			isLeaderboardView = true;
			Leaderboard.MoveToPostion (0, false, 0f);
			// If the request is still pending, a connecting screen is shown and remembered so the
			// callback can hide it. After a failure the monthly tab is opened; a loaded board
			// needs nothing more.
			if (leaderboardStatus == 0) {
				ShowConnectingScreen ("Loading");
				isShowingConnectingForLeaderboard = true;
			} else if (leaderboardStatus < 0) {
				Leaderboard.GetComponent<LeaderboardViewHandler>().OnMonthlyPressed();
			}
	}
	
	/// <summary>
	/// True from the mission start request until the scene loads or the request fails; while it is
	/// set, play presses in the level views are ignored.
	/// </summary>
	bool loadingEnergy;
	
	void OnEnergyRefillPressed ()
	{
		// Needs 10 coins and energy below full. With enough coins but full energy nothing happens;
		// with fewer than 10 coins the store's in-app panel opens and the popup closes. Coins are
		// deducted locally only after the server succeeds, and the error screen's retry runs the
		// whole method again.
		if (Constants.getPlayerCoins () >= 10 && EnergyManager.EnergyPercentage < 1) {
			ServerCallHandler.BuyRefill(this, 2, delegate(ServerConstants.ResponceStatusCodes code, string msg, int itemID) {
				switch (code) {
					case ServerConstants.ResponceStatusCodes.Success:
						EnergyManager.FillEnergy ();
						Constants.decrementPlayerCoins (10);
						reloadCash ();
						OnEnergyRefillCanceled ();
						Methods.playSound (energyRefillSound);
						mEnergyBar.updateBar (EnergyManager.EnergyValue);
						break;
					default:
						errorScreen.ShowErrorScreen(msg, delegate {
							OnEnergyRefillPressed();
						});
						break;
				}
				HideConnectingScreen ();
			});
			// Shown after the request is sent; the callback hides it for success and failure
			// alike.
			ShowConnectingScreen ("Refilling");
		} else if (Constants.getPlayerCoins () < 10) {
			StorePrefab.GetComponent<NewStoreScript> ().ShowInAppPanel (true);
			OnEnergyRefillCanceled ();
		}
	}
	
	void OnHealthRefillPressed ()
	{
		// Same flow as the energy refill, but with refill item 1 and health.
		if (Constants.getPlayerCoins () >= 10 && HealthManager.HealthPercentage < 1) {
			ServerCallHandler.BuyRefill(this, 1, delegate(ServerConstants.ResponceStatusCodes code, string msg, int itemID) {
				switch (code) {
					case ServerConstants.ResponceStatusCodes.Success:
						HealthManager.FillHealth ();
						Constants.decrementPlayerCoins (10);
						reloadCash ();
						OnHealthRefillCanceled ();
						break;
					default:
						errorScreen.ShowErrorScreen(msg, delegate {
							OnHealthRefillPressed();
						});
						break;
				}
				HideConnectingScreen ();
			});
			ShowConnectingScreen ("Refilling");
		} else if (Constants.getPlayerCoins () < 10) {
			StorePrefab.GetComponent<NewStoreScript> ().ShowInAppPanel (true);
			OnHealthRefillCanceled ();
		}
	}
	
	void OnEnergyRefillCanceled ()
	{
		isEnergyView = false;
		Energy.MoveToPostion (1, false, 0f);
	}
	
	void OnHealthRefillCanceled ()
	{
		isHealthView = false;
		Health.MoveToPostion (1, false, 0f);
	}
	
	void OnLeaderboardBack ()
	{
		isLeaderboardView = false;
		Leaderboard.MoveToPostion (1, false, 0f);
	}
	
	void OnRandomHuntPressed ()
	{
		selectedLevelType = LevelType.RANDOM;
		LevelsMain.MoveToPostion (1, false, 0f);
		// Level -1 selects random mode.
		Constants.Selected_Level = -1;
		this.currentView = MainMenu.View.START2;
		Main2.MoveToPostion (0, false, 0.25f, delegate {
			enableFire ();
		});
		GunsModel.MoveToPostion (0, false, 0.5f);
		CategoryUpgradeSection.MoveToPostion (0, false, 0.7f);
	}
	
	void OnSerialHuntPressed1 ()
	{
		// CURRENT_EPISODE counts from one and SelectedEpisode from zero; the other hunt handlers
		// keep the same offset.
		ItemSelected ();
		Constants.CURRENT_EPISODE = 1;
		SelectedEpisode = 0;
		currentView = MainMenu.View.LEVELSSERIAL;
		selectedLevelType = LevelType.SERIAL;
		LevelsMain.MoveToPostion (1, false, 0f);
	}
	
	void OnSerialHuntPressed2 ()
	{
		ItemSelected ();
		Constants.CURRENT_EPISODE = 2;
		SelectedEpisode = 1;
		currentView = MainMenu.View.LEVELSSERIAL;
		selectedLevelType = LevelType.SERIAL;
		LevelsMain.MoveToPostion (1, false, 0f);
	}
	
	void OnSerialHuntPressed3 ()
	{
		ItemSelected ();
		Constants.CURRENT_EPISODE = 3;
		SelectedEpisode = 2;
		currentView = MainMenu.View.LEVELSSERIAL;
		selectedLevelType = LevelType.SERIAL;
		LevelsMain.MoveToPostion (1, false, 0f);
	}
	
	void OnSerialHuntPressed4 ()
	{
		ItemSelected ();
		Constants.CURRENT_EPISODE = 4;
		SelectedEpisode = 3;
		currentView = MainMenu.View.LEVELSSERIAL;
		selectedLevelType = LevelType.SERIAL;
		LevelsMain.MoveToPostion (1, false, 0f);
	}
	
	void OnSpecialHuntPressed ()
	{
	}
	
	/// <summary>
	/// Releases the level-up hold, then after the panel leaves may show RateUs with a new hold. It
	/// also awards the 1 gold shown on the level-up screen.
	/// </summary>
	void OnLevelUpContinuePressed ()
	{
		SetIgnoreInput (false);
		LevelUp.MoveToPostion (1, false, 0f, delegate {
			if (!PreferenceManager.HasRatedUs && PreferenceManager.getXP_LEVEL () > 1) {
				RateUs.gameObject.SetActive (true);
				RateUs.MoveToPostion (0, false, 0f);
				SetIgnoreInput (true);
			}
		});
		ServerPreference.AddGold (1);
		reloadCash ();
	}
	
	public void ShowLevelUpPublic (int level)
	{
		ShowLevelUpScreen (level);
	}
	
	void ShowLevelUpScreen (int level)
	{
		// Takes an input hold that only OnLevelUpContinuePressed releases.
		SetIgnoreInput (true);
		levelUpScreenVal.text = level.ToString ();
		levelUpScreenReward.text = "1";
		coinCurrency.text = string.Empty + Constants.getPlayerCoins ();
		LevelUp.MoveToPostion (0, false, 0f);
		Methods.playSound (levelUpSound);
	}
	
	public enum LevelType
	{
		SERIAL,
		RANDOM,
		SPECIAL}
	;
	/// <summary>
	/// Set by the hunt handlers: SERIAL by the episode buttons, RANDOM by random hunt.
	/// </summary>
	public LevelType selectedLevelType = LevelType.SERIAL;
	
	
	/// <summary>
	/// The popup flags are read by the back key in Update and cleared by the matching cancel
	/// handlers.
	/// </summary>
	bool isEnergyView;
	
	bool isHealthView;
	
	bool isLeaderboardView;
	
	public bool isIAPView;
	
	public AudioSource energyRefillSound;
	
	public AudioSource energyConsumedSound;
	
	public AudioSource levelUpSound;
	
	public TextMesh position;
	
	public TextMesh killCount;
	
	private int leaderboardStatus;
	
	/// <summary>
	/// The values handled by OnPlayButtonPressed and OnBackButtonPressed decide what each button
	/// does next.
	/// </summary>
	public enum View
	{
		OPTIONS,
		START,
		START2,
		LEVELSMAIN,
		LEVELSMAIN2,
		LEVELSSERIAL,
		UPGRADE,
		STOREMAIN,
		StoreCategory,
		Episode}
	;

	/// <summary>
	/// Loaded in Start with Methods.loadAndGetLevelData(1, 1).
	/// </summary>
	LevelData data;
	
	/// <summary>
	/// Set and cleared only through SetIgnoreInput's counter; it blocks the back key and
	/// OnBackButtonPressed.
	/// </summary>
	bool ignoreInput;
	
	bool isOnConnectingScreen;
	
	bool ignoreInput2;
	
	public GameObject storeCamera;
	
	public EnergyBar mEnergyBar;
	
	/// <summary>
	/// Leaving the gun or upgrade screen and starting a battle both go through this panel's
	/// SendItemsUpgradeRequest.
	/// </summary>
	public ItemUpgradePanel UpgradePanel;
	
	public GameObject equipButton;

	public GameObject equippedButton;
	
	public GameObject epi1Btn;

	public GameObject epi2Btn;

	private bool isShowingConnectingForLeaderboard;

	/// <summary>
	/// Zero-based episode index set by OnSerialHuntPressed1 to 4.
	/// </summary>
	private int SelectedEpisode;
}
