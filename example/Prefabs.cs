using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The prefabs the game loads through Resources.Load, each built once as the engine's asset.
/// </summary>
public static class Prefabs
{
	public static void Build()
	{
		PrefabsTrack.Build();
		for (int i = 1; i <= 4; i++)
		{
			string name = "FootStepSFX" + i;
			Engine.RegisterPrefab("Pickups/" + name, delegate { return new GameObject(name); });
		}
		Engine.RegisterPrefab("Pickups/Coin", delegate { return Scene.Add<Star>("Coin", null).gameObject; });
		Engine.RegisterPrefab("Pickups/GoldenArches", delegate { return Scene.Add<Star>("GoldenArches", null).gameObject; });
		// Effects and sounds that are made and let go after their particle system's duration.
		List<string> effects = new List<string>(new string[] { "Pickups/CoinPickupFx", "Pickups/CoinSFX1", "Pickups/CoinSFX2",
			"Pickups/CoinSFX3", "Pickups/InvulnerabilityExplosionFx", "Sound/StompStompClapSFX", "Sound/CheerleaderSFX",
			"Pickups/powerPickFX", "FX/fireworks" });
		for (int i = 1; i <= 16; i++)
		{
			effects.Add("Pickups/mightyAdd" + i);
		}
		foreach (string path in effects)
		{
			string name = path.Substring(path.IndexOf('/') + 1);
			Engine.RegisterPrefab(path, delegate { return Scene.Add<ParticleSystem>(name, null).gameObject; });
		}
		foreach (string name in new string[] { "sideLaneMarkerYard", "sideLaneMarkerCone", "sideLaneMarkerYardLeft", "sideLaneMarkerYardRight" })
		{
			string marker = name;
			Engine.RegisterPrefab("Backgrounds/" + name, delegate { return Scene.Add<SideMarkerScript>(marker, null).gameObject; });
		}
	}
}
