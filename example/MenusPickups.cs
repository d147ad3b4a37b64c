using UnityEngine;

/// <summary>
/// The HUD's pickups under "HUD Main": the running powerups, a slot each (UIShowPowerup: the powerup's icon and a bar
/// of its time left), and the word popup ("WordCollection", tag "WordPopup"), where UIWordCollector lays out the word
/// of the day from its letter prefab, a label per letter, white once collected and grey until then.
/// </summary>
public static class MenusPickups
{
	public static void Build(GameObject main)
	{
		for (int i = 0; i < 4; i++)
		{
			UIShowPowerup slot = Scene.Add<UIShowPowerup>("Powerup" + i, main);
			slot.powerupIndex = i;
			slot.AnimName = "PowerupSlide";
			slot.gameObject.AddComponent<Animation>();
			Scene.Add<UISlider>("TimeLeft", slot.gameObject);
			slot.FootBall = Scene.Obj("FootBall", slot.gameObject);
			slot.JumpShoes = Scene.Obj("JumpShoes", slot.gameObject);
			slot.Magnet = Scene.Obj("Magnet", slot.gameObject);
			slot.DoubleStars = Scene.Obj("DoubleStars", slot.gameObject);
		}

		Engine.RegisterPrefab("UI/WordLetter", delegate
		{
			UILabel label = Scene.Label("Letter", null);
			label.gameObject.AddComponent<Animation>();
			label.gameObject.AddComponent<UILetterColorParams>();
			return label.gameObject;
		});
		Word<UIWordCollector>("WordCollection", main).tag = "WordPopup";
	}

	// A word of the day laid out from the letter prefab (the popup's, and the pause panel's of MenusRun).
	public static T Word<T>(string name, GameObject parent) where T : UIPauseWordCollection
	{
		T word = Scene.Add<T>(name, parent);
		word.LetterPrefab = (GameObject)Resources.Load("UI/WordLetter");
		word.LetterObjects = new GameObject[0];
		word.InactiveColor = new Color(0.5f, 0.5f, 0.5f);
		word.ActiveColor = Color.white;
		return word;
	}
}
