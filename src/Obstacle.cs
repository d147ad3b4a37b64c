/*
 * Base behaviour for track obstacles: moves them while the game is in play and forwards player
 * contact to the run's collision logic. Obstacles without a rigidbody are moved by transform in
 * Update, while those with one are moved in FixedUpdate through MovePosition. ResetTrackItem
 * repositions a recycled obstacle and restores its breakable parts and animation speed.
 */
using UnityEngine;

public class Obstacle : TrackItem {
		
	public eObstacleType	mType;
	protected Animator		mAnimator;
    public bool canCollideFront = true;

    public void Awake()
    {
    }

    public override void Init()
    {
        base.Init();
    }

    void Update()
    {
		UpdateObstacle();
	}

    void FixedUpdate()
    {
        if (!Game.GameStateIs(GameState.gamePlay))
        {
            return;
        }

        if (gameObject.rigidbody)
        {
            UpdatePosition();
        }
    }
	
	public virtual void UpdateObstacle() 
	{
		if (!Game.GameStateIs(GameState.gamePlay))
		{
			return;
		}
		// if obstacle is moving, and has no physics interaction, then manually translate it
		if(!Mathf.Approximately(mSpeed, 0f) && gameObject.rigidbody == null)
		{
			transform.Translate(new Vector3(0f,0f, -mSpeed*Time.deltaTime));
		}
	}
	
    public virtual void UpdatePosition()
    {
        if (!Mathf.Approximately(mSpeed, 0f))
        {
            if (gameObject.rigidbody == null)
            {
                transform.Translate(new Vector3(0f, 0f, -mSpeed * Time.deltaTime));
            }
            else if (gameObject.rigidbody)
            {
                // Inside FixedUpdate, Time.deltaTime gives the fixed step, so this moves the body
                // mSpeed units per second along z.
                rigidbody.MovePosition(transform.position - new Vector3(0f, 0f, -mSpeed * Time.deltaTime));
            }


        }
    }

	public override void ResetTrackItem()
	{
		gameObject.SetActive(true);
		// Moves a moving obstacle back by the distance it travels while the player covers its
		// start distance plus the view distance. For example, start z 50, view distance 100 and
		// player speed 30 give t = 5; with mSpeed 4 the obstacle starts at z 30.
		float dist = mStartPos.z + Game.viewDistance;
		float t = dist/Game.run.GetPlayerSpeed();
		transform.localPosition = mStartPos - new Vector3(0f,0f,mSpeed*t);
		
		// reset breakable children
		if(mType == eObstacleType.Breakable )
		{
			foreach(Transform child in transform)
			{
				if(child.GetComponent<BreakableObject>())
				{
					child.GetComponent<BreakableObject>().ResetBreakable();
				}
			}
		}
		
		if(mAnimator)
		{
			mAnimator.speed = 1f;	
		}
	}
		
	public void OnTriggerEnter(Collider other)
	{
		// Triggers react only to the player object itself, while solid collisions accept anything
		// on the player's layer.
		if(other.gameObject == Game.player)	
		{
			DetermineCollision(other);
		}
	}
	
	public void OnCollisionEnter(Collision collision)
	{
		Collider other = collision.collider;
		if(other.gameObject.layer == Game.player.layer)
		{
			DetermineCollision(other);
		}
	}

	/// <summary>
	/// Passes this obstacle's own collider, not the one that touched it.
	/// </summary>
	public virtual void DetermineCollision(Collider other)
	{
		Game.run.DetermineCollisionResult(collider);
	}
    
	/// <summary>
	/// Both methods require an Animator already cached in mAnimator; HasAnimator reports whether
	/// one is.
	/// </summary>
	public void PauseAnimations()
	{
		mAnimator.speed = 0f;
	}
	
	public void ResumeAnimations()
	{
		mAnimator.speed = 1f;
	}
    public bool HasAnimator()
    {
        return mAnimator != null;
    }
	/// <summary>
	/// Caches the Animator on this object on the first call; later calls return the cached one.
	/// </summary>
	public virtual Animator GetAnimator()
	{
		if(mAnimator != null)
		{
			return mAnimator;
		}
		mAnimator = gameObject.GetComponent<Animator>();
		return mAnimator;
	}


}
