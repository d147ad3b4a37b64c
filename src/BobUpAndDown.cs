using UnityEngine;

/// <summary>
/// Moves the object vertically along a sine curve each frame.
/// </summary>
public class BobUpAndDown : MonoBehaviour {

	private     Vector3				mStartPos;
	
	public		int					speed = 15;
	public		float				magnitude = 0.5f;			    
	
	void Awake()
	{
	}
	
	void Update () {
	
		if(gameObject.GetComponent<TrackItem>())
		{
			mStartPos = gameObject.GetComponent<TrackItem>().mStartPos;
		}

		Vector3 pos = Vector3.zero; 
		// Since a sine velocity is applied with deltaTime, the offset swings by about
		// ±magnitude/speed around its start.
		pos.y = Mathf.Sin(Time.time * speed) * magnitude;
		transform.Translate(pos * Time.deltaTime);
	}
	
	void SetStartPos(Vector3 startPos)
	{
			mStartPos = startPos;
	}	
}
