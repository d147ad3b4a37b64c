/*
 * Drives a collectible coin on the track. Each gameplay frame, Update awards it once the coin
 * crosses the runner's plane inside the static bounds. While the magnet is on and the coin is in
 * range, it also pulls the coin toward the runner or football. GetStar spawns effects and sound
 * and adds coins to the score. Golden arch coins add a bonus from their line's or arc's running
 * count. Coins come from ItemPools through AddToTrack and go back to the same pool in
 * RemovePickup.
 */
using UnityEngine;

public class Star : TrackItem
{
    public const int sRotationStepDegrees	 = -30;	//Freeze rotation at this multiple of degrees.
	private const float sMagnetLerpTime = 0.3f; //How long to travel to the runner once inside magnet radius.
	
	//Locations of Resources
	private const string mCoinPickupFxName 	= "Pickups/CoinPickupFx"; //Coin Pickup Particle Effect
	private const string mCoinSFX1 			= "Pickups/CoinSFX1";	//Sound effect 1 for coin pickup
	private const string mCoinSFX2 			= "Pickups/CoinSFX2";	//Sound effect 2 for coin pickup
	private const string mCoinSFX3 			= "Pickups/CoinSFX3";	//Sound effect 3 for coin pickup
	private const string mCoinPlus1			= "Pickups/mightyAdd1";	//"+1!"  effect
	private const string mCoinPlus2			= "Pickups/mightyAdd2";	//"+2!"  effect
	private const string mCoinPlus3			= "Pickups/mightyAdd3";	//"+3!"  effect
	private const string mCoinPlus4			= "Pickups/mightyAdd4";	//"+4!"  effect
	private const string mCoinPlus5			= "Pickups/mightyAdd5";	//"+5!"  effect
	private const string mCoinPlus6			= "Pickups/mightyAdd6";	//"+6!"  effect
	private const string mCoinPlus7			= "Pickups/mightyAdd7";	//"+7!"  effect
	private const string mCoinPlus8			= "Pickups/mightyAdd8";	//"+8!"  effect
	private const string mCoinPlus9			= "Pickups/mightyAdd9";	//"+9!"  effect
	private const string mCoinPlus10		= "Pickups/mightyAdd10";	//"+10!" effect
	private const string mCoinPlus11		= "Pickups/mightyAdd11";	//"+11!" effect
	private const string mCoinPlus12		= "Pickups/mightyAdd12";	//"+12!" effect
	private const string mCoinPlus13		= "Pickups/mightyAdd13";	//"+13!" effect
	private const string mCoinPlus14		= "Pickups/mightyAdd14";	//"+14!" effect
	private const string mCoinPlus15		= "Pickups/mightyAdd15";	//"+15!" effect
	private const string mCoinPlus16		= "Pickups/mightyAdd16";	//"+16!" effect
	
    public ePickupType mType;
	public CoinLine myCoinLine;
	public CoinArc myCoinArc;
	
    #region Magnet Lerping
    private Vector3 lerpStart;
	private float mStartTime;
    private bool mMagnetIsLerping = false;
    #endregion
	
	public bool mIsGoldenArch = false;
	public bool mIsRandom = true;
	
	#region Temp Memory
	/// <summary>
	/// Starts at z 0, so the first-frame check takes only the current position into account.
	/// </summary>
	private Vector3 lastPosition = new Vector3(0,-1000,0);
	#endregion
	
	// Bounding planes, filled in once at the start of the game.
	public static float topHeight;
	public static float bottomHeight;
	public static float minWidth;
	public static float maxWidth;

	public virtual void Update ()
	{
		if (!Game.GameStateIs (GameState.gamePlay))
			return;

		#region Check If Passed Through Player
		// The crossing test needs the coin at z -1.5 or more last frame and 1.5 or less now.
		// Because lastPosition updates each frame, the test spans frame steps larger than the
		// window.
		if (lastPosition.z >= -1.5f)
		{
			if (transform.position.z <= 1.5f)
			{
				//Horizontal Check
				if (transform.position.x > minWidth)
				{
					if (transform.position.x < maxWidth)
					{
						if (transform.position.y > bottomHeight)
						{
							if (transform.position.y < topHeight)
							{
								// Awards the coin before returning it to its pool.
								GetStar ();
								RemovePickup();
							}
						}
						
						//I know I know... hard coding.. im sorry.
						if (Game.run.jumpShoes)
						{
							// With jump shoes, arc coins also count down to 4 units below the
							// bottom plane; the check above takes those higher.
							if (transform.position.y > bottomHeight - 4)
							{
								// Only coins named exactly "arcCoin" are caught in this lower band
								// of y from bottomHeight minus 4 up to bottomHeight.
								if (transform.position.y <= bottomHeight)
								{
									if (this.name == "arcCoin")
									{
										GetStar();
										RemovePickup();
									}
								}
							}
						}
							
						
					}
				}
			}
		}
		#endregion

		#region LERP - Magnet Move To Player
        if (Game.run.magnet)
        {
            if (Utilities.Distance(transform.position) < GameConfig.magnetRange)
            {
                // Records the start once, so the lerp runs from where the coin entered the magnet
                // range.
                if (!mMagnetIsLerping)
                {
                    mMagnetIsLerping = true;
                    lerpStart = transform.position;
                    mStartTime = Time.time;
                }

                if (Game.run.mIsFlying)
                {
					// The fraction reaches 1 after 0.3 seconds; for example, 0.15 seconds in
					// places the coin halfway. Vector3.Lerp clamps past 1, so the coin then
					// follows the target exactly.
					float frac = (Time.time - mStartTime) / sMagnetLerpTime;
                    transform.position = Vector3.Lerp(lerpStart, Game.run.football.transform.position, frac);
                }
                else
                {
                    transform.position = Vector3.Lerp(lerpStart, Game.player.transform.position, (Time.time - mStartTime) / sMagnetLerpTime);
                }
            }
        }
		#endregion
		
		// Stored after any magnet move, so the next frame's crossing test starts from where the
		// coin was actually drawn.
		lastPosition = transform.position;
	}
	
	/// <summary>
	/// resets the coin fields for next run.
	/// </summary>	
	public void Reset ()
	{		
        // Clears state left from earlier pooled use, so a reused coin does not count into an old
        // line or arc, or restart a stale lerp.
        mMagnetIsLerping = false;
		mIsGoldenArch = false;
		myCoinLine = null;
		myCoinArc = null;
	}
	
	public void GetStar ()
	{
		//Flip coin effects 180 degrees.
		Quaternion flip = Quaternion.AngleAxis(180,new Vector3(0,1,0));
		
		//Add pickup effect cloud.
		Vector3 position = Game.run.runner.transform.position;
		// Raises the effects 0.75 above the runner, unless flying, when they spawn at the
		// football.
		position.y += 0.75f;
		
		if(Game.run.IsFlying())
			position = Game.run.football.transform.position;
			
		GameObject pickupFx = (GameObject)Instantiate(Utilities.Load(mCoinPickupFxName),position,flip);
		
		
		//Play the pickup sound.
		GameObject sound;
		// Random.Range with ints excludes the upper bound, so 0, 1 and 2 each pick one of the
		// three sounds.
		switch (Random.Range(0,3))
		{
			case 0:
				sound = (GameObject)Instantiate(Utilities.Load(mCoinSFX1),position,flip);
				break;
			case 1:
				sound = (GameObject)Instantiate(Utilities.Load(mCoinSFX2),position,flip);
				break;
			default:
				sound = (GameObject)Instantiate(Utilities.Load(mCoinSFX3),position,flip);
				break;
		}
		
        sound.transform.parent = Game.SFX;
		Destroy(sound,2);
		
		// Counts rise before the bonus below, so the first coin of a line counts as 1.
		if (myCoinLine != null)
			myCoinLine.numCoinsCollected++;
		if (myCoinArc != null)
			myCoinArc.numCoinsCollected++;
		
		//Check to see if a golden arch coin and show the appropriate additive effect.
		string coinType = this.gameObject.name;
		GameObject addTextGameObject = null;
		
		// Example: the third golden coin in a line with a multiplier of 2 adds 3 × 2 = 6 here,
		// plus the 2 every coin adds at the end, for 8. The label shows "+3".
		if(coinType.StartsWith("goldenArches"))
		{
			if (myCoinLine != null)
			{
			Game.run.score.coins += myCoinLine.numCoinsCollected * Game.run.score.coinsMultiplier;
			string item = mCoinPlus1;
			switch (myCoinLine.numCoinsCollected)
			{
				case 1:
					item = mCoinPlus1;
					break;
				case 2:
					item = mCoinPlus2;
					break;
				case 3:
					item = mCoinPlus3;
					break;
				case 4:
					item = mCoinPlus4;
					break;
				case 5:
					item = mCoinPlus5;
					break;
				case 6:
					item = mCoinPlus6;
					break;
				case 7:
					item = mCoinPlus7;
					break;
				case 8:
					item = mCoinPlus8;
					break;
				case 9:
					item = mCoinPlus9;
					break;
				case 10:
					item = mCoinPlus10;
					break;
				case 11:
					item = mCoinPlus11;
					break;
				case 12:
					item = mCoinPlus12;
					break;
				case 13:
					item = mCoinPlus13;
					break;
				case 14:
					item = mCoinPlus14;
					break;
				case 15:
					item = mCoinPlus15;
					break;
				case 16:
					item = mCoinPlus16;
					break;
				default:
					// Counts above 16 reuse the +16 label.
					item = mCoinPlus16;
					break;
			}
			
			addTextGameObject = (GameObject)Instantiate(Utilities.Load(item),position,flip);
			
			}
			
			if (myCoinArc != null)
			{
			// With both a line and an arc set, both bonuses are added, and the arc's label
			// replaces the line's in addTextGameObject.
			Game.run.score.coins += myCoinArc.numCoinsCollected * Game.run.score.coinsMultiplier;
			string item = mCoinPlus1;
			switch (myCoinArc.numCoinsCollected)
			{
				case 1:
					item = mCoinPlus1;
					break;
				case 2:
					item = mCoinPlus2;
					break;
				case 3:
					item = mCoinPlus3;
					break;
				case 4:
					item = mCoinPlus4;
					break;
				case 5:
					item = mCoinPlus5;
					break;
				case 6:
					item = mCoinPlus6;
					break;
				case 7:
					item = mCoinPlus7;
					break;
				case 8:
					item = mCoinPlus8;
					break;
				case 9:
					item = mCoinPlus9;
					break;
				case 10:
					item = mCoinPlus10;
					break;
				case 11:
					item = mCoinPlus11;
					break;
				case 12:
					item = mCoinPlus12;
					break;
				case 13:
					item = mCoinPlus13;
					break;
				case 14:
					item = mCoinPlus14;
					break;
				case 15:
					item = mCoinPlus15;
					break;
				case 16:
					item = mCoinPlus16;
					break;
				default:
					item = mCoinPlus16;
					break;
			}
			
			addTextGameObject = (GameObject)Instantiate(Utilities.Load(item),position,flip);			
			}
		}
		
		pickupFx.transform.parent = Game.SFX;
		if (addTextGameObject != null)
			addTextGameObject.transform.parent = Game.runCamera.transform;
		
		pickupFx.SetActive(true);		
		// Both are destroyed after twice their particle duration.
		Destroy(pickupFx,pickupFx.particleSystem.duration*2f);
		if (addTextGameObject != null)
			Destroy(addTextGameObject,addTextGameObject.particleSystem.duration*2f);
		
		// Every pickup, golden or not, adds one coin times the multiplier.
		Game.run.score.coins += 1 * Game.run.score.coinsMultiplier;
		Game.ui.DoUpdateWalletLabelEvent();
	}
	
	public void RemovePickup()
	{	
		// The pool is chosen by mIsGoldenArch, which Reset sets to false.
		if (mIsGoldenArch)
			ItemPools.DestroyGoldenArch(this.gameObject);
		else
			ItemPools.DestroyCoin(this.gameObject);
	}

	#region TrackItem Implementation
	/// <summary>
	/// Reactivates a pooled coin and moves it back to its stored local start position.
	/// </summary>
	public override void ResetTrackItem ()
	{
		mMagnetIsLerping = false;
		gameObject.SetActive(true); 
        transform.localPosition = mStartPos;
	}
	#endregion
	
	public void removeOldCoins()
	{
		// Returns the coin to its pool once it is behind the track's clean position.
		if (transform.position.z < Game.track.GetCleanPos())
			RemovePickup();
	}
	
	//return emptyObject with all elements needed for script to work
	//note: transform.parent is set to the track's temporary item transform...
	public static GameObject AddToTrack(Vector3 pos)
	{
        GameObject coinObject = ItemPools.CreateCoin (pos);
        coinObject.transform.parent = Game.track.tempItemTransform;
        // Reset clears links and flags kept from the coin's earlier pooled use.
        coinObject.GetComponent<Star>().Reset();

        return coinObject;
	}
	
	public void PassThroughPosition()
	{
		
	}
}
