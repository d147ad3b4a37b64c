/*
 * Turns gameplay events into announcer voice lines. Each public event method picks a line, often
 * at random and often only with a set probability, and passes its string key to ScheduleAudio.
 * ScheduleAudio looks the clip up in the dictionary built in Start and appends it, with a play
 * time, to Run's shared scheduledAudio and scheduledAudioTiming lists instead of playing it. Most
 * clips own an InGameTimer that stops the same line from being queued again for a while. Start
 * builds the dictionary and registers the timers in Run.audioTimers, so it must run before any
 * event method.
 */
using UnityEngine;
using System.Collections.Generic;
 
/// <summary>
/// Play uses the component's audio property, so this needs an AudioSource on the same GameObject.
/// The public AudioClip fields are set in the Unity inspector, and Start stores each one in the
/// dictionary under a string key.
/// </summary>
public class AnnouncerAudio : MonoBehaviour
{
    //Sound clips

	public AudioClip Whataplay;
    public AudioClip Hailmary;
    public AudioClip Longbomb;
    public AudioClip goingDeep;
    public AudioClip SpecialDelivery;
    public AudioClip whatashow;
    public AudioClip untouchable;
    public AudioClip alltheway;
    public AudioClip yard100;
    public AudioClip yard500;
    public AudioClip yard500trimmed;
    public AudioClip yard1000;
    public AudioClip yard1000trimmed;
    public AudioClip yard2000;
    public AudioClip yard3000;
    /// <summary>
    /// Areyouseeingthis, whatashow and crowdisnuts can be picked by both PokePlayer and Compliment.
    /// Each clip has one timer, so a line queued through either method blocks it for both.
    /// </summary>
    public AudioClip Areyouseeingthis;
    public AudioClip incredible;
    public AudioClip yard5000;
    public AudioClip yard10000;
    public AudioClip yard25000;
    public AudioClip yard50000;
    public AudioClip Anewrecord;
    public AudioClip amazing;
    public AudioClip moveslikethis;
    public AudioClip crowdisnuts;
    public AudioClip Stylepoints;
    public AudioClip steelgrip;
    public AudioClip Madethejump;
    public AudioClip Whatathrow;
    public AudioClip Clearedit;
    public AudioClip Goodslide;
    public AudioClip Justmadeit;
    public AudioClip gloves;
    public AudioClip cleats;
    public AudioClip Unstoppable;
    public AudioClip CananythingstopthisRusher;
    public AudioClip Smokin;
    public AudioClip stumbledrecovered;
    public AudioClip Rusherlosingit;
    /// <summary>
    /// The clips from rushersdown through notsurewhatImseeinghere get a null timer in Start.
    /// ScheduleAudio therefore never blocks them, and every call that picks one queues it.
    /// </summary>
    public AudioClip rushersdown;
    public AudioClip tackle;
    public AudioClip barrier;
    public AudioClip flag;
    public AudioClip HesOKfolks;
    public AudioClip Thatsgottahurt;
    public AudioClip Notgoodforthehometeam;
    public AudioClip notsurewhatImseeinghere;
    public AudioClip Todaysgamebroughttoyou;
    public AudioClip promotioncodefolks;
    public AudioClip crashedatailgateparty;
    public AudioClip outforabite;
    public AudioClip sendingoutasearchparty;
    public AudioClip leftthebuildingWhere;
    /// <summary>
    /// Awesome, Great, Fantastic and Yougotit are stored under upper-case keys with exclamation
    /// marks, such as "AWESOME!", not under their field names. Callers must pass those exact
    /// strings to ScheduleAudio.
    /// </summary>
    public AudioClip Awesome;
    public AudioClip Great;
    public AudioClip Fantastic;
    public AudioClip Yougotit;
    /// <summary>
    /// The swipe and lane prompts from sidewaystoswitchlanes through Nowtrywithoutarrows also have
    /// null timers, so the same prompt can be queued again right away.
    /// </summary>
    public AudioClip sidewaystoswitchlanes;
    public AudioClip Swipeuptojump;
    public AudioClip Swipedowntoslide;
    public AudioClip Jumpoverdivingplayers;
    public AudioClip Nowtrywithoutarrows;
    public AudioClip Tryagain;
    public AudioClip Youcandoit;
    public AudioClip Welcometotrainingcamp;
    public AudioClip Slidetobreakcertainobstacles;
    public AudioClip HeadovertoNFLdotcom;
    public AudioClip Nowservingmightywings;
    public AudioClip Hitbriberixdotcom;
    public AudioClip yards250;
    public AudioClip yards750;
    public AudioClip Goodhustle;
    public AudioClip couldgoalltheway;
    public AudioClip balltuckedaway;
    public AudioClip Greathands;
    public AudioClip juke;
    public AudioClip Whatahit;
    public AudioClip Itsgood;
    public AudioClip OVERTIME;
    public AudioClip Touchdown;
    public AudioClip giving110percent;
    public AudioClip Marchingdownthefield;
    public AudioClip Takingcare;
    public AudioClip talentunbelievable;
    public AudioClip agilelikeacat;
    public AudioClip Jumpgood;
    public AudioClip tearingupthefield;
    public AudioClip Scoredgloves;
    public AudioClip Keepoutoftheway;
    public AudioClip Gotboots;
    public AudioClip grabbedaletter;
    public AudioClip Wordcompletion;
    public AudioClip Onegameatatime;
    public AudioClip secondeffort;
    public AudioClip Welcometothestadium;
    public AudioClip nflpresenttodaysgame;
    public AudioClip thepass;
    public AudioClip thesnap;
    public AudioClip Timeout;

// Timer Initializations

	private float audioRepetitionBlocker = 20.0f;   // prevents the same line of audio from being called for a desired amount of time.
	/// <summary>
	/// ScheduleAudio never checks announcerTimer. It is only read through IsBusy and reset through
	/// ResetTimer, so callers decide whether to wait on it.
	/// </summary>
	public InGameTimer announcerTimer;
	/// <summary>
	/// A group gate for Compliment: after Compliment resets it to 2 seconds, every Compliment call
	/// does nothing while it stays active, whichever clip would have been picked.
	/// </summary>
	public InGameTimer complimentTimer;
	/// <summary>
	/// This is the only timer built with a constructor argument (20). It is public, and Commercial
	/// does not read it; that method relies only on the per-clip timers.
	/// </summary>
	public InGameTimer commercialTimer;
	
	/// <summary>
	/// Maps the string keys used by the event methods to a clip and its optional repeat timer. It
	/// is null until Start runs, and a key that is not in it makes ScheduleAudio throw
	/// KeyNotFoundException.
	/// </summary>
	Dictionary<string, TimedClip> timedClipDic;
	
    

// Timer creation 
	public void Start()
	{
		// An entry given new InGameTimer() is rate-limited and an entry given null is not. The
		// clip fields are read only here, so changes made to them after Start do not reach the
		// dictionary.
		timedClipDic = new Dictionary<string, TimedClip>() {
			{"Whataplay", new TimedClip(Whataplay, new InGameTimer())},
			{"Hailmary", new TimedClip(Hailmary, new InGameTimer())},
			{"Longbomb", new TimedClip(Longbomb, new InGameTimer())},
			{"goingDeep", new TimedClip(goingDeep, new InGameTimer())},
			{"SpecialDelivery", new TimedClip(SpecialDelivery, new InGameTimer())},
			{"whatashow", new TimedClip(whatashow, new InGameTimer())},
			{"untouchable", new TimedClip(untouchable, new InGameTimer())},
			{"alltheway", new TimedClip(alltheway, new InGameTimer())},
			{"yard100", new TimedClip(yard100, new InGameTimer())},
			{"yard500", new TimedClip(yard500, new InGameTimer())},
			{"yard1000", new TimedClip(yard1000, new InGameTimer())},
			{"yard500trimmed", new TimedClip(yard500trimmed, new InGameTimer())},
			{"yard1000trimmed", new TimedClip(yard1000trimmed, new InGameTimer())},
			{"yard2000", new TimedClip(yard2000, new InGameTimer())},
			{"yard3000", new TimedClip(yard3000, new InGameTimer())},
			{"Areyouseeingthis", new TimedClip(Areyouseeingthis, new InGameTimer())},
			{"incredible", new TimedClip(incredible, new InGameTimer())},
			{"yard5000", new TimedClip(yard5000, new InGameTimer())},
			{"yard10000", new TimedClip(yard10000, new InGameTimer())},
			{"yard25000", new TimedClip(yard25000, new InGameTimer())},
			{"yard50000", new TimedClip(yard50000, new InGameTimer())},
			{"Anewrecord", new TimedClip(Anewrecord, new InGameTimer())},
			{"amazing", new TimedClip(amazing, new InGameTimer())},
			{"moveslikethis", new TimedClip(moveslikethis, new InGameTimer())},
			{"crowdisnuts", new TimedClip(crowdisnuts, new InGameTimer())},
			{"Stylepoints", new TimedClip(Stylepoints, new InGameTimer())},
			{"steelgrip", new TimedClip(steelgrip, new InGameTimer())},
			{"Madethejump", new TimedClip(Madethejump, new InGameTimer())},
			{"Whatathrow", new TimedClip(Whatathrow, new InGameTimer())},
			{"Clearedit", new TimedClip(Clearedit, new InGameTimer())},
			{"Goodslide", new TimedClip(Goodslide, new InGameTimer())},
			{"Justmadeit", new TimedClip(Justmadeit, new InGameTimer())},
			{"gloves", new TimedClip(gloves, new InGameTimer())},
			{"cleats", new TimedClip(cleats, new InGameTimer())},
			{"Unstoppable", new TimedClip(Unstoppable, new InGameTimer())},
			{"CananythingstopthisRusher", new TimedClip(CananythingstopthisRusher, new InGameTimer())},
			{"Smokin", new TimedClip(Smokin, new InGameTimer())},
			{"stumbledrecovered", new TimedClip(stumbledrecovered, new InGameTimer())},
			{"Rusherlosingit", new TimedClip(Rusherlosingit, new InGameTimer())},
			{"rushersdown", new TimedClip(rushersdown, null)},
			{"tackle", new TimedClip(tackle, null)},
			{"barrier", new TimedClip(barrier, null)},
			{"flag", new TimedClip(flag, null)},
			{"HesOKfolks", new TimedClip(HesOKfolks, null)},
			{"Thatsgottahurt", new TimedClip(Thatsgottahurt, null)},
			{"Notgoodforthehometeam", new TimedClip(Notgoodforthehometeam, null)},
			{"notsurewhatImseeinghere", new TimedClip(notsurewhatImseeinghere, null)},
			{"Todaysgamebroughttoyou", new TimedClip(Todaysgamebroughttoyou, new InGameTimer())},
			{"promotioncodefolks", new TimedClip(promotioncodefolks, new InGameTimer())},
			{"crashedatailgateparty", new TimedClip(crashedatailgateparty, new InGameTimer())},
			{"outforabite", new TimedClip(outforabite, new InGameTimer())},
			{"sendingoutasearchparty", new TimedClip(sendingoutasearchparty, new InGameTimer())},
			{"leftthebuildingWhere", new TimedClip(leftthebuildingWhere, new InGameTimer())},
			{"AWESOME!", new TimedClip(Awesome, null)},
			{"GREAT!", new TimedClip(Great, null)},
			{"FANTASTIC!", new TimedClip(Fantastic, null)},
			{"YOU GOT IT!", new TimedClip(Yougotit, null)},
			{"sidewaystoswitchlanes", new TimedClip(sidewaystoswitchlanes, null)},
			{"Swipeuptojump", new TimedClip(Swipeuptojump, null)},
			{"Swipedowntoslide", new TimedClip(Swipedowntoslide, null)},
			{"Jumpoverdivingplayers", new TimedClip(Jumpoverdivingplayers, null)},
			{"Nowtrywithoutarrows", new TimedClip(Nowtrywithoutarrows, null)},
			{"Tryagain", new TimedClip(Tryagain, new InGameTimer())},
			{"Youcandoit", new TimedClip(Youcandoit, new InGameTimer())},
			{"Welcometotrainingcamp", new TimedClip(Welcometotrainingcamp, new InGameTimer())},
			{"Slidetobreakcertainobstacles", new TimedClip(Slidetobreakcertainobstacles, new InGameTimer())},
			{"HeadovertoNFLdotcom", new TimedClip(HeadovertoNFLdotcom, new InGameTimer())},
			{"Nowservingmightywings", new TimedClip(Nowservingmightywings, new InGameTimer())},
			{"Hitbriberixdotcom", new TimedClip(Hitbriberixdotcom, new InGameTimer())},
			{"yards250", new TimedClip(yards250, new InGameTimer())},
			{"yards750", new TimedClip(yards750, new InGameTimer())},
			{"Goodhustle", new TimedClip(Goodhustle, new InGameTimer())},
			{"couldgoalltheway", new TimedClip(couldgoalltheway, new InGameTimer())},
			{"balltuckedaway", new TimedClip(balltuckedaway, new InGameTimer())},
			{"Greathands", new TimedClip(Greathands, new InGameTimer())},
			{"juke", new TimedClip(juke, new InGameTimer())},
			{"Whatahit", new TimedClip(Whatahit, new InGameTimer())},
			{"Itsgood", new TimedClip(Itsgood, new InGameTimer())},
			{"giving110percent", new TimedClip(giving110percent, new InGameTimer())},
			{"Marchingdownthefield", new TimedClip(Marchingdownthefield, new InGameTimer())},
			{"Takingcare", new TimedClip(Takingcare, new InGameTimer())},
			{"talentunbelievable", new TimedClip(talentunbelievable, new InGameTimer())},
			{"agilelikeacat", new TimedClip(agilelikeacat, new InGameTimer())},
			{"Jumpgood", new TimedClip(Jumpgood, new InGameTimer())},
			{"tearingupthefield", new TimedClip(tearingupthefield, new InGameTimer())},
			{"Scoredgloves", new TimedClip(Scoredgloves, new InGameTimer())},
			{"Keepoutoftheway", new TimedClip(Keepoutoftheway, new InGameTimer())},
			{"Gotboots", new TimedClip(Gotboots, new InGameTimer())},
			{"grabbedaletter", new TimedClip(grabbedaletter, new InGameTimer())},
			{"Wordcompletion", new TimedClip(Wordcompletion, new InGameTimer())},
			{"Onegameatatime", new TimedClip(Onegameatatime, new InGameTimer())},
			{"secondeffort", new TimedClip(secondeffort, new InGameTimer())},
			{"Welcometothestadium", new TimedClip(Welcometothestadium, new InGameTimer())},
			{"nflpresenttodaysgame", new TimedClip(nflpresenttodaysgame, new InGameTimer())},
			{"thepass", new TimedClip(thepass, new InGameTimer())},
			{"thesnap", new TimedClip(thesnap, new InGameTimer())},
			{"Timeout", new TimedClip(Timeout, new InGameTimer())},
			{"OVERTIME", new TimedClip(OVERTIME, new InGameTimer())},
			{"Touchdown", new TimedClip(Touchdown, new InGameTimer())}
		};	
		// Loop through the existing clips and activate their timers.
		// Also Add the Clip timers to the Run timer updated each frame.  
		foreach (KeyValuePair<string, TimedClip> entry in timedClipDic) {
			// Entries with a null timer are skipped here, so they are never registered and
			// ScheduleAudio's null check always lets them through.
			if (entry.Value.timer!=null)
			{
				entry.Value.timer.Resume();
				entry.Value.timer.Update();
				// This shared list gets every per-clip timer plus the three class-level timers
				// below, so each run of Start adds one entry per non-null timer.
				Run.audioTimers.Add(entry.Value.timer);
			}
			
		}
	
		// Each class-level timer is created, resumed and registered in the same way as the
		// per-clip timers.
		announcerTimer = new InGameTimer();
		announcerTimer.Resume();
		Run.audioTimers.Add(announcerTimer);
		complimentTimer = new InGameTimer();
		complimentTimer.Resume();
		Run.audioTimers.Add(complimentTimer);
		commercialTimer = new InGameTimer(20);
		commercialTimer.Resume();
		Run.audioTimers.Add(commercialTimer);
	
	}
	
	/// <summary>
	/// True while announcerTimer counts as active. Only ResetTimer and the timer's own state change
	/// this result.
	/// </summary>
	public bool IsBusy()
	{
		return announcerTimer.IsActive();
	}
	/// <summary>
	/// Resets announcerTimer with t. ScheduleAudio makes the same Reset call on clip timers with a
	/// length built from clip.length, so t is a duration in seconds.
	/// </summary>
	public void ResetTimer(float t)
	{
		announcerTimer.Reset(t);
	}
	
	/// <summary>
	/// Plays the clip at once through the attached AudioSource. It skips the dictionary, the repeat
	/// timers and Run's queue, and can overlap whatever is already sounding.
	/// </summary>
	public void Play(AudioClip clip)
    {
        audio.PlayOneShot(clip);
    }
	
     /// <summary>
     /// Queues a line rather than playing it. The clip goes to Run's lists with the time it should
     /// start, and its timer, if it has one, is restarted so later requests for the same key are
     /// dropped. A request for a blocked key is simply ignored; nothing is kept for later.
     /// </summary>
     public void ScheduleAudio(string audioName, float delay)
    {
        // A null timer means the clip is never blocked. Otherwise the clip may be queued only once
        // its previous block has run out.
        if ( (timedClipDic[audioName].timer==null) || !(timedClipDic[audioName].timer.IsActive()) )
        {
            // scheduledAudio and scheduledAudioTiming are parallel lists. The clip and its start
            // time are added together so they keep the same index.
            Run.scheduledAudio.Add(timedClipDic[audioName].clip);
            // Time.time is the current game time, so the stored value is an absolute start time.
            // Called at Time.time 30 with delay 2, it stores 32.
            Run.scheduledAudioTiming.Add(Time.time + delay);
			if (timedClipDic[audioName].timer!=null)
			{
                // The block covers the wait, the clip itself and 20 more seconds. With delay 1.5
                // and a 2.5-second clip, the timer is reset to 20 + 1.5 + 2.5 = 24, so the line is
                // blocked until 20 seconds after it would finish.
                timedClipDic[audioName].timer.Reset(audioRepetitionBlocker + delay + timedClipDic[audioName].clip.length); 	 	// Prevents repetitive calls to play the same line of audio repeatedly in a short period of time.
			}
        }
    }

    /// <summary>
    /// Half of calls queue nothing. Random.Range with int arguments excludes the maximum, so cases
    /// 0 to 2 each come up about one time in six overall.
    /// </summary>
    public void PokePlayer(float delay)
    {
        if (Random.value < 0.5f)
        {
            switch (Random.Range(0, 3))
            {
                case 0:
                    ScheduleAudio("whatashow", delay);
                    break;
                case 1:
                    ScheduleAudio("Areyouseeingthis", delay);
                    break;
                case 2:
                    ScheduleAudio("crowdisnuts", delay);
                    break;
            }
        }
    }

    /// <summary>
    /// Always asks for one of four lines, each with a one-in-four chance. A line still in its
    /// repeat block is dropped, not swapped for another.
    /// </summary>
    public void ParkingLot(float delay)
    {
        switch (Random.Range(0, 4))
        {
            case 0:
                ScheduleAudio("crashedatailgateparty", delay);
                break;
            case 1:
                ScheduleAudio("outforabite", delay );
                break;
            case 2:
                ScheduleAudio("sendingoutasearchparty", delay );
                break;
            case 3:
                ScheduleAudio("leftthebuildingWhere", delay );
                break;
        }
    }

    /// <summary>
    /// Queues a line on about half of calls, so each of the four lines has about a one-in-eight
    /// chance per call.
    /// </summary>
    public void Commercial(float delay)
    {
        if (Random.value < 0.5)
        {
            switch (Random.Range(0, 4))
            {
                case 0:
                    ScheduleAudio("HeadovertoNFLdotcom", delay);
                    break;
                case 1:
                    ScheduleAudio("Nowservingmightywings", delay);
                    break;
                case 2:
                    ScheduleAudio("Hitbriberixdotcom", delay);
                    break;
                case 3:
                    ScheduleAudio("promotioncodefolks", delay);
                    break;
            }
        }
    }

    /// <summary>
    /// Only about one lane change in a hundred asks for the juke line, and that line's repeat timer
    /// can still drop it.
    /// </summary>
    public void LaneChange(float delay)
    {
        if (Random.value < 0.01f)
        {
            ScheduleAudio("juke", delay);
        }
    }

    /// <summary>
    /// CatchFootball, Snap, Letter and Word each ask for one fixed line. After the first success,
    /// calls made inside that clip's repeat block queue nothing.
    /// </summary>
    public void CatchFootball(float delay)
    {
        ScheduleAudio("Itsgood", delay );
    }

    public void Snap(float delay)
    {
        ScheduleAudio("thesnap", delay );
    }

    public void Letter(float delay)
    {
        ScheduleAudio("grabbedaletter", delay );
    }
    public void Word(float delay)
    {
        ScheduleAudio("Wordcompletion", delay );
    }
    /// <summary>
    /// Random.value must fall below 0.33, so roughly a third of slides ask for a line. Range(0,2)
    /// then gives 0 or 1, splitting that third between the two clips.
    /// </summary>
    public void Slide(float delay)
    {
        if (Random.value < 0.33)
        {
            switch (Random.Range(0,2))
            {
                case 0:
                    ScheduleAudio("Goodslide", delay);
                    break;
                case 1:
                    ScheduleAudio("tearingupthefield", delay);
                    break;
            }
        }
    }
    
    /// <summary>
    /// Works the same way as Slide, with the two jump lines.
    /// </summary>
    public void Jump(float delay)
    {
        if (Random.value < 0.33)
        {
            switch (Random.Range(0,2))
            {
                case 0:
                    ScheduleAudio("Madethejump", delay);
                    break;
                case 1:
                    ScheduleAudio("Jumpgood", delay);
                    break;
            }
        }
    }

    /// <summary>
    /// Anewrecord has its own timer, so a second call inside its repeat block is dropped.
    /// </summary>
    public void NewRecord(float delay)
    {
        ScheduleAudio("Anewrecord", delay );
    }

    /// <summary>
    /// Needs both a passed coin flip and an inactive tutorial. Either one failing means nothing is
    /// queued for this milestone.
    /// </summary>
    public void Distance(int d, float delay)
    {
        if (( Random.value < 0.5f) && !Game.tutorial.IsActive() )     // don't announce distance during tutorial
        {
            // Only exact milestone values match. A d of 600, for example, hits no case and queues
            // nothing.
            switch (d)
            {
                case 100:
                    ScheduleAudio("yard100", delay);
                    break;
                case 250:
                    ScheduleAudio("yards250", delay);
                    break;
                case 500:
                    // The full and trimmed 500-yard lines each have their own timer, so blocking
                    // one does not block the other. The 1000 case below works the same way.
                    if (Random.value < 0.5f)
                    {
                        ScheduleAudio("yard500", delay);
                    }
                    else
                    {
                        ScheduleAudio("yard500trimmed", delay);
                    }
                    break;
                case 750:
                    ScheduleAudio("yards750", delay );
                    break;
                case 1000:
                    if (Random.value < 0.5f)
                    {
                        ScheduleAudio("yard1000", delay);
                    }
                    else
                    {
                        ScheduleAudio("yard1000trimmed", delay);
                    }
                    break;
                case 2000:
                    ScheduleAudio("yard2000", delay );
                    break;
                case 3000:
                    ScheduleAudio("yard3000", delay);
                    break;
                case 5000:
                    ScheduleAudio("yard5000", delay );
                    break;
                case 10000:
                    ScheduleAudio("yard10000", delay);
                    break;
                case 25000:
                    ScheduleAudio("yard25000", delay);
                    break;
                case 50000:
                    ScheduleAudio("yard50000", delay );
                    break;
            }
        }
    }

    /// <summary>
    /// Always picks one of two lines. "tackle" has a null timer and is never blocked, while
    /// "Whatahit" has a repeat block.
    /// </summary>
    public void Tackle(float delay)
    {
        switch (Random.Range(0, 2))
        {
            case 0:
                ScheduleAudio("tackle", delay);
                break;
            case 1:
                ScheduleAudio("Whatahit", delay);
                break;
        }
    }

    /// <summary>
    /// About a third of calls ask for the line. Its timer is null, so every passing call queues it.
    /// </summary>
    public void Barrier(float delay)
    {
        if (Random.value < 0.33)
        {
            ScheduleAudio("barrier", delay);
        }
    }

    /// <summary>
    /// Picks one of three equally likely lines. Each has its own timer, so a blocked pick queues
    /// nothing even if the other two are free.
    /// </summary>
    public void Gloves(float delay)
    {
        switch(Random.Range(0,3))
        {
            case 0:
                ScheduleAudio("gloves", delay);
                break;
            case 1:
                ScheduleAudio("Scoredgloves", delay);
                break;
            case 2:
                ScheduleAudio("Greathands", delay);
                break;
        }
    }

    /// <summary>
    /// Picks one of the two boot lines with equal chance.
    /// </summary>
    public void Boots(float delay)
    {
        switch (Random.Range(0, 2))
        {
            case 0:
                ScheduleAudio("cleats", delay);
                break;
            case 1:
                ScheduleAudio("Gotboots", delay);
                break;
        }
    }

    /// <summary>
    /// Gated twice: complimentTimer throttles compliments as a group, and the chosen clip's own
    /// timer may still drop it.
    /// </summary>
    public void Compliment(float delay)
    {
        if (!complimentTimer.IsActive())
        {
            // The gate is reset before the clip is tried. A blocked clip therefore still uses up
            // the 2-second window, and no other compliment is tried in its place.
            complimentTimer.Reset(2.0f);
            // Range(0, 21) gives 0 to 20, one value for each of the 21 cases below.
            switch (Random.Range(0, 21))
            {
                case 0:
                    ScheduleAudio("Smokin", delay);
                    break;
                case 1:
                    ScheduleAudio("Areyouseeingthis", delay);
                    break;
                case 2:
                    ScheduleAudio("incredible", delay);
                    break;
                case 3:
                    ScheduleAudio("amazing", delay);
                    break;
                case 4:
                    ScheduleAudio("moveslikethis", delay);
                    break;
                case 5:
                    ScheduleAudio("crowdisnuts", delay);
                    break;
                case 6:
                    ScheduleAudio("Stylepoints", delay);
                    break;
                case 7:
                    ScheduleAudio("Whataplay", delay);
                    break;
                case 8:
                    ScheduleAudio("CananythingstopthisRusher", delay);
                    break;
                case 9:
                    ScheduleAudio("whatashow", delay);
                    break;
                case 10:
                    ScheduleAudio("untouchable", delay);
                    break;
                case 11:
                    ScheduleAudio("alltheway", delay);
                    break;
                case 12:
                    ScheduleAudio("steelgrip", delay);
                    break;
                case 13:
                    ScheduleAudio("Goodhustle", delay);
                    break;
                case 14:
                    ScheduleAudio("couldgoalltheway", delay);
                    break;
                case 15:
                    ScheduleAudio("balltuckedaway", delay);
                    break;
                case 16:
                    ScheduleAudio("giving110percent", delay);
                    break;
                case 17:
                    ScheduleAudio("Marchingdownthefield", delay);
                    break;
                case 18:
                    ScheduleAudio("Takingcare", delay);
                    break;
                case 19:
                    ScheduleAudio("talentunbelievable", delay);
                    break;
                case 20:
                    ScheduleAudio("agilelikeacat", delay);
                    break;
            }
        }
    }

    /// <summary>
    /// Picks one of two lines; both have repeat timers.
    /// </summary>
    public void Invulnerability(float delay)
    {
        switch (Random.Range(0, 2))
        {
            case 0:
                ScheduleAudio("Unstoppable", delay);
                break;
            case 1:
                ScheduleAudio("Keepoutoftheway", delay);
                break;
        }
    }

    /// <summary>
    /// Picks one of eight lines. Six of them (cases 0 to 5) have null timers and are never blocked;
    /// only Onegameatatime and Tryagain can be dropped by their timers.
    /// </summary>
    public void NotACompliment(float delay)
    {
        switch (Random.Range(0, 8))
        {
            case 0:
                ScheduleAudio("Notgoodforthehometeam", delay);
                break;
            case 1:
                ScheduleAudio("notsurewhatImseeinghere", delay);
                break;
            case 2:
                ScheduleAudio("flag", delay);
                break;
            case 3:
                ScheduleAudio("HesOKfolks", delay);
                break;
            case 4:
                ScheduleAudio("Thatsgottahurt", delay);
                break;
            case 5:
                ScheduleAudio("rushersdown", delay);
                break;
            case 6:
                ScheduleAudio("Onegameatatime", delay);
                break;
            case 7:
                ScheduleAudio("Tryagain", delay);
                break;
        }
    }

    /// <summary>
    /// Can queue two lines: the pass call at once, then a randomly picked throw line after the
    /// given delay.
    /// </summary>
    public void Throw(float delay)
    {
        // Passes a delay of 0 whatever the caller gives, so this line is queued for the current
        // Time.time.
        ScheduleAudio("thepass", 0);
        switch (Random.Range(0, 5))
        {
            case 0:
                ScheduleAudio("Hailmary", delay);
                break;
            case 1:
                ScheduleAudio("Longbomb", delay);
                break;
            case 2:
                ScheduleAudio("goingDeep", delay);
                break;
            case 3:
                ScheduleAudio("SpecialDelivery", delay);
                break;
            case 4:
                ScheduleAudio("Whatathrow", delay);
                break;
        }
    }

    /// <summary>
    /// Picks one of four lines, each with its own repeat timer.
    /// </summary>
    public void Stumble(float delay)
    {
        switch (Random.Range(0, 4))
        {
            case 0:
                ScheduleAudio("stumbledrecovered", delay);
                break;
            case 1:
                ScheduleAudio("Rusherlosingit", delay);
                break;
            case 2:
                ScheduleAudio("Clearedit", delay);
                break;
            case 3:
                ScheduleAudio("Justmadeit", delay);
                break;
        }
    }
    /// <summary>
    /// The tutorial check decides between a single fixed line and a random pick of three.
    /// </summary>
    public void Intro(float delay)
    {   
        // Until the tutorial is marked completed, only the training camp welcome is asked for.
        if (!Game.tutorial.IsTutorialCompleted())     // don't announce game title during tutorial
        {
            ScheduleAudio("Welcometotrainingcamp", delay);
        }
        else
        {
            switch (Random.Range(0, 3))
            {
                case 0:
                    ScheduleAudio("Welcometothestadium", delay);
                    break;
                case 1:
                    ScheduleAudio("nflpresenttodaysgame", delay);
                    break;
                case 2:
                    ScheduleAudio("Todaysgamebroughttoyou", delay);
                    break;
            }
        }
    }
}
