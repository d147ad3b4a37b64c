// Stand-in for the NGUI 2.x user-interface library's widgets (global namespace): UIWidget, UILabel, UISprite,
// UIAtlas, UIFont and UIPanel as plain state holders. Nothing is laid out into geometry or drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, TopRight, Center }

	[SerializeField] Color mColor = new Color(1f, 1f, 1f, 1f);
	[SerializeField] Pivot mPivot = Pivot.Center;
	[SerializeField] int mDepth;

	public Color color { get { return mColor; } set { mColor = value; } }

	// The colour's alpha, kept between 0 and 1 (a larger value counts as opaque).
	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = System.Math.Clamp(value, 0f, 1f); }
	}

	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

	public int depth { get { return mDepth; } set { mDepth = value; } }

	// Nothing is drawn, so there is no size to match to screen pixels and no geometry to rebuild.
	public virtual void MakePixelPerfect() { }

	public virtual void MarkAsChanged() { }
}

public class UILabel : UIWidget
{
	public enum Effect { None, Outline }

	[SerializeField] string mText = "";
	[SerializeField] UIFont mFont;
	[SerializeField] int mLineWidth;
	[SerializeField] bool mShrinkToFit;
	[SerializeField] Effect mEffectStyle = Effect.None;
	[SerializeField] Vector2 mEffectDistance = new Vector2(1f, 1f);

	public string text { get { return mText; } set { mText = value; } }

	public UIFont font { get { return mFont; } set { mFont = value; } }

	public int lineWidth { get { return mLineWidth; } set { mLineWidth = value; } }

	public bool shrinkToFit { get { return mShrinkToFit; } set { mShrinkToFit = value; } }

	public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }

	public Vector2 effectDistance { get { return mEffectDistance; } set { mEffectDistance = value; } }
}

public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced }

	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;
	[SerializeField] Type mType = Type.Simple;
	[SerializeField] float mFillAmount = 1f;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

	public Type type { get { return mType; } set { mType = value; } }

	// The filled part, from 0 (empty) to 1 (whole).
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = System.Math.Clamp(value, 0f, 1f); } }
}

// Atlases and fonts are art: a blank asset that sprites and labels only hold on to.
public class UIAtlas : MonoBehaviour
{
}

public class UIFont : MonoBehaviour
{
}

public class UIPanel : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] Vector4 mClipRange;

	// The alpha of everything the panel holds, kept between 0 and 1.
	public float alpha { get { return mAlpha; } set { mAlpha = System.Math.Clamp(value, 0f, 1f); } }

	// The clipping rectangle: x, y its centre, z, w its size.
	public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }
}
