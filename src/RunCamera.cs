/*
 * Positions the run camera each time UpdateCamera is called, using a small mode machine: a fixed
 * intro shot, a timed blend into a player-follow view, and a timed blend into following the
 * football while the run is flying. UpdateCamera picks the mode from the global game state and
 * flying flag. SetCameraTransform then builds position, look target and field of view from the
 * Get*Position helpers, which read the lane, runner and football from Game. A fading shake offset
 * started by AddCameraShake is added on top. NewGame must run first, as Start does, so the shake
 * tables and the GameOperator lookup exist.
 */
using UnityEngine;

public class RunCamera : MonoBehaviour
{
	/// <summary>
	/// Looked up by name in NewGame; when it is null the camera only eases toward CameraFocus.
	/// </summary>
	private GameObject GameOperator;
	public GameObject CameraFocus;

	public float startZ = 0.0f;

	private float LerpToFootballThrowDuration = 0.32f;
	private float LerpFromIntroDuration = 1.2f;

	private float sPlayerFollowCamSpeed = 4.5f;
    private float sPlayerFollowCamHeightSpeedMult = 3.0f;
	private float sFovMenu = 65.0f;
	private float sFovGameplay = 48.5f;
	private float sPlayerFollowDist = -5.7f;
	private float sPlayerFollowHeight = 4.1f;

	// Set to arbitrary values in NewGame
	private eCameraMode mMode;
	private float mTransitionTimer = 0.0f;


	float mCameraShakeMag = 0.0f;
	float mCameraShakeDuration = 0.0f;
	float mCamShakeTime = 0.0f;
	/// <summary>
	/// Indexed by (int)eCameraShake, so only small, medium and large have entries; count has none.
	/// </summary>
	float[] mCameraShakeMags;
	float[] mCameraShakeDurations;
	/// <summary>
	/// Shake magnitude lost per second while a shake runs.
	/// </summary>
	static float sCamShakeFalloff = 1.23f;

	public enum eCameraShake
	{
		small,
		medium,
		large,
		count,
	}

	void Start ()
	{
		NewGame();
	}

	/// <summary>
	/// Resets mode, timers, extra height and any running shake, so a new run always starts on the
	/// intro shot.
	/// </summary>
	public void NewGame()
	{
		mCameraShakeMags = new float[]{ 0.15f, 0.25f, 0.55f };
		mCameraShakeDurations = new float[]{ 0.29f, 0.9f, 4f };

		GameOperator = GameObject.Find("GameOperator");

		mMode = eCameraMode.intro;

		mTransitionTimer = 0.0f;
        mAdditionalHeight = 0.0f;
		mCameraShakeMag = 0.0f;
		mCamShakeTime = 0.0f;
		mCameraShakeDuration = 0.0f;
	}

	public Vector3 IntroCameraStartPosition = Vector3.zero;
	public Vector3 IntroCameraLookatPosition = Vector3.zero;

	public float mAngleOffset = 12.0f;

	enum eCameraMode
	{
		followPlayer,
		transitionPlayerToFootball,
		followFootball,
		intro,
		transitionIntroToPlayer,
		count,
	}

	float jumpyShoesCamOffsety = 1.5f;
	float jumpyShoesCamOffsetz = -1.5f;

	public void UpdateCamera()
	{
		// Level editor support
		if (GameOperator == null)
		{
			// Without a GameOperator, ease 20% per frame toward CameraFocus. A null CameraFocus is
			// logged and the camera stays where it is.
			transform.position = Vector3.Lerp(transform.position, GetSceneWithoutGameOperatorPosition(), 0.2f);
			return;
		}

		// The intro only leaves its fixed shot once gameplay starts; the blend then takes
		// LerpFromIntroDuration seconds.
		if (Game.state == GameState.gamePlay)
		{
			if (mMode == eCameraMode.intro)
			{
			    mMode = eCameraMode.transitionIntroToPlayer;
			}
		}

		// Follow modes switch with flight. The player-to-football blend is not cut short when
		// flight ends: it finishes, goes to followFootball, and the next call returns to
		// followPlayer.
		if (!Game.run.IsFlying())
		{
			if (mMode == eCameraMode.followFootball)
			{
				mMode = eCameraMode.followPlayer;
			}
		}
		else
		{
			if (mMode == eCameraMode.followPlayer)
			{
				mMode = eCameraMode.transitionPlayerToFootball;
			}
		}

    	SetCameraTransform();
	}

    public void SetAdditionalHeight(float _heightAmount)
    {
        mAdditionalHeight = _heightAmount;
    }
    private float mAdditionalHeight = 0.0f;

	private void SetCameraTransform()
    {
		Vector3 pos = new Vector3();
        Vector3 target = GetPlayerTargetPosition();
        float fov = sFovGameplay;

		float offsetY = 0.0f;
		float offsetZ = 0.0f;

		GameObject currentTile = Game.track.GetCurrentTile();
		// Jumpyshoes additional camera offset
		if (Game.run.jumpShoes)
		{
			// Apply the jump-shoe offset when there is no current tile or the tile is not a
			// transition tile.
			if (Game.run.jumpShoes && currentTile == null || (currentTile != null && !Game.track.IsTransitionTile(currentTile)))
			{
				offsetY = jumpyShoesCamOffsety;
				offsetZ = jumpyShoesCamOffsetz;
			}
		}


        Vector3 camFollow = GetPlayerFollowPosition();
        switch (mMode)
        {
			case eCameraMode.followPlayer:
				// followPlayer eases toward the follow point at a rate of 4.5 times deltaTime, so
				// at 60 fps each frame covers about 7.5% of the remaining distance.
				float yFollow = Mathf.Lerp(transform.position.y, GetPlayerFollowPosition().y, sPlayerFollowCamSpeed * sPlayerFollowCamHeightSpeedMult * Time.deltaTime);
				pos = Vector3.Slerp(transform.position, new Vector3(camFollow.x, camFollow.y + offsetY, camFollow.z + offsetZ), sPlayerFollowCamSpeed * Time.deltaTime);
					            
				// The eased target starts from a point at the extra height, ten units ahead of the
				// camera.
				target = Vector3.Slerp(new Vector3(transform.position.x, mAdditionalHeight, transform.position.z + 10 ), GetPlayerTargetPosition(), sPlayerFollowCamSpeed * Time.deltaTime);                               	
				break;
                
			case eCameraMode.transitionPlayerToFootball:
				// Lerp clamps its factor, so the position reaches the football view exactly when
				// the timer passes 0.32 s.
				pos = Vector3.Lerp(GetPlayerFollowPosition(), GetFootballFollowPosition(), mTransitionTimer / LerpToFootballThrowDuration);
                target = Vector3.Slerp(GetPlayerTargetPosition(), GetFootballTargetPosition(), sPlayerFollowCamSpeed * Time.deltaTime);
                				
                mTransitionTimer += Time.deltaTime;
			    
                if (mTransitionTimer >= LerpToFootballThrowDuration)
                {
                    mMode = eCameraMode.followFootball;
                    mTransitionTimer = 0.0f;
                }
				break;
				
            case eCameraMode.followFootball:
				pos = GetFootballFollowPosition();
                target = GetFootballTargetPosition();
				break;

            case eCameraMode.intro:
				pos = IntroCameraStartPosition;
				target = IntroCameraLookatPosition;
                fov = sFovMenu;
			    break;

			case eCameraMode.transitionIntroToPlayer:
			    // The target blends twice as fast as the position. At 0.6 s, t is 0.5, the target
			    // is fully on the player target and the FOV is 65 + (48.5 - 65) * 0.5 = 56.75.
			    float t = (mTransitionTimer / LerpFromIntroDuration);
			    pos = Vector3.Lerp(IntroCameraStartPosition, GetPlayerFollowPosition(), t);
			    target = Vector3.Lerp(IntroCameraLookatPosition, GetPlayerTargetPosition(), t * 2.0f);
                fov = Mathf.Lerp(sFovMenu, sFovGameplay, t);
				
                mTransitionTimer += Time.deltaTime;

			    if (mTransitionTimer >= LerpFromIntroDuration)
                {
                    mMode = eCameraMode.followPlayer;
                    mTransitionTimer = 0.0f;
                }
			break;
		}

		Vector3 screenShake = new Vector3();
		if (mCameraShakeDuration > 0f)
		{
			if (mCamShakeTime < mCameraShakeDuration)
			{
				float dt = Time.deltaTime;
				screenShake.x = Mathf.Cos(mCamShakeTime * 66f) * mCameraShakeMag;
				screenShake.y = -Mathf.Sin(mCamShakeTime * 39f) * mCameraShakeMag * 0.5f;
			
				screenShake.x *= 1f - mCamShakeTime / mCameraShakeDuration;
				screenShake.y *= 1f - mCamShakeTime / mCameraShakeDuration;
				if (mCameraShakeMag > 0f)
				{
					mCameraShakeMag -= dt * sCamShakeFalloff;
				}
				mCamShakeTime += dt;
			}
			else
			{
				// Clearing the duration lets AddCameraShake start a new shake.
				mCamShakeTime = 0f;
				mCameraShakeDuration = 0f;
			}
		}
		
        transform.position = pos + screenShake;
		
        camera.fov = fov;
        
		// Rotation changes only during the intro and its blend; in the other modes the existing
		// rotation is kept.
		if (mMode == eCameraMode.intro || mMode == eCameraMode.transitionIntroToPlayer)
		{
			transform.LookAt(target);
		}
	}

	private Vector3 GetSceneWithoutGameOperatorPosition()
	{
		if (CameraFocus == null)
		{
			print("Please drag a gameobject onto the player slot of the camera script!");
			return transform.position;
		}

		// The focus position is used directly, with no follow height or distance added.
		Vector3 returnVec;
		returnVec.x = CameraFocus.transform.position.x;
		returnVec.y = CameraFocus.transform.position.y;
		returnVec.z = CameraFocus.transform.position.z;

		// Just return the position, not the follow positions.
		return returnVec;
	}
	
	private Vector3 GetPlayerFollowPosition()
	{
		Vector3 followPosition = new Vector3();

		// While dead, follow the players lane.
		if (Game.run.IsDead())
		{
			followPosition.x = Game.run.runner.transform.position.x;
		}
		else
		{
			// Alive, the camera centers on the lane being moved into rather than on the runner, so
			// lane changes lead the runner.
			followPosition.x = Game.run.targetLane * Game.track.GetLaneWidth();
		}
        // With no extra height the follow point sits at y 4.1 and z -5.7.
        followPosition.y = sPlayerFollowHeight + mAdditionalHeight;
		followPosition.z = sPlayerFollowDist;

		return followPosition;
	}
	
	private Vector3 GetPlayerTargetPosition()
	{
		Vector3 targetPosition = GetPlayerFollowPosition();
		
		targetPosition.y = mAdditionalHeight;
		// With the default offset of 12 the target z is -5.7 + 12 = 6.3, at the extra height.
		targetPosition.z += mAngleOffset;
		
		return targetPosition;
	}
	
	private Vector3 GetFootballFollowPosition()
	{
		Vector3 followPosition = new Vector3();
		
		followPosition.x = Game.run.football.transform.position.x;
		// Keeps the camera 5 units above and 7 behind the ball.
		followPosition.y = Game.run.football.transform.position.y + 5;
		followPosition.z = Game.run.football.transform.position.z - 7;
		
		return followPosition;
	}
	
	private Vector3 GetFootballTargetPosition()
	{
		// Aimed ten units ahead of the player follow point, so the view stays on the lane, not on
		// the ball.
		Vector3 targetPosition = GetPlayerFollowPosition();
		
		targetPosition.z += 10;
		
		return targetPosition;
	}

	public void AddCameraShake(eCameraShake shake)
	{
		// A new shake only starts when none is running; a medium shake gives magnitude 0.25 for
		// 0.9 s, losing 1.23 per second.
		if (mCameraShakeDuration <= 0f)
		{
			mCameraShakeMag += mCameraShakeMags[(int)shake];
			if (mCameraShakeDuration <= 0f)
				mCamShakeTime = 0f;
			mCameraShakeDuration += mCameraShakeDurations[(int)shake];
		}
	}
}
