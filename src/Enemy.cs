/*
 * Moves a chaser object along the runner's z axis through a timed state machine. It closes in from
 * five units behind to two units behind, falls back again, then parks a hundred units back until
 * Enable brings it in. Tackle starts a separate path that slides it onto the runner and, during
 * gameplay without invulnerability, records a tackle collision and calls the runner's death
 * handler. The caller must drive UpdateEnemy once per frame; it reads Game.run and Game.state, and
 * mStateTimer advances only while the game is in gamePlay.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    private const string sAnimParamTackleStart = "TackleStart";
    private const string sAnimParamTackleEnd = "TackleEnd";
    private const string sAnimParamPlayerTackle = "Tackle";
    /// <summary>
    /// Offsets along z relative to the runner's local position; negative values put the enemy
    /// behind it, and the disabled offset parks it far out of the way.
    /// </summary>
    private const float sStartDistance = -5f;
    private const float sDisabledDistance = -100f;
    private const float sTackleDistance = -2f;
    private const float sPursuitSpeed = 0.5f;
    /// <summary>
    /// Duration in seconds for each state, indexed by casting eEnemyState to int, so its order must
    /// match the enum: Deactivated 0, Pursuit PursuitTime, Tackling TackleTime, Tackled 0, Retreat
    /// RetreatTime. Only Pursuit, Tackling and Retreat read it.
    /// </summary>
    private float[] mStateTimes;
    private eEnemyState mState;
    /// <summary>
    /// These are read only when NewGame builds mStateTimes, so changes made afterwards take effect
    /// at the next NewGame.
    /// </summary>
    public float PursuitTime = 3f;
    public float RetreatTime = 3.5f;
    public float TackleTime = 0.6f;
    /// <summary>
    /// Seconds spent in the current state; it is reset to zero on each timed transition and
    /// advanced at the end of UpdateEnemy only during gamePlay.
    /// </summary>
    private float mStateTimer;
    /// <summary>
    /// Start point for the Tackling slide; it is also written when Pursuit or Retreat ends.
    /// </summary>
    private Vector3 mStatePos;
    private Animator mAnimator;

    private void Start()
    {
        this.NewGame();
    }

    public void PauseAnimations()
    {
        base.GetComponent<Animator>().speed = 0f;
    }

    public void ResumeAnimations()
    {
        base.GetComponent<Animator>().speed = 1f;
    }

    public void SetState(eEnemyState state)
    {
        this.mState = state;
    }

    public eEnemyState GetState()
    {
        return this.mState;
    }

    public void NewGame()
    {
        // Starts in Pursuit but parked at the disabled offset; the first gameplay update moves it
        // to the pursuit start five units behind the runner.
        this.mState = eEnemyState.Pursuit;
        this.mStateTimer = 0f;
        this.mStatePos = default(Vector3);
        // The cached animator must be assigned before ResetAnimation, which uses it.
        this.mAnimator = base.GetComponent<Animator>();
        this.ResetAnimation();
        base.transform.localPosition = new Vector3(Game.run.transform.localPosition.x, Game.run.transform.localPosition.y, Game.run.transform.localPosition.z + sDisabledDistance);
        Animator enemyAnimator = base.GetComponent<Animator>();
        if (enemyAnimator)
        {
            enemyAnimator.SetBool("TackleStart", false);
            enemyAnimator.SetBool("TackleEnd", false);
        }
        // Clears the runner's tackle flag as well, so a tackled pose from the last run does not
        // carry over.
        Animator runnerAnimator = Game.run.runner.GetComponent<Animator>();
        if (runnerAnimator)
        {
            runnerAnimator.SetBool("Tackle", false);
        }
        else
        {
            print("FATAL ERROR! Cannot get player animation controller");
        }
        // Entries line up with eEnemyState values 0 to 4.
        this.mStateTimes = new float[]
        {
            0f,
            this.PursuitTime,
            this.TackleTime,
            0f,
            this.RetreatTime
        };
        CompositeEnemyTextures.AssignMainEnemyMaterial(base.gameObject);
    }

    public void UpdateEnemy()
    {
        // Deactivated is the lowest value, so a parked enemy skips movement, timer and animation
        // updates entirely.
        if (this.mState > eEnemyState.Deactivated)
        {
            Vector3 runnerPosition = Game.run.transform.localPosition;
            switch (this.mState)
            {
                case eEnemyState.Deactivated:
                    break;
                case eEnemyState.Pursuit:
                    if (Game.state == GameState.gamePlay)
                    {
                        Vector3 pursuitStart = new Vector3(runnerPosition.x, runnerPosition.y, runnerPosition.z + sStartDistance);
                        Vector3 pursuitEnd = new Vector3(runnerPosition.x, runnerPosition.y, runnerPosition.z + sTackleDistance);
                        // The lerp factor is elapsed time over duration, and Vector3.Lerp clamps
                        // it to 0..1. Example: PursuitTime 3 and a timer of 1.5 give 0.5, which
                        // places the enemy 3.5 units behind the runner.
                        Vector3 pursuitPosition = Vector3.Lerp(pursuitStart, pursuitEnd, this.mStateTimer / this.mStateTimes[(int)this.mState]);
                        base.transform.localPosition = pursuitPosition;
                        // Pursuit ends in Retreat, not in a tackle; a tackle happens only through
                        // Tackle.
                        if (this.mStateTimer >= this.mStateTimes[(int)this.mState])
                        {
                            this.mStatePos = pursuitPosition;
                            this.mStateTimer = 0f;
                            this.mState = eEnemyState.Retreat;
                        }
                    }
                    break;
                case eEnemyState.Tackling:
                    {
                        // Slerps from the position saved by Tackle to the runner's current
                        // position. The end point follows the runner as it moves, and the clamped
                        // factor lands exactly on the runner when the timer runs out.
                        base.transform.localPosition = Vector3.Slerp(this.mStatePos, runnerPosition, this.mStateTimer / this.mStateTimes[(int)this.mState]);
                        if (this.mStateTimer >= this.mStateTimes[(int)this.mState])
                        {
                            this.mStateTimer = 0f;
                            this.mState = eEnemyState.Tackled;
                        }
                        break;
                    }
                // Runs again on every update while in this state: it sets both tackle animation
                // flags and pins the enemy to the runner's world position.
                case eEnemyState.Tackled:
                    {
                        Animator runnerAnimator = Game.run.runner.GetComponent<Animator>();
                        Animator enemyAnimator = base.GetComponent<Animator>();
                        if (enemyAnimator)
                        {
                            enemyAnimator.SetBool("TackleEnd", true);
                        }
                        else
                        {
                            print("FATAL ERROR! Cannot get enemy animation controller");
                        }
                        if (runnerAnimator)
                        {
                            runnerAnimator.SetBool("Tackle", true);
                        }
                        else
                        {
                            print("FATAL ERROR! Cannot get player animation controller");
                        }
                        // The death path runs only during gamePlay and only while the runner is
                        // not invulnerable; otherwise the enemy just stays pinned to the runner.
                        if (Game.GameStateIs(GameState.gamePlay) && !Game.run.invulnerability)
                        {
                            Game.profile.RecordCollision("tackle");
                            Game.run.OnDeath();
                        }
                        base.transform.position = Game.run.transform.position;
                        break;
                    }
                case eEnemyState.Retreat:
                    {
                        Vector3 retreatStart = new Vector3(runnerPosition.x, runnerPosition.y, runnerPosition.z + sTackleDistance);
                        Vector3 retreatEnd = new Vector3(runnerPosition.x, runnerPosition.y, runnerPosition.z + sStartDistance);
                        // Mirror of Pursuit: the factor carries the enemy from two units behind
                        // back to five units behind over RetreatTime.
                        base.transform.localPosition = Vector3.Lerp(retreatStart, retreatEnd, this.mStateTimer / this.mStateTimes[(int)this.mState]);
                        if (this.mStateTimer >= this.mStateTimes[(int)this.mState])
                        {
                            // After the retreat the enemy is parked at the disabled offset.
                            // Because deactivated updates are skipped, it stays there until Enable
                            // is called.
                            this.mStatePos = new Vector3(Game.run.transform.localPosition.x, Game.run.transform.localPosition.y, Game.run.transform.localPosition.z + sDisabledDistance);
                            this.mStateTimer = 0f;
                            this.mState = eEnemyState.Deactivated;
                            base.transform.localPosition = this.mStatePos;
                        }
                        break;
                    }
                default:
                    break;
            }
            // During the intro the running animation stays in sync but the timer is frozen, so
            // pursuit does not progress before play starts. Other states, such as paused, update
            // neither.
            if (Game.state == GameState.gamePlay)
            {
                this.mStateTimer += Time.deltaTime;
                this.UpdateAnimation();
            }
            else if (Game.state == GameState.gameIntro)
            {
                this.UpdateAnimation();
            }
        }
    }

    /// <summary>
    /// Mirrors the runner: always running, sliding only while on the ground, and jumping whenever
    /// airborne.
    /// </summary>
    private void UpdateAnimation()
    {
        this.mAnimator.SetFloat("LeftRight", 0f);
        this.mAnimator.SetBool("Run", true);
        this.mAnimator.SetBool("Slide", Game.run.IsSliding() && Game.run.IsGrounded());
        this.mAnimator.SetBool("Jump", !Game.run.IsGrounded());
    }

    public void TurnOffTackleAnimation()
    {
        this.mAnimator.SetBool("TackleStart", false);
        this.mAnimator.SetBool("TackleEnd", false);
        Animator runnerAnimator = Game.run.runner.GetComponent<Animator>();
        if (runnerAnimator)
        {
            runnerAnimator.SetBool("Tackle", false);
        }
    }

    public void ResetAnimation()
    {
        this.mAnimator.SetBool("Run", false);
        this.mAnimator.SetFloat("LeftRight", 0f);
        this.mAnimator.SetBool("Slide", false);
        this.mAnimator.SetBool("Jump", false);
    }

    /// <summary>
    /// UpdateAnimation writes LeftRight back to 0 on the next update in gamePlay or gameIntro, so
    /// this value holds only until then.
    /// </summary>
    public void NotifyPlayerLaneChange(int _laneValue)
    {
        this.mAnimator.SetFloat("LeftRight", _laneValue);
    }

    /// <summary>
    /// Does nothing unless the enemy is deactivated; in that case it restarts pursuit from five
    /// units behind the runner.
    /// </summary>
    public void Enable()
    {
        if (this.mState == eEnemyState.Deactivated)
        {
            Vector3 runnerPosition = Game.run.transform.localPosition;
            base.transform.localPosition = new Vector3(runnerPosition.x, runnerPosition.y, runnerPosition.z + sStartDistance);
            this.mState = eEnemyState.Pursuit;
            base.enabled = true;
        }
    }

    /// <summary>
    /// Ignored while already tackling, so repeated calls do not restart the slide. From any other
    /// state, including Deactivated, it saves the current position as the slide start and restarts
    /// the timer.
    /// </summary>
    public void Tackle()
    {
        if (this.mState != eEnemyState.Tackling)
        {
            Animator enemyAnimator = base.GetComponent<Animator>();
            if (enemyAnimator)
            {
                enemyAnimator.SetBool("TackleStart", true);
            }
            this.mStateTimer = 0f;
            this.mStatePos = base.transform.localPosition;
            this.mState = eEnemyState.Tackling;
        }
    }

    /// <summary>
    /// Order is significant: the values index mStateTimes, and UpdateEnemy relies on Deactivated
    /// being the smallest.
    /// </summary>
    public enum eEnemyState
    {
        Deactivated,
        Pursuit,
        Tackling,
        Tackled,
        Retreat,
        StateCount
    }
}
