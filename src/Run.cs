using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Run - Controls the player's movement and collisions, and also gives direction to the Camera.
/// </summary>

public class Run : MonoBehaviour
{
	private const string sInvulnerabilityExplosionFxName = "Pickups/InvulnerabilityExplosionFx";
	private const string sEnemyObjectName				 = "enemy";
	
	// Physics layer data
	private const int sCollisionLayerPlayer        = 8;
	private const int sCollisionLayerGround        = 9;  // Referenced as literal in code, so don't change this without updating all the scripts.
	private const int sCollisionLayerTerrain       = 10;
	private const int sCollisionLayerSlideOnly     = 11;
	private const int sCollisionLayerStumbleThrough= 12;
	
	public int CollisionLayerPlayer()         {return sCollisionLayerPlayer;}
	public int CollisionLayerGround()         {return sCollisionLayerGround;}
	public int CollisionLayerTerrain()        {return sCollisionLayerTerrain;}
	public int CollisionLayerSlideOnly()      {return sCollisionLayerSlideOnly;}
	public int CollisionLayerStumbleThrough() {return sCollisionLayerStumbleThrough;}
	
	private const int  sAnimLayerRightArm = 1;
	private const int  sAnimLayerDie      = 2;
	private const int  sAnimLayerJumpDie  = 3;
	private const float sBlendInTime      = 0.0f;
	
	public static List<InGameTimer> runTimers = new List<InGameTimer>();
	
	public float jumpForce = GameConfig.sJumpForce;
	public float footballThrowDuration = 10;
	public float footballSpeed = 30.0f;
	
	public static List<AudioClip> scheduledAudio       = new List<AudioClip>();
	public static List<float>     scheduledAudioTiming = new List<float>();
	public static List<InGameTimer> audioTimers        = new List<InGameTimer>();
	
	bool isReady = false;
	
	private Vector3 mStartPos;
	public float sessionTime = 0f;
	public float mBaseSpeed;
	public float mPowerupSpeed;
	public float mSpeed; //base speed + powerup speed (mPowerupSpeed > mBaseSpeed ? mPowerupSpeed : baseSpeed)
						 // all other run and track movement in the game relies on this value.
	public bool mStopRunning;
	private float lastHeight;
	public bool bufferJump = false; //allow jump button to be pressed before reaching the ground
	public GameObject stumbleBanner;
	
	
	/// ------- SHADER STUFF -----
	float invulnerabilityBlend 	     = 0.0f;
	float invulnerabilityBlendTarget = 0.0f;
	float runnerInvScale = 2;
	float runnerBaseScale = 1;
	/// ------- SHADER STUFF -----
	
	/// ------- FOOTSTEPS --------
	bool footstepXformSet = false;
	Transform LFootXform;
	Transform RFootXform;
	public InGameTimer footstepCooldown;
	/// ------- FOOTSTEPS --------
	
	bool wasGrounded = false;
	
    bool resetAnimation = false;
    public bool magnet;
	public bool invulnerability;
	public bool jumpShoes;
    public bool mIsFlying;
    public bool mOnRamp;
	private float flightDistance = 0;
	public float endFlight = 0;
	
    public InGameTimer mSlidingTimer;
    public InGameTimer mStumbleTimer;
    public InGameTimer mThrowFootballTimer;
	public InGameTimer mBillboardTimer;
	public InGameTimer mShadowFadeTimer;
	public InGameTimer mIdleTimer;
	public InGameTimer mJumbotronTimeout;
	public InGameTimer mButtonMasherTimer;
	
	public Score score;
	
	//Lane values
    public int targetLane = 0;
    public int previousLane = 0;
	
	public Transform football;
	public Transform runner;
	
	public Dictionary<string,int> HUDElements = new Dictionary<string, int>();
	
	public Vector3 v 		= Vector3.zero;
    protected Animator animator;
	
	//Game Objects to be warn off at runtime
	public GameObject introBlobShadowObj;
	public GameObject gameBlobShadowObj;
	Projector introBlobShadow;
	Projector gameBlobShadow;
	
    CharacterController character;
	GameObject mLastHitObstacle = null;
	public List<Powerup> currentPowers = new List<Powerup>();
	public List<char>currentLetters = new List<char>();
	public LetterCollection letterCollectionManager;
	
	bool introTriggered = false;
	InGameTimer animTimer;
	bool triggeredTackleAudio = false;
	
	void Awake()
	{
		mStartPos = new Vector3 (0.0f, 0.05f, 0.0f); //this initial value is maintained for sake of legacy
		HUDElements.Add("yards", 0);
		HUDElements.Add("stars", Game.profile.GetStars());
		HUDElements.Add("coins", 0);		
		
		animator = runner.GetComponent<Animator>();
		character = GetComponent<CharacterController>();
		stumbleBanner = GameObject.FindGameObjectWithTag("StumbleBanner");	
		introBlobShadow = introBlobShadowObj.GetComponent("Projector") as Projector;
		gameBlobShadow = gameBlobShadowObj.GetComponent("Projector") as Projector;
		
		//initialize timers
		mSlidingTimer = new InGameTimer(
			GameConfig.slidingDuration,
			new InGameTimer.DelFunction(this.EndSliding));
		
		mStumbleTimer = new InGameTimer(
			GameConfig.sStumbleDuration, 
			new InGameTimer.DelFunction(this.EndStumble));
		
		mShadowFadeTimer = new InGameTimer(
			GameConfig.sIntroShadowFadeDuration,
			new InGameTimer.DelFunction(this.EndShadowFade));
		
		mThrowFootballTimer = new InGameTimer(
			GameConfig.sFootballThrowPreDelay, 
			new InGameTimer.DelFunction(this.OnFootballBeginFlying));

		mBillboardTimer = new InGameTimer(0.0f, null);
		mIdleTimer = new InGameTimer(15.0f, null);
		mIdleTimer.Resume();
		mButtonMasherTimer = new InGameTimer(0.0f, null);
		mButtonMasherTimer.Resume();
		
		mJumbotronTimeout = new InGameTimer(5.0f, new InGameTimer.DelFunction(this.DisableJumbotronOnSlowDevices));
		mJumbotronTimeout.Resume();
		
		footstepCooldown = new InGameTimer(0.0f, null);
		
		runTimers.Add(mSlidingTimer);
		runTimers.Add(mStumbleTimer);
		runTimers.Add(mThrowFootballTimer);
		runTimers.Add(mBillboardTimer);
		runTimers.Add(mIdleTimer);
		runTimers.Add(footstepCooldown);
		
		letterCollectionManager = new LetterCollection();
		
		if(Game.profile.GetCurrentWordToCollect() == null || Game.profile.GetCurrentWordToCollect() == string.Empty) {
			letterCollectionManager.GenerateCollectableWord();
		}
		
		//Optimize Footsteps
		string[] footstepPrefabs = new string[] {
			"Pickups/FootStepSFX1",
			"Pickups/FootStepSFX2",
			"Pickups/FootStepSFX3",
			"Pickups/FootStepSFX4"
		};
		
		foreach(string prefab in footstepPrefabs)
		{
			Utilities.Load(prefab);
		}
	}
	
    void Start()
	{
		Performance.Init();
		isReady = true;
	}
	
	public void DisableJumbotronOnSlowDevices()
	{
		float fps = 1.0f/Time.smoothDeltaTime;
		if(fps < 24) {
			if(Game.jumbotronCamera != null) {
				Game.jumbotronCamera.SetActive(false);
			}
		}
	}
	
	public void UpdateFootsteps()
	{
		if(!footstepXformSet) {
			LFootXform 			= Game.player.transform.Find("sk01_player_animations/SK01_Root/SK01_Center/SK01_L_Thigh/SK01_L_Knee/SK01_L_Ankle");
			RFootXform 			= Game.player.transform.Find("sk01_player_animations/SK01_Root/SK01_Center/SK01_R_Thigh/SK01_R_Knee/SK01_R_Ankle");
			footstepXformSet 	= true;
		}
		
		if((LFootXform.position.y - Game.player.transform.position.y) < 0.35 && (!footstepCooldown.IsActive())
			|| (RFootXform.position.y - Game.player.transform.position.y) < 0.35 && (!footstepCooldown.IsActive()))
		{
			GameObject footStepSFX;
			int randNum = UnityEngine.Random.Range(0, 4);
			switch(randNum)
			{
				case 0:
					footStepSFX = (GameObject)GameObject.Instantiate((GameObject)Utilities.Load("Pickups/FootStepSFX1"));		
					break;
				case 1:
					footStepSFX = (GameObject)GameObject.Instantiate((GameObject)Utilities.Load("Pickups/FootStepSFX2"));
					break;
				case 2:
					footStepSFX = (GameObject)GameObject.Instantiate((GameObject)Utilities.Load("Pickups/FootStepSFX3"));
					break;
				default:
					footStepSFX = (GameObject)GameObject.Instantiate((GameObject)Utilities.Load("Pickups/FootStepSFX4"));
					break;
			}
			
			footStepSFX.transform.parent 	= Game.SFX;
			Destroy(footStepSFX, 1.0f);
			footstepCooldown.Reset(0.1f);
		}
	}
	
	public void UpdateIntroIdle(bool forceUpdate)
	{
		//change the intro idle animation every so often
		if(forceUpdate || !mIdleTimer.IsActive()) {
			int curIdle = UnityEngine.Random.Range(0, 6);
			animator.SetInteger("IdleIndex", curIdle);
			mIdleTimer.Reset(15);
		}
		
		if(forceUpdate) {
			Game.announcer.PokePlayer(1.0f);
			Game.soundSoft.Play("cheer" + UnityEngine.Random.Range(1, 3));	
		}
		if(mIdleTimer.TimeRemaining() < 14) {
			animator.SetInteger("IdleIndex", -1);
		}
	}
	
	public void RunUpdate()
	{
		if (Game.GameStateIs(GameState.menu)) {
			UpdateIntroIdle(false);
			UpdateTimers();
        } else if (Game.GameStateIs(GameState.gameIntro)) {
            if (!introTriggered) {
                introTriggered = true;

                PlayIntro();
            }
			if ( animator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run") ) {
                
				Game.ChangeState(GameState.gamePlay);
				
			}
			
			UpdateHUD();	
			
		} else if (Game.GameStateIs(GameState.gamePlay)) {
			introTriggered = false;
			UpdateFootsteps();
			
			UpdateTimers();
            UpdatePowerups();
			
			UpdatePosition();
			SetCoinCollisionHeight();
            
			UpdatePlayerInvulnerableProps();
			UpdateSpeed();
			UpdateHUD();
						
			if(mIsFlying || mThrowFootballTimer.IsActive())
			{
				animator.SetLayerWeight(sAnimLayerRightArm, 0.0f);
			}
			else 
			{
				animator.SetLayerWeight(sAnimLayerRightArm, 1.0f);
			}
			
			BufferedJump();
		}
		
		if (IsDead()) {
            OnDeathSequence();
		}
        
		mButtonMasherTimer.Update();
		mJumbotronTimeout.Update();
        UpdateScheduledAudio();

		UpdateAnimation();
        UpdateShaders();
        UpdateShadow();
    }

	private void UpdatePlayerInvulnerableProps()
	{

		if(Mathf.Abs(invulnerabilityBlend - invulnerabilityBlendTarget) < 0.03f)
		{

			invulnerabilityBlend = invulnerabilityBlendTarget;
			return;
		}

		if(invulnerabilityBlend < invulnerabilityBlendTarget)
		{

			invulnerabilityBlend += 0.03f;

		}

		if(invulnerabilityBlend > invulnerabilityBlendTarget)
		{

			invulnerabilityBlend -= 0.03f;

		}
		float t = invulnerabilityBlend;
		float oneminust = 1.0f-invulnerabilityBlend;
		runner.transform.localScale = new Vector3(t*runnerInvScale+oneminust*runnerBaseScale, t*runnerInvScale+oneminust*runnerBaseScale, t*runnerInvScale+oneminust*runnerBaseScale);

	}

    void UpdatePosition()
    {
		// clamp values
		int minLane = Game.track.GetMinLaneSwitchNumber();
		int maxLane = Game.track.GetMaxLaneSwitchNumber();
		if (targetLane > maxLane) {
			targetLane = maxLane;
		} else if (targetLane < minLane) {
			targetLane = minLane;
		}
		
        lastHeight = transform.position.y;
		
        v.z = Game.run.mSpeed;

        MoveToLane();
        ApplyGravity();
        
        if (mIsFlying)
        {
            UpdateFootball();
        }

		if(!mStopRunning)
		{
			Vector3 displacement = new Vector3 (v.x, v.y * Time.deltaTime, v.z * Time.deltaTime);
			Game.player.GetComponent<CharacterController>().Move(displacement);
			
			animator.SetFloat("Vy", displacement.y/Time.deltaTime);
			
		}

		if (Game.GameStateIs(GameState.gamePlay) || Game.GameStateIs(GameState.gameIntro))
			Game.track.MoveTrack();
		
    }
	
	void SetCoinCollisionHeight() {
		// Set the star collisions to just around the body
		Star.topHeight 		= transform.position.y + 1.5f;
		Star.bottomHeight 	= transform.position.y - 0.25f;
		Star.minWidth 		= transform.position.x - 1.0f;
		Star.maxWidth 		= transform.position.x + 1.0f;
		
		// Adjust for football flying
		if(mIsFlying) {
			Star.topHeight 		= football.position.y + 1.5f;
			Star.bottomHeight 	= football.position.y - 0.25f;
			Star.minWidth 		= football.position.x - 1.0f;
			Star.maxWidth 		= football.position.x + 1.0f;
		}
	}
	
	void MoveToLane()
    {
        v.x = Mathf.Lerp(transform.position.x, targetLane * GameConfig.sLaneWidth, Time.deltaTime * GameConfig.sPlayerLaneSwitchSpeed);
        v.x -= transform.position.x;
    }

    void UpdateSpeed()
    {
        if (!mIsFlying && !Game.tutorial.IsActive())
		{
			mBaseSpeed += Time.deltaTime * GameConfig.sBaseSpeedIncrease;
			
		}

        if (mBaseSpeed > GameConfig.sMaxSpeed)
        {
            mBaseSpeed = GameConfig.sMaxSpeed;
        }
        
        //set speed back to base or powerup speed, whichever is highest
		mSpeed = mBaseSpeed;
        if (mPowerupSpeed > mBaseSpeed)
        {
            mSpeed = mPowerupSpeed;
        }
    }
	
	void FadeIntroToGameShadow()
	{
		mShadowFadeTimer.Reset();
	}

    void UpdateScheduledAudio()
    {
        foreach (InGameTimer timer in audioTimers) 
        { 
            timer.Update();
        }

        float curTime = Time.time;

        // Play Scheduled Audio
        for (int i = scheduledAudio.Count - 1; i >= 0; --i)
        {
            float playTime = scheduledAudioTiming[i];
            if (curTime >= playTime && !Game.announcer.IsBusy())
            {
                if (curTime - playTime < 5)
                {
                    AudioClip audio = scheduledAudio[i];
                    Game.announcer.Play(audio);
                    Game.announcer.ResetTimer(audio.length);
                    Game.announcer.commercialTimer.Reset(15);
                }
                scheduledAudio.RemoveAt(i);
                scheduledAudioTiming.RemoveAt(i);
            }
        }

        //if they're empty, play a little commercial
        if (!Game.announcer.commercialTimer.IsActive() && scheduledAudio.Count == 0)
        {
            GameObject currentTile = Game.track.GetCurrentTile();
            if (currentTile == null)
            {
                Game.announcer.Commercial(0);
            }
            else
            {
                eTileSet tileType = Utilities.GetTileScript(currentTile).mTileSet;
                if (tileType == eTileSet.ParkingLot)
                    Game.announcer.ParkingLot(0);
                else
                    Game.announcer.Commercial(0);
            }
            
            Game.announcer.commercialTimer.Reset(15);
        }
    }

	void UpdateTimers()
	{
		//This is the amount of time that has passed during the run
		sessionTime += Time.deltaTime;
		foreach(InGameTimer timer in runTimers)
		{
			timer.Update();
		}
	}
	
	void UpdateHUD()
	{
		score.distance 		= transform.localPosition.z;
        int[] milestoneToAnnounce = { 100, 250, 500, 750, 1000, 2000, 3000, 5000, 10000, 25000, 50000};
        float currentDistance = score.distance;
        for (int i = 0; i < milestoneToAnnounce.Length; i++)
        {
            if (lastDistance <= milestoneToAnnounce[i] && currentDistance >= milestoneToAnnounce[i])
            {
                Game.announcer.Distance(milestoneToAnnounce[i], 0f);
                break;
            }
        }

        lastDistance = score.distance;
		HUDElements["yards"] = (int)score.distance;
		HUDElements["coins"] = score.coins;
	}
	
	float lastDistance = 0;

	void UpdateFootball()
	{
		football.gameObject.SetActive(true);

		Vector3 ballPosition = transform.position;
		float initialAngle = Utilities.Deg2Rad(-30.0f);
		float deltaAngle = Utilities.Deg2Rad(60.0f);


		float distanceRatio = 1 - endFlight/flightDistance;
		
		float footballAngle = deltaAngle*distanceRatio + initialAngle;
		
		float groundClip = 2.2f;
		float height = ((Mathf.Cos(footballAngle)*flightDistance - Mathf.Cos(initialAngle)*flightDistance)) / flightDistance * 90.0f + groundClip;
		ballPosition.y = height;
		endFlight = endFlight - mSpeed 
			* Time.deltaTime;
		football.position = ballPosition;
		
		if(runner.transform.parent == Game.world && endFlight < 15) {
			runner.transform.parent = transform;
			runner.transform.localPosition = mStartPos;
		}
			
		if (football.position.y < 1)
		{
			EndFootballFlying();
		}
	}
	
	
	public void ResetCollisionLayers() {
		Physics.IgnoreLayerCollision(sCollisionLayerPlayer, sCollisionLayerTerrain, false);
		Physics.IgnoreLayerCollision(sCollisionLayerPlayer, sCollisionLayerSlideOnly, false);
		Physics.IgnoreLayerCollision(sCollisionLayerPlayer, sCollisionLayerStumbleThrough, false);
	}
	
	//gravity: Add force to y axis
    void ApplyGravity()
    {
		v.y -= GameConfig.sGravity * Time.deltaTime;
        //Set a Y velocity cap, otherwise the character will fall through the ground
        if (v.y < GameConfig.sMaxFallSpeed) {
            v.y = GameConfig.sMaxFallSpeed;
        }

		if (character.isGrounded)
		{
            Game.runCamera.SetAdditionalHeight(transform.position.y);
			if (v.y < 0)
            {
                v.y = -0.01f;
            }
		}
    }
	
	void OnControllerColliderHit(ControllerColliderHit hit)
	{
        if (Game.state != GameState.gamePlay)
        {
            return;
        }

		if(hit.collider.gameObject.layer == sCollisionLayerGround)	//character capsule is sliding off of the terrain
		{
			return;
		}
		
		if(hit.gameObject.layer == sCollisionLayerStumbleThrough)
		{
			return;
		}

		if (Utilities.GetObstacleScript(hit.collider.gameObject) && Utilities.GetObstacleScript(hit.collider.gameObject).mType == eObstacleType.Ramp)
        {
            return;
        }

		//hit.point is the position touched on terrain... if it's below the floor of the character (plus a tad) call it a vertical hit

		if(invulnerability)
		{
			DetermineCollisionResult(hit.collider);
		}

		else if(character.collisionFlags == CollisionFlags.Below)
		{
		}

		else if (Mathf.Abs(hit.collider.bounds.max.y - transform.position.y) < character.stepOffset)
		{
			//nothing - this is just the terrain hitting us on the move
		}
		else if (lastHeight > hit.point.y)
        {
            //landing on an obstacle, do nothing
        }
        else if (Mathf.Abs(targetLane * GameConfig.sLaneWidth - transform.position.x) > 0.5)
        {
            if(hit.collider.transform.position.x > targetLane * GameConfig.sLaneWidth - 1.4 && hit.collider.transform.position.x < targetLane * GameConfig.sLaneWidth + 1.4)
                {
                    ReturnToPreviousLane();
                }
            //during a lane transition
            mLastHitObstacle = hit.collider.gameObject;

           Stumble();
        }
        else
        {
				DetermineCollisionResult(hit.collider);
				
        }
	}
	
	public void DetermineCollisionResult(Collider _collider)
	{

        if (Game.state != GameState.gamePlay)
        {
            return;
        }
		
		if(_collider.gameObject.layer == sCollisionLayerGround)
		{
			return;
		}
		
		if(_collider.gameObject.layer == sCollisionLayerStumbleThrough)
		{
			Stumble();
			return;
		}
		
		Obstacle obstacle = Utilities.GetObstacleScript(_collider.gameObject);
		if(obstacle != null)
		{
			
			if(_collider.GetComponent<BreakableObject>() && mSlidingTimer.IsActive() && character.isGrounded && _collider.GetComponent<BreakableObject>().onSlideTrigger)
			{
				_collider.GetComponent<BreakableObject>().BreakObject();
				Game.runCamera.AddCameraShake(RunCamera.eCameraShake.small);
				return;
			}
			
			if(_collider.GetComponent<BreakableObject>() && Game.run.invulnerability && _collider.GetComponent<BreakableObject>().invulnerabilityTrigger)
			{
				_collider.GetComponent<BreakableObject>().BreakObject();
				Game.runCamera.AddCameraShake(RunCamera.eCameraShake.small);
				return;
			}
			
			if (obstacle.mType == eObstacleType.Ramp)
	        {
	            return;
	        }
			
			if(!obstacle.canCollideFront)
			{
				return;
			}
			
			if(HasPowerup(ePowerupType.invulnerability) || HasPowerup(ePowerupType.stiffArm))
			{
				if(obstacle.mType == eObstacleType.Player)
				{
					Game.runCamera.AddCameraShake (RunCamera.eCameraShake.small);
					return;
				}
			}
			
		}
		
		if (CheckForRamp())
        {
            return;
        }

        Tile tile = Utilities.GetTileScript(_collider.gameObject);
		GameObject hitObject = obstacle != null ? obstacle.gameObject : _collider.gameObject;
		print ("dead from vertical collision in " + _collider.gameObject + "obstacle " + hitObject.name + " tile " + tile);


        Game.profile.RecordCollision(hitObject.name);
        mLastHitObstacle = hitObject;
		
		Game.soundLoud.Play("hitBarrier" + UnityEngine.Random.Range(0, 3));
		
		OnDeath();
		
		if(!IsStumbling())
		{
		    //reset the enemy here to play
		    GameObject enemy = GameObject.Find(sEnemyObjectName);
		    enemy.GetComponent<Enemy>().NewGame();
		}
	
	}
	
	public bool CheckForRamp()
	{
		//sample a point above and behind the player, cast a ray down
		Vector3 raysource = transform.position;
        raysource.y += 50 ;
		raysource.z -= 2;
        Vector3 raydirection = Vector3.down;
		Ray ray = new Ray(raysource, raydirection);
		
		Debug.DrawRay(raysource, raydirection, Color.red, 15);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit))
        {
			//if we collide with a ramp, return true
            if (hit.collider.gameObject.GetComponent<Obstacle>() && hit.collider.gameObject.GetComponent<Obstacle>().mType == eObstacleType.Ramp)
            {
                return true;
            }
        }
		
		return false;
	}

    public bool IsGrounded()
    {
        return character.isGrounded;
    }

    public bool IsDead()
    {
		//return value required in a dead state for other script operation.
        return Game.GameStateIs(GameState.conclusion)
		    || Game.GameStateIs(GameState.tutorialConclusion);
    }
	
	public bool IsFlying()
	{
		return mIsFlying;
	}

    public bool IsSliding()
    {
		return mSlidingTimer.IsActive() 
		    && character.isGrounded;
    }

    public void OnDeath()
    {
		Game.profile.OnDeathSave((int)score.distance, score.coins);
		
		GameObject.Find("dirtKickupFX").particleSystem.enableEmission = false;
		GameObject.Find("grassKickupFX").particleSystem.enableEmission = false;
		GameObject.Find ("sparkFX").particleSystem.enableEmission = false;
		
		Game.soundLoud.Play("hitPlayer" + UnityEngine.Random.Range(0, 3));
        Game.announcer.NotACompliment(1);
		
		if(Game.tutorial.IsActive()) {
			Game.ChangeState(GameState.tutorialConclusion);
		} else {
			Game.ChangeState(GameState.conclusion);
		}
		
		animator.SetBool("Die", true);
        animator.SetBool("Run", false);
		OverrideAnim();
				
		GameObject invulnerabilityExplosionFx = GameObject.Find("invulnerabilityFX");
		invulnerabilityExplosionFx.particleSystem.enableEmission = false;
							
		TrailRenderer shoeTrailR = (TrailRenderer) GameObject.Find("jumpFXR").renderer;
   		shoeTrailR.time= 0;
    	TrailRenderer shoeTrailL = (TrailRenderer) GameObject.Find("jumpFXL").renderer;
    	shoeTrailL.time= 0;
		
		GameObject GloveLoveExplosionFx = GameObject.Find("gloveLoveFX");
		GloveLoveExplosionFx.particleSystem.enableEmission = false;

    }
	
	public void Continue()
	{
		RemoveLastHitObject();
		
		OverrideAnim();
		animator.SetBool("Die",false);
		SetContinuing();
	}
	
	public void SetContinuing()
	{
		animator.SetBool("Continue", true);	
	}
	
	public void SetDoneContinuing()
	{
		animator.SetBool("Continue", false);	
	}
	
	public void OverrideAnim()
	{
		resetAnimation = true;
		animator.SetBool("ResetAnim",true);
	}
	
	public void HeadStartStart()
	{
		if(IsSliding())
			EndSliding();
		
		Game.run.ThrowFootball(10,50);
	}
	
	public void Jump()
	{
		if(character.isGrounded)
		{
			if(jumpShoes)
			{
				Game.soundSoft.Play("superJump");
                Game.announcer.Jump(0.5f);
			}
			else
			{
				Game.soundLoud.Play("jump" + UnityEngine.Random.Range(0, 3));
			}
			v.y = jumpForce;
			EndSliding();
		}
		else
		{
			//falling, not just a sliding state for bumps on the track
			if(v.y < -0.1)
			{
				bufferJump = true;
			}

		}
		
		
	}

	public void BufferedJump(){
		if(IsGrounded() && bufferJump)
		{
			bufferJump = false;
			Jump();
		}	
	}
	
	public void EndJump()
	{
		v.y = -25f;
	}
	
	public void EndStumble(){
	}
	
	
	public void EndShadowFade()
	{
		introBlobShadowObj.SetActive(false);
	
	}
	public void StartFootballFlying()
	{		
	
	}
	public void EndFootballFlying()
	{
		FootballInHand(true);
        Game.runCamera.SetAdditionalHeight(0);
		football.gameObject.SetActive(false);
		mIsFlying = false;
		ClearPowerupSpeed();
		Physics.IgnoreLayerCollision(sCollisionLayerPlayer, sCollisionLayerTerrain, false);
		Physics.IgnoreLayerCollision(sCollisionLayerPlayer, sCollisionLayerSlideOnly, false);
		Physics.IgnoreLayerCollision(sCollisionLayerPlayer, sCollisionLayerStumbleThrough, false);
		
		animator.SetBool("Kick", false);
		
		Game.soundLoud.Play("catchBall");
		Game.soundSoft.Play("cheer" + UnityEngine.Random.Range(1, 3));
		Game.announcer.CatchFootball(1);
		
		animator.SetLayerWeight (sAnimLayerRightArm, 1.0f);
		mThrowFootballTimer.Stop();

	}
	
	public void StartSliding()
	{
		if (!character.isGrounded)
		{	
			EndJump();
		}
		
		mSlidingTimer.Reset();
		
		Game.soundLoud.Play("slide1");
		Game.soundLoud.Play("slide2");
        Game.announcer.Slide(0.5f);


		if(Game.run.transform.localPosition.y < 3f)
		{
			GameObject.Find("dirtKickupFX").particleSystem.enableEmission = true;
			GameObject tile = Game.track.GetCurrentTile();
			if (tile != null)
			{
				eTileSet tileType = Utilities.GetTileScript(tile).mTileSet;
				if (tileType != eTileSet.CityGlass &&
				    tileType != eTileSet.Tunnel &&
				    tileType != eTileSet.ParkingLot &&
				    tileType != eTileSet.TunnelB)
				{
					GameObject.Find("grassKickupFX").particleSystem.enableEmission = true;
				}
			}
		}
		else
		{
			GameObject.Find("sparkFX").particleSystem.enableEmission = true;
		}

		Physics.IgnoreLayerCollision(sCollisionLayerPlayer, sCollisionLayerSlideOnly, true);
	}
	
	public void EndSliding()
	{
		
		mSlidingTimer.Stop();
		GameObject.Find("dirtKickupFX").particleSystem.enableEmission = false;
		GameObject.Find("grassKickupFX").particleSystem.enableEmission = false;
		GameObject.Find ("sparkFX").particleSystem.enableEmission = false;
		
		if(!mIsFlying && !invulnerability && !mThrowFootballTimer.IsActive())
		{
			Physics.IgnoreLayerCollision(sCollisionLayerPlayer, sCollisionLayerSlideOnly, false);
		}
	}

	public void SetRunnerInvulnerablePropsTarget(float target)
	{
		invulnerabilityBlendTarget = target;
	}
	
	public void ResetRunnerInvulnerableProps()
	{
		runner.transform.localScale = new Vector3(runnerBaseScale, runnerBaseScale, runnerBaseScale);
		
		GameObject invulnerabilityExplosionFx = GameObject.Find("invulnerabilityFX");
		invulnerabilityExplosionFx.particleSystem.enableEmission = false;
		
		invulnerabilityBlendTarget = 0;
		invulnerabilityBlend = 0;
	}
	
	public void ThrowFootball(float duration, float speed)
	{
		//ignore collisions with terrain like slliding does:
		Physics.IgnoreLayerCollision(CollisionLayerPlayer(), CollisionLayerTerrain(),true);
		Physics.IgnoreLayerCollision(CollisionLayerPlayer(), CollisionLayerSlideOnly(), true);
		Physics.IgnoreLayerCollision(CollisionLayerPlayer(), CollisionLayerStumbleThrough(), true);
		footballThrowDuration = duration;
		footballSpeed = speed;
		animator.SetBool("Kick",true);
		OverrideAnim();
		Game.soundMedium.Play("superThrow");
        Game.announcer.Throw(2);
		
		animator.SetLayerWeight(sAnimLayerRightArm, 0.0f);
		
		mStopRunning = true;
		mThrowFootballTimer.Reset();
	}

	public void OnFootballBeginFlying()
	{
		FootballInHand(false);

		mStopRunning = false;
		
		runner.transform.parent = Game.world;
		
		mIsFlying = true;
		SetPowerupSpeed(footballSpeed);
		
		flightDistance = mPowerupSpeed*footballThrowDuration;
		endFlight = flightDistance;

		int numStars = (int)flightDistance/4;
		int lane =0;
		int starIndex = 10;
		int lastLane = 0;
		float distanceRatio;
		float deltaAngle = Utilities.Deg2Rad(60.0f); //dropoff from flight
		float initialAngle = -deltaAngle / 2;
		
		while(starIndex < numStars)
		{
			int starsInLane = UnityEngine.Random.Range(1, 5);
			lane = ChangeLane(lane, UnityEngine.Random.Range(-1,2));	
			distanceRatio = (float)starIndex/(float)numStars;
			float heightOffset = 2.5f;	
			float x = Mathf.Sin(distanceRatio*deltaAngle + initialAngle)*flightDistance - Mathf.Sin(initialAngle) * flightDistance;
			float y = (Mathf.Cos(distanceRatio*deltaAngle + initialAngle)*flightDistance - Mathf.Cos(initialAngle)*flightDistance) / flightDistance * 90.0f + heightOffset;
			Star.AddToTrack(new Vector3((((float)lane + (float)lastLane) / 2.0f) * GameConfig.sLaneWidth, y ,x));
			lastLane = lane;
			starIndex++;
			
			for(int j = 0; j < starsInLane; j++) {
				distanceRatio = (float)starIndex/(float)numStars;
				x = Mathf.Sin(distanceRatio*deltaAngle + initialAngle)*flightDistance - Mathf.Sin(initialAngle) * flightDistance;
				y = (Mathf.Cos(distanceRatio*deltaAngle + initialAngle)*flightDistance - Mathf.Cos(initialAngle)*flightDistance) / flightDistance * 90.0f + heightOffset;
				Star.AddToTrack(new Vector3(lane * GameConfig.sLaneWidth, y, x));
				
				starIndex++;
				if(starIndex >= numStars)
					break;
			}
		}
	}
	public bool HasPowerup()
	{
		if (currentPowers.Count > 0)
			return true;
		
		return false;
	}
	
	public bool HasPowerup( ePowerupType pType )
	{
		foreach( Powerup pup in currentPowers )
		{
			if (pup.mType == pType) return true;
		}
		
		return false;
	}

    public Powerup GetPowerup(ePickupType _type)
    {
        foreach (Powerup pup in currentPowers)
        {
            if (pup.GetPickupType() == _type)
                return pup;
        }

        return null;
    }
	
	public void AddPowerUp( ePowerupType pType )
	{
		Powerup newPowerup = new Powerup(pType);
		
		foreach( Powerup pup in currentPowers )
		{
			if (pup.mType == pType)
			{
				pup.Reset();
				return;
			}
			
		}

		currentPowers.Add(newPowerup);
        if (Game.ui != null)
        {
            Game.ui.HandlePickup(newPowerup.GetPickupType());
        }
	}
	
    
    public void UpdatePowerups()
    {
        List<Powerup> expiredPowers = new List<Powerup>();
        foreach (Powerup pup in currentPowers)
        {
            pup.Update();
            if (pup.TimeRemaining() <= 0 && !pup.mTimer.IsActive())
                expiredPowers.Add(pup);
        }

        foreach (Powerup pup in expiredPowers)
        {
            currentPowers.Remove(pup);
        }
    }

	public void ResetRunner()
	{
		runner.transform.parent = transform;
		runner.transform.localPosition = mStartPos;
		mThrowFootballTimer.Stop();
		mSlidingTimer.Stop();
		mIsFlying = false;
		magnet = false;
		invulnerability = false;
		mStopRunning = false;
		mLastHitObstacle = null;
		ResetRunnerInvulnerableProps();
		FootballInHand(true);
		triggeredTackleAudio = false;
		bufferJump = false;
		EndSliding();
		
		if(score != null)
		{
			score.DeactivateYardDoubler();
		}
		
		Game.run.jumpForce = GameConfig.sJumpForce;
		Game.run.jumpShoes = false;
		
		TrailRenderer shoeTrailR = (TrailRenderer) GameObject.Find("jumpFXR").renderer;
		shoeTrailR.time = 0;
		TrailRenderer shoeTrailL = (TrailRenderer) GameObject.Find("jumpFXL").renderer;
		shoeTrailL.time = 0;
		Game.run.ClearJumpShoesAnimation();
		
		GameObject.Find("gloveLoveFX").particleSystem.enableEmission = false;
		Game.soundLooping.StopLooping();
		
		currentPowers.Clear();
		magnet = false;
		invulnerability = false;
		jumpShoes = false;
		mIsFlying = false;
		mOnRamp = false;
	}
	
	public void NewGame()
	{
		ResetRunner();
		ResetAnimation();
		ResetShadow();
		
		score = new Score();
		sessionTime = 0;
		targetLane = 0;
		
		v = Vector3.zero;

        Game.world.transform.position = Vector3.zero;
        transform.position = Vector3.zero;
		
		jumpForce = GameConfig.sJumpForce;
		mBaseSpeed = GameConfig.sStartSpeed;
		
		foreach (Powerup pup in currentPowers)
		{
			pup.End ();
		}
		currentPowers.Clear();


		currentLetters.Clear();
		if (mIsFlying)
			EndFootballFlying();
		
		Physics.IgnoreLayerCollision(sCollisionLayerPlayer, sCollisionLayerTerrain, false);
		Physics.IgnoreLayerCollision(sCollisionLayerPlayer, sCollisionLayerSlideOnly, false);
		Physics.IgnoreLayerCollision(sCollisionLayerPlayer, sCollisionLayerStumbleThrough, false);
		
		ClearPowerupSpeed();
		ResetCollisionLayers();

        ItemPools.DestroyAllCoins();
        ItemPools.DestroyAllGoldenArches();
	}

    /* Called when player is done with the tutorial and ready to start the game */
	void PlayIntro()
	{
        //clear out any tutorial leftover audio
        scheduledAudio.Clear();
        scheduledAudioTiming.Clear();

        Game.soundSoft.PlayDelayed("cheer" + UnityEngine.Random.Range(1, 3), 1.8f);
        Game.soundLoud.PlayDelayed("catchBall", 1.1f);
        Game.soundMedium.Play("pause");
        Game.announcer.Snap(2);


        //start anim chain
        animator.SetBool("Run", true);
		
		FadeIntroToGameShadow();

		score = new Score();
	}

	public void PauseAnimations()
	{
		animator.speed = 0;
	}

	public void ResumeAnimations()
	{
		animator.speed = 1;
	}

	public void RemoveLastHitObject()
	{
		
		if(mLastHitObstacle != null)
		{
			Vector3 newPos = runner.transform.position;
			newPos.x = Game.track.GetLaneCenterPosition();
			character.transform.position = newPos;
			targetLane = Mathf.RoundToInt(Game.track.GetLaneCenterPosition()/GameConfig.sLaneWidth);
			List<GameObject> viableTiles = new List<GameObject>();
			foreach(GameObject activeTile in TrackManager.activeTiles)
			{
				if(activeTile.transform.position.z < 15)
				{
					viableTiles.Add(activeTile);
				}
			}
			Tile tileHit = Utilities.GetTileScript(mLastHitObstacle);
			if(tileHit.gameObject.GetComponent<BGTile>() != null)
			{
				newPos = (runner.transform.position);
				newPos.x = Game.track.GetLaneCenterPosition() + GameConfig.sLaneWidth;
				character.transform.position = newPos;
				targetLane = Mathf.RoundToInt((Game.track.GetLaneCenterPosition() + GameConfig.sLaneWidth)/GameConfig.sLaneWidth);
			}
			float farthestPoint = 0;
			foreach(GameObject vTile in viableTiles)
			{
				Tile viableTileScript = vTile.GetComponent<Tile>();
				if(farthestPoint < viableTileScript.mTileEnd.transform.position.z)
				{
					farthestPoint = viableTileScript.mTileEnd.transform.position.z;
				}
				if(viableTileScript.laneShiftAmount == 0)
				{
					if(viableTileScript.gameObject.GetComponent<BGTile>() == null)
					{
						viableTileScript.Deactivate();
					}
				}
				
			}
			mLastHitObstacle = null;			
			List<Transform> toDelete = new List<Transform>();
			foreach(Transform child in Game.track.tempItemTransform)
			{
				if(child.position.z < farthestPoint)
				{
					toDelete.Add(child);
				}
			}
			toDelete.ForEach((child) => {Destroy((child.gameObject)) ;});

		}
		
	}


    /* Called when the tutorial is finished and the chibi is scoring a touchdown */
	public void StartGame()
	{
		//dont intro anymore start game
		animator.SetBool("Intro", false);

		animator.SetBool("Run", true);
	}

	public void SwitchLane(int value)
	{
        if (Game.state == GameState.gamePlay)
        {
			Game.announcer.LaneChange(0.0f);
            targetLane = ChangeLane(targetLane, value);
			animator.SetFloat("Random", (float) UnityEngine.Random.Range (1, 10));
			animator.SetFloat("LeftRight", (float)value);
            Game.soundLoud.Play("laneChange");
			Game.enemy.NotifyPlayerLaneChange(value);
        }
	}

	public bool IsStumbling()
	{
		return mStumbleTimer.IsActive() && !IsDead();
	}

    public void ReturnToPreviousLane()
    {
        targetLane = previousLane;
    }

    public void Stumble()
    {
        // don't stumble if already stumbling, but allow for a reset after a little bit
		if(mStumbleTimer.IsActive() && mStumbleTimer.TimeRemaining() > mStumbleTimer.GetDuration() - GameConfig.sStumbleCooldown)
		{
			return;
		}
		
		//slipping sound and announcement
		Game.soundLoud.Play("stumble");
        Game.announcer.Stumble(0.5f);
		
		GameObject enemy = GameObject.Find(sEnemyObjectName);
		
		if(IsStumbling())
		{
			enemy.GetComponent<Enemy>().Tackle();
		}
		else
		{
			enemy.GetComponent<Enemy>().Enable();
		}
		
		//the enemy now can tackle if/when they catch them
		
		mStumbleTimer.Reset();
		
		//some kind of bounce/push effect
		Game.runCamera.AddCameraShake(RunCamera.eCameraShake.medium);
		if(Game.ui!=null && stumbleBanner!=null){
			stumbleBanner.SetActive(true);
			UIStumblePopup uiStumblePopup = stumbleBanner.GetComponent("UIStumblePopup") as UIStumblePopup;
			uiStumblePopup.DoStumble();
		}
	}

	public int ChangeLane(int lane, int value)
	{
		previousLane = lane;
		int minLane = Game.track.GetMinLaneSwitchNumber();
		int maxLane = Game.track.GetMaxLaneSwitchNumber();
		lane += value;
		
		lane = lane > maxLane ? maxLane : lane;
		
		lane = lane < minLane ? minLane : lane;

		return lane;
	}
	
	public void OnDeathSequence()
	{
		mStumbleTimer.Stop();
		
        if (!character.isGrounded)
        {
            ApplyGravity();
           
			character.Move(new Vector3(0, v.y, 0) * Time.deltaTime);
			animator.SetFloat("Vy", v.y);
			
		}
	}
	
	void UpdateShaders()
	{
		Shader.SetGlobalFloat("_FallOffCenterX", character.transform.position.x);
	}

    void UpdateShadow()
    {
        if (mShadowFadeTimer.IsActive())
        {
            introBlobShadow.farClipPlane = Mathf.Lerp(0.02f, 5.0f, mShadowFadeTimer.TimeRemaining() / mShadowFadeTimer.GetDuration());
            gameBlobShadow.farClipPlane = Mathf.Lerp(5.0f, 0.02f, mShadowFadeTimer.TimeRemaining() / mShadowFadeTimer.GetDuration());
        }
        mShadowFadeTimer.Update();
    }
	
	public void OnTackled()
	{
		animator.SetBool("Tacklefront", true);
		if(!triggeredTackleAudio)
		{
			Game.announcer.Tackle(0.5f);
			triggeredTackleAudio = true;
		}
	}
	
	void UpdateAnimation()
	{
        
		animator.SetBool("IsGrounded", character.isGrounded);

        if (resetAnimation)
        {
          	resetAnimation = false;
        }
        else
        {
            animator.SetBool("ResetAnim", false);
        }

        if (IsDead())
        {
			
            return;
        }

		animator.SetBool("Die", false);
		animator.SetBool("Tacklefront", false);
		animator.SetFloat("LeftRight", 0);
		animator.SetBool("Slide", mSlidingTimer.IsActive() && character.isGrounded ? true : false);
		animator.SetBool("Stumble", mStumbleTimer.IsActive() && mStumbleTimer.TimeRemaining() > mStumbleTimer.GetDuration() - GameConfig.sStumbleCooldown);

        if (v.y > 0 && !character.isGrounded)
            animator.SetBool("Jump", true);
        else
            animator.SetBool("Jump", false);

        if (v.y < 0 && !character.isGrounded)
            animator.SetBool("Fall", true);
        else
            animator.SetBool("Fall", false);


		if(wasGrounded != IsGrounded())
		{
			OverrideAnim();
		}

		wasGrounded = character.isGrounded;
	}
	
	public void ResetAnimation()
	{
		animator.SetBool("Run",false);
		animator.SetFloat("LeftRight",0);
		animator.SetBool("Die", false);
		animator.SetBool("Slide", false);
		animator.SetBool("Stumble", false);
		animator.SetBool("Jump", false);
		animator.SetBool("Fall", false);
		animator.SetBool("Intro", true);
		animator.SetFloat("PowerShoes", 0);
		animator.SetBool("Kick",false);
		animator.SetFloat("Random",0);
		animator.SetBool("Continue", false);

		OverrideAnim();
		animator.SetLayerWeight (sAnimLayerRightArm, 0.0f);
	}

	public void ResetShadow()
    {
        gameBlobShadow.farClipPlane = 0.02f;
        introBlobShadow.farClipPlane = 5.0f;
        introBlobShadowObj.SetActive(true);
    }

#if UNITY_IOS || UNITY_ANDROID
	void OnApplicationPause(bool paused)
	{
		if(!paused) {
			
			// Required for coming back from sign-in screen etc
			
			GameObject gameHUDObj = GameObject.Find("GAMEHUDUI");
			RunUI gameHUDScript = null;
			if (gameHUDObj)
			{
				gameHUDScript = GameObject.Find("GAMEHUDUI").GetComponent("RunUI") as RunUI;
			}
			
			if (!gameHUDScript)
			{
				return;	
			}
			
			// Required hack to fix pixel shaders after resuming from paused state
			UnityEngine.Object[ ] mainWriters = UnityEngine.Object.FindObjectsOfType(typeof(SkinnedMeshRenderer));
			foreach(UnityEngine.Object obj in mainWriters) {
				SkinnedMeshRenderer skinnedMeshRenderer     = obj as SkinnedMeshRenderer;
				
				skinnedMeshRenderer.sharedMesh.vertices     = skinnedMeshRenderer.sharedMesh.vertices;
				skinnedMeshRenderer.sharedMesh.colors       = skinnedMeshRenderer.sharedMesh.colors;
				skinnedMeshRenderer.sharedMesh.colors32     = skinnedMeshRenderer.sharedMesh.colors32;
				skinnedMeshRenderer.sharedMesh.uv           = skinnedMeshRenderer.sharedMesh.uv;
			}
			
			CompositeEnemyTextures.CompEnemyTextures(); //prefs (Resources) are destroyed when going into and out of background.
			
			
			GameObject customizeVisual = gameHUDScript.cachedPlayerPanel;
			
			bool wasCustomizeVisObjActive = true;
			if(customizeVisual)
			{
				wasCustomizeVisObjActive = customizeVisual.activeSelf;
				if(false == wasCustomizeVisObjActive)
				{
					customizeVisual.SetActive(true);
				}
			}
			
			Customize.SetSkinColor(PlayerProfile.GetSkinColor());
			Customize.SetJerseyFromPrefs();
			
			if(false == wasCustomizeVisObjActive)
			{
				customizeVisual.SetActive(false);
			}
			
			
			GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
			for(int i = 0; i < enemies.Length; i++) {
				System.Array.Clear(enemies[ i ].renderer.materials, 0, enemies[ i ].renderer.materials.Length);
				CompositeEnemyTextures.AssignRandomEnemyMaterial(enemies[ i ]);
			}
			
			GameObject enemyObj = GameObject.Find("sk04_enemy_mesh");
			if ( enemyObj )
			{
				System.Array.Clear(enemyObj.renderer.materials, 0, enemyObj.renderer.materials.Length);
				CompositeEnemyTextures.AssignMainEnemyMaterial(enemyObj.gameObject);
			}
			
		}
	}
#endif

	public void IntroAnimationState() {
		animator.SetBool("Intro", true);
	}
	public void SetStiffArmAnimation()
    {
        animator.SetFloat("RunState", 2);
    }

    public void SetInvulnerabilityAnimation()
    {
        animator.SetFloat("RunState", 1);
    }


    public void ClearRunStateAnimation()
    {
		animator.SetFloat("RunState", 0);
    }

    public void SetJumpShoesAnimation()
    {
       animator.SetFloat("PowerShoes", 1);
    }

    public void ClearJumpShoesAnimation()
    {
		animator.SetFloat("PowerShoes", 0);
    }

	public void StopRunning(){
		mStopRunning = true;
	}

	public void ClearStopRunning()
	{
		mStopRunning = false;
	}

    public void SetPowerupSpeed(float _newPowerupSpeed)
    {
        mPowerupSpeed = _newPowerupSpeed;
    }

    public void ClearPowerupSpeed()
    {
        mPowerupSpeed = 0;
    }
	
	public float GetPlayerSpeed()
	{
		return mSpeed;
	}

    public void FootballInHand(bool state)
    {
		GameObject ballObj = runner.transform.Find("football_mesh").gameObject;
		if (ballObj) 
		{
        	ballObj.SetActive(state);
		}
    }
	
	public bool IsReady()
	{
		return isReady;
	}
}
