using UnityEngine;

/// <summary>
/// The enemies' team materials: one per jersey, loaded from Resources by the jersey's icon name. CompEnemyTextures
/// builds them (again after a resume, since loaded resources are dropped then); the chasing tackler wears the first,
/// each obstacle enemy a random one.
/// </summary>
public static class CompositeEnemyTextures
{
	private static Material[] sEnemyMaterials;

	public static void CompEnemyTextures()
	{
		Customize.LoadJerseys();
		sEnemyMaterials = new Material[Customize.jerseys.Count];
		for (int i = 0; i < sEnemyMaterials.Length; i++)
		{
			sEnemyMaterials[i] = (Material)Resources.Load("Enemy/Enemy_" + Customize.jerseys[i.ToString()]["icon"], typeof(Material));
		}
	}

	public static void AssignMainEnemyMaterial(GameObject go)
	{
		AssignMaterial(go, 0);
	}

	public static void AssignRandomEnemyMaterial(GameObject go)
	{
		if (sEnemyMaterials == null)
		{
			CompEnemyTextures();
		}
		AssignMaterial(go, Random.Range(0, sEnemyMaterials.Length));
	}

	// The renderer is on the object itself or on its mesh child.
	private static void AssignMaterial(GameObject go, int index)
	{
		if (sEnemyMaterials == null)
		{
			CompEnemyTextures();
		}
		Renderer renderer = go.GetComponentInChildren<Renderer>();
		if (renderer != null && index < sEnemyMaterials.Length)
		{
			renderer.materials = new Material[] { sEnemyMaterials[index] };
		}
	}
}
