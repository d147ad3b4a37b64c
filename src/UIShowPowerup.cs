/*
 * Drives one slot of the active power-up HUD. Each frame it reads the power-up at powerupIndex in
 * Game.run.currentPowers and sets the slider to its remaining fraction of time. Moved records
 * whether the slot is out. ShowPowerup picks the icon and plays AnimName forward, while
 * HidePowerup plays it backward and clears the fields. Once Game.ui exists, Update subscribes
 * HidePowerup to its clear event a single time.
 */
using UnityEngine;

public class UIShowPowerup : MonoBehaviour
{
	public int powerupIndex;
	public int NumberOfPowers;
	public bool Activated;
	public ePowerupType powerupType;
	
	public GameObject FootBall;
	public GameObject JumpShoes;
	public GameObject Magnet;
	public GameObject DoubleStars;
	
	public float powerupTime;
	
	private Animation anim;
	public string AnimName;
	
	public UISlider slider;
	private bool HideEventAdded;
	
	public bool Moved = true;
	// Use this for initialization
	void Start () 
	{
		anim = gameObject.GetComponent<Animation>();
		
		slider = gameObject.GetComponentInChildren<UISlider>();
		
		Moved = true;
		HidePowerup();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		if(Game.ui != null && !HideEventAdded)
		{
			Game.ui.ClearPowerupEvent += new RunUI.ClearPowerupHandler(HidePowerup);
			HideEventAdded = true;
		}
		
		if(Game.run != null)
		{
			// This is the highest valid index: with two active powers it is 1, so a slot with
			// powerupIndex 2 hides.
			NumberOfPowers = Game.run.currentPowers.Count - 1;
			
			if(NumberOfPowers < powerupIndex || Game.state !=  GameState.gamePlay || powerupTime < 0)
			{
				Activated = false;
				if(Moved)
				{
					HidePowerup();
				}
				return;
			}
			
			Activated = true;
			
			if(Activated)
			{
				powerupType = Game.run.currentPowers[powerupIndex].mType;
					
				// Invulnerability and football return before the slider and show steps, so they
				// never reveal this slot.
				if(powerupType == ePowerupType.invulnerability || powerupType == ePowerupType.football)
				{
					return;
				}
	
				float time= Game.run.currentPowers[powerupIndex].mTimer.TimeRemaining();
				float dura = Game.run.currentPowers[powerupIndex].mTimer.GetDuration();
				// Fraction of time left, for example 3 seconds left of 10 gives 0.3 on the slider.
				powerupTime = time/dura;
				slider.sliderValue = powerupTime;
				
				
				if(!Moved)
				{
					Moved = true;
					ShowPowerup();
				}
			}
		}
	}
	
	void ShowPowerup()
	{
		JumpShoes.SetActive(powerupType == ePowerupType.jumpShoes);
		Magnet.SetActive(powerupType == ePowerupType.magnet);
		DoubleStars.SetActive(powerupType == ePowerupType.doubleStars);
		FootBall.SetActive(false);
		
		anim.Rewind(AnimName);
		anim.enabled = true;
		anim.animation[AnimName].time = 0.0f;
		anim.Sample();
		anim.Stop(AnimName);
		anim.animation[AnimName].speed = 1.0f;
		anim.Play(AnimName);
	}
	
	public void HidePowerup()
	{
		anim.Rewind(AnimName);
		anim.enabled = true;
		// Sampling at time 1 and then playing at speed -1 runs the slide backward. Setting Moved
		// to false lets the next valid power show the slot again.
		anim.animation[AnimName].time = 1.0f;
		anim.Sample();
		anim.Stop(AnimName);
		anim.animation[AnimName].speed = -1.0f;
		anim.Play(AnimName);
		
		NumberOfPowers = -1;
		powerupTime = 0;
		powerupType = ePowerupType.count;
		Moved=false;
	}
}//class
