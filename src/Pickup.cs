/*
 * Makes a track collectible that applies its effect when the player touches it. A trigger on the
 * player's layer, while the player is not flying, deactivates the pickup and then applies its
 * effect by type. Power-ups go to the run, and stars add to the profile. Letters go to the letter
 * manager, refresh the HUD word collector and pause-menu word displays, and set off fireworks when
 * the word is complete. ResetTrackItem reactivates the pickup at its start position.
 */
using UnityEngine;

public class Pickup : TrackItem
{
    public delegate void WordCollectorHandler(object sender, string word);

    const string mCoinPickupFxName = "Pickups/CoinPickupFx";

    const string powerPickupFX = "Pickups/powerPickFX";

    public ePickupType mType;

    public bool mIsRandom = true;

	public virtual void Update () 
    {
        if (!Game.GameStateIs(GameState.gamePlay))
        {
            return;
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        // player is colliding with pickup
        if (other.gameObject.layer == Game.player.layer && !Game.run.IsFlying() )
        {
            // The pickup is hidden before it is collected, so it disappears even when
            // CollectPickup returns early for a dead player.
            RemovePickup();
            CollectPickup();
        }
    }

    public void TriggerFireworks()
    {
        Vector3 runnerPos = Game.run.transform.position;
        float offset = Game.track.GetLaneWidth() * 0.5f;
        // With a lane width of 2, offset is 1, so the two spawn points sit at x 4 and x -4, 25
        // units ahead of the runner.
        Vector3 leftStartPos = new Vector3(offset + Game.track.GetLaneWidth() + 1, 0.5f, runnerPos.z + 25);
        Vector3 rightStartPos = new Vector3(-offset - Game.track.GetLaneWidth() - 1, 0.5f, runnerPos.z + 25);

        float zDelta = Game.run.GetPlayerSpeed() / 2;
        float delayDelta = Game.run.GetPlayerSpeed() / (24);

        Game.soundLoud.Play("fireworks");

        for (int i = 0; i < 3; i++)
        {
            // The z offset adds up across iterations, giving 0, zDelta and 3·zDelta. At a player
            // speed of 20, zDelta is 10, so the pairs appear at runner z +25, +35 and +55.
            leftStartPos.z += i * zDelta;
            rightStartPos.z += i * zDelta;

            // At a player speed of 20, delayDelta is about 0.83, so the delays are 0, 0.83 and
            // 1.67 s and each object is destroyed after 2 s plus twice its delay.
            float delay = i * delayDelta;

            // Create the right firework
            GameObject right = (GameObject)Instantiate(Utilities.Load("FX/fireworks"), leftStartPos, Quaternion.identity);
            Destroy(right, 2.0f + (delay * 2));
            ParticleSystem rightParticle = right.GetComponentInChildren<ParticleSystem>();
            rightParticle.startDelay = delay;
            // The first pair is red, the third is blue and the middle pair keeps the prefab's
            // colour.
            if (i == 0) rightParticle.particleSystem.startColor = new Color(1, 0, 0, 1);
            else if (i == 2) rightParticle.particleSystem.startColor = new Color(0, 0, 1, 1);
            rightParticle.Play();
            // Parenting under the track's temporary item transform attaches the fireworks to the
            // track.
            right.transform.parent = Game.track.tempItemTransform;

            // Create left firework
            GameObject left = (GameObject)Instantiate(Utilities.Load("FX/fireworks"), rightStartPos, Quaternion.identity);
            Destroy(left, 2.0f + (delay * 2));
            ParticleSystem particle = left.GetComponentInChildren<ParticleSystem>();
            particle.startDelay = delay;
            if (i == 0) particle.particleSystem.startColor = new Color(1, 0, 0, 1);
            else if (i == 2) particle.particleSystem.startColor = new Color(0, 0, 1, 1);
            particle.Play();
            left.transform.parent = Game.track.tempItemTransform;
        }
        
    }

    public void CollectPickup() 
    {
        // This is called when the player kills a pickup. I have essentially
        // collided with something, so let's determine what it is that
        // I collided with and act accordingly.
        if (Game.run.IsDead()) 
        {
            return;
        }

        // This is used when a powerup is applied to the player; a star or a letter shows the coin effect instead.
        Vector3 position = Game.run.transform.position;
        position.y += 0.5f;        
                
        // Stars and letters use the coin effect and every other type uses the power-up effect.
        // Each effect is destroyed after twice the duration of its root particle system.
        GameObject item = (GameObject)Instantiate(Utilities.Load(mType == ePickupType.star || mType == ePickupType.letter ? mCoinPickupFxName : powerPickupFX), position, Game.run.transform.rotation);
        Destroy(item, item.particleSystem.duration * 2);

        switch (mType)
        {
            case ePickupType.football:
                Game.run.AddPowerUp(ePowerupType.football);
                break;
            case ePickupType.jumpShoes:
                Game.run.AddPowerUp(ePowerupType.jumpShoes);
                break;
            case ePickupType.magnet:
                Game.run.AddPowerUp(ePowerupType.magnet);
                break;
            case ePickupType.doubleStars:
                Game.run.AddPowerUp(ePowerupType.doubleStars);
                break;
            case ePickupType.invulnerability:
                Game.run.AddPowerUp(ePowerupType.invulnerability);
                break;
            case ePickupType.star: 
                Game.profile.AddStars(1);
                Game.soundMedium.Play("pickup");
                break;
            case ePickupType.letter:
                TextMesh text = gameObject.GetComponent<TextMesh>();
                // The letter collected is the first character of this pickup's TextMesh text.
                Game.run.letterCollectionManager.GotLetter(text.text[0]);
                Game.soundMedium.Play("pickup");

                if (Game.run.letterCollectionManager.WordCollectionComplete())
                {
                    TriggerFireworks();

                    // Unity's integer Random.Range excludes its maximum, so this plays "cheer1" or
                    // "cheer2".
                    Game.soundSoft.Play("cheer" + Random.Range(1, 3));
                }

                // The HUD collector is found by object name and registered once; if no such object
                // exists, the lookup runs again on the next letter.
                if (Game.run.letterCollectionManager.WordCollector == null)
                {
                    GameObject collectionHUD = GameObject.Find("WordCollection");

                    if (collectionHUD != null)
                    {
                        UIWordCollector uicollector = collectionHUD.GetComponent<UIWordCollector>();
                        Game.run.letterCollectionManager.AddWordCollector(uicollector);
                    }
                }

                if (Game.run.letterCollectionManager.WordCollector != null)
                {                    
                    // The profile's current word is set first, so UnlockWord and ShowWord act on
                    // that word with the letters collected so far.
                    Game.run.letterCollectionManager.WordCollector.SetWord(Game.profile.GetCurrentWordToCollect());
                    Game.run.letterCollectionManager.WordCollector.UnlockWord(Game.profile.GetLettersCollected());
                    Game.run.letterCollectionManager.WordCollector.ShowWord();
                }
                               
                // Update the pause menu word of the day
                GameObject[] wordUIElements = GameObject.FindGameObjectsWithTag("WOTD");
                if (wordUIElements.Length > 0)
                {
                    foreach (GameObject wordUIElement in wordUIElements)
                    {
                        // Each pause-menu element tagged "WOTD" gets the same word and unlocked
                        // letters as the HUD.
                        UIPauseWordCollection pauseUIWordCollection = wordUIElement.GetComponent<UIPauseWordCollection>();
                        pauseUIWordCollection.SetWord(Game.profile.GetCurrentWordToCollect());
                        pauseUIWordCollection.UnlockWord(Game.profile.GetLettersCollected());
                    }
                }

                break;
        }        
    }
	
    private void RemovePickup()
    {
        // Remove the pickup
        gameObject.SetActive(false);
    }

    public override void ResetTrackItem()
    {
        gameObject.SetActive(true);
        // Unlike the enemy obstacle, a pickup always resets to its stored start position with no
        // adjustment.
        transform.localPosition = mStartPos;
    }
}
