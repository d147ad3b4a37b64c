/*
 * Tracks one run's coins, distance and continues, and turns them into a score. Distance only
 * grows, and while the yard doubler is on each gain is added again as bonus. The score is coins
 * times the coin multiplier plus whole distance, times a score multiplier. Continues cost stars
 * that double with each use.
 */
using UnityEngine;

public class Score
{
	public int coins;
	public int breakables;
	private float bonusDistance;
	public int stars;
	private int continueCount;
	private bool hasYardDoubler;
	
	public Score()
	{
		// The coin multiplier is fixed here once, from the profile: 2 if the coin doubler was
		// bought, else 1.
		coinsMultiplier = Game.profile.GetCoinDoublerPurchased() ? 2 : 1;
	}
	
	public float yardsTravelled
	{
		get;
		private set;
	}
	public float distance
	{
		get
		{
			return this.yardsTravelled + this.bonusDistance;
		}
		set
		{
			// Lower or equal values are ignored. Example: yards 100 set to 110 with the doubler on
			// gives a difference of 10, so yards become 110, the bonus rises by 10 and distance
			// reads 120.
			float difference = value - this.yardsTravelled;
			if (difference > 0)
			{
				this.yardsTravelled = value;
				if (this.hasYardDoubler)
					this.bonusDistance += difference;
			}
		}
	}

	public int coinsMultiplier
	{
		get;
		private set;
	}
	
	private int teamMult = 1;
	private int scoreMult = 1;
	
	public int GetBreakables()
	{
		Debug.Log("returning breakables from score: " + breakables);
		
		return breakables;	
	}
	
	public int GetScore()
	{
		int score = 0;

		score += coins * coinsMultiplier;
		score += (int)distance;
		
		score *= scoreMult;
		
		return score;
	}
	
	public int GetContinueCost()
	{
		if (Game.profile.mBribeRixFreeContinueUseNext)
			return 0;
		
		// Capping out cost at 2 power 10 or 1024 stars.
		float tempCost = continueCount;
		if (tempCost > 10)
			tempCost = 10;
		// Gives 2 to the power of the continue count: 0 continues costs 1 star, 3 costs 8, and 10
		// or more costs 1024.
		int iCost = (int)(1 * Mathf.Pow(2, tempCost));
		
		return iCost;
	}
	
	public int GetContinueCount()
	{
		return continueCount;
	}
	
	public bool ActivateContinue()
	{
		// A free continue clears its flag and resets the count, so the next paid continue costs 1
		// star again.
		if (Game.profile.mBribeRixFreeContinueUseNext)
		{
			Game.profile.mBribeRixFreeContinueUseNext = false;
			continueCount = 0;
			return true;
		}
		
		if (Game.profile.SpendStars(GetContinueCost()))
		{
			GameObject obj = GameObject.Find("GA_SystemTracker");
			if (obj)
			{
				GA_GameObjectManager gam = obj.GetComponent<GA_GameObjectManager>();
				// Reports the count from before this continue, then the count rises.
				gam.AnalyticEventContinue(continueCount, true);
			}
			
			continueCount++;
			return true;
		}
		return false;
	}
	
	public int GetCurrentYardage()
	{
		return (int)distance;	
	}
	
	public int GetTeamScore()
	{
		int score = GetScore();	
		score *= teamMult;
		
		return score;
	}
	
	public int GetTeamMult()
	{
		return teamMult;	
	}
	
	public int GetScoreMult()
	{
		return scoreMult;
	}

	public int GetDistMult()
	{
		return hasYardDoubler ? 2 : 1;
	}
	
	public void ActivateYardDoubler()
	{
		hasYardDoubler = true;
	}
	
	public void DeactivateYardDoubler()
	{
		hasYardDoubler = false;
	}
}
