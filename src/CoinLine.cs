using UnityEngine;

/// <summary>
/// A track item that lays numCoins pooled coins forward (+z) from itself each time its tile is reset. With
/// snapToGround each coin sits on whatever collider is below it (ground, ramp or obstacle top), which is why Tile
/// resets coin lines after its other items. Star counts numCoinsCollected. While a promo is unlocked
/// (PlayerProfile.BribeRixPromoGoldenArchesActive) the coins are golden arches, which pay more the further along.
/// </summary>
public class CoinLine : TrackItem
{
	private const float sCoinSpacing = 3f;
	private const float sCoinHeight = 0.5f;
	private const float sRayHeight = 10f;

	public int numCoins = 5;
	public bool snapToGround = false;
	public int numCoinsCollected;

	public override void ResetTrackItem()
	{
		base.ResetTrackItem();
		numCoinsCollected = 0;
		for (int i = 0; i < numCoins; i++)
		{
			Vector3 pos = transform.position + new Vector3(0, 0, i * sCoinSpacing);
			RaycastHit hit;
			if (snapToGround && Physics.Raycast(new Ray(pos + new Vector3(0, sRayHeight, 0), Vector3.down), out hit))
			{
				pos.y = hit.collider.bounds.max.y + sCoinHeight;
			}
			AddCoin(pos, "coin").myCoinLine = this;
		}
	}

	// A pooled coin at pos among the track's temporary items, named afresh as pooled coins are reused; while the
	// promo is on, a golden arch from its own pool, named so that Star pays it as one.
	public static Star AddCoin(Vector3 pos, string name)
	{
		if (!Game.profile.BribeRixPromoGoldenArchesActive())
		{
			GameObject go = Star.AddToTrack(pos);
			go.name = name;
			return go.GetComponent<Star>();
		}
		GameObject arch = ItemPools.CreateGoldenArch(pos);
		arch.transform.parent = Game.track.tempItemTransform;
		arch.name = "goldenArches";
		Star star = arch.GetComponent<Star>();
		star.Reset();
		star.mIsGoldenArch = true;
		return star;
	}
}
