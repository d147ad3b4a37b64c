/*
 * Drives an enemy player obstacle through a small state machine that runs at the player and
 * tackles them. UpdateObstacle moves the state from Idle to Pursuit and from StartTackle to
 * Tackling, and sets the matching Animator parameters. UpdatePosition moves the enemy only while
 * it is in Pursuit. DetermineCollision switches the enemy to StartTackle, and the next
 * UpdateObstacle plays the tackle. ResetTrackItem puts the enemy back at the start position from
 * GetStartingPosition and returns it to Idle.
 */
using UnityEngine;

public class ObstaclePlayer : Obstacle
{
    public enum eBehaviour
    {
        Idle,
        Run,

        count
    };

    public enum eAttackPattern
    {
        Straight,
        Shallow,
        Steep,
        Sin,
        count
    }

    public enum eStance
    {
        Normal,
        Crouch,
        Line,
        count
    }

    public enum eEnemyState
    {
        Deactivated,
        Idle,
        Pursuit,
        StartTackle,
        Tackling,
        Tackled,
        Retreat,

        StateCount
    }

    public eBehaviour mInitialBehaviour;
    private eBehaviour mBehaviour;

    /// <summary>
    /// UpdateObstacle and DetermineCollision move this state forward; this class never assigns
    /// Tackled or Retreat.
    /// </summary>
    public eEnemyState mState;

    public eAttackPattern mAttackPattern;
    /// <summary>
    /// An Idle enemy starts pursuit once its z drops below this value, and GetStartingPosition also
    /// uses it for Idle enemies.
    /// </summary>
    public float mActDistance = 20;
    public eStance mStance;

    // Use this for initialization
    public override void Init ()
    {
		base.Init ();

        if (GetAnimator())
        {
            // The stance's enum integer selects the animation variant: Normal is 0, Crouch is 1
            // and Line is 2.
            GetAnimator().SetFloat("AnimVariant", (float)mStance);
        }
    }
	
	public override void UpdateObstacle ( ) 
    {
        // Animate the enemy player
        if (GetAnimator() == null)
        {
            return;
        }

        // In the conclusion state, enemies that had not reached StartTackle stop running, while
        // tacklers finish their animation through the switch. This relies on the enum's declared
        // order.
        if (Game.state == GameState.conclusion)
        {
            // Player has lost, animate only till the point they tackled the player
            if (mState < eEnemyState.StartTackle)
            {
                GetAnimator().SetBool("Run", false);
                return;
            }
        } else if (Game.state < GameState.gamePlay || GetAnimator().speed <= 0)
        {
            return;
        }
        
        switch (mState)
        {
            case eEnemyState.Deactivated:
                GetAnimator().SetBool("Activated", false);
                break;

            case eEnemyState.Idle:
                GetAnimator().SetBool("Activated", true);

                // Check if the enemy is within acceptable distance
                if (transform.position.z < mActDistance || mInitialBehaviour == eBehaviour.Run)
                {
                    mState = eEnemyState.Pursuit;
                }
                break;

            case eEnemyState.Pursuit:
                GetAnimator().SetBool("Run", true);
                break;

            case eEnemyState.StartTackle:
                // StartTackle lasts a single update: the next update takes the Tackling case,
                // which clears the bool and calls OnTackled. The state stays Tackling, so
                // OnTackled repeats on every later update.
                GetAnimator().SetBool("StartTackle", true);
                mState = eEnemyState.Tackling;
                break;

            case eEnemyState.Tackling:
                GetAnimator().SetBool("StartTackle", false);
                Game.run.OnTackled();
                break;
        }
	}

    public override void UpdatePosition()
    {
        if (mState != eEnemyState.Pursuit)
        {
            return;
        }

        // Update the enemy position
        if (!Mathf.Approximately(mSpeed, 0))
        {
            if (gameObject.rigidbody == null)
            {
                // Without a rigidbody, the enemy moves mSpeed units per second along its local
                // negative z.
                transform.Translate(new Vector3(0, 0, -mSpeed * Time.deltaTime));
            } else if (gameObject.rigidbody)
            {
                rigidbody.MovePosition(transform.position - new Vector3(0, 0, -mSpeed * Time.deltaTime));
            }
        }
    }

    public void Move()
    {
        // Move the enemy along the track
        if (mAttackPattern == eAttackPattern.Straight)
        {            
            transform.Translate(new Vector3(0, 0, -mSpeed * Time.deltaTime));
        }
    }

    public override void ResetTrackItem()
    {
        // Reset the enemy
        gameObject.SetActive(true);
		transform.localPosition = GetStartingPosition();

        mState = eEnemyState.Idle;

        if (GetAnimator())
        {
            GetAnimator().SetFloat("AnimVariant", (float)mStance);
        }

        // Setting the speed back to 1 resumes an animator that was frozen at speed 0, which
        // UpdateObstacle would otherwise skip.
        if (mAnimator)
        {
            mAnimator.speed = 1.0f;
        }
    }

	// Calculates the starting position of the enemy based on its initialization settings and speed
	public Vector3 GetStartingPosition()
	{		
		Vector3 initialPos = mStartPos;

		// Example for Run behaviour: start z 50 and zEndOfTrack 50 give a distance of 100; at a
		// player speed of 20 that takes 5 s, so at mSpeed 4 the enemy covers 20 and starts at z
		// 30. For Idle behaviour with mActDistance 20, the time is 20/(20-4)=1.25 s and the
		// distance 5, so it starts at z 45.
		float totalDistance = (mStartPos.z + Game.track.zEndOfTrack);
		float timeToPass = totalDistance / Game.run.GetPlayerSpeed();
		
		if (mInitialBehaviour == eBehaviour.Idle)
		{
			timeToPass = mActDistance / (Game.run.GetPlayerSpeed() - mSpeed) ;
		}

		float distanceCovered = mSpeed * timeToPass;
		
		// Only Straight and Steep shift the position; Shallow and Sin start at mStartPos.
		switch (mAttackPattern)
		{
		case eAttackPattern.Straight:
			initialPos = mStartPos - new Vector3(0, 0, distanceCovered);
			break;

		case eAttackPattern.Steep:
			initialPos = mStartPos - new Vector3(0, 0, distanceCovered);
			break;
			
		}
		
		return initialPos;
	}

    public override void DetermineCollision(Collider other)
    {
        base.DetermineCollision(other);

        // Any collision passed in moves the enemy to StartTackle, whatever its current state.
        mState = eEnemyState.StartTackle;
    }
};
