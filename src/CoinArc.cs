using UnityEngine;

/// <summary>
/// A track item that lays an arc of coins forward (+z) from itself, as high as a jump, each time its tile is reset.
/// Arc coins are named "arcCoin", which Star also collects lower down while the runner wears jump shoes.
/// </summary>
public class CoinArc : TrackItem
{
	private const int sNumCoins = 7;
	private const float sLength = 12f;
	private const float sHeight = 3f;

	public int numCoinsCollected;

	public override void ResetTrackItem()
	{
		base.ResetTrackItem();
		numCoinsCollected = 0;
		for (int i = 0; i < sNumCoins; i++)
		{
			float t = (float)i / (sNumCoins - 1);
			Vector3 pos = transform.position + new Vector3(0, Mathf.Sin(t * Mathf.PI) * sHeight, t * sLength);
			CoinLine.AddCoin(pos, "arcCoin").myCoinArc = this;
		}
	}
}
