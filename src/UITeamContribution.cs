/*
 * Each frame, works out the time left until the next team contribution as the last contribution
 * plus Game.TeamContributionTimeLimit minus local now. For example, a 4-hour limit with the last
 * contribution 3.5 hours ago leaves 30 minutes. The timer shows that value or zero, and the buy
 * button is enabled only at zero or below. The label shows the points cost.
 */
using UnityEngine;
using System;

public class UITeamContribution : MonoBehaviour
{
	public UIScoreboardTimer ScoreboardTimer;
	public UIButton BuyButton;
	public UILabel ContributionLabel;
	
	private void Update()
	{
		// Update time remaining until the next team contribution
		DateTime lastContibTime = Game.profile.GetLastTeamContributionTime();
		TimeSpan timeElapsed = (lastContibTime + Game.TeamContributionTimeLimit) - DateTime.Now;
		
		if (ScoreboardTimer != null)
		{
            if (timeElapsed > TimeSpan.Zero)
            {
                ScoreboardTimer.SetTime(timeElapsed);
            }
            else
            {
                ScoreboardTimer.SetTime(TimeSpan.Zero);
            }
		}
		
		// Disable button if not ready to monetize.
		if (BuyButton != null)
		{
			bool enable = (timeElapsed <= TimeSpan.Zero);
			
			if (enable != BuyButton.isEnabled)
			{
				BuyButton.isEnabled = enable;
			}
		}
		
		// Show Team Contribution Cost
		if (ContributionLabel != null)
		{
			ContributionLabel.text = "Contribute " + MarketCost.sTeamContributionPoints + " points to your team!";
		}
	}
}
