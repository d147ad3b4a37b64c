/*
 * Builds a leaderboard inside a UIGrid at Start from a UIDataStore table. For each data row it
 * creates a panel with a sliced background, an icon, an optional rank label, a name label and a
 * yards label, all anchored to the background, and then asks the grid to reposition. Sprites come
 * from RunAtlas and fonts from Resources. UIDataStore must already be loaded, or GetCount returns
 * 0 and no panels are made.
 */
using UnityEngine;

public class UILeaderBoardPanel : MonoBehaviour {
	
	public string Table;
	private UIAtlas atlas;
	private GameObject grid;
	
	/// <summary>
	/// Applied as the background's transform scale, which sets the size of the sliced sprite.
	/// </summary>
	public Vector2 BackgroundSize;
	public Vector2 IconSize;
	
	/// <summary>
	/// The side of the background the icon is anchored to, shifted by IconOffset.
	/// </summary>
	public UIAnchor.Side IconSide;
	public Vector2 IconOffset;
	public float TitleFontSize;
	public float DescriptionFontSize;
	
	/// <summary>
	/// When true, each panel shows its row number as a rank, and the name and yards labels move
	/// right to make room.
	/// </summary>
	public bool ShowRank = false;
	
		
	// Use this for initialization
	void Start () {
		
		grid = this.gameObject;
		
		atlas = (UIAtlas)Resources.Load("RunUI/RunAtlas", typeof(UIAtlas));
		
		// Rows are read by keys 1 to count minus one, so a count of 5 builds panels 1 to 4 and key
		// 0 is never shown.
		int numStats = UIDataStore.GetCount(Table);
		
		for(int i = 1; i < numStats; i++)
		{
			
			float offset = 0.0f;
			
			// Each row gets an empty holder named by its row number, which is what the grid
			// positions. Every child shares the grid's layer.
			GameObject panel = new GameObject();
			panel.name = i.ToString();
			panel.transform.parent = grid.transform;
			panel.transform.localScale = new Vector3(1,1,1);
			panel.transform.localPosition = new Vector3(0,0,-10);
			panel.layer = grid.layer;
			
			// The background of the panel
			GameObject panelBackground = new GameObject(panel.name + "_bg");
			panelBackground.transform.parent = panel.transform;
			panelBackground.transform.localScale = new Vector3(1,1,1);
			panelBackground.transform.localPosition = new Vector3(0,0,-1);
			panelBackground.layer = grid.layer;

			UISprite backgroundSprite = NGUITools.AddWidget<UISprite>(panelBackground);
			backgroundSprite.atlas = atlas;
			backgroundSprite.spriteName = "item_box";
			backgroundSprite.type = UISprite.Type.Sliced;
			backgroundSprite.transform.localScale = new Vector3(BackgroundSize.x, BackgroundSize.y, 1);
			backgroundSprite.transform.localPosition = new Vector3(0,0,0);
			// Within one panel, depths rise from background (i+10) through icon (i+11) to the
			// labels (i+12, i+13), so text draws on top.
			backgroundSprite.depth = i + 10;
			
			BoxCollider backgroundCollider = panelBackground.AddComponent<BoxCollider>();
			// The collider has a fixed 250 by 80 size that does not follow BackgroundSize. It
			// takes the touches used by the UIDragPanelContents added at the end of the loop.
			backgroundCollider.size = new Vector3(250, 80, 1);
			
			// The icon on the left side of the panel
			GameObject panelIcon = new GameObject(panel.name + "_icon");
			panelIcon.transform.parent = panel.transform;
			panelIcon.transform.localScale = new Vector3(1,1,1);
			panelIcon.transform.localPosition = new Vector3(0,0,-2);
			panelIcon.layer = grid.layer;
			
			UISprite icon = panelIcon.AddComponent<UISprite>();
			icon.atlas = atlas;
			icon.transform.parent = panel.transform;
			icon.spriteName = UIDataStore.GetItem(Table, i.ToString(), "Icon");
			icon.transform.localScale = new Vector3(IconSize.x, IconSize.y, 1);
			icon.transform.localPosition = new Vector3(0,0,-11);
			icon.depth = i + 11;
			
			UIAnchor iconAnchor = panelIcon.AddComponent<UIAnchor>();
			iconAnchor.widgetContainer = backgroundSprite;
			iconAnchor.side = IconSide;
			iconAnchor.relativeOffset = IconOffset;
			
			if(ShowRank)
			{
				GameObject panelRank = new GameObject(panel.name + "_rank" );
				panelRank.transform.parent = panel.transform;
				panelRank.transform.localScale = new Vector3(1,1,1);
				panelRank.transform.localPosition = new Vector3(0,0,-4);
				panelRank.layer = grid.layer;
			
				UILabel rank = panelRank.AddComponent<UILabel>();
				rank.font = (UIFont)Resources.Load("RunUI/_Fonts/FranklinGothic48", typeof(UIFont));
				rank.text = i.ToString();
				rank.lineWidth=50;
				rank.shrinkToFit = true;
				// A label's scale sets its font size: 48 here, against 24 for the name and yards.
				rank.transform.localScale = new Vector3(48,48,1);
				rank.transform.localPosition = new Vector3(0,0,-14);
				rank.depth = i + 12;
				rank.effectStyle = UILabel.Effect.Outline;
				rank.pivot=UIWidget.Pivot.TopLeft;
			
				UIAnchor rankAnchor = panelRank.AddComponent<UIAnchor>();
				rankAnchor.widgetContainer = backgroundSprite;
				rankAnchor.side = UIAnchor.Side.Top;
				rankAnchor.relativeOffset = new Vector2(-0.2f,-0.15f);
				// The offset moves the name from -0.15 to -0.03 and the yards from -0.2 to -0.08,
				// clearing the rank.
				offset = 0.12f;
			}
			
			GameObject panelTitle = new GameObject(panel.name + "_title");
			panelTitle.transform.parent = panel.transform;
			panelTitle.transform.localScale = new Vector3(1,1,1);
			panelTitle.transform.localPosition = new Vector3(0,0,-2);
			panelTitle.layer = grid.layer;
			
			UILabel title = panelTitle.AddComponent<UILabel>();
			title.font = (UIFont)Resources.Load("RunUI/_Fonts/FranklinGothic24", typeof(UIFont));
			title.text = UIDataStore.GetItem(Table, i.ToString(), "Name");
			title.lineWidth=125;
			title.shrinkToFit = true;
			title.transform.localScale = new Vector3(24,24,1);
			title.transform.localPosition = new Vector3(0,0,-12);
			title.depth = i + 12;
			title.effectStyle = UILabel.Effect.Outline;
			title.pivot=UIWidget.Pivot.TopLeft;
			
			UIAnchor titleAnchor = panelTitle.AddComponent<UIAnchor>();
			titleAnchor.widgetContainer = backgroundSprite;
			titleAnchor.side = UIAnchor.Side.Top;
			titleAnchor.relativeOffset = new Vector2(offset-0.15f,-0.1f);
			
			GameObject panelDescription = new GameObject(panel.name + "_description");
			panelDescription.transform.parent = panel.transform;
			panelDescription.transform.localScale = new Vector3(1,1,1);
			panelDescription.transform.localPosition = new Vector3(0,0,-3);
			panelDescription.layer = grid.layer;
			
			UILabel description = panelDescription.AddComponent<UILabel>();
			description.font = (UIFont)Resources.Load("RunUI/_Fonts/FranklinGothic24", typeof(UIFont));
			// Shows the row's Yards column, pivoted and anchored top-right so it lines up on the
			// background's right edge.
			description.text = UIDataStore.GetItem(Table, i.ToString(), "Yards");
			description.lineWidth=125;
			description.shrinkToFit = true;
			description.transform.localScale = new Vector3(24, 24, 1);
			description.transform.localPosition = new Vector3(0, 0, -13);
			description.depth = i + 13;
			description.effectStyle = UILabel.Effect.Outline;
			description.pivot=UIWidget.Pivot.TopRight;
			
			UIAnchor descriptionAnchor = panelDescription.AddComponent<UIAnchor>();
			descriptionAnchor.widgetContainer = backgroundSprite;
			descriptionAnchor.side = UIAnchor.Side.TopRight;
			descriptionAnchor.relativeOffset = new Vector2(offset-0.2f, -0.37f);  
			
			panelBackground.AddComponent<UIDragPanelContents>();		
		}
		
		// Setting repositionNow lets the UIGrid lay out all the new panels on its next update.
		grid.GetComponent<UIGrid>().repositionNow = true;		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
