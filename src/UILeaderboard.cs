/*
 * Drives a leaderboard list with two modes, personal and team, each split into time-window
 * subtypes whose entry lists are cached per subtype. Opening a mode clears the other mode's data
 * on Game.leaderboardData, shows the cached list at once, requests fresh data with a callback and
 * shows a progress wheel. The callback parses each returned string into LeaderboardEntry lists,
 * repopulates and hides the wheel. Populate fills a fixed pool of item objects made once in Start,
 * and each Populate ends in Refresh, which sets the title, scroll arrows, subtitle and the fixed
 * player or team row.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class UILeaderboard : MonoBehaviour
{
    // Prototype
    public GameObject   ItemTemplate;
    
    // GUI
    public UILabel      TitleLabel;
    public UILabel      SubtitleLabel;
    
    public UIButton     ScrollLeftButton;
    public UIButton     ScrollRightButton;
    
    public UIProgressWheel  ProgressWheel;
    public UILeaderboardItem PlayerItem;
    
    // Max. number of leaderboard items
    public int  MaxItemCount = 40;
   
    /// <summary>
    /// One pooled item object per slot, created once in Start with MaxItemCount slots; entry i of
    /// the shown list is drawn into slot i. Populate loops to MaxItemCount again, so MaxItemCount
    /// must not change after Start.
    /// </summary>
    private GameObject[] mLeaderboardItems;
    
    // Current selection...
    public enum LeaderboardType
    {
        Personal = 0,
        Team,
    }
    
    /// <summary>
    /// Values double as indexes into mPersonalEntries, whose length is the number of values, so
    /// they must stay 0-based and contiguous.
    /// </summary>
    public enum PersonalLeaderboardSubtype
    {
        Yesterday = 0,
        Today,
    }
    
    /// <summary>
    /// Values index mTeamEntries and their order is the scroll order, which Refresh's arrow rules
    /// and the reply's argument order both follow.
    /// </summary>
    public enum TeamLeaderboardSubtype
    {
        LastWeek = 0,
        Yesterday,
        Today,
        ThisWeek,
        Season,
    }
    
    // Personal Leaderboard
    private List<LeaderboardEntry>[]    mPersonalEntries = new List<LeaderboardEntry>[Enum.GetValues(typeof(PersonalLeaderboardSubtype)).Length];
    
    private PersonalLeaderboardSubtype   mCurPersonalSubtype = PersonalLeaderboardSubtype.Today;
    
    // Team Leaderboard
    private List<LeaderboardEntry>[] mTeamEntries = new List<LeaderboardEntry>[Enum.GetValues(typeof(TeamLeaderboardSubtype)).Length];
    
    private TeamLeaderboardSubtype      mCurTeamSubtype = TeamLeaderboardSubtype.Today;
    /// <summary>
    /// Team number sent with the personal request and shown in its subtitle; starts at 1 and is
    /// replaced by the profile's team when that is positive.
    /// </summary>
    private int                         mCurTeam = 1;
    
    // Misc
    private List<LeaderboardEntry>       mCurEntries = null;      // Current leaderboard entries
    private LeaderboardType             mCurType = LeaderboardType.Personal;
    
    
    public LeaderboardType GetLeaderboardType()
    {
        return mCurType;
    }
    
    // Gets the current team
    public int GetTeam()
    {
        return mCurTeam;
    }
    
    // Sets the current team
    public void SetTeam(int team)
    {
        // Only the labels are refreshed here; the entries are not re-requested, so the team picker
        // calls PopulatePersonalLeaderboard right after.
        mCurTeam = team;
        
        Refresh();
    }
   
    // Switched leaderboard type
    
    public void ScrollTeamLeft()
    {
        // ScrollTeamSubtype picks the personal or team cache from mCurType, so either mode moves
        // one subtype back here.
        if (mCurType == LeaderboardType.Personal) ScrollTeamSubtype(-1);
        
        if (mCurType == LeaderboardType.Team)
        {
            ScrollTeamSubtype(-1);
        }
    }
    
    public void ScrollTeamRight()
    {
        if (mCurType == LeaderboardType.Personal) ScrollTeamSubtype(-1);
        
        if (mCurType == LeaderboardType.Team)
        {
            ScrollTeamSubtype(1);
        }
    }
    
    /// <summary>
    /// Steps the current mode's subtype by delta with wraparound and shows the cached list for it
    /// without requesting new data; a slot not yet filled shows no rows.
    /// </summary>
    private void ScrollTeamSubtype(int delta)
    {
        if (mCurType == LeaderboardType.Team)
        {
            int index = (int)mCurTeamSubtype;
            
            index = index + delta;
            
            int count = System.Enum.GetValues(typeof(TeamLeaderboardSubtype)).Length;
            
            // Adding count keeps the result non-negative: from LastWeek (0) with delta -1, (5 - 1)
            // % 5 = 4 gives Season; from Season with +1, (5 + 5) % 5 = 0 gives LastWeek.
            index = (count + index) % count;
            
            mCurTeamSubtype = (TeamLeaderboardSubtype)index;
            
            Populate(mTeamEntries[(int)mCurTeamSubtype]);
        }
        else
        if (mCurType == LeaderboardType.Personal)
        {
            int index = (int)mCurPersonalSubtype;
            
            index = index + delta;
            
            int count = System.Enum.GetValues(typeof(PersonalLeaderboardSubtype)).Length;
            
            // With two subtypes, Yesterday (0) minus 1 gives (2 - 1) % 2 = 1, which is Today.
            index = (count + index) % count;
            
            mCurPersonalSubtype = (PersonalLeaderboardSubtype)index;
            
            Populate(mPersonalEntries[(int)mCurPersonalSubtype]);
        }
    }
    
    /// <summary>
    /// Switches to personal mode: shows whatever list is cached for the current subtype, then
    /// requests fresh data and hides the list behind the progress wheel until
    /// OnPersonalLeaderboardDataReceived runs.
    /// </summary>
    public void PopulatePersonalLeaderboard()
    {
        Game.leaderboardData.ClearTeamLeaderboard();
        
        Refresh();
        
        // mCurType must be set before Populate, because Populate and its Refresh read it for
        // titles, arrows, digit limits and score wording.
        mCurType = LeaderboardType.Personal;
        
        Populate(mPersonalEntries[(int)mCurPersonalSubtype]);

        Debug.Log("Requesting personal leaderboard");

        // Asks for at most MaxItemCount entries for mCurTeam; one reply carries both yesterday's
        // and today's lists, so both subtypes are filled together.
        Game.leaderboardData.GetPersonalLeaderboard(OnPersonalLeaderboardDataReceived, mCurTeam, MaxItemCount);
        
        ShowBusy(true);
    }
    
    public void OnPersonalLeaderboardDataReceived(String _yesterdaysData, String _todaysData)
    {
        PopulatePersonalLeaderboardWithString(_yesterdaysData, _todaysData);
        
        ShowBusy(false);
    }
    
    
    private void PopulatePersonalLeaderboardWithString(String yesterdaysLeaderboard,
            String todaysLeaderboard)
    {
        // Both slots are replaced wholesale; the shown list is then chosen by mCurPersonalSubtype,
        // so a subtype change made while waiting still displays the matching list.
        mPersonalEntries[(int)PersonalLeaderboardSubtype.Yesterday]
            = LeaderboardEntry.CreateEntries(LeaderboardEntry.eLeaderboardType.kPersonal, yesterdaysLeaderboard);
        
        mPersonalEntries[(int)PersonalLeaderboardSubtype.Today]
            = LeaderboardEntry.CreateEntries(LeaderboardEntry.eLeaderboardType.kPersonal, todaysLeaderboard);
        
        Populate(mPersonalEntries[(int)mCurPersonalSubtype]);
    }
    
    /// <summary>
    /// Team counterpart of PopulatePersonalLeaderboard; its request passes no team or count, and
    /// one reply fills all five team subtypes.
    /// </summary>
    public void PopulateTeamLeaderboard()
    {
        Game.leaderboardData.ClearPersonalLeaderboard();
        
        Refresh();
        
        mCurType = LeaderboardType.Team;
        
        Populate(mTeamEntries[(int)mCurTeamSubtype]);

        Debug.Log("Requesting team leaderboard");

        Game.leaderboardData.GetTeamLeaderboard(OnTeamLeaderboardDataReceived);
        
        ShowBusy(true);
    }
    
    public void OnTeamLeaderboardDataReceived(String _lwkData, String _ysdData, String _todData, String _twkData, String _seaData)
    {
        PopulateTeamLeaderboardWithString(_lwkData, _ysdData, _todData, _twkData, _seaData);
        
        ShowBusy(false);
    }
    
    private void PopulateTeamLeaderboardWithString(String lwkLeader,
            String ysdLeader,
            String todLeader,
            String twkLeader,
            String seaLeader)
    {
        // Each argument fills the subtype at the same position in TeamLeaderboardSubtype, so the
        // argument order must follow the enum order.
        mTeamEntries[(int)TeamLeaderboardSubtype.LastWeek]
            = LeaderboardEntry.CreateEntries(LeaderboardEntry.eLeaderboardType.kTeam, lwkLeader);

        mTeamEntries[(int)TeamLeaderboardSubtype.Yesterday]
            = LeaderboardEntry.CreateEntries(LeaderboardEntry.eLeaderboardType.kTeam, ysdLeader);
        
        mTeamEntries[(int)TeamLeaderboardSubtype.Today]
            = LeaderboardEntry.CreateEntries(LeaderboardEntry.eLeaderboardType.kTeam, todLeader);
        
        mTeamEntries[(int)TeamLeaderboardSubtype.ThisWeek]
            = LeaderboardEntry.CreateEntries(LeaderboardEntry.eLeaderboardType.kTeam, twkLeader);
        
        mTeamEntries[(int)TeamLeaderboardSubtype.Season]
            = LeaderboardEntry.CreateEntries(LeaderboardEntry.eLeaderboardType.kTeam, seaLeader);
        
        Populate(mTeamEntries[(int)mCurTeamSubtype]);
    }
    
    /// <summary>
    /// Runs when the stats panel opens: adopts the profile's team if it has one, otherwise keeps
    /// the current team, and opens in personal mode.
    /// </summary>
    public void OnStatsPanel()
    {
        if (Game.profile.GetTeam() > 0) mCurTeam = Game.profile.GetTeam();
        
        // Personal Leaderboard
        PopulatePersonalLeaderboard();
    }
    
    // MonoBehaviour
    
    void Start()
    {
        // The item pool must exist before any Populate call, which indexes mLeaderboardItems
        // directly.
        CreateItems();
        
        // Default settings
        mCurType = LeaderboardType.Personal;
        mCurPersonalSubtype = PersonalLeaderboardSubtype.Today;
        mCurTeamSubtype = TeamLeaderboardSubtype.Today;
      
        mCurTeam = 1;
        
        if (Game.profile.GetTeam() > 0) mCurTeam = Game.profile.GetTeam();
    }
    
    
    // Refresh GUI
    private void Refresh()
    {
        // Teams button
        GameObject teamsButton = RunUI.GetGameHud().Find("Panel Stats/LeaderboardScreen/TeamsButton").gameObject;
        
        // Each subtype sets the title and hides the arrow pointing past the first or last value of
        // its range, e.g. personal Yesterday hides the left arrow and Today hides the right one.
        if (mCurType == LeaderboardType.Personal)
        {
            TitleLabel.text = String.Empty;
            
            if (mCurPersonalSubtype == PersonalLeaderboardSubtype.Yesterday)
            {
                TitleLabel.text = "YESTERDAY";
                
                NGUITools.SetActive(ScrollLeftButton.gameObject, false);
                NGUITools.SetActive(ScrollRightButton.gameObject, true);
            }
            else
            if (mCurPersonalSubtype == PersonalLeaderboardSubtype.Today)
            {
                TitleLabel.text = "TODAY";
                
                NGUITools.SetActive(ScrollLeftButton.gameObject, true);
                NGUITools.SetActive(ScrollRightButton.gameObject, false);
            }
            
            // The subtitle keeps its previous text when mCurTeam is not positive.
            if (mCurTeam > 0) SubtitleLabel.text = Customize.GetFullTeamName(mCurTeam);
            
            // The teams button sits at y 460 in personal mode and at y 800 in team mode.
            teamsButton.transform.localPosition = new Vector3(0, 460, 0);
        }
        else
        if (mCurType == LeaderboardType.Team)
        {
            TitleLabel.text = String.Empty;
            
            if (mCurTeamSubtype == TeamLeaderboardSubtype.LastWeek)
            {
                TitleLabel.text = "LAST WEEK";
                
                NGUITools.SetActive(ScrollLeftButton.gameObject, false);
                NGUITools.SetActive(ScrollRightButton.gameObject, true);
            }
            else
            if (mCurTeamSubtype == TeamLeaderboardSubtype.Yesterday)
            {
                TitleLabel.text = "YESTERDAY";
                
                NGUITools.SetActive(ScrollLeftButton.gameObject, true);
                NGUITools.SetActive(ScrollRightButton.gameObject, true);
            }
            else
            if (mCurTeamSubtype == TeamLeaderboardSubtype.Today)
            {
                TitleLabel.text = "TODAY";
                
                NGUITools.SetActive(ScrollLeftButton.gameObject, true);
                NGUITools.SetActive(ScrollRightButton.gameObject, true);
            }
            else
            if (mCurTeamSubtype == TeamLeaderboardSubtype.ThisWeek)
            {
                TitleLabel.text = "THIS WEEK";
                
                NGUITools.SetActive(ScrollLeftButton.gameObject, true);
                NGUITools.SetActive(ScrollRightButton.gameObject, true);
            }
            else
            if (mCurTeamSubtype == TeamLeaderboardSubtype.Season)
            {
                TitleLabel.text = "SEASON";
                
                NGUITools.SetActive(ScrollLeftButton.gameObject, true);
                NGUITools.SetActive(ScrollRightButton.gameObject, false);
            }
            
            SubtitleLabel.text = "YOUR TEAM IS BEHIND";
            
            // Leading means the first entry of the shown list, drawn in the top row, belongs to
            // the profile's team; an empty or null list counts as behind.
            if ((mCurEntries != null) && (mCurEntries.Count > 0) && (mCurEntries[0] != null)
                    && (mCurEntries[0].Team == Game.profile.GetTeam()))
            {
                SubtitleLabel.text = "YOUR TEAM IS LEADING";
            }
            else
            {
                SubtitleLabel.text = "YOUR TEAM IS BEHIND";
            }
            
            teamsButton.transform.localPosition = new Vector3(0, 800, 0);
        }
        
        RefreshPlayerItem();
    }
    
    // Refreshes player item
    private void RefreshPlayerItem()
    {
        // Builds a separate LeaderboardEntry for the fixed player row from the shown list, so the
        // row shows rank 0 and score 0 when the player is absent; Set displays rank 0 as #99,999+.
        if (mCurType == LeaderboardType.Personal)
        {
            int rank = 0;
            
            int score = 0;
            
            // Find player item
            if (mCurEntries != null)
            {
                for (int i = 0; i < mCurEntries.Count; i++)
                {
                    if (mCurEntries[i].IsPlayer)
                    {
                        rank = mCurEntries[i].Rank;
                        
                        // Comparing against the starting 0 means a negative score is shown as 0.
                        score = Math.Max(score, mCurEntries[i].Score);
                        
                        // Also renames the player's own row in the scrolling list and sets its
                        // team icon; that row keeps its Normal item type, so SetName adds no
                        // "[You]" prefix there.
                        UILeaderboardItem item = mLeaderboardItems[i].GetComponent<UILeaderboardItem>();
                        
                        // Set the name
                        item.SetName(Game.profile.GetAccountName());
                        
                        // Set the team icon
                        if (mCurTeam > 0) item.SetTeam(mCurTeam);
                        
                        break;
                    }
                }
            }
            
            LeaderboardEntry entry = new LeaderboardEntry();
            
            string accountName = Game.profile.GetAccountName();
            
            // An account name equal to "name" in any letter case, such as "Name", is shown as an
            // empty name.
            entry.Name = (accountName.ToLower() != "name") ? accountName : string.Empty;
            entry.Team = mCurTeam;
            entry.Score = score;
            entry.Rank = rank;
            
            PlayerItem.Set(entry, UILeaderboardItem.ItemType.Player, mCurType);
            PlayerItem.SetScoreTerminology(GetCurScoreTerminology());
        }
        else
        if (mCurType == LeaderboardType.Team)
        {
            // Team mode looks for the profile's team, falling back to team 1 when the profile has
            // none, and takes the first entry with that team.
            int team = 1;
            
            if (Game.profile.GetTeam() > 0) team = Game.profile.GetTeam();
            
            int rank = 0;
            
            int score = 0;
            
            // Find team
            if (mCurEntries != null)
            {
                for (int i = 0; i < mCurEntries.Count; i++)
                {
                    if (mCurEntries[i].Team == team)
                    {
                        rank = mCurEntries[i].Rank;
                        
                        score = mCurEntries[i].Score;
                        
                        break;
                    }
                }
            }
            
            LeaderboardEntry entry = new LeaderboardEntry();
            
            // The name comes from the jersey table for the adjusted team, while entry.Team takes
            // the profile's raw value, which can be 0.
            entry.Name = Customize.jerseys[team.ToString()]["team"];
            
            entry.Team = Game.profile.GetTeam();
            entry.Score = score;
            entry.Rank = rank;
            
            PlayerItem.Set(entry, UILeaderboardItem.ItemType.PlayerTeam, mCurType);
            PlayerItem.SetScoreTerminology(GetCurScoreTerminology());
        }
    }
    
    // current score terminology, based on leaderboard context
    private string GetCurScoreTerminology()
    {
        // Weekly and season team boards use POINTS; daily team boards and both personal subtypes
        // use SCORE.
        if (mCurType == LeaderboardType.Team)
        {
            if ((mCurTeamSubtype == TeamLeaderboardSubtype.ThisWeek)
                    || (mCurTeamSubtype == TeamLeaderboardSubtype.LastWeek)
                    || (mCurTeamSubtype == TeamLeaderboardSubtype.Season))
            {
                return "POINTS";
            }
        }
        
        return "SCORE";
    }
    
    // Creates the leaderboard items
    private void CreateItems()
    {
        // Prevents a second call from creating a second pool.
        if (mLeaderboardItems != null) return;
        
        mLeaderboardItems = new GameObject[MaxItemCount];
        
        for (int i = 0; i < MaxItemCount; i++)
        {
            // Each item is a copy of ItemTemplate parented to this object, whose UIGrid lays the
            // copies out.
            GameObject item = ((GameObject)Instantiate(ItemTemplate));
            
            // Set parent...
            item.transform.parent = transform;
            
            // Set scale...
            item.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            
            // Set default position
            item.transform.localPosition = new Vector3(0, 0, -1.0f);
            
            mLeaderboardItems[i] = item;
        }
        
        UIGrid grid = GetComponent<UIGrid>();
        
        grid.Reposition();
        
        // Shifts this object up by half the pool's height after layout: with 40 items and a
        // cellHeight of 50, dy = 40 * 50 / 2 = 1000.
        float dy = MaxItemCount * grid.cellHeight / 2.0f;
        
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + dy, transform.localPosition.z);
        
        GameObject parent = transform.parent.gameObject;
        
        UIDraggablePanel panel = parent.GetComponent<UIDraggablePanel>();
        
        // The parent must carry a UIDraggablePanel, which is held within its bounds right after
        // the shift.
        panel.RestrictWithinBounds(true);
    }
    
    /// <summary>
    /// Draws entries into the pooled rows by position; entries past MaxItemCount are not shown,
    /// rows past the list's end have their children hidden, and a null list hides every row.
    /// </summary>
    private void Populate(List<LeaderboardEntry> entries)
    {
        // Stored so Refresh and RefreshPlayerItem read the same list that is drawn.
        mCurEntries = entries;
        
        for (int i = 0; i < MaxItemCount; i++)
        {
            GameObject item = mLeaderboardItems[i];
            
            if (item != null)
            {
                UILeaderboardItem leaderboardItem = item.GetComponent<UILeaderboardItem>();
                
                if ((entries != null) && (i < entries.Count))
                {
                    LeaderboardEntry entry = entries[i];
                    
                    // Item is active
                    NGUITools.SetActiveChildren(item, true);
                    
                    // The score wording set next depends on the current mode and subtype, not on
                    // the entry.
                    leaderboardItem.Set(entry, UILeaderboardItem.ItemType.Normal, mCurType);
                    
                    leaderboardItem.SetScoreTerminology(GetCurScoreTerminology());
                }
                else
                {
                    // Item is not active
                    NGUITools.SetActiveChildren(item, false);
                }
            }
        }
        
        // Reset leaderboard
        UIListUtils.ResetPosition(gameObject);
        
        // Refresh leaderboard GUI...
        Refresh();
    }
    
    /// <summary>
    /// Hides this list object and the player row while busy and shows the progress wheel if one is
    /// assigned; passing false reverses all three.
    /// </summary>
    private void ShowBusy(bool busy)
    {
        NGUITools.SetActive(gameObject, !busy);
        NGUITools.SetActive(PlayerItem.gameObject, !busy);
        
        if (ProgressWheel)
        {
            ProgressWheel.gameObject.SetActive(busy);
        }
    }
}
