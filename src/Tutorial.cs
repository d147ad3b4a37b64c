/*
 * Drives the in-run tutorial. Track triggers call its step methods by name through CallFunction.
 * Each step method saves the step to the profile and shows a timed instruction, prompt, compliment
 * or retry popup under the scene object TutorialPanel. Show paths first call AllOff to hide the
 * earlier popups, and fadeTimer, ticked from Update while isActive, fades whichever popup is held
 * in currentPopup. Tiles are handed out in order by GetNextTile, and running out of tiles ends the
 * course. After the player picks a team and a name, FinishTutorial either saves an unchanged name
 * directly or starts a name-check RPC; that answer, or a timeout polled in UpdateUsernameChange,
 * leads to ContinueToMainMenu, which marks the tutorial done in save data and brings back the main
 * menu.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Reflection;

public class Tutorial
{
    /// <summary>
    /// Pool tiles are named with this prefix plus a zero-based index, so GetNextTile asks for
    /// TutorialTile0, then TutorialTile1, and so on.
    /// </summary>
    public const string sTutorialTile = "TutorialTile";
    /// <summary>
    /// Fade lengths in seconds for TweenAlpha.Begin: the quick one for fade-ins and compliments,
    /// the slow one for instruction fade-outs.
    /// </summary>
    public const float sQuickFade = 0.4f;
    public const float sSlowFade = 1.0f;
    /// <summary>
    /// Timer lengths for InGameTimer: an instruction stays up for 2.2 before its slow fade, a
    /// compliment for 1.4 before a quick fade, and the completion screen waits 2.2 before
    /// ChooseTeam.
    /// </summary>
    public const float sInstructionDuration = 2.2f;
    public const float sPromptDuration = 1.4f;
    /// <summary>
    /// Seconds UpdateUsernameChange waits for a name RPC answer, measured with
    /// Time.realtimeSinceStartup so a paused timeScale does not stall the timeout.
    /// </summary>
    public const float requestTimeout = 7f;
    
    /// <summary>
    /// Index of the tile GetNextTile returns next; it advances even when the tile is missing, and
    /// ResetTutorialStep sets it back to the saved step.
    /// </summary>
    private int nextTile = 0;
    public bool isActive = true;
    
    /// <summary>
    /// Walks through compliments in order and wraps to 0 after the last, so the fifth Congratulate
    /// shows the first text again.
    /// </summary>
    private int complimentIndex = 0;

    /// <summary>
    /// Each entry is both the shown text and the name passed to the announcer's ScheduleAudio.
    /// </summary>
    private string[] compliments =
    {
        "AWESOME!",
        "GREAT!",
        "FANTASTIC!",
        "YOU GOT IT!"
    };

    /// <summary>
    /// Cached TutorialPanel, shared by every instance; GetTutorialUI looks it up again while it
    /// compares equal to null, which in Unity includes a destroyed object.
    /// </summary>
    public static GameObject TutorialUI;
    /// <summary>
    /// Popup that FadeCurrent and FadeCurrentSlow fade out; Prompt, Instructions and Congratulate
    /// set it.
    /// </summary>
    public Transform currentPopup;
    /// <summary>
    /// Static, so Reset's new Tutorial replaces the timer for all callers; Instructions and
    /// Congratulate also swap in new timers with other callbacks.
    /// </summary>
    public static InGameTimer fadeTimer;
    /// <summary>
    /// Set by TutorialCompleted so that Update walks the runner forward until its z reaches 14.
    /// </summary>
    public bool mRunIntoDistance;
    public bool courseCompleted = false;
    
    /// <summary>
    /// Pending name-check RPC; while it is set, ContinueToMainMenu may run without being forced.
    /// </summary>
    private NameValidatorRPC mAccountNameValidator = null;
    public string mAccountName = null;
    /// <summary>
    /// Real time the RPC was sent; null means no request is being timed.
    /// </summary>
    float? requestTime = null;

    /// <summary>
    /// Starts with an instruction-length timer bound to FadeCurrent, then reads the saved
    /// completion flag to set isActive.
    /// </summary>
    public Tutorial(){
        fadeTimer = new InGameTimer(sInstructionDuration,new InGameTimer.DelFunction(FadeCurrent));
        CheckForTutorial();
    }
    
    public bool IsActive()
    {
        return isActive;
    }
    
    /// <summary>
    /// Tile most recently handed out by GetNextTile; this is -1 before the first call.
    /// </summary>
    public int GetLastTile()
    {
        return nextTile - 1;
    }
    
    public static GameObject GetTutorialUI()
    {
        if(TutorialUI == null)
        {
            TutorialUI = GameObject.Find("TutorialPanel");
        }
        
        return TutorialUI;
    }
    
    /// <summary>
    /// Update calls this outside its isActive check, so the poll keeps running after
    /// ContinueToMainMenu has cleared isActive.
    /// </summary>
    public void UpdateUsernameChange()
    {
        if( mAccountNameValidator != null )
            mAccountNameValidator.Update();

        // The timeout applies only while the connecting dialog is still up; a request sent at
        // 100.0 s times out on the first frame after 107.0 s.
        if (requestTime != null && requestTime + requestTimeout < Time.realtimeSinceStartup
            && UIMessageDialog.IsShowing(MessageDialogType.NameIsChanging))
        {
            // Aborting waiting for the response
            requestTime = null;

            // Report to the user
            UIMessageDialog.Hide(MessageDialogType.NameIsChanging);
            UIMessageDialog.Show(MessageDialogType.BadPlayerName, "Could not contact the server!", true);
            
            // Continue to main menu; a later answer is dropped
            ContinueToMainMenu(false);
            // This has to come after ContinueToMainMenu(false), which only proceeds while the
            // validator is still set.
            mAccountNameValidator = null;
        }
    }
    
    /// <summary>
    /// Each frame it shows the tamper notice, ticks the fade timer and moves the runner in only
    /// while active, but always polls the name change.
    /// </summary>
    public void Update()
    {
        if (isActive)
        {
            // Clearing the flag after showing the dialog means the notice appears once rather than
            // every frame.
            if(SaveData.mTamperDetected)
            {
                Debug.Log("SaveData: Save file corrupted, game has been reset.");

                UIMessageDialog.Show(MessageDialogType.TamperDetected, "Save file was corrupted. Game has been reset.", true);
                SaveData.mTamperDetected = false;
            }
            fadeTimer.Update();
            
            if(mRunIntoDistance)
            { //move the runner into the check position
                // Translates by GetPlayerSpeed() times deltaTime each frame and stops once z
                // reaches 14.
                if(Game.run.runner.transform.position.z < 14)
                    Game.run.runner.Translate(new Vector3(0,0,Game.run.GetPlayerSpeed() * Time.deltaTime));    
            }
        }
        
        UpdateUsernameChange();
    }

    /// <summary>
    /// isActive follows the saved TutorialCompleted flag: 0 keeps the tutorial active, and any
    /// other value turns it off.
    /// </summary>
    public void CheckForTutorial()
    {
        if (IsTutorialCompleted())
        {
            isActive = false;
        }
        else
        {
            isActive = true;
        }
    }

    /// <summary>
    /// Picks one of two retry messages with equal odds, each with its own announcer clip, shows
    /// RetryScreen and clears the back-button target.
    /// </summary>
    public void FailPopup()
    {
        if (GetRetryUI() != null)
        {
            AllOff();
            if(UnityEngine.Random.value < .5f)
            {
                SetMessage(GetRetryUI(),"Try again!");
                Game.announcer.ScheduleAudio("Tryagain",0);
            }
            else
            {
                SetMessage(GetRetryUI(),"You can do it!");
                Game.announcer.ScheduleAudio("Youcandoit",0);
            }
            GetRetryUI().gameObject.SetActive(true);
            RunUI.SetNextBackbuttonButton(null);
        }
    }

    /// <summary>
    /// Hides RetryScreen, returns to the menu state and auto-starts a new run, then points the back
    /// button at the tutorial HUD's pause button if that child exists.
    /// </summary>
    public void OnRetryPressed()
    {
        if (GetRetryUI() != null)
        {
            GetRetryUI().gameObject.SetActive(false);
            
            Game.ChangeState(GameState.menu);
            Game.AutoStart();
            
            GameObject tutorialGameObject = GameObject.Find("TutorialPanel");
            Transform pauseButton = tutorialGameObject.transform.Find("TutorialHUD/PauseButton");
            
            if(pauseButton)
            {
                RunUI.SetNextBackbuttonButton(pauseButton.gameObject);
            }
        }
    }

    /// <summary>
    /// Each step trigger saves its index (0 to 6) through SetStep before showing its text, which
    /// lets ResetTutorialStep later set nextTile back to that step.
    /// </summary>
    public void LaneSwitchTrigger()
    {
        SetStep(0);

        if (GetInstructionsUI() != null)
        {
            GetInstructionsUI().Find("Arrow").gameObject.SetActive(false);
            // Only the lane step uses DoubleArrow; JumpTrigger switches back to the single Arrow,
            // and the slide, break and enemy steps only rotate that arrow.
            GetInstructionsUI().Find("DoubleArrow").gameObject.SetActive(true);
            Instructions("SWIPE SIDEWAYS TO SWITCH LANES!");
            Game.announcer.ScheduleAudio("sidewaystoswitchlanes",0);
        }
    }

    public void JumpTrigger()
    {
        SetStep(1);

        if (GetInstructionsUI() != null)
        {
            GetInstructionsUI().Find("Arrow").gameObject.SetActive(true);
            GetInstructionsUI().Find("DoubleArrow").gameObject.SetActive(false);
            GetInstructionsUI().Find("Arrow").transform.localEulerAngles = new Vector3(0,0,0);
            Instructions("SWIPE UP TO JUMP!");
            Game.announcer.ScheduleAudio("Swipeuptojump",0);
        }
    }

    public void SlideTrigger()
    {
        SetStep(2);

        if (GetInstructionsUI() != null)
        {
            // Turns the arrow 180 degrees so it points down; whether it is shown stays as
            // JumpTrigger left it.
            GetInstructionsUI().Find("Arrow").transform.localEulerAngles = new Vector3(0,0,180);
            Instructions("SWIPE DOWN TO SLIDE!");
            Game.announcer.ScheduleAudio("Swipedowntoslide",0);
        }
    }

    public void BreakTrigger()
    {
        SetStep(3);

        if (GetInstructionsUI() != null)
        {
            GetInstructionsUI().Find("Arrow").transform.localEulerAngles = new Vector3(0, 0, 180);
            Instructions("SLIDE TO BREAK CERTAIN OBSTACLES!");
            Game.announcer.ScheduleAudio("Slidetobreakcertainobstacles",0);
        }
    }

    public void EnemyTrigger()
    {
        SetStep(4);

        if (GetInstructionsUI() != null)
        {
            GetInstructionsUI().Find("Arrow").transform.localEulerAngles = new Vector3(0, 0, 0);
            Instructions("JUMP OVER DIVING PLAYERS!");
            Game.announcer.ScheduleAudio("Jumpoverdivingplayers",0);
        }
    }

    public void NoArrows1()
    {
        SetStep(5);

        if (GetInstructionsUI() != null)
        {
            // Hides the arrow for the unguided part of the course.
            GetInstructionsUI().Find("Arrow").gameObject.SetActive(false);
            Instructions("NOW TRY WITHOUT ARROWS!");
            Game.announcer.ScheduleAudio("Nowtrywithoutarrows",0);
        }
    }

    /// <summary>
    /// Changes no UI and only records step 6.
    /// </summary>
    public void NoArrows2()
    {
        SetStep(6);
    }
    
    /// <summary>
    /// The four swipe prompts share one Arrow child: up is 0 degrees, left 90, right -90 and down
    /// 180, each with its matching clip, before Prompt shows the panel.
    /// </summary>
    public void SwipeUp()
    {
        if (GetSwipePromptUI() != null)
        {
            Transform swipePrompt = GetSwipePromptUI();
            Transform arrow = swipePrompt.Find("Arrow");
            arrow.localEulerAngles = new Vector3(0,0,0);
            arrow.gameObject.animation.clip = arrow.animation["ArrowUp"].clip;
            arrow.gameObject.animation.Play();
            Prompt();
        }
    }

    public void SwipeLeft()
    {
        if (GetSwipePromptUI() != null)
        {
            Transform swipePrompt = GetSwipePromptUI();
            Transform arrow = swipePrompt.Find("Arrow");
            arrow.localEulerAngles = new Vector3(0,0,90);
            arrow.gameObject.animation.clip = arrow.animation["ArrowLeft"].clip;
            arrow.gameObject.animation.Play();
            Prompt();
        }
    }

    public void SwipeRight()
    {
        if (GetSwipePromptUI() != null)
        {
            Transform swipePrompt = GetSwipePromptUI();
            Transform arrow = swipePrompt.Find("Arrow");
            arrow.localEulerAngles = new Vector3(0,0,-90);
            arrow.gameObject.animation.clip = arrow.animation["ArrowRight"].clip;
            arrow.gameObject.animation.Play();
            Prompt();
        }
    }

    public void SwipeDown()
    {
        if (GetSwipePromptUI() != null)
        {
            Transform swipePrompt = GetSwipePromptUI();
            Transform arrow = swipePrompt.Find("Arrow");
            arrow.localEulerAngles = new Vector3(0,0,180);
            arrow.gameObject.animation.clip = arrow.animation["ArrowDown"].clip;
            arrow.gameObject.animation.Play();
            Prompt();
        }
    }

    /// <summary>
    /// Shows SwipePrompt at full alpha. It starts no timer, and AllOff has just stopped fadeTimer,
    /// so the prompt stays up until another popup or AllOff hides it.
    /// </summary>
    public void Prompt()
    {
        if (GetSwipePromptUI() != null)
        {
            AllOff();
            Transform swipePrompt = GetSwipePromptUI();
            currentPopup = swipePrompt;
            swipePrompt.gameObject.SetActive(true);
            swipePrompt.gameObject.GetComponent<UIPanel>().alpha = 1;
        }
    }

    /// <summary>
    /// AllOff stops the previous timer first; the new timer calls FadeCurrentSlow, so the text
    /// fades over 1 s once 2.2 s have passed.
    /// </summary>
    public void Instructions(string message)
    {
        if (GetInstructionsUI() != null)
        {
            AllOff();
            SetMessage(GetInstructionsUI(),message);
            Transform instructionsPrompt = GetInstructionsUI();
            FadeIn(instructionsPrompt);
            currentPopup = instructionsPrompt;
            instructionsPrompt.gameObject.SetActive(true);
            fadeTimer = new InGameTimer(sInstructionDuration,new InGameTimer.DelFunction(FadeCurrentSlow));
            fadeTimer.Reset();
        }
    }

    /// <summary>
    /// Reachable by name through CallFunction or from GetNextTile when no tile is found; it stops
    /// the run and starts the run-in via mRunIntoDistance.
    /// </summary>
    public void TutorialCompleted()
    {
        if (GetTutorialUI() != null)
        {
            AllOff();
        }

        courseCompleted = true;
        mRunIntoDistance = true;
        Game.run.StopRunning();
        Game.ChangeState(GameState.tutorialConclusion);
    }
    
    /// <summary>
    /// Runs once, only with a pending validator or when forced, so a repeat call after the validator
    /// is cleared or the tutorial has ended does nothing.
    /// </summary>
    private void ContinueToMainMenu(bool force = false)
    {
        if (isActive && (mAccountNameValidator != null || force == true))
        {
            isActive = false;
            
            // Writing 1 here makes IsTutorialCompleted return true, so a later CheckForTutorial
            // leaves the tutorial inactive.
            SaveData.SetInt(PlayerProfile.eSaveDataKey.TutorialCompleted.ToString(), 1);
    
            Transform enterName = GetTutorialUI().transform.Find("EnterName");
            enterName.gameObject.SetActive(false);
            Game.ui.ShowUIElement(GameObject.Find("HUD Main"));
            Game.ui.ShowUIElement(GameObject.Find("_Panel Main"));
    
            GameObject mainmenu = RunUI.GetGameHud().Find("_Panel Main").gameObject;
            Animation mainMenuAnim = mainmenu.GetComponent<Animation>();
            mainMenuAnim.Rewind("Main Slide Up");
            mainMenuAnim.enabled = true;
            
            mainMenuAnim.animation.clip = mainMenuAnim.animation["Main Slide Up"].clip;
            // Starting at 0.3 s with speed -1 plays Main Slide Up backwards toward its start, so
            // the menu moves opposite to that clip.
            mainMenuAnim.animation["Main Slide Up"].time = 0.3f;
            mainMenuAnim.animation["Main Slide Up"].speed = -1;
            mainMenuAnim.Play();
            
            Game.ChangeState(GameState.menu);
        }
    }
    
    /// <summary>
    /// Reads the typed name from the EnterName label. An unchanged name is saved and the game
    /// continues at once; a changed name starts a single validator and shows the connecting dialog.
    /// Pressing again while a request is pending reuses it and does not restart the timeout.
    /// </summary>
    public void FinishTutorial()
    {
        GameObject accountNameLabel = GetTutorialUI().transform.Find("EnterName/SportsNameInput/Label").gameObject;
        UILabel accountNameUILabel = accountNameLabel.GetComponent<UILabel>();
        mAccountName = accountNameUILabel.text;
        
        if(mAccountName == Game.profile.GetAccountName())
        {
             SetIntitialNames(mAccountName);
            
            // Update the account name at the in-game UI
            if(Game.ui) Game.ui.UpdateAccountName();
            
            // Name unchanged. Continuing to main menu
             ContinueToMainMenu(true);
        }
        else
        {
            // Check if Real Time Account name is available for the new playername.
            if( mAccountNameValidator == null ){
                mAccountNameValidator = new NameValidatorRPC(mAccountName, "gamerTag", AccountNameValidation);
                mAccountNameValidator.Init();

                // Set the time at the request for the waiting timeout
                requestTime = Time.realtimeSinceStartup;
            }    
            
            // Show the connecting window
            if (UIMessageDialog.IsShowing(MessageDialogType.NameIsChanging) == false) {
                UIMessageDialog.Show(MessageDialogType.NameIsChanging, "Connecting to server...", false);
            }
        }
    }
    
    /// <summary>
    /// Callback for the name RPC. ContinueToMainMenu runs while the validator is still set; it is
    /// cleared only at the end.
    /// </summary>
    public void AccountNameValidation(System.Collections.Hashtable content)
    {
        // Hide the connecting dialog before overwriting; answered, the request is no longer timed
        requestTime = null;
        UIMessageDialog.Hide(MessageDialogType.NameIsChanging);
        
        // This runs before the result is read, so the menu comes back whether or not the name was
        // accepted.
        ContinueToMainMenu(false);
        
        string error;
        if( NameValidator.GetRPCUsernameResponse( content, out error ) )
        {
            UIMessageDialog.Show(MessageDialogType.BadPlayerName, "Player name change success!", true);
        }
        else
        {
            UIMessageDialog.Show(MessageDialogType.BadPlayerName, error, true);
            // On rejection the typed name is dropped, and the profile's current name is saved
            // again below.
            mAccountName = Game.profile.GetAccountName();
        }
        
        SetIntitialNames(mAccountName);
        
        // Update the account name at the in-game UI
        if(Game.ui) Game.ui.UpdateAccountName();
        
        mAccountNameValidator = null;
    }

    /// <summary>
    /// Saves the account name together with a fixed player name and writes save data; an empty name
    /// saves nothing.
    /// </summary>
    void SetIntitialNames(string accountName)
    {
        
        if (accountName != String.Empty)
        {
             Game.profile.SetAccountName(accountName);
             Game.profile.SetPlayerName("RUSHER");
            SaveData.Save();
        }
    }

    /// <summary>
    /// Shows the completion screen and schedules ChooseTeam after 2.2 s with a timer added to
    /// Game.gameTimers. It also fills the name input with the current account name, so
    /// FinishTutorial sees the name as unchanged if the player doesn't edit it.
    /// </summary>
    public void ShowTutorialCompleted()
    {
        Transform tutorialCompletedPopup = GetTutorialCompletedUI();
        
        tutorialCompletedPopup.gameObject.SetActive(true);
        GetTutorialCompletedUI().gameObject.GetComponent<UIPanel>().alpha = 1;
        tutorialCompletedPopup.gameObject.animation.enabled = true;
        tutorialCompletedPopup.gameObject.animation.Play();
        
        InGameTimer tutCompleteTimer = new InGameTimer(sInstructionDuration,new InGameTimer.DelFunction(ChooseTeam));
        tutCompleteTimer.Reset();
        Game.gameTimers.Add(tutCompleteTimer);
       
        // Random.Range with ints excludes the upper bound, so this plays cheer1 or cheer2.
        Game.soundSoft.Play("cheer"+UnityEngine.Random.Range(1,3));
        Game.announcer.Compliment(1.0f);
        
        string name = Game.profile.GetAccountName();
        Transform tutorialUI = GetTutorialUI().transform;
        GameObject enterNameLabel = tutorialUI.Find("EnterName/SportsNameInput/Label").gameObject;
        UILabel enterNameInput = enterNameLabel.GetComponent<UILabel>();
        enterNameInput.text = name;
    }
    
    public void ChooseTeam()
    {
        if (GetTutorialUI() != null)
        {
            AllOff();
        }

        if (GetChooseTeamUI() != null)
        {
            GetChooseTeamUI().gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the next compliment with its audio and a cheer, fading in at once and fading out
    /// through a fresh FadeCurrent timer after 1.4 s.
    /// </summary>
    public void Congratulate()
    {
        if (GetCompletionUI() != null)
        {
            AllOff();
            Transform completionPopup = GetCompletionUI();
            FadeIn(completionPopup);
            
            string message = compliments[complimentIndex];
            Game.announcer.ScheduleAudio(compliments[complimentIndex],0);
            
            SetMessage(completionPopup,message);
            currentPopup = completionPopup;
            completionPopup.gameObject.SetActive(true);
            
            fadeTimer = new InGameTimer(sPromptDuration,new InGameTimer.DelFunction(FadeCurrent));
            fadeTimer.Reset();
            
            Game.soundSoft.Play("cheer"+UnityEngine.Random.Range(1,3));
            
            complimentIndex++;
            
            if(complimentIndex >= compliments.Length)
            {
                complimentIndex = 0;
            }
        }
    }

    /// <summary>
    /// Looks up TutorialTile plus nextTile in the pool. A missing tile ends the tutorial and
    /// returns null, and the index still advances either way.
    /// </summary>
    public GameObject GetNextTile()
    {
        Transform tile = Game.track.tilePoolTransform.Find(sTutorialTile+nextTile);
        GameObject go = tile != null ? tile.gameObject : null;
        if (go == null)
        {
            Debug.LogError("tutorial terminated early");
            TutorialCompleted();
        }
        nextTile++;
        
        return go;
    }

    /// <summary>
    /// Finds a public instance method by name on Game.tutorial and calls it with no arguments. An
    /// unknown name makes GetMethod return null, so Invoke throws and the error is only logged; a
    /// method that takes parameters also throws here.
    /// </summary>
    public void CallFunction(string method)
    {
        try
        {
            MethodInfo theMethod = Game.tutorial.GetType().GetMethod(method);
            theMethod.Invoke(Game.tutorial, null);
        }
        catch (Exception ex)
        {
            Debug.LogError("no function found " + ex.Message);
        }
    }

    public void ResetTutorialStep()
    {
        nextTile = Game.profile.tutorialStep;
    }

    /// <summary>
    /// Each getter returns null when TutorialPanel is missing, and Transform.Find also returns null
    /// when the named child is absent.
    /// </summary>
    public Transform GetRetryUI()
    {
        if (GetTutorialUI() == null)
        {
            return null;
        }

        return TutorialUI.transform.Find("RetryScreen");
    }

    public Transform GetInstructionsUI()
    {
        if (GetTutorialUI() == null)
        {
            return null;
        }

        return TutorialUI.transform.Find("InstructionPrompt");
    }

    public Transform GetInitialPopup()
    {
        if (GetTutorialUI() == null)
        {
            return null;
        }

        return TutorialUI.transform.Find("InitialPopup");
    }

    public Transform GetSwipePromptUI()
    {
        if (GetTutorialUI() == null)
        {
            return null;
        }

        return TutorialUI.transform.Find("SwipePrompt");
    }

    public Transform GetCompletionUI()
    {
        if (GetTutorialUI() == null)
        {
            return null;
        }

        return TutorialUI.transform.Find("CompletionPopup");
    }
    
    public Transform GetChooseTeamUI()
    {
        if (GetTutorialUI() == null)
        {
            return null;
        }
        
        return TutorialUI.transform.Find("ChooseTeam");
    }
    
    public Transform GetTutorialCompletedUI()
    {
        if (GetTutorialUI() == null)
        {
            return null;
        }
        
        return TutorialUI.transform.Find("TutorialCompleted");
    }

    /// <summary>
    /// The target popup needs a child named Body that carries a UILabel.
    /// </summary>
    public void SetMessage(Transform parent, string message)
    {
        if (GetTutorialUI() == null)
        {
            return;
        }            

        Transform body = parent.Find("Body");
        body.gameObject.GetComponent<UILabel>().text = message;
    }

    /// <summary>
    /// Tweens every direct child of currentPopup to alpha 0 over 0.4 s; the popup object itself
    /// stays active.
    /// </summary>
    public void FadeCurrent()
    {
        foreach (Transform child in currentPopup)
        {
            TweenAlpha.Begin(child.gameObject, sQuickFade, 0);
        }
    }
    
    public void FadeCurrentSlow()
    {
        foreach (Transform child in currentPopup)
        {
            TweenAlpha.Begin(child.gameObject, sSlowFade, 0);
        }
    }

    public void FadeIn(Transform popup)
    {
        foreach (Transform child in popup)
        {
            // Fades to full opacity, alpha 1.
            TweenAlpha.Begin(child.gameObject, sQuickFade, 1);
        }
    }

    public void FadeOut(Transform popup)
    {
        Transform completion = GetCompletionUI();
        foreach (Transform child in completion)
        {
            TweenAlpha.Begin(child.gameObject, sQuickFade, 0);
        }
    }
    
    public void Test()
    {
        foreach (Transform child in currentPopup)
        {
            TweenAlpha.Begin(child.gameObject, 1.0f, 0);
        }
    }

    /// <summary>
    /// Clears the saved flag first, so the new instance's CheckForTutorial reads 0 and starts
    /// active.
    /// </summary>
    public void Reset()
    {
        SaveData.SetInt(PlayerProfile.eSaveDataKey.TutorialCompleted.ToString(), 0);
        Game.tutorial = new Tutorial();
    }
    
    public void SetStep(int _step)
    {
        Game.profile.tutorialStep = _step;
    }

    public void FadeInUI()
    {
        if (Game.ui != null)
        {
            GameObject hudMain = GameObject.Find("HUD Main");
            Game.ui.ShowUIElement(hudMain);
        }
    }

    /// <summary>
    /// Deactivates instructions, completion and retry, but only sets the alpha of SwipePrompt and
    /// TutorialCompleted to 0. It then stops fadeTimer so a pending fade cannot reach the next
    /// popup.
    /// </summary>
    public void AllOff()
    {
        GetInstructionsUI().gameObject.SetActive(false);
        GetCompletionUI().gameObject.SetActive(false);
        GetSwipePromptUI().gameObject.GetComponent<UIPanel>().alpha = 0;
        GetTutorialCompletedUI().gameObject.GetComponent<UIPanel>().alpha = 0;
        GetRetryUI().gameObject.SetActive(false);
        fadeTimer.Stop();
    }

    public bool IsTutorialCompleted()
    {
        if ((SaveData.GetInt(PlayerProfile.eSaveDataKey.TutorialCompleted.ToString())) == 0)
        {
            return false;
        }

        return true;
    }

    public void SetActive(bool _state)
    {
        isActive = _state;
    }
}
