/*
 * Bootstraps the game from the first scene. It applies inspector debug switches, requests the
 * tweak table over RPC with a local-file fallback, and loads the tutorial UI, menus and run scenes
 * additively in parallel coroutines. A progress bar found in the menus scene advances as the menus
 * and run scenes finish. IsReady turns true once the run scene's setup is done and the splash
 * screen starts fading out. Update must keep running until the tweaks reply arrives, because it
 * pumps the loader.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LoadGame : MonoBehaviour
{   // Debugging
    public bool wipeSave = false;
    public bool wipePowerups = false;
    public bool skipTutorial = false;
    public bool restartTutorial = false;
    public bool loadTilesFromXML = false;
    public bool removeLeaderboardThrottling = false;

    string[] LevelsToLoad;
    bool checkLevelLoaded;
    bool level2IsLoaded = false;
    bool isReady = false;
    private UISlider progressBar;
    private GameObject progressBarObj;
    
    TweaksLoader mTweaksLoader;

    /// <summary>
    /// This static flag makes only the first LoadGame instance in the process do the setup work.
    /// Later instances disable themselves in Awake, so their Start and Update never run.
    /// </summary>
    static bool isLoading = false;

    void Awake()
    {
        if(isLoading)
        {
            enabled = false;
            return;
        }
        isLoading = true;
        LevelsToLoad = new string[] { "TutorialUI", "Menus", "DaveRun" };
        // These write the tutorial flag straight to save data before Start runs.
        if (skipTutorial)
            SaveData.SetInt(PlayerProfile.eSaveDataKey.TutorialCompleted.ToString(), 1);
        if (restartTutorial)
            SaveData.SetInt(PlayerProfile.eSaveDataKey.TutorialCompleted.ToString(), 0);
        if (removeLeaderboardThrottling)
            Game.LeaderboardThrottling = false;
    }

    void Start()
    {
        if (wipeSave)
            SaveData.Delete();
        if (wipePowerups)
            DebugView.WipePowerups();
        if (mTweaksLoader == null)
        {
            // Created once. doTweaksLoad clears the field, which stops Update from pumping it.
            mTweaksLoader = new TweaksLoader(doTweaksLoad);
            mTweaksLoader.Init();
        }
        foreach (string lev in LevelsToLoad)
        {
            // Each scene loads in its own coroutine, so they can finish in any order.
            StartCoroutine(WaitForLevelLoad(lev));
        }

    }

    public void Update()
    {
        if (mTweaksLoader != null)
        {
            mTweaksLoader.Update();
        }
    }

    /// <summary>
    /// An empty reply, or one without a "content" table, falls back to the local tweak file.
    /// Otherwise keys and values are converted to strings for the tweak table.
    /// </summary>
    public void doTweaksLoad(Hashtable content)
    {
        if (content.Count > 0)                                     // Verification on content - we verify anything else if we got anything
        {
            Debug.Log("Tweaks loaded from RPC");
            Hashtable response = (Hashtable)content["content"];
            if (response == null)         
            {
                DoLocalTweakLoad();
            }
            else
            {
                Dictionary<string, string> tweaksDictionary = new Dictionary<string, string>();
                foreach (DictionaryEntry entry in response)
                {
                    tweaksDictionary.Add(entry.Key.ToString(), entry.Value.ToString());
                }
                Tweaks.OnTweakTableReceived(tweaksDictionary);
            }
        }
        else
        {
            DoLocalTweakLoad();
        }
        mTweaksLoader = null;
    }
    void DoLocalTweakLoad()
    {
        Debug.Log("Unable to load Tweaks RPC data - pulling from file instead");
        Dictionary<string, string> tweaksDictionary = Tweaks.GetLocalTweakTable();
        Tweaks.OnTweakTableReceived(tweaksDictionary);
    }

    private IEnumerator WaitForLevelLoad(string levelname)
    {
        AsyncOperation async = Application.LoadLevelAdditiveAsync(levelname);
        yield return async;
        if (levelname == "Menus")
        {
            progressBarObj = GameObject.Find("Level Loading Progress Bar");
            if (progressBarObj != null)
            {
                progressBar = progressBarObj.GetComponent<UISlider>();
                // Each step below adds 0.0769, about 1/13. Five steps here and eight in the run
                // branch make 13, which comes to about 0.9997 and fills the bar.
                progressBar.numberOfSteps = 14;
                progressBar.sliderValue = 0;
            }
            for (int i = 0; i < 5; i++)
            {
                progressBar.sliderValue = progressBar.sliderValue + 0.0769f;
                yield return new WaitForSeconds(0.1f); 
            }
            Debug.Log("loaded Menus");
        }
        if (levelname == "DaveRun")
        {
            // progressBar must already have been set by the menus branch when these lines run.
            CompositeEnemyTextures.CompEnemyTextures();    
            yield return new WaitForSeconds(0.1f);
            progressBar.sliderValue = progressBar.sliderValue + 0.0769f;
            Customize.SetSkinColor(PlayerProfile.GetSkinColor());
            Customize.SetJerseyFromPrefs();
            yield return new WaitForSeconds(0.1f);
            progressBar.sliderValue = progressBar.sliderValue + 0.0769f;
            for (int i = 0; i < 6; i++)
            {
                progressBar.sliderValue = progressBar.sliderValue + 0.0769f;
                yield return new WaitForSeconds(0.1f);
            }
            Debug.Log("loaded DaveRun");
            if (progressBarObj != null)
            {
                progressBarObj.SetActive(false);
            }
            // Fades the splash screen out quickly before the ready flag is set.
            GameObject splashScreenObj = GameObject.Find("Screen Loading/SplashScreen");
            if (splashScreenObj != null)
            {
            UIFadeIn loadScreenFadeIn = splashScreenObj.GetComponent<UIFadeIn>();
            loadScreenFadeIn.FadeSpeed = 500f;
            loadScreenFadeIn.DoFadeOut();
            }
            isReady = true;
        }
    }

    public bool IsReady()
    {
        return isReady;
    }
}
