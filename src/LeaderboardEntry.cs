/*
 * Holds one leaderboard row and builds rows from the comma- and colon-separated strings that
 * LeaderboardData produces. CreateEntries splits a board into tokens and parses each one with
 * FromPersonalString or FromTeamString, depending on the board type, keeping only the tokens that
 * parse. CompareByScore can be passed to List.Sort to order rows by score, highest first.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class LeaderboardEntry
{
    public int Rank;
    public string Name;
    public int Score;
    public int Team;
    public bool IsPlayer;

    public enum eLeaderboardType
    {
        kPersonal,
        kTeam
    }

    public LeaderboardEntry()
    {
        this.Rank = 0;
        this.Name = string.Empty;
        this.Score = 0;
        this.Team = 0;
        this.IsPlayer = false;
    }

    public static int CompareByScore(LeaderboardEntry entryA, LeaderboardEntry entryB)
    {
        if (entryA.Score > entryB.Score)
        {
            return -1;
        }
        else if (entryA.Score < entryB.Score)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Reads Name:Score:Team:Rank:Bold, filling only as many fields as there are tokens. For
    /// example, "Ace:40" sets the name and score and leaves Team and Rank at 0. A bad number
    /// returns false, with earlier fields already set; a Convert.ToInt32 overflow is not caught
    /// here. The index argument is not used.
    /// </summary>
    public bool FromPersonalString(string entryString, uint index)
    {
        if (entryString != null && entryString != string.Empty)
        {
            string[] stringTokens = entryString.Split(new char[] { ':' });
            if (stringTokens != null)
            {
                try
                {
                    if (stringTokens.Length > 0)
                    {
                        this.Name = stringTokens[0];
                    }

                    if (stringTokens.Length > 1)
                    {
                        this.Score = Convert.ToInt32(stringTokens[1]);
                    }
                    
                    if (stringTokens.Length > 2)
                    {
                        this.Team = Convert.ToInt32(stringTokens[2]);
                    }
                    
                    if (stringTokens.Length >3 )
                    {
                        this.Rank = Convert.ToInt32(stringTokens[3]);
                    }
                    if (stringTokens.Length > 4)
                    {
                        // Only the exact token "1" marks the player's own row.
                        IsPlayer = stringTokens[4] == "1";
                    }
                }
                catch (FormatException ex)
                {
                    Debug.Log("Invalid personal leaderboard entry format! - " + ex.Message + "\n" + entryString);
                    return false;
                }
                
                
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Reads teamId:score. The display name comes from the jersey table's "team" column for that id
    /// and stays empty if the table or cell is missing. Rank comes from the token's position, with
    /// index 0 giving rank 1, because team boards arrive already in rank order.
    /// </summary>
    public bool FromTeamString(string entryString, uint index)
    {
        if (entryString != null && entryString != string.Empty)
        {
            string[] stringTokens = entryString.Split(new char[] { ':' });
            if (stringTokens != null)
            {
                try
                {
                    if (stringTokens.Length > 0)
                    {
                        this.Team = Convert.ToInt32(stringTokens[0]);
                        CSVTable table = Customize.jerseys;
                        if (table != null)
                        {
                            string teamName = table[Team.ToString(), "team"];
                            if (teamName != null)
                                this.Name = teamName;
                        }
                    }

                    if (stringTokens.Length > 1)
                    {
                        this.Score = Convert.ToInt32(stringTokens[1]);
                    }
                }
                catch (FormatException ex)
                {
                    Debug.Log("Invalid team leaderboard entry format! - " + ex.Message);
                    return false;
                }
                this.Rank = (int)index + 1;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns null for a null string. Empty tokens fail to parse and are skipped, but index still
    /// advances, so team ranks keep counting positions. An empty string yields an empty list.
    /// </summary>
    public static List<LeaderboardEntry> CreateEntries(LeaderboardEntry.eLeaderboardType type, string leaderboardString)
    {
        if (leaderboardString != null)
        {
            string[] stringTokens = leaderboardString.Split(new char[] { ',' });
            if (stringTokens != null)
            {
                List<LeaderboardEntry> entries = new List<LeaderboardEntry>();
                UInt32 index = 0;
                foreach (string token in stringTokens)
                {
                    bool valid = false;
                    LeaderboardEntry entry = new LeaderboardEntry();
                    switch (type)
                    {
                        case LeaderboardEntry.eLeaderboardType.kPersonal:
                            valid = entry.FromPersonalString(token, index);
                            break;
                        case LeaderboardEntry.eLeaderboardType.kTeam:
                            valid = entry.FromTeamString(token, index);
                            break;
                        default:
                            break;
                    }

                    if (valid)
                    {
                        entries.Add(entry);
                    }

                    ++index;
                }

                return entries;
            }
        }

        return null;
    }
}
