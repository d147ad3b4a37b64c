/*
 * Runs a collect-the-letters bonus. The profile stores a target word and a same-length progress
 * string with '.' for each letter still missing. GenerateCollectableWord picks a new word and
 * resets progress, NextRandomLetter chooses a missing letter to offer, and GotLetter fills it in.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class LetterCollection {
	public UIWordCollector WordCollector;
	
	public LetterCollection () {
		
	}
	
	public void AddWordCollector(UIWordCollector collector)
	{
		WordCollector = collector;
	}

	/// <summary>
	/// Plays the word announcement on every call that finds the word complete, not just the first.
	/// </summary>
	public bool WordCollectionComplete()
	{
		if (Game.profile.GetCurrentWordToCollect() == Game.profile.GetLettersCollected())
		{
			Game.announcer.Word(0f);
		}
		
		return Game.profile.GetCurrentWordToCollect() == Game.profile.GetLettersCollected();
	}
	
	public char NextRandomLetter()
	{
		if(WordCollectionComplete())
		{
			return 'X';
		}
		
		string word = Game.profile.GetCurrentWordToCollect();
		string collected = Game.profile.GetLettersCollected();

		int index = UnityEngine.Random.Range(0,word.Length);
		char result = word[index];
		// Keeps drawing random positions until one still holds '.'.
		while(collected[index] != '.')
		{
			index = UnityEngine.Random.Range(0,word.Length);
			result = word[index];
		}
		
		return result;
	}
	
	public void GotLetter(char letter)
	{
		Game.announcer.Letter(0f);
		
		string word = Game.profile.GetCurrentWordToCollect();
		string collected = Game.profile.GetLettersCollected();
		// Fills only the first missing position that matches the letter. For "KICKOFF", two 'K'
		// pickups give "K..K...". A letter that is not needed leaves the progress unchanged.
		for(int i=0; i < word.Length; i++)
		{
			if(word[i] == letter && collected[i] == '.')
			{
				string before = collected.Substring(0, i);
				string after = collected.Substring(i+1, collected.Length - (i+1));
				
				collected = before + letter + after;
				
				Game.profile.SetLettersCollected(collected);
				break;
			}
		}
		Debug.Log("GotLetter: " + letter);
		Debug.Log("...in my collection: " + collected);
	}
	
	public void GenerateCollectableWord()
	{
		List<string> WordList = new List<string>( new string[] {
			"TEAM",
			"JERSEY",
			"CLEAT",
			"WINNER",
			"FOOTBALL",
			"TACKLE",
			"OFFENSE",
			"DEFENSE",
			"KICK",
			"RUSHER",
			"FUMBLE",
			"HUDDLE",
			"KICKOFF",
			"BRIBERIX",
			"SYRITRA"});

		// Removing the current word keeps the next pick different from it.
		WordList.Remove(Game.profile.GetCurrentWordToCollect());
		string word = WordList.ElementAt(UnityEngine.Random.Range(0,WordList.Count));

		
		// save collectable word in Profile
		Game.profile.SetCurrentWordToCollect(word);

		// construct collected string
		string result = string.Empty;
		for(int i = 0; i < word.Length; i++)
		{
			result += ".";
		}
		Game.profile.SetLettersCollected(result);
	}
}
