/*
 * Lays out the current collectible word as a row of letter objects under this object, and tints
 * each letter by whether the collected letter at its position matches. GetWord runs the sequence:
 * SetWord rebuilds Letters and LetterObjects from the profile's word, then UnlockWord compares the
 * collected-letters string against Letters. UnlockWord reads both arrays, so SetWord must run
 * before it.
 */
using UnityEngine;

public class UIPauseWordCollection : MonoBehaviour
{
	public GameObject LetterPrefab;
	public string WordOfTheDay = "Test";
	public string GotWord;
	public float WordsWidth = 500f;
	public float LetterSpacing = 80f;
	public string[] Letters;
	public string[] GotLetters;
	public GameObject[] LetterObjects;
	public GameObject[] GotLetterObjects;
	
	public UIFont font;
	public Color InactiveColor;	
	public Color ActiveColor;

	public bool isWordSet = false;	
	
	public void GetWord()
	{
		// grab from stats
		string wordFromProfile = Game.profile.GetCurrentWordToCollect();
		
		// set up the word
		SetWord(wordFromProfile);
		
		// now UnlockWord
		string lettersFromProfile = Game.profile.GetLettersCollected();
		
		// use data to unlock letters
		UnlockWord(lettersFromProfile);
		
	}
	
	public void SetWord(string word)
	{		
		// Destroying the old letters before the arrays are reallocated leaves only the new word's
		// letters as children.
		if( LetterObjects.Length > 0 )
		{
			// destroy previous letters if any exist
			foreach(GameObject letter in LetterObjects )
			{
				Destroy(letter);
			}	
		}
		

		// set new word
		this.WordOfTheDay = word;
		
		// Reset on every call so each word spreads across the same 500 units, whatever its length.
		this.WordsWidth = 500f;	
		
		char[] letterchars = this.WordOfTheDay.ToCharArray();
		
		this.Letters = new string[letterchars.Length];			
		this.LetterObjects = new GameObject[letterchars.Length];
			
		for (int i=0;i<letterchars.Length;i++)
		{
			string letter = letterchars[i].ToString();
			this.Letters[i] = letter;
			
			// Each letter gets an equal slot, and offset centres the row on zero. For 5 letters,
			// width is 100 and offset is -200, so positions run from -200 to 200; scale is 100/80
			// = 1.25 with the default LetterSpacing.
			float width = ( this.WordsWidth / letterchars.Length );
			float offset = -(this.WordsWidth*0.5f) + width*0.5f;
			float scale = width/this.LetterSpacing ;	
			LetterObjects[i] = MakeLetter(i, letter, offset,width,scale);
		}
	}

	GameObject MakeLetter(int index, string letter, float offset, float spacing, float scale)
	{
		GameObject obj = Instantiate(this.LetterPrefab) as GameObject;
		obj.name = index.ToString()+"_"+letter;
		obj.layer = gameObject.layer;
		obj.transform.parent = gameObject.transform;
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = new Vector3( index*spacing + offset, 0,0);					
		
		UILabel label = obj.GetComponentInChildren<UILabel>();
		label.font = this.font;				
		label.text = letter;
		// The label sits one above its sprite's depth of 100+index, so each letter draws over its
		// own backing.
		label.depth = 100+index + 1;
		label.effectStyle = UILabel.Effect.Outline;
		label.effectDistance = new Vector2(1, 1);
		label.name = letter+"_label";				
		label.color = this.InactiveColor;
		label.MakePixelPerfect();
		label.gameObject.transform.localScale = Vector3.one * 100;
		obj.transform.localScale = Vector3.one*scale;
		
		// offset the animation so they don't all move at once
		float timeOffset = index%7 * 0.1f;
		UILetterColorParams colorParams = obj.GetComponentInChildren<UILetterColorParams>();
		// index%7 cycles the delay from 0 to 0.6 seconds, so letter 7 starts together with letter
		// 0.
		colorParams.timeOffset = timeOffset;
		
		UISprite sprite = obj.GetComponentInChildren<UISprite>();
		if(sprite)
		{
			sprite.depth = 100+index;
		}
	
		return obj;
	}

	// compare letters sent to letters currently
	public void UnlockWord(string letters)
	{
		char[] testletters = letters.ToCharArray();
					
		for (int i=0; i<letters.Length; i++)
		{
			string letter = testletters[i].ToString();
			// Matching is by position: collected "TE" against "TEST" lights the first two letters.
			// Positions beyond the collected string keep the InactiveColor they were created with.
			if ( letter == this.Letters[i] ) {
				this.LetterObjects[i].GetComponentInChildren<UILabel>().color = this.ActiveColor;
			}
			else {
				this.LetterObjects[i].GetComponentInChildren<UILabel>().color = this.InactiveColor;
				// remove outline from inactive letters
				this.LetterObjects[i].GetComponentInChildren<UILabel>().effectDistance = Vector2.zero;
			}
		}
	}
}
