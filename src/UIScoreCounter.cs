/*
 * Runs the end-of-run results tally. BeginTally loads the run's coin and yard totals, zeroes the
 * on-screen counters, and either starts a best-score request or saves an offline best; it then
 * sets StartTally so Update calls DoTally every frame. DoTally counts coins first, then yards,
 * then the bonus, crediting coins to the profile as they count; FinishTally makes the next DoTally
 * jump straight to the totals. When every count is done it records the longest run and high score,
 * re-enables Buttons and shows the daily best message. The static best score, its team and the
 * contribution end time are shared by all instances.
 */
using System;
using UnityEngine;
using System.Collections;

public class UIScoreCounter : MonoBehaviour
{
    /// <summary>
    /// [FFFF00] and [777777] are NGUI colour tags that tint the text after them; {2} takes the time
    /// phrase that UpdateBestScoreString builds.
    /// </summary>
    const string mDisplayFormatting = "Your best score today for {0} is: {1}\n[FFFF00]This will be added to your team {2}";
    const string mUnconnectedDisplayFormatting = "Your best score today for {0} is: {1}\n[777777]Your device must be connected to contribute to your team";
    /// <summary>
    /// These are static, so every instance reads the same daily best; Start, BeginTally and
    /// ProcessBestScoreRpcResult write them.
    /// </summary>
    public static int sBestFinalScoreTeam = 0;
    public static int sBestFinalScore = 0;
    /// <summary>
    /// UpdateBestScoreString subtracts DateTime.UtcNow from this to get the time left before
    /// contributions close.
    /// </summary>
    public static DateTime sNextContributionTime = DateTime.Now;
    public UIScoreboardLabel YardsCounter;
    public UIScoreboardLabel CoinsCounter;
    public UIScoreboardLabel ScoreCounter;
    public UISprite CoinSprite;
    private UISprite CoinSpriteDouble;
    public UILabel CoinLabel;
    public UILabel BonusCoinLabel;
    public UILabel RunOfTheDayLabel;
    public GameObject ScoreGroup;
    public GameObject BonusGroup;
    public ParticleSystem[] BonusParticles;
    public bool StartTally;
    /// <summary>
    /// Running values that DoTally advances each frame toward the matching Final fields.
    /// </summary>
    public int YardCount;
    public int ScoreCount;
    public int CoinCount;
    public int BonusCount;
    public int BreakablesCount;
    public int FinalYardCount;
    public int FinalScoreCount;
    public int FinalCoinCount;
    public int FinalBonusCount;
    public UILabel WalletLabel;
    /// <summary>
    /// FinishTally sets this; DoTally acts on it once and then clears it.
    /// </summary>
    public bool FinishTallyNow;
    public GameObject FinishTallyButton;
    public UIButton[] Buttons;
    public UILorreVexButtonSwitch StartSelector;
    public GameObject HomeButton;
    public bool doubleYards;
    /// <summary>
    /// Non-null while a best-score request is pending; Update polls it and the callback clears it.
    /// </summary>
    public BestHighScoreRPC mBestScoreRpc;
    /// <summary>
    /// Set by PlayBonusParticles so that repeated calls start the particles only once.
    /// </summary>
    private bool BonusParticlesPlaying = false;
    // Use this for initialization
    void Start()
    {
        // Zeroes the counters, hides the bonus group and seeds the shared best-score state from
        // the profile for the current team.
        GetLabels();
		BonusGroup.SetActive(false);
        sBestFinalScoreTeam = Game.profile.GetTeam();
        sBestFinalScore = Game.profile.GetHighestDailyTeamScore(Game.profile.GetTeam());
        sNextContributionTime = Game.profile.GetCurrentEndOfDayTimestamp();
	}

    void FinishTally()
    {
        // Moves the button to z 100, the same position DoTally's closing step uses; BeginTally
        // puts it at -100 while the tally runs.
        FinishTallyButton.transform.localPosition = new Vector3(0, 0, 100);
        FinishTallyNow = true;
    }

    /// <summary>
    /// Must run before any tally. It sets the targets, zeroes the counts that DoTally advances, and
    /// finally sets StartTally so Update begins calling DoTally.
    /// </summary>
    private void BeginTally()
    {
        FinishTallyButton.transform.localPosition = new Vector3(0, 0, -100);

        // Reloads the shared best for the current team, because it may have changed since Start.
        sBestFinalScoreTeam = Game.profile.GetTeam();
        sBestFinalScore = Game.profile.GetHighestDailyTeamScore(sBestFinalScoreTeam);
        sNextContributionTime = Game.profile.GetCurrentEndOfDayTimestamp();

        // These stay disabled until DoTally's closing step enables them again.
        foreach(UIButton b in Buttons) {
            b.isEnabled = false;
        }
        // Coins are yards / 10
        // Cap the max @ 1000 yards for coins.
        var proxyCoins = 0;
        if (FinalYardCount <= 1000) {
            proxyCoins = FinalYardCount/10;
        } else {
            proxyCoins = 100;
        }
        FinalCoinCount = proxyCoins;
        YardCount = 0;
        ScoreCount = 0;
        CoinCount = 0;
        BonusCount = 0;
        BreakablesCount = 0;
        CoinsCounter.SetNumber(CoinCount);
        YardsCounter.SetNumber(YardCount);
        ScoreCounter.SetNumber(ScoreCount);
        CoinLabel.text = "0";
        BonusCoinLabel.text = "0";
        // The coin and yard targets come from the run's HUD counters, keyed "coins" and "yards".
        FinalCoinCount = Game.run.HUDElements["coins"];
        FinalYardCount = Game.run.HUDElements["yards"];
        ScoreGroup.transform.localPosition = new Vector3(0, 0, 0);

        // For example, 40 coins and 350 yards give 390; if that beats the shared best, it becomes
        // the best shown for this team.
        FinalScoreCount = FinalCoinCount + FinalYardCount;
        if (FinalScoreCount > sBestFinalScore) {
            sBestFinalScore = FinalScoreCount;
            sBestFinalScoreTeam = Game.profile.GetTeam();
        }

        // New Leaderboard Stuff
        int solleviaId = Game.profile.GetSolleviaPlayerId();
        int teamId = Game.profile.GetTeam();
        bool isConnected = Reachability.IsConnected();
        isConnected = Reachability.IsConnected();
        // Check for reachability and only do this if connected.
        if (isConnected) {
            // The result arrives through ProcessBestScoreRpcResult, which is reached through
            // Update's per-frame polling of the request.
            mBestScoreRpc = new BestHighScoreRPC(solleviaId, teamId, FinalScoreCount, true, ProcessBestScoreRpcResult);
            mBestScoreRpc.Init();
        } else {
            // When offline, only the profile's offline daily best is raised, and only if this run
            // beats it.
            int localBestDaily = Game.profile.GetOfflineHighestDailyTeamScore(teamId);
            if (FinalScoreCount > localBestDaily) {
                Game.profile.SetOfflineHighestDailyTeamScore(teamId, FinalScoreCount);
            }
        }
        // Fully transparent until UpdateBestScoreString fills in the text and makes it opaque at
        // the end of the tally.
        RunOfTheDayLabel.color = new Color(0, 0, 0, 0);
        StartTally = true;
        FinishTallyNow = false;
    }
    // Update is called once per frame
    void Update()
    {
        if (StartTally)
        {
            DoTally();
        }
        // Polls the pending request every frame until its callback sets the field to null.
        if (mBestScoreRpc != null) {
            mBestScoreRpc.Update();
        }
    }

    /// <summary>
    /// Returns the step for one frame. The remaining gap is capped at a fifth of max, scaled by
    /// twice deltaTime, plus 1, then clamped so val never passes max. For example, with max 500,
    /// val 0 and deltaTime 0.016, the gap is capped at 100, 100 × 0.032 = 3.2 truncates to 3, and
    /// the step is 4. The +1 guarantees progress while val &lt; max, so each phase ends.
    /// </summary>
    int CountUp(int val, int max)
    {
        float delta = Time.deltaTime * 2;
        int count = max - val;
        if (count > max / 5)
        {
            count = max / 5;
        }
        count = (int)(count * delta) + 1;
        if (val + count > max)
        {
            count = max-val;
        }
        return count;
    }

    private void PlayBonusParticles()
    {
        if (!BonusParticlesPlaying)
        {
            for (int i = 0; i < BonusParticles.Length; i++)
            {
                BonusParticles[i].Play();
            }
            BonusParticlesPlaying = true;
        }
    }

    private void StopBonusParticles()
    {
        for (int i = 0; i < BonusParticles.Length; i++)
        {
            BonusParticles[i].Stop();
        }
        
    }

    /// <summary>
    /// Each call advances one phase and returns. Only a finish request, or the frame on which
    /// coins, yards and (with doubleYards) the bonus have all reached their targets, falls through
    /// to the closing block below.
    /// </summary>
    void DoTally()
    {
        if (FinishTallyNow)
        {
			// Credits only the coins not yet counted, so the profile gains FinalCoinCount in total
			// whether the tally ran to the end or was cut short.
			Game.profile.AddCoins(FinalCoinCount - CoinCount);
			Game.ui.DoUpdateWalletLabelEvent();
            YardCount = FinalYardCount;
            YardsCounter.SetNumber(YardCount);
            ScoreCount = FinalScoreCount;
            ScoreCounter.SetNumber(ScoreCount);
            CoinCount = FinalCoinCount;
            CoinLabel.text = "+" + CoinCount;
            CoinsCounter.SetNumber(CoinCount);
            BonusCount = FinalBonusCount;
            BonusCoinLabel.text = "+" + BonusCount;
            FinishTallyNow = false;
            StopBonusParticles();
            FinishTallyButton.transform.localPosition = new Vector3(0, 0, 100);            
        }
        else
        {
            // This shows the value from before this frame's step; the final value appears when the
            // line runs again on the next frame.
            CoinsCounter.SetNumber(CoinCount);
            if (CoinCount < FinalCoinCount)
            {
                int delta = CountUp(CoinCount, FinalCoinCount);
                CoinCount += delta;
                // Coins reach the wallet as they count. Each coin also adds a point to the score,
                // as each yard does below, so ScoreCount ends at FinalScoreCount.
                Game.profile.AddCoins(delta);
				Game.ui.DoUpdateWalletLabelEvent();
                ScoreCount += delta;
                ScoreCounter.SetNumber(ScoreCount);
                return;
            }
            else
            {
                CoinCount = FinalCoinCount;

                YardsCounter.SetNumber(YardCount);
                if (YardCount < FinalYardCount)
                {
                    int delta = CountUp(YardCount, FinalYardCount);
                    YardCount += delta;
                    ScoreCount += delta;
                    ScoreCounter.SetNumber(ScoreCount);
                    return;
                }
                else
                {
                    YardCount = FinalYardCount;
                    BonusCoinLabel.text = "+" + BonusCount;
                    // The bonus counts only when doubleYards is set, and it never adds to the
                    // score.
                    if (doubleYards && BonusCount < FinalBonusCount)
                    {
                        int delta = CountUp(BonusCount, FinalBonusCount);
                        BonusCount += delta;
                        return;
                    }
                    else
                    {
                        BonusCount = FinalBonusCount;
                        StopBonusParticles();
                    }
                }
            }
        }



        // Update Longest Run
        int longestRun = Game.profile.GetLongestRun();
        // The longest run and the high score are only raised, never lowered.
        if (FinalYardCount > longestRun)
        {
            Game.profile.SetLongestRun(FinalYardCount);
        }
        int highScore = Game.profile.GetHighScore();
        if (FinalScoreCount > highScore)
        {
            Game.profile.SetHighScore(FinalScoreCount);
        }
        foreach(UIButton b in Buttons)
        {
            b.isEnabled = true;
        }
        // StartSelector is optional; when present, it rechecks unlocks after the new records are
        // saved.
        if (StartSelector != null)
        {
            StartSelector.CheckUnlocks();
        }
        UpdateBestScoreString();
        // Clearing StartTally stops Update from calling DoTally again.
        StartTally = false;
        FinishTallyNow = false;

        // The home button becomes the back button's next target.
        RunUI.SetNextBackbuttonButton(HomeButton);
        FinishTallyButton.transform.localPosition = new Vector3(0, 0, 100);
    }

    /// <summary>
    /// Zeroes the counts and writes them to whichever counters and labels are assigned, skipping
    /// any that are null.
    /// </summary>
    void GetLabels()
    {
        CoinCount = 0;
        YardCount = 0;
        ScoreCount = 0;
        CoinCount = 0;

        if (YardsCounter != null) {
            YardsCounter.SetNumber(YardCount);
        }
        if (CoinsCounter != null) {
            CoinsCounter.SetNumber(CoinCount);
        }
        if (ScoreCounter != null) {
            ScoreCounter.SetNumber(ScoreCount);
        }

        if (CoinLabel != null) {
            CoinLabel.text = "0";
        }
        if (BonusCoinLabel != null) {
            BonusCoinLabel.text = "0";
        }
    }

    public void UpdateBestScoreString()
    {
        TimeSpan resetTimeSpan = sNextContributionTime - DateTime.UtcNow;
        int team = Game.profile.GetTeam();
        string teamName = Customize.GetFullTeamName(team);
        bool isConnected = Reachability.IsConnected();
        // The team message shows only while connected and before the end time; otherwise the gray
        // not-connected message is shown.
        if (isConnected && resetTimeSpan.TotalSeconds > 0) {
            string timeString = "in ";
            int resetHours = resetTimeSpan.Hours;
            // Minutes are rounded up. For 0 h 25 m 30 s, the text is "in 26 minutes"; for 3 h 40 m
            // it is "in 3 hours"; under a minute it is "soon!".
            int resetMinutes = resetTimeSpan.Minutes+1;
            if (resetHours != 0) {
                timeString += resetHours + " hours";
            } else if (resetTimeSpan.Minutes != 0) {
                timeString += resetMinutes + " minutes";
            } else {
                timeString = "soon!";
            }
            RunOfTheDayLabel.text = String.Format(mDisplayFormatting, teamName, sBestFinalScore, timeString);
            RunOfTheDayLabel.color = new Color(1, 1, 1, 1);
        } else {
            RunOfTheDayLabel.text = String.Format(mUnconnectedDisplayFormatting, teamName, sBestFinalScore);
            RunOfTheDayLabel.color = new Color(1, 1, 1, 1);
            return;
        }
    }

    public void ProcessBestScoreRpcResult(Hashtable response) {
        // An empty response leaves the shared state unchanged.
        if (response.Count > 0) {
            Hashtable playerInfo = (Hashtable) response["playerInfo"];
            int score = Convert.ToInt32(playerInfo["score"]);
            double endTime = Convert.ToDouble(playerInfo["endTime"]);
            // endTime counts seconds from the Unix epoch, so a value of 3600 gives one hour past
            // it.
            DateTime unixTime = new DateTime(1970,1,1,0,0,0);
            sNextContributionTime = unixTime.AddSeconds(endTime);
            // The server score only raises the shared best; it never lowers it.
            if (score > sBestFinalScore) {
                sBestFinalScore = score;
                sBestFinalScoreTeam = Game.profile.GetTeam();
            }
        }
        // Clearing the field stops Update from polling this request, whether or not the response
        // held data.
        mBestScoreRpc = null;
    }
}
