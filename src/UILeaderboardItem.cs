/*
 * Renders one leaderboard row from a LeaderboardEntry: a name highlighted for the player's own row
 * or team, a team icon, a score with a digit limit chosen by mode, the rank as text or as a
 * top-three icon, and a background tint. Set stores the row type before naming, so the name
 * styling follows it.
 */
using UnityEngine;

public class UILeaderboardItem : MonoBehaviour {
	
	// Gameobjects
	
	public GameObject	NameLabel;
	
	public GameObject	RankNumberLabel;
	
	public GameObject	ScoreScoreboardLabel;
	
	public GameObject	ScoreTextLabel;
	
	public GameObject	TeamIconSprite;
	
	public GameObject	RankIconSprite;
	
	public GameObject	BackgroundSprite;
	
	
	public enum ItemType
	{
		Normal = 0,
		
		Player,
		
		PlayerTeam,
	}
	
	/// <summary>
	/// Set assigns this before SetName runs, since SetName picks prefix and color from it; a direct
	/// SetName call uses whatever type the last Set left.
	/// </summary>
	private ItemType	mItemType = ItemType.Normal;
	
	
	/// <summary>
	/// Last score given to Set; UpdateScore pushes it to the scoreboard label.
	/// </summary>
	private int			mScore = 0;
	
	
	// Set name
	public void SetName(string name)
	{
		if (NameLabel)
		{
			UILabel label = NameLabel.GetComponent<UILabel>();
			
			if (label)
			{
				// Player rows get "[You] " and the player's team row "[Yours] ", both tinted
				// orange; normal rows are reset to white.
				if (mItemType == UILeaderboardItem.ItemType.Player)
				{
					label.text = "[You] " + name;
					label.color = new Color(1.0f, 0.7f, 0.0f, 1.0f);
				}
				else if (mItemType == UILeaderboardItem.ItemType.PlayerTeam)
				{
					label.text = "[Yours] " + name;
					label.color = new Color(1.0f, 0.7f, 0.0f, 1.0f);
				}
				else
				{
					label.text = name;
					label.color = new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f);
				}
			}
		}
	}
	
	// Set team
	public void SetTeam(int team)
	{
		if (TeamIconSprite)
		{
			UISprite sprite = TeamIconSprite.GetComponent<UISprite>();
			
			// Looks up the jersey table by team key; an unknown team number leaves the sprite as it was.
			if (sprite && (Customize.jerseys != null) && (team.ToString() != null))
			{
				string teamSpriteName = Customize.jerseys[team.ToString(), "icon"];
				
				if (teamSpriteName != null)
				{
					sprite.spriteName = "Team_" + teamSpriteName;
				}
			}
		}
	}
	
	// Update GUI integer value, for updating a counter
	public void UpdateScore()
	{
		if (ScoreScoreboardLabel)
		{
			UIScoreboardLabel scoreboardLabel = ScoreScoreboardLabel.GetComponent<UIScoreboardLabel>();
			
			if (scoreboardLabel)
			{
				scoreboardLabel.SetNumber(mScore);
			}
		}
	}
	
	// Set the leaderboard entry
	public void Set(LeaderboardEntry entry, ItemType type, UILeaderboard.LeaderboardType lType)
	{
		mItemType = type;
		
		SetName(entry.Name);
		
		SetTeam(entry.Team);
		
		mScore = entry.Score;
		
		// You may have to set your own custom limit for max digit count
		UIScoreboardLabel scoreboardLabel = ScoreScoreboardLabel ? ScoreScoreboardLabel.GetComponent<UIScoreboardLabel>() : null;
		
		if (scoreboardLabel)
		{
			// Personal scores are limited to 8 digits and team scores to 10, set before
			// UpdateScore draws the number.
			if (lType == UILeaderboard.LeaderboardType.Personal) scoreboardLabel.MaxDigitCount = 8;
			else scoreboardLabel.MaxDigitCount = 10;
		}
		
		UpdateScore();
		
		// Rank label
		if (RankNumberLabel)
		{
			UILabel label = RankNumberLabel.GetComponent<UILabel>();
			
			if (label)
			{
				// Ranks outside 1 to 99999 all read "#99,999+", e.g. rank 0 from an absent player;
				// ranks 4 to 99999 read like "#42"; ranks 1 to 3 hide the text because the icon
				// shows them.
				if ((entry.Rank <= 0) || (entry.Rank > 99999))
				{
					label.text = "#99,999+";
					NGUITools.SetActive(RankNumberLabel, true);
				}
				else
				if (entry.Rank > 3)
				{
					label.text = "#" + entry.Rank.ToString();
					NGUITools.SetActive(RankNumberLabel, true);
				}
				else
				{
					NGUITools.SetActive(RankNumberLabel, false);
				}
			}
		}
		
		// Rank icon
		if (RankIconSprite)
		{
			// Rank 2 selects sprite "ranking_2"; any rank outside 1 to 3 hides the icon.
			if ((entry.Rank >= 1) && (entry.Rank <= 3))
			{
				UISprite sprite = RankIconSprite.GetComponent<UISprite>();
				
				if (sprite)
				{
					sprite.spriteName = "ranking_" + entry.Rank.ToString();
				}
				
				NGUITools.SetActive(RankIconSprite, true);
			}
			else
			{
				NGUITools.SetActive(RankIconSprite, false);
			}
		}
		
		if (BackgroundSprite)
		{
			UISprite sprite = BackgroundSprite.GetComponent<UISprite>();
			
			// Player and player-team rows get a blue tint; the rest are set back to white because
			// pooled rows are reused across lists.
			if ((type == UILeaderboardItem.ItemType.Player) || (type == UILeaderboardItem.ItemType.PlayerTeam))
			{
				sprite.color = new Color(0.25f, 0.5f, 1.0f, 1.0f);
			}
			else
			{
				sprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			}
		}
	}
	
	// Set the score type - which is 'SCORE' or 'POINTS'
	public void SetScoreTerminology(string terminology)
	{
		if (ScoreTextLabel)
		{
			UILabel label = ScoreTextLabel.GetComponent<UILabel>();
			
			if (label)
			{
				label.text = terminology;
			}
		}
	}
}
