/*
 * Builds the games list from one CSV table. On Start it loads the table from Resources and creates
 * one object per row: either a divider headed by the company name or a UIGameItem. It then lets
 * the UIGrid lay them out, and creates items only while GameItems is empty.
 */
using UnityEngine;

public class UIGamesList : MonoBehaviour {

	public GameObject GameItemPrefab;
	public GameObject DividerPrefab;
	public string TablePath;
	public CSVTable GamesTable;
	
	public GameObject[] GameItems;
		
	void Start()
	{
		UpdateGameList();
	}
	
	public CSVTable LoadGamesList(string path)
	{
		TextAsset ta = (TextAsset)Resources.Load(path);
		return new CSVTable (ta.text);
	}
	
	GameObject BuildDivider(int i, Transform parent)
	{
		GameObject div = Instantiate(DividerPrefab) as GameObject;
		div.name = i.ToString();
		div.transform.parent = parent;
		div.transform.localScale = new Vector3(1,1,1);
		div.transform.localPosition = new Vector3(0,0,-1);
		
		// Requires a child named DividerLabel that holds a UILabel. Without it, GetComponent is
		// called on null and throws.
		Transform divtitle = div.transform.FindChild("DividerLabel");
		UILabel divlabel = divtitle.GetComponent<UILabel>();
		divlabel.text = GamesTable[i.ToString()]["Company"];
		
		return div;
	}
	
	GameObject BuildGamesItem(int i, Transform parent)
	{
		
		string index = i.ToString();
		string company = GamesTable[index]["Company"].ToString();
		string game = GamesTable[index]["Game"].ToString();
		
		string description = GamesTable[index]["Description"].ToString();
		string icon = GamesTable[index]["Icon"].ToString();
		string url = GamesTable[index]["URL"].ToString();
		
		bool isIOS = (Application.platform == RuntimePlatform.IPhonePlayer);
		// On every platform other than iPhone, the table's link is replaced by one fixed URL.
		if(!isIOS)
			url = "http://www.gamestudio.example";
		
		GameObject newItem = Instantiate(GameItemPrefab) as GameObject;
		newItem.name = i.ToString() + "_GameItem";
		newItem.transform.parent = parent;
		newItem.transform.localScale = new Vector3(1,1,1);
		// Assigning transform.parent keeps the world transform, so local scale and position are
		// reset afterwards.
		newItem.transform.localPosition = new Vector3(0,0,-1);
		
		UIGameItem gameItem = newItem.GetComponent<UIGameItem>();
		gameItem.SetGameItem(company, game, icon, url);
		return newItem;
	}
	
	public void UpdateGameList()
	{
		GamesTable = LoadGamesList(TablePath);
		
		if (GameItems.Length < 1)
		{
			GameItems = new GameObject[GamesTable.Count];
			
			for (int c = 0; c < GamesTable.Count; c++)
			{
				// Rows are looked up by the string of their index, so keys must run 0, 1, 2 and so
				// on. Any Type other than Divider builds a game item.
				if (GamesTable[c.ToString()]["Type"] == "Divider")
				{
					GameItems[c] = BuildDivider(c, transform);
				}
				else
				{
					GameItems[c] = BuildGamesItem(c, transform);
				}
			}
		}
		
		UIGrid grid = GetComponent<UIGrid>();
		grid.Reposition();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
