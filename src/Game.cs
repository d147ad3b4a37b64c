/*
 * Bootstraps the run scene and holds its shared state in static fields that other classes read
 * through Game. Awake looks up the named scene objects and attaches the session, rank-finder and
 * controller components. Update waits in the loading state until IsReady passes, then steps the
 * subsystems in a fixed order each frame and handles any queued state change. ChangeState is where
 * transition side effects run, such as pausing and resuming audio and animations or resetting
 * subsystems for the menu, before it assigns the new state and raises the change events. Server
 * requests for a player id and a clock offset are pumped from Update and retried through
 * InGameTimer entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Game : MonoBehaviour
{
    /// <summary>
    /// Assigned by Awake and then by ChangeState, which runs its transition side effects first;
    /// GameStateIs and other classes read it.
    /// </summary>
    public static GameState state;
    public static GameObject gOperator;
    public static TrackManager track;
    public static Run run;
    public static Enemy enemy;
    public static Background background;
    public static RunCamera runCamera;
    public static GameObject jumbotronCamera;
    public static Controller controller;
    public static Tutorial tutorial;
    public static GameObject player;
    public static RunUI ui;
    public static float viewDistance;
    public static Transform world;
    public static Transform SFX;
    public static AnnouncerAudio announcer;
    public static SoundPlayer soundLoud;
    public static SoundPlayer soundMedium;
    public static SoundPlayer soundSoft;
    public static SoundPlayer menuMusic;
    public static SoundPlayer gameMusic;
    public static SoundPlayer ambientSound;
    public static SoundPlayer soundLooping;
    public static DebugView debug;
    /// <summary>
    /// Created at static initialization, so it exists before Awake; Start calls its Init.
    /// </summary>
    public static PlayerProfile profile = new PlayerProfile();
    public static LeaderboardData leaderboardData;
    public static GameObject ground;
    private Powerup powerup;
    /// <summary>
    /// Pumped each frame by UpdateGameTimers; the retry timers below add and remove themselves
    /// here.
    /// </summary>
    public static List<InGameTimer> gameTimers = new List<InGameTimer>();
    private string sBackgroundParentName = "GameOperator";
    public static UIUseHeadstart HeadStart;
    public static GameSession mGameSession;
    public static CurrentTeamRankFinder mCurrentTeamRankFinder;
    public static int PersonalUpdateThreshold = 500;
    public static int TeamIncrementThreshold = 5000;
    public static bool LeaderboardThrottling = true;
    /// <summary>
    /// TimeSpan(days, hours, minutes, seconds): the four leaderboard limits are one day each, and
    /// the team contribution limit is two hours.
    /// </summary>
    public static TimeSpan PersonalLeaderboardUpdateTimeLimit = new TimeSpan(1, 0, 0, 0);
    public static TimeSpan TeamLeaderboardUpdateTimeLimit = new TimeSpan(1, 0, 0, 0);
    public static TimeSpan PersonalLeaderboardRequestTimeLimit = new TimeSpan(1, 0, 0, 0);
    public static TimeSpan TeamLeaderboardRequestTimeLimit = new TimeSpan(1, 0, 0, 0);
    public static TimeSpan TeamContributionTimeLimit = new TimeSpan(0, 2, 0, 0);
    public static event StateChangeHandler GameStateChangeEvent;
    public static event UpdateStatHandler StatUpdateEvent;
    public static event EndTutorialHandler EndTutorialEvent;

    /// <summary>
    /// Static fields keep their values across scene loads, which is why Awake sets this back to
    /// false.
    /// </summary>
    public static bool mAutoStart = false;
    public static bool allSoundsMuted = false;
    /// <summary>
    /// Objects waiting to be deactivated at the end of the current frame; see EnableObject.
    /// </summary>
    private static List<GameObject> mObjectsToDisable = new List<GameObject>();

    /// <summary>
    /// Each flag records whether its source was playing when PauseAudio ran, so UnpauseAudio
    /// restarts only those sources.
    /// </summary>
    private static bool AudioPauseFlag_soundLoud = false;
    private static bool AudioPauseFlag_soundMedium = false;
    private static bool AudioPauseFlag_soundSoft = false;
    private static bool AudioPauseFlag_ambientSound = false;
    private static bool AudioPauseFlag_soundLooping = false;

    private void Awake()
    {
        // The SaveData prefab is instantiated only when no object with that name exists, so
        // reloading the scene does not create a second copy.
        if (GameObject.Find("SaveData") == null)
        {
            Instantiate(Resources.Load("SaveData") as GameObject);
        }

        Shader.WarmupAllShaders();

        // Definition tables are loaded before any subsystem reference is taken, so components that
        // run later can rely on them.
        PlayerProfile.LoadExpTable();
        Customize.LoadJerseyDefinitions();
        Customize.LoadSkinColorDefinitions();
        Powerup.PowerupDefs = Powerup.LoadDefinitions();

        Game.gOperator = base.gameObject;
        Game.debug = base.gameObject.GetComponent<DebugView>();
        Game.viewDistance = RenderSettings.fogEndDistance;
        Game.state = GameState.loading;
        Game.tutorial = new Tutorial();
        Game.track = base.gameObject.GetComponent<TrackManager>();
        // GameObject.Find returns null for a missing or inactive object, and the following
        // .transform or GetComponent then throws. Every name listed here must therefore exist and
        // be active in the scene.
        Game.world = GameObject.Find("world").transform;
        Game.soundLoud = GameObject.Find("soundLoud").GetComponent<SoundPlayer>();
        Game.soundMedium = GameObject.Find("soundMedium").GetComponent<SoundPlayer>();
        Game.soundSoft = GameObject.Find("soundSoft").GetComponent<SoundPlayer>();
        Game.soundLooping = GameObject.Find("soundLooping").GetComponent<SoundPlayer>();
        Game.menuMusic = GameObject.Find("menuMusic").GetComponent<SoundPlayer>();
        Game.gameMusic = GameObject.Find("gameMusic").GetComponent<SoundPlayer>();
        Game.ambientSound = GameObject.Find("ambientSound").GetComponent<SoundPlayer>();
        Game.announcer = GameObject.Find("announcer").GetComponent<AnnouncerAudio>();
        Game.SFX = GameObject.Find("Main Camera/SFX").transform;
        Game.player = GameObject.Find("player");
        Game.run = Game.player.GetComponent<Run>();
        Game.runCamera = GameObject.Find("Main Camera").GetComponent<RunCamera>();
        Game.jumbotronCamera = GameObject.Find("Jumbotron Camera");
        Game.enemy = GameObject.Find("enemy").GetComponent<Enemy>();
        Game.background = GameObject.Find(this.sBackgroundParentName).GetComponent<Background>();
        Game.ground = GameObject.Find("groundCollider");
        mAutoStart = false;
        GameObject hudui = GameObject.Find("GAMEHUDUI");
        // The HUD is optional; later code checks Game.ui for null before using it.
        if (hudui)
        {
            Game.ui = GameObject.Find("GAMEHUDUI").GetComponent<RunUI>();
        }
        Game.track.currentSet = eTileSet.GameTile;
        Game.leaderboardData = new LeaderboardData();
        // These components are added at runtime to this same object, so each scene load creates
        // fresh instances.
        Game.mGameSession = (GameSession)gOperator.AddComponent(typeof(GameSession));
        Game.mCurrentTeamRankFinder = (CurrentTeamRankFinder)gOperator.AddComponent(typeof(CurrentTeamRankFinder));
        Game.controller = (Controller)gOperator.AddComponent(typeof(Controller));
    }

    private void Start()
    {
        // Start runs after every Awake in the scene, so the static references it uses are already
        // set.
        profile.Init();
        Game.debug.SkipTutorial();
        Game.menuMusic.PlayMenuMusic(0f);
        Game.ambientSound.PlayAmbientStadium();
        Game.announcer.Intro(1f);
        // Both server requests start here; their loaders are then pumped from Update until they
        // call back.
        this.initiateSolleviaPlayerRegistration();
        this.StartSessionGmtMarker();
        Game.mCurrentTeamRankFinder.Init();
        Game.profile.IncrementTotalSessions();
        Game.mGameSession.InitTimers();
        Customize.UpdateTeamIcons();
        Customize.UpdatePlayerPanelButton();
        mCurrentTeamRankFinder.Init();
    }

    public static void AutoStart()
    {
        mAutoStart = true;
    }

    private void Update()
    {
        // Nothing else updates while loading. On the frame IsReady first passes, the switch to
        // menu happens and the rest of Update runs in that same frame.
        if (state == GameState.loading)
        {
            if (IsReady())
            {
                Game.ChangeState(GameState.menu);
            }
            else
            {
                return;
            }
        }
        // Order matters: the runner updates before the enemy and the camera, so both see the
        // runner's position for this frame.
        this.UpdateGameTimers();
        tutorial.Update();
        Customize.UpdateJerseyNameChange();
        Game.track.UpdateTrack();
        Game.background.BackgroundUpdate();
        Game.run.RunUpdate();
        Game.enemy.UpdateEnemy();
        Game.runCamera.UpdateCamera();
        Game.leaderboardData.Update();

        // A one-shot request: AutoStart sets it, and the first Update past loading consumes it.
        if (mAutoStart)
        {
            Game.ChangeState(GameState.gameIntro);
            mAutoStart = false;
        }
        if (mSolleviaPlayerIdLoader != null)
        {
            mSolleviaPlayerIdLoader.Update();
        }
        if (mServerSessionGmtRpc != null)
        {
            mServerSessionGmtRpc.Update();
        }
        // A queued change is retried every frame until its start time passes. If the target
        // already equals the current state, the flag stays set but nothing happens.
        if (Game.GameStateQued && Game.NextGameState != Game.state)
        {
            Game.WaitForNextState(Game.NextGameState);
        }
        // One coroutine is started each frame; it waits for the end of the frame and then
        // deactivates whatever DisableObject collected.
        base.StartCoroutine("OnEndOfFrame");
    }

    /// <summary>
    /// Activates the object immediately and cancels a pending deactivation of it.
    /// Objects passed to DisableObject are deactivated at the end of the frame, after all components have been updated.
    /// This matters when an object is deactivated and activated again within the same frame - components that depend
    /// on being updated before the object is switched off keep their proper sequence of function calls.
    /// </summary>
    /// <param name="_gameObject">Target game object.</param>
    public static void EnableObject(GameObject _gameObject)
    {
        // Removing the pending entry stops the end-of-frame flush from switching the object off
        // again after this call.
        int index = mObjectsToDisable.IndexOf(_gameObject);
        if (index != -1)
        {
            mObjectsToDisable.RemoveAt(index);
        }
        _gameObject.SetActive(true);
    }

    /// <summary>
    /// Adding the same object twice has no effect; the object stays active until the end of the
    /// frame.
    /// </summary>
    public static void DisableObject(GameObject _gameObject)
    {
        if (!mObjectsToDisable.Contains(_gameObject))
        {
            mObjectsToDisable.Add(_gameObject);
        }
    }

    private System.Collections.IEnumerator OnEndOfFrame()
    {
        yield return new WaitForEndOfFrame();
        foreach (GameObject _gameObject in mObjectsToDisable)
        {
            _gameObject.SetActive(false);
        }
        // The list is cleared after the flush, so each object is deactivated once per request.
        mObjectsToDisable.Clear();
    }

    private static GameState NextGameState;
    private static float NextStateStartTime;
    private static bool GameStateQued;

    /// <summary>
    /// startTime is a delay in seconds on the Time.fixedTime clock; for example, fixedTime 10 and
    /// startTime 2 give a start time of 12. Only one change can be pending, so a second call
    /// replaces the first.
    /// </summary>
    public static void QueGameState(GameState nextState, float startTime)
    {
        NextStateStartTime = Time.fixedTime + startTime;
        NextGameState = nextState;
        GameStateQued = true;
    }

    private static void WaitForNextState(GameState nextState)
    {
        if (Time.fixedTime >= NextStateStartTime)
        {
            // The flag is cleared before the continue check, so a refused continue drops the
            // queued change rather than retrying it.
            Game.GameStateQued = false;
            
            // Resuming from conclusion goes through paused first: after Continue,
            // ChangeState(paused) takes the conclusion branch that resets the runner and enemy,
            // and then ChangeState(gamePlay) runs from paused.
            if (Game.state == GameState.conclusion && nextState == GameState.gamePlay)
            {
                bool flag = Game.run.score.ActivateContinue();
                if (flag)
                {
                    Game.run.Continue();
                    Game.ChangeState(GameState.paused);
                }
                else
                {
                    return;
                }
            }
            Game.ChangeState(nextState);
        }
    }

    public static void ChangeState(GameState newState)
    {
        // Audio is paused only on entering paused and resumed only on leaving it, so repeated
        // paused transitions do not overwrite the saved playing flags.
        if(newState == GameState.paused && state != GameState.paused)
        {
            PauseAudio();
        }

        if(state == GameState.paused && newState != GameState.paused)
        {
            UnpauseAudio();
        }

        // Invalid transitions are only logged; the state is still assigned and the events still
        // fire after the switch.
        switch (newState)
        {
            case GameState.paused:
                // Entering paused from conclusion resets the runner and enemy for a continue
                // instead of freezing animations.
                if (Game.state == GameState.conclusion)
                {
                    Game.run.ResetRunner();
                    Game.enemy.NewGame();
                }
                else if (Game.state == GameState.gamePlay || Game.state == GameState.gameIntro)
                {
                    // Freezes the animations of the runner, the enemy and the animated obstacles,
                    // then plays the timeout and pause sounds.
                    Game.run.PauseAnimations();
                    Game.enemy.PauseAnimations();
                    PauseAllObstaclePlayerAnimations();
                    Game.announcer.ScheduleAudio("Timeout", 0f);
                    Game.soundMedium.Play("pause");
                }
                else
                {
                    Debug.LogError("Invalid state transition: " + Game.state.ToString() + " -> " + newState.ToString());
                }
                break;
            case GameState.gamePlay:
                // Starting play from the intro returns the world root to the origin and starts the
                // runner's game.
                if (Game.state == GameState.gameIntro)
                {
                    if (Game.debug.restartTutorial)
                    {
                        Game.tutorial.Reset();
                    }
                    Game.world.transform.position = Vector3.zero;
                    if (Game.ui != null)
                    {
                        Game.HeadStart.UpdateCount();
                        Game.ui.HandleUITransition(Game.state, newState);
                    }
                    Game.run.StartGame();
                }
                else if (Game.state >= GameState.paused)
                {
					Game.run.ResumeAnimations();
                    Game.enemy.ResumeAnimations();
                    ResumeAllObstaclePlayerAnimations();
                    Game.run.SetDoneContinuing();
                    if (Game.ui != null)
                    {
                        Game.ui.HandleUITransition(Game.state, newState);
                    }
                }
                else if (Game.state == GameState.conclusion)
                {
                    // From conclusion, animations are frozen again and the overtime announcement
                    // is scheduled before the runner restarts.
                    Game.run.PauseAnimations();
                    Game.enemy.PauseAnimations();
                    PauseAllObstaclePlayerAnimations();
                    Game.announcer.ScheduleAudio("OVERTIME", 0f);
                    Game.run.StartGame();
                    if (Game.ui != null)
                    {
                        Game.ui.HandleUITransition(Game.state, newState);
                    }
                }
                else
                {
                    Debug.LogError("Invalid state transition: " + Game.state.ToString() + " -> " + newState.ToString());
                }
                break;
            case GameState.menu:
                // On the first menu after loading with the tutorial active, this plays the main
                // panel's slide animation in reverse, starting at 0.3 seconds with speed -1 so it
                // runs back toward the start, and shows the tutorial's initial popup.
                if (Game.state == GameState.loading && Game.tutorial.IsActive() && Game.ui != null)
                {
                    GameObject panel = RunUI.GetGameHud().Find ("_Panel Main").gameObject;
                    Animation anim = panel.GetComponent<Animation> ();
                    anim.Rewind ("Main Slide Up");
                    anim.enabled = true;
                    anim.animation["Main Slide Up"].time = 0.3f;
                    anim.animation["Main Slide Up"].speed = -1f;
                    anim.Play ();

                    Game.tutorial.GetInitialPopup ().gameObject.SetActive (true);
                }
                
                // Leaving a paused tutorial for the menu shuts the tutorial off and plays the same
                // reversed panel slide.
                if (Game.state == GameState.paused && Game.tutorial.IsActive())
                {
                    Game.tutorial.AllOff();
                    Game.tutorial.SetActive(false);
                    GameObject panel = RunUI.GetGameHud().Find ("_Panel Main").gameObject;
                    Animation anim = panel.GetComponent<Animation> ();
                    anim.Rewind ("Main Slide Up");
                    anim.enabled = true;
                    anim.animation["Main Slide Up"].time = 0.3f;
                    anim.animation["Main Slide Up"].speed = -1f;
                    anim.Play ();
                }
                if (Game.state == GameState.tutorialConclusion || Game.state == GameState.loading)
                {
                    if (Game.ui != null)
                    {
                        Game.ui.HandlePanelTransition(Panels.Pregame, Panels.Main);
                    }
                }
                // Every entry into the menu resets the world origin and all subsystems for a new
                // run, whatever the previous state was.
                Game.world.transform.position = Vector3.zero;
                Game.run.NewGame();
                Game.enemy.NewGame();
                Game.track.NewGame();
                Game.background.NewGame();
                Game.runCamera.NewGame();
                Game.run.ResetAnimation();
                Game.run.ResumeAnimations();
                Game.enemy.ResumeAnimations();
                Game.run.IntroAnimationState();
                if (Game.ui != null)
                {
                    Game.ui.HandleUITransition(Game.state, newState);
                    Game.ui.transform.Find("HUD Main/ScoreChild").gameObject.SetActive(true);
                }
                // Once the loader reports ready, the loading UI root is destroyed.
                if (GameObject.Find("GameLoader") && GameObject.Find("GameLoader").GetComponent<LoadGame>().IsReady() && GameObject.Find("UI Root (2D)"))
                {
                    UnityEngine.Object.Destroy(GameObject.Find("UI Root (2D)"));
                }
                // EndTutorialEvent is raised only when the tutorial is inactive and a TutorialUI
                // object exists.
                if (!Game.tutorial.IsActive() && GameObject.Find("TutorialUI") && Game.EndTutorialEvent != null)
                {
                    Game.EndTutorialEvent();
                }
                break;
            case GameState.conclusion:
            case GameState.tutorialConclusion:
                if (Game.state == GameState.gamePlay || Game.state == GameState.paused)
                {
                    if (Game.ui != null)
                    {
                        Game.ui.HandleUITransition(Game.state, newState);
                    }
                }
                else
                {
                    Debug.LogError("Invalid state transition: " + Game.state.ToString() + " -> " + newState.ToString());
                }
                break;
            case GameState.loading:
            default:
                break;
        }
        Debug.Log("Game state: " + Game.state.ToString() + " -> " + newState.ToString());
        // The state is assigned before the events fire, so handlers see the new value.
        Game.state = newState;
        if (Game.GameStateChangeEvent != null)
        {
            Game.GameStateChangeEvent();
        }
        if (Game.StatUpdateEvent != null)
        {
            Game.StatUpdateEvent();
        }
        if (Game.ui != null)
        {
            Game.ui.DoUpdateWalletLabelEvent();
        }
    }

    public static bool GameStateIs(GameState stateToCheck)
    {
        return state == stateToCheck;
    }

    public static void PauseAllObstaclePlayerAnimations()
    {
        List<GameObject> listOfAnimatedObs = GetAllAnimatedObstacles();
        foreach (GameObject ob in listOfAnimatedObs)
        {
            Obstacle obScript = ob.GetComponent<Obstacle>();
            // Obstacles without an animator are skipped.
            if (obScript.HasAnimator())
            {
                obScript.PauseAnimations();
            }
        }
    }

    public static void ResumeAllObstaclePlayerAnimations()
    {
        List<GameObject> listOfAnimatedObs = GetAllAnimatedObstacles();
        foreach (GameObject ob in listOfAnimatedObs)
        {
            Obstacle obScript = ob.GetComponent<Obstacle>();
            if (obScript.HasAnimator())
            {
                obScript.ResumeAnimations();
            }
        }
    }

    public static List<GameObject> GetAllAnimatedObstacles()
    {
        List<GameObject> listOfAnimatedObs = new List<GameObject>();
        // Iterating a Transform yields only its direct children, so only immediate children of
        // each active tile that carry ObstaclePlayer or ObstacleEnemy are collected.
        foreach (GameObject tile in TrackManager.activeTiles)
        {
            foreach (Transform child in tile.transform)
            {
                if (child.gameObject.GetComponent<ObstaclePlayer>() || child.gameObject.GetComponent<ObstacleEnemy>())
                {
                    listOfAnimatedObs.Add(child.gameObject);
                }
            }
        }
        return listOfAnimatedObs;
    }

    public bool IsReady()
    {
        bool ready = false;
        // Runner, track and background must all be ready. If a GameLoader object exists, its
        // LoadGame and the HUD must also be ready; without a GameLoader, those two checks are
        // skipped.
        if (Game.run != null && Game.run.IsReady() && Game.track != null && Game.track.IsReady()
            && Game.background != null && Game.background.IsReady())
        {
            ready = true;
        }
        else
        {
            return false;
        }
        if (GameObject.Find("GameLoader") != null)
        {
            if (GameObject.Find("GameLoader").GetComponent<LoadGame>().IsReady())
            {
                ready = true;
            }
            else
            {
                return false;
            }
            if (Game.ui != null && Game.ui.IsReady())
            {
                ready = true;
            }
            else
            {
                return false;
            }
        }
        return ready;
    }

    public void UpdateGameTimers()
    {
        // Iterates a copy of the list because a timer's callback can add or remove timers, as the
        // retry timers below do, and changing a list during enumeration would throw.
        new List<InGameTimer>(Game.gameTimers).ForEach(delegate(InGameTimer timer)
        {
            timer.Update();
        });
    }

    public static void AssignHeadStart(UIUseHeadstart h)
    {
        Game.HeadStart = h;
    }

    public static bool IsStateQueued()
    {
        return Game.GameStateQued;
    }

    private static void PauseSource(AudioSource source, out bool wasPlaying)
    {
        // Reports whether the source was playing and pauses it only in that case.
        wasPlaying = source.isPlaying;
        if (source.isPlaying)
        {
            source.Pause();
        }
    }

    private static void ResumeSource(AudioSource source, ref bool wasPlaying)
    {
        // Play() is used to resume, and it continues a paused source from where it stopped.
        // wasPlaying is cleared either way so a second resume does nothing.
        if (wasPlaying)
        {
            source.Play();
        }
        wasPlaying = false;
    }

    public static void PauseAudio()
    {
        // Only these five effect and ambient players are paused; menuMusic and gameMusic are left
        // as they are.
        PauseSource(Game.soundLoud.audio, out AudioPauseFlag_soundLoud);
        PauseSource(Game.soundMedium.audio, out AudioPauseFlag_soundMedium);
        PauseSource(Game.soundSoft.audio, out AudioPauseFlag_soundSoft);
        PauseSource(Game.ambientSound.audio, out AudioPauseFlag_ambientSound);
        PauseSource(Game.soundLooping.audio, out AudioPauseFlag_soundLooping);
    }

    public static void UnpauseAudio()
    {
        ResumeSource(Game.soundLoud.audio, ref AudioPauseFlag_soundLoud);
        ResumeSource(Game.soundMedium.audio, ref AudioPauseFlag_soundMedium);
        ResumeSource(Game.soundSoft.audio, ref AudioPauseFlag_soundSoft);
        ResumeSource(Game.ambientSound.audio, ref AudioPauseFlag_ambientSound);
        ResumeSource(Game.soundLooping.audio, ref AudioPauseFlag_soundLooping);
    }

    #region Sollevia Data Fetching

    #region Init Player Sollevia Registraiton

    /// <summary>
    /// Make request if kongregateId is not set.
    /// Makes subsequent requests if response is not successful.
    /// </summary>
    public void initiateSolleviaPlayerRegistration()
    {
        // A stored id of 0 means the player is not registered yet; any other id is only logged.
        // The request is also skipped while a loader already exists.
        int existingPlayerId = Game.profile.GetSolleviaPlayerId();
        Debug.Log("PLAYER ID: " + existingPlayerId);
        if (existingPlayerId == 0 && mSolleviaPlayerIdLoader == null)
        {
            Debug.Log("Sollevia Player Id: Registration started");
            // Only create timer first time around.
            if (timerSolleviaPlayerFetch == null)
            {
                // The timer's callback is restartSolleviaPlayerRegistration, which drops the
                // loader and calls back into this method.
                timerSolleviaPlayerFetch = new InGameTimer(3f, restartSolleviaPlayerRegistration);
                Game.gameTimers.Add(timerSolleviaPlayerFetch);
            }
            bool isReachable = Reachability.IsConnected();
            // No loader is created while offline; only the timer is reset.
            if (isReachable && mSolleviaPlayerIdLoader == null)
            {
                mSolleviaPlayerIdLoader = new SolleviaPlayerIdLoader(setSolleviaPlayerId);
                mSolleviaPlayerIdLoader.Init();
            }
            if (timerSolleviaPlayerFetch != null)
            {
                timerSolleviaPlayerFetch.Reset();
            }
        }
        else
        {
            Debug.Log("Sollevia Player Id: " + existingPlayerId);
        }
    }

    public void setSolleviaPlayerId(Hashtable content)
    {
        // An empty table stores nothing, yet the timer and loader are still cleared, so this path
        // schedules no further retry.
        if (content.Count > 0)
        {
            // Hashtable returns null for a missing key, and Convert.ToInt32 turns null into 0.
            int playerId = Convert.ToInt32(content["playerId"]);
            Game.profile.SetSolleviaPlayerId(playerId);
            Debug.Log("Sollevia Player Id: Registered " + playerId);
            string accountName = Convert.ToString(content["gamerTag"]);
            Game.profile.SetAccountName(accountName);
            Debug.Log("Sollevia accountName : Registered " + accountName);
            // Saved immediately so the id survives a restart.
            SaveData.Save();
        }
        _clearSolleviaPlayerRegistrationTimer();
        mSolleviaPlayerIdLoader = null;
    }

    /// <summary>
    /// The loader is dropped before re-initiating, because initiateSolleviaPlayerRegistration skips the
    /// request while a loader exists.
    /// </summary>
    private void restartSolleviaPlayerRegistration()
    {
        Debug.Log("SolleviaPlayerId: Initiating subsequent request");
        _clearSolleviaPlayerRegistrationTimer();
        mSolleviaPlayerIdLoader = null;
        initiateSolleviaPlayerRegistration();
    }

    private void _clearSolleviaPlayerRegistrationTimer()
    {
        if (timerSolleviaPlayerFetch != null)
        {
            timerSolleviaPlayerFetch.Stop();
            Game.gameTimers.Remove(timerSolleviaPlayerFetch);
            timerSolleviaPlayerFetch = null;
        }
    }

    #endregion Init Player Sollevia Registraiton

    #region Get server GMT time

    /// <summary>
    /// A non-null loader or RPC means a request is in flight; Update pumps it each frame, and its
    /// callback sets it back to null.
    /// </summary>
    private SolleviaPlayerIdLoader mSolleviaPlayerIdLoader;
    private InGameTimer timerSolleviaPlayerFetch;
    private ServerGmtRPC mServerSessionGmtRpc;
    private InGameTimer timerServerGmtRPC;

    public void StartSessionGmtMarker()
    {
        // Same retry pattern as player registration, with a timer created from 1f and
        // restartGmtServerRequest as its callback.
        if (timerServerGmtRPC == null)
        {
            timerServerGmtRPC = new InGameTimer(1f, restartGmtServerRequest);
            Game.gameTimers.Add(timerServerGmtRPC);
        }
        bool isReachable = Reachability.IsConnected();
        if (isReachable && mServerSessionGmtRpc == null)
        {
            mServerSessionGmtRpc = new ServerGmtRPC(SetServerGmtTime);
            mServerSessionGmtRpc.Init();
        }
        if (timerServerGmtRPC != null)
        {
            timerServerGmtRPC.Reset();
        }
    }

    private void _clearServerGmtRpcTimer()
    {
        if (timerServerGmtRPC != null)
        {
            timerServerGmtRPC.Stop();
            Game.gameTimers.Remove(timerServerGmtRPC);
            timerServerGmtRPC = null;
        }
    }

    public void restartGmtServerRequest()
    {
        Debug.Log("GMT time request");
        _clearServerGmtRpcTimer();
        mServerSessionGmtRpc = null;
        StartSessionGmtMarker();
    }

    public void SetServerGmtTime(Hashtable content)
    {
        // A response without a gmt entry leaves the stored offset unchanged but still clears the
        // timer and RPC.
        if (content.Count > 0)
        {
            if (content.ContainsKey("gmt"))
            {
                int gmtTime = Convert.ToInt32(content["gmt"]);
                // The offset is local UTC seconds minus server seconds: a local value of 1000
                // against a server value of 990 stores 10, meaning the client clock is ahead.
                int diff = Utilities.GetUTCNowAsUnixTimestamp() - gmtTime;
                Game.profile.SetClientServerGmtTimeOffset(diff);
            }
        }
        _clearServerGmtRpcTimer();
        mServerSessionGmtRpc = null;
    }

    #endregion Get server GMT time

    #endregion Sollevia Data Fetching
}
