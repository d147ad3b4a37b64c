/*
 * Drives the menu and in-run interface: panel switches, game-state changes, the Android-style back
 * key, the daily-reset countdown and the once-a-day "yesterday's best result" dialog. Other
 * objects subscribe to its events to reset the stumble banner, powerups, word collector and wallet
 * labels. HandlePanelTransition and HandleUITransition call into those subscribers. Update polls
 * connectivity every frame, advances any pending best-score request, refreshes the countdown, and
 * shows the stored result once the player is back on the main screen in menu state. The result
 * request is started from ProcessPlayerScoresAndTimes, and its callback fills the static result
 * dictionary that Update then consumes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//stuff for runs - HUD stuff like counters, stumble meter, walking through menus
public class RunUI : MonoBehaviour {
	// template for best results
	private const string mBestResultsMessageFormat = "Yesterdays run of {0} ranked you #{1} for team {2}!";

	public bool ConnectedToInternet = false;
	/// <summary>
	/// Starts false, so the first frame that finds a connection counts as a change and resets the
	/// main panel.
	/// </summary>
	private bool WasConnected = false;
	
	/// <summary>
	/// Raised with a null EventArgs at every call in this class; subscribed lazily to the tagged
	/// stumble banner when no handler is attached yet.
	/// </summary>
	public delegate void StumbleResetHandler(object sender, EventArgs e);
	public event StumbleResetHandler StumbleResetEvent;

	public delegate void ClearPowerupHandler();
	public event ClearPowerupHandler ClearPowerupEvent;
	
	public delegate void UpdateWalletLabelHandler();
	public event UpdateWalletLabelHandler UpdateWalletLabelEvent;
	
	public delegate void ResetWordCollectorHandler();
	public event ResetWordCollectorHandler ResetWordCollectorEvent;

	/// <summary>
	/// Holds the "score", "rank" and "teamId" strings of the last best-score reply until the dialog
	/// shows them; it is static, so the pending result outlives any one instance.
	/// </summary>
	private static Dictionary<string, string> mBestScoreResultDict = null;
	
	public GameObject InGameHeadsUpDisplay;
	public GameObject ContinuePopup;
	public GameObject ContinueCost;
	public GameObject ContinueButton;
	public GameObject ContinueButtonPurchase;
	public GameObject CountdownPanel;
	public GameObject PurchasePopup;
	
	public UILabel[] WalletLabels;
	private GameObject mAnalyticsObj;
	private GA_GameObjectManager mAnalyticsManager;
	
	private bool isReady = false;
	
	/// <summary>
	/// Non-null only while a best-score request is in flight; Update pumps it each frame and the
	/// callback sets it back to null.
	/// </summary>
	private YesterdaysBestScoreRPC mBestScoreRPC = null;
	/// <summary>
	/// Left at the default DateTime (year 1) until a reply with content arrives; Update checks the
	/// year to tell "never received" apart.
	/// </summary>
	private DateTime mReceivedYesterdaysResultTime = new DateTime();
	private DateTime mLastDisplayedYesterdaysResultTime  = new DateTime();
	
	/// <summary>
	/// Set first thing in HandlePanelTransition; Update and UpdateCountdown treat Panels.Main
	/// together with GameState.menu as "on the main screen".
	/// </summary>
	Panels CurrentPanel = Panels.Main;
	
	void Start(){
		mAnalyticsObj = GameObject.Find("GA_SystemTracker");
		// Fails if no object named GA_SystemTracker exists, because the result of Find is used
		// without a check.
		mAnalyticsManager = mAnalyticsObj.GetComponent<GA_GameObjectManager>();
		
		foreach(UICamera cam in FindObjectsOfType(typeof(UICamera)))
		{
			//Disable multi touch for recently ported control scripts.
			//Reenable if you want multitouch for the buttons - then determine which controller handles which scenario, and how gestures are interpreted.
			cam.allowMultiTouch = false;
			// Sticky press keeps a press bound to the widget it started on even if the touch moves
			// off it.
			cam.stickyPress = true;
			cam.tooltipDelay = 0.0f;
			cam.debug = false;
		}
		
		GameObject bannerRef = GameObject.FindGameObjectWithTag("StumbleBanner");
		if (bannerRef == null) {
			Debug.LogWarning("Cant find StumbleBanner");
		}
		UIStumblePopup bannerScript = bannerRef.GetComponent<UIStumblePopup>();
		
		// Subscribing and raising at once leaves the banner cleared before any run starts; later
		// resets in HandleUITransition reuse this subscription.
		StumbleResetEvent += bannerScript.ResetStumble;
		StumbleResetEvent(this, null);
		
		// Set only after the cameras and banner are configured, so IsReady reports that Start has
		// finished.
		isReady = true;

		// Turn off more games button
		GetGameHud().Find("_Panel Main/UpperButtonContainer/ButtonMoreGames").gameObject.SetActive(false); 
	}
	
	private static Transform gamehud;
	public static Transform GetGameHud(){
		// Unity's overloaded == also reports destroyed objects as null, so the cached HUD root is
		// looked up again after it is destroyed.
		if (gamehud == null){
			gamehud = GameObject.Find("GAMEHUDUI").transform;			
		}
		return gamehud;
	}

	void Update() {
		if (Game.ui == null){
			return;	
		}

		// Recheck for connection
		bool bConnected = Reachability.IsConnected();
		// Any flip in either direction re-runs the main-panel transition, which refreshes rank,
		// score and name labels for the new connection state.
		if (bConnected != WasConnected)
		{
			Debug.Log("connection changed");
			
			// Reset blocker
			Game.ui.HandlePanelTransition(Panels.Main, Panels.Main);
			
			WasConnected = bConnected;
		}

		bool isInMainScreen = CurrentPanel == Panels.Main && Game.state == GameState.menu;
		// Example: with no display yet, the last-display time is year 1, so the first reply is
		// always more than a day later and shows at once; after a display at noon, the next reply
		// must come after noon the following day.
		if (mReceivedYesterdaysResultTime.Year != 1 && isInMainScreen){
			TimeSpan timeSinceObtainingResults = (mReceivedYesterdaysResultTime - mLastDisplayedYesterdaysResultTime);
			// if more than a day has passed since the last display, show the results.
			int aDayInSeconds = 24 * 3600;
			if (timeSinceObtainingResults.TotalSeconds > aDayInSeconds && mBestScoreResultDict != null){
				// These three keys are expected in the reply's "playerInfo" table; a missing key
				// throws KeyNotFoundException.
				ShowBestResultsDialog(mBestScoreResultDict["score"], mBestScoreResultDict["rank"], mBestScoreResultDict["teamId"]);
			}
		}

		// Runs before the request is pumped, so a callback that lands this frame is shown on the
		// next frame.
		UpdateCountdown();

		if(mBestScoreRPC != null){
			mBestScoreRPC.Update();
		}
	}
	
	public void ContinueTimerFinished(){
		
	}
	
	//--------
	// Only allow the swipe confirmation on the continue dialog, as the game has not started yet.
	//--------
	public bool IsContinuePanelVisible(){
		// The continue popup counts as visible when it has slid below y = 1 while the purchase
		// popup is still above y = 1.
		return (ContinuePopup.transform.position.y < 1 && PurchasePopup.transform.position.y > 1);
	}
	
	public void HandlePickup(ePickupType _type){
		mAnalyticsManager.AnalyticEventPickup(_type);
	}
	
	/// <summary>
	/// Unity calls this on both pause and resume; the run is only paused when the state is still
	/// gamePlay, so a resume after a pause does nothing here.
	/// </summary>
	public void OnApplicationPause(bool _paused)
	{
		if(Game.state == GameState.gamePlay)
		{
			if(Game.tutorial.IsActive())
			{
				// A press is sent to the tutorial HUD's own pause button while the tutorial runs,
				// otherwise to the main HUD's pause button.
				GameObject.Find("TutorialHUD/PauseButton").SendMessage("OnPress",true);
			}
			else
			{
				GameObject.Find("PauseButton").SendMessage("OnPress",true);
			}
		}
	}

	/// <summary>
	/// The button the next back-key release will press; null means the back key opens the quit menu
	/// instead.
	/// </summary>
	public static GameObject NextBackbuttonButton;
	/// <summary>
	/// Static, so the "quit menu already shown" flag survives across instances; only a second back
	/// release clears it, just before quitting.
	/// </summary>
	public static bool Quitting = false;
	private bool BackReleased = true;
	/// <summary>
	/// Both branches store the argument unchanged, so passing null clears the back-key target.
	/// </summary>
	public static void SetNextBackbuttonButton(GameObject button)
	{
		
		if(button == null)
		{
			NextBackbuttonButton = null;
		}
		else
		{
			NextBackbuttonButton = button;
		}
	}
	
	void SlideInQuitMenu()
	{
		// The tutorial quit popup is used whenever the tutorial UI exists; otherwise the HUD's
		// "Panel Quit" is activated first so its animation can run.
		if(Tutorial.TutorialUI != null)
		{
			GameObject quit = GameObject.Find("TutorialQuitPopup");
			Animation quitanimation = quit.GetComponent<Animation>();
			quitanimation.enabled = true;
			// Rewinding to time 0 at speed 1 replays the slide from the start even if it played
			// before.
			quitanimation["Slide Down"].time = 0f;
			quitanimation["Slide Down"].enabled = true;
			quitanimation["Slide Down"].speed = 1;
			quitanimation.clip = quitanimation["Slide Down"].clip;
			quitanimation.Play();
		}
		else
		{
			GameObject quit = GetGameHud().Find("Panel Quit").gameObject;
			quit.SetActive(true);
			Animation quitanimation = quit.GetComponent<Animation>();
			quitanimation.enabled = true;
			quitanimation["Slide Down"].time = 0f;
			quitanimation["Slide Down"].enabled = true;
			quitanimation["Slide Down"].speed = 1;
			quitanimation.clip = quitanimation["Slide Down"].clip;
			quitanimation.Play();
		}
	}

	public static void BlockLeaderboardButtons(){
		GameObject leaderboardBlocker = GetGameHud().Find("Panel Stats/LowerButtonAnchor/StatsRadioButtons/ButtonBlocker").gameObject;
		// Moving the blocker to the local origin places it over the tab buttons;
		// UnBlockLeaderboardButtons moves it 500 units down and out of the way.
		leaderboardBlocker.transform.localPosition = new Vector3(0, 0, 0);
	}

	public static void UnBlockLeaderboardButtons(){
		GameObject leaderboardBlocker = GetGameHud().Find("Panel Stats/LowerButtonAnchor/StatsRadioButtons/ButtonBlocker").gameObject;
		leaderboardBlocker.transform.localPosition = new Vector3(0, -500, 0);
	}

	public static void OnWifiBlockerPressed(bool isPressed, bool isTeams){
		if (isPressed) {
			bool bConnected = Reachability.IsConnected();
			// The IsShowing check keeps repeated taps from stacking a second connection dialog.
			if (!bConnected && UIMessageDialog.IsShowing(MessageDialogType.LeaderboardConnection) == false){
				UIMessageDialog.Show(MessageDialogType.LeaderboardConnection, "Leaderboards require an internet connection. Please check your Settings.", true);
			}
			
			else if (isTeams){
				GameObject teamButton = GetGameHud().Find("Panel Stats/LowerButtonAnchor/StatsRadioButtons/TeamRankTab").gameObject;
				// Sends the press and marks the checkbox, so the tab both acts and looks selected.
				teamButton.SendMessage("OnPress", true);
				teamButton.GetComponent<UICheckbox>().isChecked = true;
			} else {
				GameObject playersButton = GetGameHud().Find("Panel Stats/LowerButtonAnchor/StatsRadioButtons/LeaderboardTab").gameObject;
				playersButton.SendMessage("OnPress", true);
				playersButton.GetComponent<UICheckbox>().isChecked = true;
			}
		}
	}
	
	/// <summary>
	/// Acts only on release: a press merely clears BackReleased, and the release sets it again and
	/// then runs the rest.
	/// </summary>
	public void onBackPressed(bool isPressed)
	{
		if(isPressed)
		{
			BackReleased = false;
		}
		
		if(!isPressed)
		{
			BackReleased = true;
		}

		if(NextBackbuttonButton != null && BackReleased)
		{
			UIButton button = NextBackbuttonButton.GetComponent<UIButton>();
			// A disabled target swallows the back key without falling through to the quit menu.
			if(button.isEnabled)
			{
				Debug.Log("Back : " + NextBackbuttonButton.name);
				NextBackbuttonButton.SendMessage("OnPress", true);
			}
			
			return;
		}
		
		if(NextBackbuttonButton == null && BackReleased)
		{
			Debug.Log ("RunUI.Quitting" + Quitting );
			
			// The first release with no target slides in the quit menu; a second release while
			// Quitting is still set exits the application.
			if(!Quitting)
			{
				SlideInQuitMenu();
				Quitting = true;
			}
			else if(Quitting)
			{
				Debug.Log ("Quitting...");
				Quitting = false;
				Application.Quit();
			}
			return;
		}
	}

	public void DoUpdateWalletLabelEvent(){
		if (UpdateWalletLabelEvent != null){
			UpdateWalletLabelEvent();
		}
	}
	
	public void InitializeScreenDisables(){
		// Only the first call looks up and hides these objects; afterwards the cached references
		// decide, and Unity treats a destroyed object as false here.
		if (!cachedLeaderboardScreen){
			cachedLeaderboardScreen = GameObject.Find("LeaderboardScreen");
			cachedStatsScreen = GameObject.Find("StatsScreen");
			cachedUpgradeDraggablePanel = GameObject.Find("UpgradeDraggablePanel");
			cachedPlayerPanel = GameObject.Find("Panel Player");
			// Finding "Panel Player" and the other objects assumes they are active; Find does not
			// return inactive objects, hence the one-time cache before they are hidden.
			cachedLeaderboardScreen.SetActive(false);
			cachedStatsScreen.SetActive(false);
			cachedUpgradeDraggablePanel.SetActive(false);
		}	
	}
	
	private GameObject cachedLeaderboardScreen;
	private GameObject cachedStatsScreen;
	private GameObject cachedUpgradeDraggablePanel;
	public GameObject cachedPlayerPanel;
	
	public void HandlePanelTransition(Panels _from, Panels _to){
		CurrentPanel = _to;
		InitializeScreenDisables(); 
		
		if (cachedLeaderboardScreen){
			// The leaderboard and stats screens are active only on the Stats panel and the upgrade
			// list only on the Shop panel, whatever the source panel.
			cachedLeaderboardScreen.SetActive(_to == Panels.Stats);
		}
		if (cachedStatsScreen){
			cachedStatsScreen.SetActive(_to == Panels.Stats);
		}

		if (cachedUpgradeDraggablePanel){
			cachedUpgradeDraggablePanel.SetActive(_to == Panels.Shop);
		}
		
		switch (_to)
		{
		case Panels.Spin:
			// The spinner is reset only when coming from the main panel, so returning to it from
			// elsewhere keeps its state.
			if (_from == Panels.Main){
				GameObject spinPanel = GameObject.Find("Spinner Panel");
				if (spinPanel != null){
					spinPanel.SendMessage("ResetSpin");
				}
			}
			break;
		case Panels.Promos:
			GameObject promoSpinPanel = GameObject.Find("Promo Spinner Panel");
			if (promoSpinPanel != null){
				promoSpinPanel.SendMessage("RefreshPowerups");
			}
			break;
		case Panels.Player:
			// Make sure the UI stays current.
			if (UpdateWalletLabelEvent != null){
				UpdateWalletLabelEvent();
			}
			Customize.EnteredPlayerScreen();
			Customize.UpdatePurchaseButton();
			
			GameObject[] iconComponents = GameObject.FindGameObjectsWithTag("TeamLogoSprite");
			if (iconComponents.Length > 0){
				foreach (GameObject iconSprite in iconComponents) {
					// Every tagged logo gets the same sprite, built from the player's team jersey
					// entry, e.g. an icon value of "07" gives "Team_07".
					string spriteName = "Team_"+Customize.jerseys[Game.profile.GetTeam().ToString()]["icon"];
					iconSprite.GetComponent<UISprite>().spriteName = spriteName;
				}	
			}
			
			GameObject customizPanelTabMe = GameObject.Find("TabMe");
			if (customizPanelTabMe){
				customizPanelTabMe.GetComponent<UICheckbox>().isChecked = true;
			}
			break;
		case Panels.Shop:
			if (UpdateWalletLabelEvent != null){
				UpdateWalletLabelEvent();
			}
			break;
		case Panels.Stats:
			bool bConnected = Reachability.IsConnected();
			if (bConnected){
				UnBlockLeaderboardButtons();
			} else {
				BlockLeaderboardButtons();
			}
			break;
		case Panels.Pause:
			Game.ChangeState(GameState.paused);
			break;
		case Panels.UnPause:
			Game.ChangeState(GameState.gamePlay);
			break;
		case Panels.HUD:
			// Back to the run from its conclusion is a continue, which Game pays for when the queued state comes due.
			if (Game.state == GameState.conclusion){
				Game.QueGameState(GameState.gamePlay, 0f);
			}
			break;
		case Panels.Main:
			Game.menuMusic.PlayMenuMusic(0);
			// Main-to-Main, as Update sends on a connection change, still runs these three
			// refreshes but skips the button, customize, timer and state steps below.
			ProcessPlayerScoresAndTimes();
			UpdateScoreAndRankAndCounter();
			UpdateAccountName();
			if (_from != Panels.Main){
				GameObject[] setAButtons = GameObject.FindGameObjectsWithTag("ButtonSetA");
				for (int i = 0; i < setAButtons.Length; i++){
					UIButton tButton = setAButtons[i].GetComponent<UIButton>();
					if (tButton){
						tButton.isEnabled = true;
					}	
				}
			}	
			
			if (_from == Panels.Player){
				Customize.ExitedPlayerScreen();	
			}

			if (_from == Panels.Stats || _from == Panels.Score){
				// Leaving the stats or score panel restarts the team-rank lookup timer.
				Game.mCurrentTeamRankFinder.ResetTimer();
			}

			// Coming back to the menu from a finished run ends the conclusion state.
			if (_from != Panels.Main && Game.state == GameState.conclusion){
				Game.ChangeState(GameState.menu);
			}
			break;
		default:
			break;
		}
	}
	
	private Transform tTimeLeftObj;
	public void UpdateScoreAndRankAndCounter(){
		
		// Update the score and rank
		GameObject scoreLabel = GetGameHud().Find("_Panel Main/ScoreGroup/BestYardsScoreboardLabel").gameObject;
		UIScoreboardLabel scoreLabelscript = scoreLabel.GetComponent<UIScoreboardLabel>();
		
		GameObject rankLabel = GetGameHud().Find("_Panel Main/ScoreGroup/PlayerNumberLabel").gameObject;
		UILabel rankLabelScript = rankLabel.GetComponent<UILabel>();
		
		// Daily Yards
		int currentTeamHighestDailyYardsScore = 0;
		string presentableRankString = string.Empty;

		bool bConnected = Reachability.IsConnected();
		int currTeamPlayer = Game.profile.GetTeam(); 
		// Offline, the rank label is emptied and the score comes from the offline daily store
		// instead of the live team score.
		if (bConnected) {
			presentableRankString = "#" + Game.profile.GetCurrentTeamRank().ToString();
			currentTeamHighestDailyYardsScore = Game.profile.GetHighestDailyTeamScore(currTeamPlayer);
		}
		else {
			// Load highest daily team score from the player prefs. 
			currentTeamHighestDailyYardsScore = Game.profile.GetOfflineHighestDailyTeamScore(currTeamPlayer);
			presentableRankString = string.Empty;
		}
		scoreLabelscript.SetNumber(currentTeamHighestDailyYardsScore);
		rankLabelScript.text = presentableRankString;
	}

	public void UpdateAccountName(){
		GameObject accountNameLabelObj = GetGameHud().Find("_Panel Main/ScoreGroup/NameLabel").gameObject;
		if (accountNameLabelObj){
			UILabel accountNameLabel = accountNameLabelObj.GetComponent<UILabel>();
			if (accountNameLabel){
				accountNameLabel.text = Game.profile.GetAccountName();
			}
		}
	}

	public void ProcessPlayerScoresAndTimes(){
		// if request to server pending, return
		if (mBestScoreRPC != null){
			return;
		}
		// should we do this query again?
		int currPlayerTeam = Game.profile.GetTeam();
		DateTime lastDayEndedUTC = Game.profile.GetCurrentEndOfDayTimestamp();
		TimeSpan timeToEndOfDay = lastDayEndedUTC - DateTime.UtcNow;
		// A negative remainder means the profile's stored end of day has already passed, so
		// yesterday's results are due.
		if (timeToEndOfDay.TotalSeconds < 0){
			// fetch information.
			mBestScoreRPC = new YesterdaysBestScoreRPC(Game.profile.GetSolleviaPlayerId(), Game.profile.GetTeam(), ProcessPlayerRanking);
			mBestScoreRPC.Init();
			// Reset Player Best scores.
			for (int i = 1; i <= 32; ++i){
				Game.profile.SetHighestDailyTeamScore(i, 0);
			}
		}
	}
	
	public void ProcessPlayerRanking(Hashtable content){
		// An empty reply clears only the pending request and leaves any earlier result and
		// timestamp in place.
		if (content.Count > 0){
			Hashtable playerInfoHT = (Hashtable)content["playerInfo"];
			// convert to dictionary<string, string>
			mBestScoreResultDict = new Dictionary<string, string>();
			foreach(DictionaryEntry entry in playerInfoHT) {
				// Keys and values are turned into strings, so ShowBestResultsDialog receives the
				// score, rank and team id as text.
				mBestScoreResultDict.Add(entry.Key.ToString(), entry.Value.ToString());
			}
			mReceivedYesterdaysResultTime = DateTime.UtcNow;
		}
		mBestScoreRPC = null;
	}
	
	public void ShowBestResultsDialog(string score, string rank, string teamId){
		// A zero score returns without clearing the dictionary or timestamp, so Update calls this
		// again every frame while on the main screen.
		if (score == "0"){
			return;	
		}
		
		// While a dialog of this type is showing, nothing is recorded, and Update retries until it
		// closes.
		if (UIMessageDialog.IsShowing(MessageDialogType.ContributionSubmission) == false){	
		
			mLastDisplayedYesterdaysResultTime = DateTime.UtcNow;
			// Clearing the dictionary and stamping the display time together stop Update from
			// showing the same result again.
			mBestScoreResultDict = null;
			
			// Example: score "1200", rank "5", team id "3" give "Yesterdays run of 1200 ranked you
			// #5 for team " plus the full name of team 3 and "!"; a non-numeric team id makes
			// Convert.ToInt32 throw.
			string message = string.Format(mBestResultsMessageFormat, score, rank, Customize.GetFullTeamName(Convert.ToInt32(teamId)));
			UIMessageDialog.ShowTwoButton(MessageDialogType.ContributionSubmission,
			                              message,
			                              "SHOW ME", "OKAY",
			                              () => {
			                              	// The stats button is pressed only if the game is
			                              	// still in the menu state when the player taps the
			                              	// button.
			                              	if (Game.state == GameState.menu){
			                              		GameObject statsButton = GetGameHud().Find("_Panel Main/LowerButtonContainer/ButtonStats").gameObject;
			                              		if (statsButton){
			                              			statsButton.SendMessage("OnPress", true);	
			                              		}
			                              	}
			                              },
			                              null);
		}
	}
	
	/// <summary>
	/// Remembers the last remaining time shown, so the label is rewritten only when the
	/// whole-second count changes.
	/// </summary>
	TimeSpan mLastCountDown = new TimeSpan();

	private void UpdateCountdown() {
		// update countdown timer to daily reset.
		bool isInMainScreen = CurrentPanel == Panels.Main && Game.state == GameState.menu;
		if (isInMainScreen == false){
			return;
		}
		// update time left until EOD
		DateTime endOfDayTime = Game.profile.GetCurrentEndOfDayTimestamp();
		DateTime currDateTime = DateTime.UtcNow;
		TimeSpan remainingTimeSpan = endOfDayTime - currDateTime;
		
		// Both sides are truncated to whole seconds, e.g. 3723.9 and 3723.1 both give 3723, so the
		// label changes about once a second instead of every frame.
		if ((int)mLastCountDown.TotalSeconds == (int)remainingTimeSpan.TotalSeconds){
			return;
		}
		mLastCountDown = remainingTimeSpan;

		// Seconds is the seconds component, not the total, so this holds at every whole-minute
		// mark (e.g. 01:02:00) and for negative remainders after the day ends.
		if (remainingTimeSpan.Seconds < 1){
			if(!Game.mCurrentTeamRankFinder.IsRPCPending()) {
				Debug.Log("Resetting count down timer...");
				Game.mCurrentTeamRankFinder.ResetTimer();
			}
		}

		tTimeLeftObj = GetGameHud().Find("_Panel Main/ScoreGroup/TimeLeftLabel");
		if (tTimeLeftObj){
			UILabel timeLeft = tTimeLeftObj.gameObject.GetComponent<UILabel>();
			bool bConnected = Reachability.IsConnected();
			if (!bConnected){
				timeLeft.text = "[777777]Disconnected";	
			} else {
				timeLeft.text = _formatTimespan(remainingTimeSpan);	
				// The formatter returns empty for negative spans, so "Updating" replaces it once
				// the day has ended and until a new end of day is stored.
				if (remainingTimeSpan.TotalSeconds < 0){
					timeLeft.text = "Updating";
				}
				
			}
		}
	}
	
	/// <summary>
	/// Builds hh:mm:ss from the hour, minute and second components; whole days are dropped, so 1
	/// day 2 h reads "02:…". Example: 9 h 5 m 30 s gives "09:05:30".
	/// </summary>
	private string _formatTimespan(TimeSpan st){
		string retStr = string.Empty;
		if (st.TotalSeconds < 0){ return string.Empty;};

		if (st.Hours != 0){
			if (st.Hours > 9){	retStr += st.Hours;}
			else {				retStr += "0" + st.Hours;}
		} else {
			retStr += "00";
		}
		
		retStr += ":";
		
		if (st.Minutes != 0){
			if (st.Minutes > 9){	retStr += st.Minutes;}
			else {					retStr += "0" + st.Minutes;}
		} else {
			retStr += "00";
		}
		
		retStr += ":";
		
		if (st.Seconds != 0){
			if (st.Seconds > 9){	retStr += st.Seconds;}
			else {					retStr += "0" + st.Seconds;}
		} else {
			retStr += "00";
		}
		return retStr;
	}
	
	public bool HandleUITransition(GameState _from, GameState _to){
		// Always returns false; the return value carries no information.
		switch(_to)
		{
		case GameState.gameIntro:
			// nothing yet ... elements are preanimated
			break;
		case GameState.gamePlay: 
			// The stumble banner, powerups and wallet are reset only when play resumes from a
			// pause or a continue, not when a run starts from the intro.
			if(_from == GameState.paused || _from == GameState.conclusion)
			{
				//Reset the Stumble Banner
				if(StumbleResetEvent != null)
				{	
					StumbleResetEvent(this, null);
				}
				else
				{			
					// Fails if no StumbleBanner-tagged object exists; once subscribed, later calls
					// take the first branch.
					GameObject bannerRef = GameObject.FindGameObjectWithTag("StumbleBanner");
					UIStumblePopup bannerScript = bannerRef.GetComponent<UIStumblePopup>();
					
					StumbleResetEvent += bannerScript.ResetStumble;
					StumbleResetEvent(this, null);
				}

				if (ClearPowerupEvent != null){
					ClearPowerupEvent();	
				}
				
				if (UpdateWalletLabelEvent != null){
					UpdateWalletLabelEvent();
				}
			}
			break;
		case GameState.menu: 
			if (UpdateWalletLabelEvent != null){
				UpdateWalletLabelEvent();
			}
			break;
		case GameState.tutorialConclusion:
			Debug.Log(Game.tutorial.courseCompleted);
			if (Game.tutorial.courseCompleted)
			{
				Game.tutorial.CallFunction("ShowTutorialCompleted");
			}
			else
			{
				Game.tutorial.CallFunction("FailPopup");
			}
			if(StumbleResetEvent != null)
			{	
				StumbleResetEvent(this, null);
			}
			else
			{			
				GameObject bannerRef = GameObject.FindGameObjectWithTag("StumbleBanner");
				UIStumblePopup bannerScript = bannerRef.GetComponent<UIStumblePopup>();
				
				StumbleResetEvent += bannerScript.ResetStumble;
				StumbleResetEvent(this, null);
			}
			break;
		case GameState.conclusion:
			//Update labels since they don't carry a sense of the running state
			if (UpdateWalletLabelEvent != null){
				UpdateWalletLabelEvent();
			}
			UpdateContinueButtons();

			// The back key is pointed at the EndButton-tagged object, so back on the continue
			// screen presses that button rather than opening the quit menu.
			SetNextBackbuttonButton(GameObject.FindGameObjectWithTag("EndButton"));
			UIContinuePopup continuePopup = ContinuePopup.GetComponent<UIContinuePopup>();
			continuePopup.Show();
			// The run's "yards" and "coins" HUD entries are sent to analytics at every conclusion,
			// whether or not the player continues.
			mAnalyticsManager.AnalyticEventYards(Game.run.HUDElements["yards"]);
			mAnalyticsManager.AnalyticEventCoins(Game.run.HUDElements["coins"]);

			// Unlike the other states, conclusion raises the stumble reset only if a handler is
			// already attached; it never looks the banner up.
			if(StumbleResetEvent != null)
			{	
				StumbleResetEvent(this, null);
			}
			if (ClearPowerupEvent != null){
				ClearPowerupEvent();	
			}
			if (ResetWordCollectorEvent != null){
				ResetWordCollectorEvent();
			} else {
				GameObject wordPopup = GameObject.FindGameObjectWithTag("WordPopup");
				// The word collector is subscribed on first need and reused later; the paused case
				// below does the same.
				ResetWordCollectorEvent += wordPopup.GetComponent<UIWordCollector>().ResetWordPopup;
				ResetWordCollectorEvent();
			}
			
			break;
		case GameState.paused:
			if (ResetWordCollectorEvent != null){
				ResetWordCollectorEvent();
			} else {
				GameObject wordPopup = GameObject.FindGameObjectWithTag("WordPopup");
				ResetWordCollectorEvent += wordPopup.GetComponent<UIWordCollector>().ResetWordPopup;
				ResetWordCollectorEvent();
			}
			break;
		default:
			break;
		}
		return false;
	}
	
	public void UpdateContinueButtons(){
		int currStars = Game.profile.GetStars();
		int cost = Game.run.score.GetContinueCost();
		// Example: 500 stars against a cost of 800 leave -300, so the purchase button shows; a
		// cost of 0 or less shows the free label and the plain continue button.
		int finalTotal = currStars - cost;
		
		bool nonNegativeBalance = finalTotal >= 0;
		
		
		UILabel continueCost = ContinueCost.GetComponent<UILabel>();
		
		string freeLabel = "Use ^^+ to continue for Free!";
		// The "#,##0" format adds thousands grouping in the current culture, e.g. 1500 becomes
		// "1,500" in an English locale.
		string paidLabel = "Use " + cost.ToString("#,##0") + "^^* to continue!";
		string message = cost <= 0 ? freeLabel :paidLabel;

		continueCost.text = message;

		
		if (nonNegativeBalance)
		{
			ContinueButton.SetActive(true);
			ContinueButtonPurchase.SetActive(false);
		}
		else
		{
			ContinueButton.SetActive(false);
			ContinueButtonPurchase.SetActive(true);
		}
	}
	
	public void PlayAnim(GameObject go, string anim, float speed, float time){
		Animation animComp = go.GetComponent<Animation>();
		
		if (animComp != null){
			// Rewinding before setting time and speed makes the clip start from the given time
			// each call; without an Animation component the call does nothing.
			animComp.Rewind(anim);
			animComp.enabled = true;
			animComp.animation[anim].time = time;
			animComp.animation[anim].speed = speed;
			animComp.Play(anim);
		}
	}
	
	public void UpdateWalletLabels(){
		if(UpdateWalletLabelEvent != null)
		{
			UpdateWalletLabelEvent();
		}
	}
	
	public void ShowUIElement(GameObject go){
		go.GetComponent<UIPanel>().alpha = 1f;
	}
	
	public void HideUIElement(GameObject go){
		go.GetComponent<UIPanel>().alpha = 0f;
	}
	
	public void SetUIElementText(GameObject go, string _text){
		go.GetComponent<UILabel>().text = _text;
	}
	
	public void SetUIElementPos(GameObject go, Vector3 _newPos){
		go.transform.position  = _newPos;
	}
	
	public void SetUIElementDepth(GameObject go, int _depth){
		go.GetComponent<UILabel>().depth = _depth;
	}
	
	private void SetUIPowerupBarLevel(GameObject[] go, float _amount){
		foreach (var _go in go) {
			if (_go != null){
				// Takes the second child of the second child of each element as the bar; GetChild
				// throws if either level has fewer than two children.
				GameObject _actualbar = _go.transform.GetChild(1).GetChild (1).gameObject;
				if (_actualbar != null){
					_actualbar.GetComponent<UISprite>().fillAmount = _amount;
				}
			}
		}
	}

	GameObject continueTimerWheel;
	public GameObject GetContinueTimerWheel(){
		// Unity's null check also catches a destroyed wheel, so the lookup runs again in that
		// case.
		if (continueTimerWheel == null){
			continueTimerWheel = GameObject.Find("Popup Continue/PopupContentsChild/ContinueTimer/ContinueTimer");
		}
		return continueTimerWheel;	
	}

	public bool IsReady(){
		return isReady;
	}
	
	public Panels panels = new Panels();

	static Action bl;
}
