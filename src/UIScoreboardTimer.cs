/*
 * Shows a TimeSpan on three optional scoreboard labels as its hours, minutes and seconds
 * components. It redraws only when the total seconds differ from the last call.
 */
using UnityEngine;

public class UIScoreboardTimer : MonoBehaviour
{
    public UIScoreboardLabel HoursScoreboardLabel;
    public UIScoreboardLabel MinutesScoreboardLabel;
    public UIScoreboardLabel SecondsScoreboardLabel;
    private double CurTotalSeconds = 0.0f;

    // Use this for initialization
    void Start()
    {
    }

    public void SetTime(System.TimeSpan timeSpan)
    {
        // only update scoreboard if timeSpan has changed.
        if(timeSpan.TotalSeconds == CurTotalSeconds)
        {
            return;
        }
        CurTotalSeconds = timeSpan.TotalSeconds;

        if(HoursScoreboardLabel != null)
        {
            // The Hours component runs from 0 to 23, so whole days do not appear. For example,
            // 1:05:09 shows 1, 5 and 9.
            HoursScoreboardLabel.SetNumber(timeSpan.Hours);
        }

        if(MinutesScoreboardLabel != null)
        {
            MinutesScoreboardLabel.SetNumber(timeSpan.Minutes);
        }

        if(SecondsScoreboardLabel != null)
        {
            SecondsScoreboardLabel.SetNumber(timeSpan.Seconds);
        }
    }
}
