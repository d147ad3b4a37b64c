/*
 * Breaks an obstacle the player smashes through. It hides the object, plays a hit sound and a
 * compliment, spawns break effects chosen by the object's name, and awards coins. Coins scale with
 * the run's coin multiplier, which is doubled while a breakable boost promo is active. The
 * invulnerability powerup level is added when the hit happens during invulnerability and the
 * object allows it. One coin-value effect is spawned per multiplier step, and most effects are
 * destroyed after twice their particle duration.
 */
using UnityEngine;

public class BreakableObject : Obstacle
{
    /// <summary>
    /// Coin-value effects chosen by the extra value from invulnerability: 0 uses the +5 effect, and
    /// values of 5 or more use the +10 effect.
    /// </summary>
    private const string mCoinPlus5		= "Pickups/mightyAdd5";
    private const string mCoinPlus6		= "Pickups/mightyAdd6";
    private const string mCoinPlus7		= "Pickups/mightyAdd7";
    private const string mCoinPlus8		= "Pickups/mightyAdd8";
    private const string mCoinPlus9		= "Pickups/mightyAdd9";
    private const string mCoinPlus10	= "Pickups/mightyAdd10";
    private const string mBreakFx 	= "Pickups/InvulnerabilityExplosionFx";
    private const string mSplash 	= "FX/coolerSplash";
    private const string mIceCubes 	= "FX/ice";
    private const string mSandFX	= "FX/sandFX";

    public GameObject explosionPrefab = null;
    /// <summary>
    /// When false, breaking during invulnerability adds nothing from the powerup level.
    /// </summary>
    public bool invulnerabilityTrigger = true;
    public bool onSlideTrigger = true;

    public override void Init()
    {
        base.Init();
    }
    public void ResetBreakable()
    {
        gameObject.SetActive(true);
    }
    public void BreakObject()
    {
        // Random.Range with int bounds excludes the upper bound, so this plays hitBarrier0,
        // hitBarrier1 or hitBarrier2.
        Game.soundMedium.Play("hitBarrier" + Random.Range(0,3 ));
        gameObject.SetActive(false);
        Game.announcer.Compliment(1f);
        Vector3 breakPosition = transform.position;
        // explosionPrefab must be assigned; this effect is spawned for every object, in addition
        // to any name-specific effect below.
        GameObject explosion = (GameObject) GameObject.Instantiate(explosionPrefab, breakPosition, Quaternion.identity);
        explosion.transform.parent = Game.track.tempItemTransform;

        // Extra effects are chosen by exact GameObject name, so instances with other names,
        // including Unity's (Clone) suffix, fall through to the generic burst.
        if(gameObject.name == "BarrelStack")
        {
            GameObject sandExplosion = (GameObject)GameObject.Instantiate((GameObject)Utilities.Load(mSandFX), breakPosition, Quaternion.identity);
            sandExplosion.transform.parent = Game.world.transform;
            ParticleSystem sand = sandExplosion.GetComponentInChildren<ParticleSystem>();
            Destroy(sandExplosion, sand.duration * 2f);
        }
        else if( gameObject.name == "breakable_cooler" )
        {
            explosion = (GameObject)GameObject.Instantiate( (GameObject)Utilities.Load( mSplash ), breakPosition, Quaternion.identity );
            // Tints the splash with one of four colours; a roll of 4 keeps the prefab's own
            // colour.
            switch( Random.Range( 0, 5 ) )
            {
                case 0:
                    explosion.particleSystem.startColor = new Color( 0.0f, 1.0f, 0.0f, 0.8f );
                    break;
                case 1:
                    explosion.particleSystem.startColor = new Color( 1.0f, 0.5f, 0.5f, 0.8f );
                    break;
                case 2:
                    explosion.particleSystem.startColor = new Color( 0.7f, 0.0f, 1.0f, 0.8f );
                    break;
                case 3:
                    explosion.particleSystem.startColor = new Color( 0.5f, 0.5f, 1.0f, 0.85f );
                    break;
                default:
                    break;
            }
            Destroy( explosion, explosion.particleSystem.duration * 2f );
            Game.soundLoud.PlayDelayed( "coolerSplashIce", 0.5f );

            GameObject ice = (GameObject)GameObject.Instantiate( (GameObject)Utilities.Load( mIceCubes ), breakPosition, Quaternion.identity );
            ice.transform.parent = Game.world.transform;
            ParticleSystem iceParticles = ice.GetComponentInChildren<ParticleSystem>();
            Destroy(ice, iceParticles.duration * 2f);
        }
        else if (gameObject.name == "Cooler_whole")
        {
            GameObject ice = (GameObject)GameObject.Instantiate((GameObject)Utilities.Load(mIceCubes), breakPosition, Quaternion.identity);
            ice.transform.parent = Game.world.transform;
            ParticleSystem iceParticles = ice.GetComponentInChildren<ParticleSystem>();
            Destroy(ice, iceParticles.particleSystem.duration * 2f);
        }
        else
        {
            explosion = (GameObject)GameObject.Instantiate((GameObject)Utilities.Load(mBreakFx), breakPosition, Quaternion.identity);
            Destroy(explosion, explosion.particleSystem.duration * 2f);
        }

        // Worked example: a multiplier of 2 with the promo active gives 4. During invulnerability
        // at powerup level 3, the award is (5 + 3) × 4 = 32 coins, shown as four +8 effects.
        int burstCoinNumber = Game.run.score.coinsMultiplier;
        if (Game.profile.BribeRixPromoBreakableBoostActive())
        {
            burstCoinNumber = burstCoinNumber * 2;
        }

        int explosiveValue = 0;
        if (invulnerabilityTrigger && Game.run.invulnerability)
        {
            explosiveValue = Game.profile.GetPowerupLevel(ePowerupType.invulnerability);
        }

        Game.run.score.coins += (5 + explosiveValue) * (burstCoinNumber);
        Game.run.score.breakables++;

        // One effect per multiplier step; none are spawned when the multiplier is zero or less.
        for (int i = 0; i < burstCoinNumber; ++i)
        {
            switch (explosiveValue)
            {
                case 0:
                    explosion = (GameObject)GameObject.Instantiate((GameObject)Utilities.Load(mCoinPlus5), breakPosition, Quaternion.identity);
                    Destroy(explosion, explosion.particleSystem.duration * 2f);
                    break;
                case 1:
                    explosion = (GameObject)GameObject.Instantiate((GameObject)Utilities.Load(mCoinPlus6), breakPosition, Quaternion.identity);
                    Destroy(explosion, explosion.particleSystem.duration * 2f);
                    break;
                case 2:
                    explosion = (GameObject)GameObject.Instantiate((GameObject)Utilities.Load(mCoinPlus7), breakPosition, Quaternion.identity);
                    Destroy(explosion, explosion.particleSystem.duration * 2f);
                    break;
                case 3:
                    explosion = (GameObject)GameObject.Instantiate((GameObject)Utilities.Load(mCoinPlus8), breakPosition, Quaternion.identity);
                    Destroy(explosion, explosion.particleSystem.duration * 2f);
                    break;
                case 4:
                    explosion = (GameObject)GameObject.Instantiate((GameObject)Utilities.Load(mCoinPlus9), breakPosition, Quaternion.identity);
                    Destroy(explosion, explosion.particleSystem.duration * 2f);
                    break;
                default:
                    explosion = (GameObject)GameObject.Instantiate((GameObject)Utilities.Load(mCoinPlus10), breakPosition, Quaternion.identity);
                    Destroy(explosion, explosion.particleSystem.duration * 2f);
                    break;
            }
        }
        // After the loop, explosion holds the last coin effect spawned, or the earlier break
        // effect when no coin effect was spawned; only that one is parented to the run camera.
        explosion.transform.parent = Game.runCamera.transform;
        // Lets the UI refresh the wallet label with the new coin total.
        Game.ui.DoUpdateWalletLabelEvent();
    }
}
