using UnityEngine;

/// <summary>
/// The track pieces that the TrackData XML tiles name ("Track/Wall" ...), which XMLUtility loads for the tutorial's
/// tiles, and for all when LoadGame's loadTilesFromXML is set: each a plain object with the project's component that
/// the XML restores, and a box collider 2 wide and 1 deep standing in its lane (a trigger for pickups and tutorial
/// triggers).
/// </summary>
public static class PrefabsTrack
{
	public static void Build()
	{
		Engine.RegisterPrefab("Track/TileEnd", delegate { return new GameObject("TileEnd"); });
		Engine.RegisterPrefab("Track/CoinLine", delegate { return Scene.Add<CoinLine>("CoinLine", null).gameObject; });
		Engine.RegisterPrefab("Track/Wall", delegate { return Piece<Obstacle>("Wall", 0f, 3f, false).gameObject; });
		Engine.RegisterPrefab("Track/Hurdle", delegate { return Piece<Obstacle>("Hurdle", 0f, 1f, false).gameObject; });
		// A bar to slide under: it starts above the ground, on Run's slide-only layer (11), which a slide lets through.
		Engine.RegisterPrefab("Track/Bar", delegate
		{
			GameObject bar = Piece<Obstacle>("Bar", 1.5f, 1f, false).gameObject;
			bar.layer = 11;
			return bar;
		});
		Engine.RegisterPrefab("Track/Crate", delegate
		{
			BreakableObject crate = Piece<BreakableObject>("Crate", 0f, 1.5f, false);
			crate.mType = eObstacleType.Breakable;
			crate.explosionPrefab = (GameObject)Resources.Load("Pickups/InvulnerabilityExplosionFx");
			return crate.gameObject;
		});
		// A tackler diving at the runner's feet, as low as a hurdle: the tutorial has the runner jump over three.
		Engine.RegisterPrefab("Track/Tackler", delegate
		{
			ObstaclePlayer tackler = Piece<ObstaclePlayer>("Tackler", 0f, 1f, false);
			tackler.mType = eObstacleType.Player;
			tackler.gameObject.AddComponent<Rigidbody>();
			tackler.gameObject.AddComponent<Animator>();
			return tackler.gameObject;
		});
		Engine.RegisterPrefab("Track/Pickup", delegate { return Piece<Pickup>("Pickup", 0f, 1f, true).gameObject; });
		// A slot whose one swap item is a letter of the word of the day (Tile writes the letter on activation).
		Engine.RegisterPrefab("Track/LetterSlot", delegate
		{
			TrackItem slot = Scene.Add<TrackItem>("LetterSlot", null);
			Pickup letter = Piece<Pickup>("Letter", 0f, 1f, true);
			letter.transform.parent = slot.transform;
			letter.mType = ePickupType.letter;
			letter.mIsRandom = false;
			letter.gameObject.AddComponent<TextMesh>();
			letter.gameObject.AddComponent<SwapItemChild>();
			return slot.gameObject;
		});
		Engine.RegisterPrefab("Track/TutorialTrigger", delegate
		{
			TutorialTrigger trigger = Scene.Add<TutorialTrigger>("TutorialTrigger", null);
			BoxCollider box = trigger.gameObject.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.center = new Vector3(0f, 1f, 0f);
			box.size = new Vector3(9f, 2f, 1f);
			return trigger.gameObject;
		});
	}

	static T Piece<T>(string name, float bottom, float height, bool trigger) where T : Component
	{
		T piece = Scene.Add<T>(name, null);
		BoxCollider box = piece.gameObject.AddComponent<BoxCollider>();
		box.isTrigger = trigger;
		box.center = new Vector3(0f, bottom + height / 2f, 0f);
		box.size = new Vector3(2f, height, 1f);
		return piece;
	}
}
