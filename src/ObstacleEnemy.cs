/*
 * Enemy obstacle driven by an Animator on a child object. It sets the skeleton variant, switches
 * to its activated animation when the player comes within trigger distance, and to a concluding
 * one at the end of a run. Its UpdateObstacle replaces the base one, so it is not moved by
 * transform there.
 */
using UnityEngine;

public class ObstacleEnemy : Obstacle
{
	public		int		mSkeletonID = -1;
	public		bool	mTriggerBySpeed;
	public		bool	mFlipDirection;
	public		float	mDistToTriggerAnim = 10f;
    private     bool    audioTriggered = false;

	public override void Init()
	{
		base.Init ();
		
		mAnimator = gameObject.GetComponentInChildren<Animator>();	
		
		if(mAnimator)
		{		
			mAnimator.SetFloat("Skeleton",(float)mSkeletonID);		
		}
	}
	
	public override void UpdateObstacle()
	{
		if(GetAnimator() == null)
			return;
		
		if(IsInRangeOfPlayer())
		{
			// hit player when diveing enemy is in range
			GetAnimator().SetBool("Activated", true);
            // Only the two dive enemies play a sound, once per reset: "hitPlayer0" or
            // "hitPlayer1", delayed by half a second.
            if (audioTriggered == false)
            {
                if (this.gameObject.name == eObstacleClips.EnemyDiveLeft.ToString() || this.gameObject.name == eObstacleClips.EnemyDiveRight.ToString())
                {
                    Game.soundLoud.PlayDelayed("hitPlayer" + Random.Range(0, 2), 0.5f);
                    audioTriggered = true;
                }
            }
		}
		
		if(Game.state == GameState.conclusion)
		{
			GetAnimator().SetBool("Conclude", true);
		}
	}
	
	public override void ResetTrackItem()
	{
		base.ResetTrackItem();
		
		ResetAnimations();
	}
	
	// when the item is recycled, clear the enemy's animation state
	private void ResetAnimations()
	{
		// Skipped when no Animator has been cached yet; in that case audioTriggered also keeps its
		// value.
		if(mAnimator == null)
			return;
		
		GetAnimator().SetFloat("Skeleton", (float)mSkeletonID);
		GetAnimator().SetBool("Activated", false);
		GetAnimator().SetBool("Conclude", false);

        audioTriggered = false;
	}
	
	/// <summary>
	/// Measures how far the enemy is ahead along z, so anything behind the player also counts as in
	/// range. With mTriggerBySpeed set, the trigger distance is 1.2 times the run speed; for
	/// example, speed 20 gives 24.
	/// </summary>
	private bool IsInRangeOfPlayer()
	{
		float triggerDist = mDistToTriggerAnim;
		if(mTriggerBySpeed)
		{
			float k1 = 1;
			float k2 = 0.2f; // determined by trial and error
			triggerDist = k1 * Game.run.mSpeed + k2 * Game.run.mSpeed;
		}
		
		return (transform.position.z - Game.player.transform.position.z < triggerDist);
	}
	// the enemy's animator sits on a child object
	public override Animator GetAnimator()
	{
		if(mAnimator != null)
		{
			return mAnimator;
		}
		mAnimator = gameObject.GetComponentInChildren<Animator>();
		
	    	if(mAnimator)
		{		
			mAnimator.SetFloat("Skeleton",(float)mSkeletonID);		
		}
		return mAnimator;
	}
}
