/*
 * Shows the spin button and hides the start button when at least one of promo items 1 to 5 is
 * unlocked, otherwise the reverse. The check runs at Start and once more on the first frame a run
 * exists.
 */
using UnityEngine;


public class UILorreVexButtonSwitch : MonoBehaviour {
	public GameObject SpinButton;
	
	public GameObject StartButton;
	
    public bool unLocked;
    public bool Started;
	
	
	
	public void DoUnlock(){
		SpinButton.SetActive(true);
		StartButton.SetActive(false);
		
	}
	
	public void Lock(){
		SpinButton.SetActive(false);
		StartButton.SetActive(true);
		
	}
	
	public void CheckUnlocks ()
    {
		int numActiveItems = 0;
		for(int i = 1 ; i < 6; i ++)
		numActiveItems += Game.profile.IsSpecificBribeRixPromoItemUnlocked(i)?1:0;
		
    	if(numActiveItems > 0){
			DoUnlock();
			
    	}else{
			Lock();
		}
    }
    
    void Start()
    {
      CheckUnlocks();

		}
	
	// Update is called once per frame
	void Update() {
		
		if(Game.run == null){
			
			return;
		}
        if(!Started){
            CheckUnlocks();
            Started = true;

        }
        }
	}
