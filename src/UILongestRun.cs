using UnityEngine;

public class UILongestRun : MonoBehaviour {
	public bool update;
	public GameState previousState;
		
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Redraws the longest run once after each game state change, or whenever another script
		// sets update.
		if(previousState != Game.state)
		{
			update = true;							//if we are running an updateScore() function from somewhere else
			previousState = Game.state;
		}
		if(update)
		{
			
			update = false;
		  	UILabel label = gameObject.GetComponent<UILabel>();
			Debug.Log(label.text);
			label.text = Game.profile.GetLongestRun().ToString();

		}
				
}
}
