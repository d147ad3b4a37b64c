using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds the shop rows from a CSV table of product IDs and icons, with names, prices and rewards
/// looked up through IAP.
/// </summary>
public class UICoinShoppingList : MonoBehaviour {
	
	public GameObject ListItem;
	
	public string CoinItemsTablePath;
	public string IAPItemsTablePath;
	public CSVTable ShoppingTable;
	public CSVTable IAPTable;
	
	public GameObject[] ShoppingItems;
		
	void Start()
	{
		UpdateShoppingList();
	}
	
	/// <summary>
	/// Resources.Load returns null when the path has no asset, so the text access would then throw.
	/// </summary>
	public CSVTable LoadTable(string path)
	{
		TextAsset ta = (TextAsset)Resources.Load(path);
		return new CSVTable (ta.text);

	}

	public void UpdateShoppingList()
	{
		ShoppingTable = LoadTable(CoinItemsTablePath);
		IAPTable = LoadTable(IAPItemsTablePath);
		
		// Rows are built only once. Later calls reload the tables but keep the existing rows.
		if (ShoppingItems.Length < 1)
		{
			ShoppingItems = new GameObject[ShoppingTable.Count];
			
			for (int c = 0; c < ShoppingTable.Count; c++)
			{
				GameObject ahh = BuildShoppingItem(c, transform);
				
				// Products that IAP does not know leave a null slot, so the array may hold gaps.
				if (ahh != null)
				{
					ShoppingItems[c] = ahh;
				}
			}
		}
		

		
		// Lays out the rows in the grid after they are created.
		UIGrid s = GetComponent<UIGrid>();
		s.Reposition();
	}
	
	GameObject BuildShoppingItem(int i, Transform parent)
	{
		// Table rows are keyed by their index as a string: "0", "1", and so on.
		string index = i.ToString();
		string productID = ShoppingTable[index]["productID"];
		string icon = ShoppingTable[index]["icon"];
		
		Dictionary<string,string> items = IAP.FindItem(productID);

		if(items != null)
		{
			string lit_itemName   =	items["name"].ToString();
			string lit_itemPrice  = "$"+items["price"].ToString();
			// Throws if the reward value is not an integer.
			int lit_itemReward = int.Parse(items["reward"]);
			// Any product whose name contains "Coin" is labelled as coins. Every other product is
			// labelled as stars.
			string what_did_you_buy = (lit_itemName.Contains("Coin")) ? " coins!" : " stars!";
			// The reward is shown with thousands separators, e.g. 25000 becomes "Get 25,000
			// coins!".
			string description = "Get "+lit_itemReward.ToString("#,##0")+what_did_you_buy;

			GameObject thisItem = Instantiate(ListItem) as GameObject;
			thisItem.name = i.ToString() + "_CoinShopItem";
			thisItem.transform.parent = parent;
			thisItem.transform.localScale = new Vector3(1, 1, 1);
			// A z of -1 keeps the row in front of the grid.
			thisItem.transform.localPosition = new Vector3(0, 0, -1);
			
			UICoinShopItem g = thisItem.GetComponent<UICoinShopItem>();
			g.SetShopItem(lit_itemName, description, lit_itemPrice, icon, lit_itemReward, productID);
			return thisItem;
		}
		
		return null;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
}
