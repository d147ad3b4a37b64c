using UnityEngine;

/// <summary>
/// Turns a set of panels off or on when the game enters the chosen states. It reacts only on the
/// frame the state changes.
/// </summary>
public class UIDisablePanelsOnGameState : MonoBehaviour {

	/// <summary>
	/// Every entry must be a GameObject, or the foreach cast throws.
	/// </summary>
	public UnityEngine.Object[] Panels;
	public bool GameStateChanged;
	public GameState PreviousGameState;
	public GameState ActivateState;
	public GameState DeactivateState;
	
	void Start()
	{
		// Starting from loading means the first state that differs from loading is treated as a change.
		PreviousGameState = GameState.loading;
	}
	
	void Update()
	{
		if(PreviousGameState != Game.state)
		{
			// Deactivation is checked first, so if both states are the same the panels end up
			// active.
			if (Game.state == DeactivateState)
			{
				foreach(GameObject panel in Panels)
				{
					panel.SetActive(false);
				}
			}
				
			if (Game.state == ActivateState)
			{
				foreach(GameObject panel in Panels)
				{
					panel.SetActive(true);
				}
			}
			
			PreviousGameState = Game.state;
		}
	}
}
