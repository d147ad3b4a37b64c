using UnityEngine;

/// <summary>
/// The level "DaveRun": the 3D world. Objects are built in the order they must wake: the sound players and the
/// announcer first (their Start fills the clip tables Game.Start plays from), then "GameOperator" (Game.Awake finds
/// everything else by name), then the rest. Layers are Run's: 8 player, 9 ground, 10 terrain (the track's obstacles,
/// which a thrown runner flies over). The runner, its chaser and the track's items live under "world", which the
/// track moves back as the runner moves on, so the runner stays near z 0.
/// </summary>
public static class DaveRun
{
	public static void Build()
	{
		// The fog's end: the view distance, where the track lays its next tiles.
		RenderSettings.fogEndDistance = 50f;
		GameObject camera = MainCamera();
		Sounds(camera);
		GameOperator();
		GameObject world = Scene.Obj("world", null);
		Player(world);
		Enemy(world);
		Scene.Add<Camera>("Jumbotron Camera", null);
		Ground();
		TilePool();
		BackgroundPools();
		Scene.Obj("tempItems", world);
	}

	static GameObject MainCamera()
	{
		GameObject camera = Scene.Obj("Main Camera", null);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioListener>();
		camera.AddComponent<RunCamera>();
		Scene.Obj("SFX", camera);
		return camera;
	}

	static void Sounds(GameObject parent)
	{
		foreach (string name in new string[] { "soundLoud", "soundMedium", "soundSoft", "soundLooping", "menuMusic", "gameMusic", "ambientSound" })
		{
			GameObject go = Scene.Obj(name, parent);
			go.AddComponent<AudioSource>();
			Scene.Clips(go.AddComponent<SoundPlayer>());
		}
		GameObject announcer = Scene.Obj("announcer", parent);
		announcer.AddComponent<AudioSource>();
		Scene.Clips(announcer.AddComponent<AnnouncerAudio>());
	}

	// The Game object: Game wakes first, then the track and the background that Game.Awake has found.
	static void GameOperator()
	{
		GameObject op = Scene.Obj("GameOperator", null);
		op.AddComponent<Game>();
		op.AddComponent<TrackManager>();
		op.AddComponent<Background>();
		op.AddComponent<DebugView>();
	}

	static void Player(GameObject world)
	{
		GameObject player = Scene.Obj("player", world);
		player.layer = 8;
		player.AddComponent<CharacterController>().center = new Vector3(0f, 1f, 0f);
		GameObject runner = Scene.Obj("runner", player);
		// The runner's animation graph, in short: idle until "Run" is set, the intro for a moment, then running.
		AnimatorController anim = new AnimatorController("Base Layer.idle");
		anim.Add("Base Layer.idle", "Run", 1f, 0f, "Base Layer.intro");
		anim.Add("Base Layer.intro", null, 0f, 1.5f, "Base Layer.run");
		anim.Add("any", "Run", 0f, 0f, "Base Layer.idle");
		runner.AddComponent<Animator>().controller = anim;
		runner.AddComponent<SkinnedMeshRenderer>();
		Scene.Obj("football_mesh", runner);
		Scene.Add<TrailRenderer>("jumpFXR", runner);
		Scene.Add<TrailRenderer>("jumpFXL", runner);
		foreach (string fx in new string[] { "gloveLoveFX", "invulnerabilityFX", "dirtKickupFX", "grassKickupFX", "sparkFX" })
		{
			Scene.Add<ParticleSystem>(fx, runner);
		}
		// The feet that Run's footsteps follow.
		GameObject hips = Scene.Obj("SK01_Center", Scene.Obj("SK01_Root", Scene.Obj("sk01_player_animations", player)));
		foreach (string side in new string[] { "L", "R" })
		{
			Scene.Obj("SK01_" + side + "_Ankle", Scene.Obj("SK01_" + side + "_Knee", Scene.Obj("SK01_" + side + "_Thigh", hips)));
		}
		Run run = player.AddComponent<Run>();
		run.runner = runner.transform;
		// The ball a head start or the football powerup throws, shown while it flies.
		GameObject football = Scene.Obj("football", world);
		football.SetActive(false);
		run.football = football.transform;
		// The speed the scene holds before a first run, which places that run's first tiles' items.
		run.mSpeed = 13.4f;
		run.introBlobShadowObj = Scene.Add<Projector>("introBlobShadow", player).gameObject;
		run.gameBlobShadowObj = Scene.Add<Projector>("gameBlobShadow", player).gameObject;
	}

	static void Enemy(GameObject world)
	{
		GameObject enemy = Scene.Obj("enemy", world);
		enemy.AddComponent<Animator>();
		Scene.Add<SkinnedMeshRenderer>("sk04_enemy_mesh", enemy);
		enemy.AddComponent<Enemy>();
	}

	static void Ground()
	{
		BoxCollider ground = Scene.Add<BoxCollider>("groundCollider", null);
		ground.gameObject.layer = 9;
		ground.center = new Vector3(0f, -0.5f, 0f);
		ground.size = new Vector3(100f, 1f, 10000f);
	}

	// The track tiles that TrackManager takes from "tilePool", each fitting every tile set. The first starts every
	// run: coins and then a letter of the word of the day in the middle lane, and a pickup in each side lane (a
	// powerup or a star, drawn each time the tile is laid). Each other holds in the middle lane a breakable to slide
	// through, then a wall with a letter beside it; beside them a wall and a hurdle to jump with an arc of coins over
	// it, or a ramp with coins on it, a tackler and a diving enemy. Items in the side lanes swap sides when a tile is
	// laid mirrored. The tutorial's tiles go by their names: those of the TrackData XML.
	static void TilePool()
	{
		GameObject pool = Scene.Obj("tilePool", null);
		Tile first = Tile("GameTile0", eTileSet.All, pool);
		Coins(first, 0f, 10f, 8);
		Pickups(first, "LetterSlot", 0f, 40f, ePickupType.letter);
		foreach (float x in new float[] { -2.8f, 2.8f })
		{
			Pickups(first, "PickupSlot", x, 20f, ePickupType.football, ePickupType.jumpShoes, ePickupType.magnet,
				ePickupType.invulnerability, ePickupType.doubleStars, ePickupType.star);
		}
		for (int i = 1; i <= 6; i++)
		{
			Tile tile = Tile("GameTile" + i, eTileSet.All, pool);
			BreakableObject crate = Item<BreakableObject>("crate", tile, 0f, 20f, 1.5f);
			crate.mType = eObstacleType.Breakable;
			crate.explosionPrefab = (GameObject)Resources.Load("Pickups/InvulnerabilityExplosionFx");
			Item<Obstacle>("wall", tile, 0f, 45f, 3f);
			Pickups(tile, "LetterSlot", -2.8f, 45f, ePickupType.letter);
			if (i % 2 == 1)
			{
				Item<Obstacle>("wall", tile, -2.8f, 20f, 3f);
				Item<Obstacle>("hurdle", tile, 2.8f, 20f, 1f);
				Scene.Add<CoinArc>("CoinArc", tile.gameObject).transform.localPosition = new Vector3(2.8f, 0.5f, 14f);
				Coins(tile, 2.8f, 30f, 5);
				continue;
			}
			Ramp(tile, 2.8f, 5f);
			Coins(tile, 2.8f, 5f, 5);
			ObstaclePlayer tackler = Item<ObstaclePlayer>("tackler", tile, -2.8f, 30f, 2f);
			tackler.mType = eObstacleType.Player;
			tackler.mSpeed = 4f;
			tackler.gameObject.AddComponent<Rigidbody>();
			tackler.gameObject.AddComponent<Animator>();
			ObstacleEnemy diver = Item<ObstacleEnemy>(eObstacleClips.EnemyDiveLeft.ToString(), tile, 2.8f, 40f, 2f);
			diver.mType = eObstacleType.Player;
			diver.tag = "Enemy";
			diver.gameObject.AddComponent<SkinnedMeshRenderer>();
			diver.gameObject.AddComponent<Animator>();
		}
		GameObject tutorialTile;
		for (int i = 0; (tutorialTile = XMLUtility.LoadFromXML(Tutorial.sTutorialTile + i)) != null; i++)
		{
			tutorialTile.transform.parent = pool.transform;
			tutorialTile.SetActive(false);
		}
	}

	// An obstacle standing in the lane at x, z of the tile: a solid box 2 wide, 1 deep and height high.
	static T Item<T>(string name, Tile tile, float x, float z, float height) where T : Obstacle
	{
		T item = Scene.Add<T>(name, tile.gameObject);
		item.gameObject.layer = 10;
		item.transform.localPosition = new Vector3(x, 0f, z);
		BoxCollider box = item.gameObject.AddComponent<BoxCollider>();
		box.center = new Vector3(0f, height / 2f, 0f);
		box.size = new Vector3(2f, height, 1f);
		return item;
	}

	// A ramp in the lane at x from z on: eight steps, each low enough to step onto, up to 2 high in 12.
	static void Ramp(Tile tile, float x, float z)
	{
		Obstacle ramp = Scene.Add<Obstacle>("ramp", tile.gameObject);
		ramp.mType = eObstacleType.Ramp;
		for (int i = 1; i <= 8; i++)
		{
			BoxCollider step = Scene.Add<BoxCollider>("step", ramp.gameObject);
			step.center = new Vector3(0f, i * 0.125f, i * 1.5f - 0.75f);
			step.size = new Vector3(2f, i * 0.25f, 1.5f);
		}
		ramp.transform.localPosition = new Vector3(x, 0f, z);
	}

	// A line of coins in the lane at x from z on, each on whatever is below it.
	static void Coins(Tile tile, float x, float z, int count)
	{
		CoinLine coins = Scene.Add<CoinLine>("CoinLine", tile.gameObject);
		coins.transform.localPosition = new Vector3(x, 0.5f, z);
		coins.numCoins = count;
		coins.snapToGround = true;
	}

	// A pickup slot in the lane at x, z of the tile: one swap item per kind, of which the tile shows one each time it
	// is laid (and writes a letter on a letter), each a trigger 2 wide, 1 high and 1 deep.
	static void Pickups(Tile tile, string name, float x, float z, params ePickupType[] kinds)
	{
		TrackItem slot = Scene.Add<TrackItem>(name, tile.gameObject);
		slot.SpecificItem = "";
		foreach (ePickupType kind in kinds)
		{
			Pickup pickup = Scene.Add<Pickup>(kind.ToString(), slot.gameObject);
			pickup.mType = kind;
			pickup.gameObject.AddComponent<SwapItemChild>();
			if (kind == ePickupType.letter)
			{
				pickup.gameObject.AddComponent<TextMesh>();
			}
			BoxCollider box = pickup.gameObject.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.center = new Vector3(0f, 0.5f, 0f);
			box.size = new Vector3(2f, 1f, 1f);
		}
		slot.transform.localPosition = new Vector3(x, 0f, z);
	}

	public static Tile Tile(string name, eTileSet set, GameObject pool)
	{
		Tile tile = Scene.Add<Tile>(name, pool);
		tile.mTileSet = set;
		Scene.Obj("TileEnd", tile.gameObject).transform.localPosition = new Vector3(0f, 0f, 50f);
		tile.gameObject.SetActive(false);
		return tile;
	}

	// Background copies each template of "backgroundTemplates" into "backgroundTilePool".
	static void BackgroundPools()
	{
		GameObject templates = Scene.Obj("backgroundTemplates", null);
		BGTile bg = Scene.Add<BGTile>("backgroundTile", templates);
		bg.mTileSet = eTileSet.All;
		bg.gameObject.SetActive(false);
		Scene.Obj("backgroundTilePool", null);
		Scene.Obj("bgTileTransitionPool", null);
	}
}
