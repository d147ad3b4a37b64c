/*
 * Builds the coin shop grid from CSV data. On Start it loads the shop table and the IAP table from
 * Resources, creates one UICoinShopItem per shop row, and then asks the UIGrid to lay them out.
 * Each row supplies a product ID and an icon, while the name, price and reward come from
 * IAP.FindItem for that ID.
 */
using UnityEngine;
using System.Collections.Generic;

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
	
	public CSVTable LoadTable(string path)
	{
		TextAsset textAsset = (TextAsset)Resources.Load(path);
		return new CSVTable (textAsset.text);

	}

	public void UpdateShoppingList()
	{
		ShoppingTable = LoadTable(CoinItemsTablePath);
		IAPTable = LoadTable(IAPItemsTablePath);
		
		// Items are built only while the array is empty, so a later call reloads the tables and
		// repositions the grid but adds no duplicates.
		if (ShoppingItems.Length < 1)
		{
			ShoppingItems = new GameObject[ShoppingTable.Count];
			
			for (int c = 0; c < ShoppingTable.Count; c++)
			{
				GameObject shoppingItem = BuildShoppingItem(c, transform);
				
				if (shoppingItem != null)
				{
					// A row whose product IAP does not know leaves a null slot in the array.
					ShoppingItems[c] = shoppingItem;
				}
			}
		}
		

		
		GetComponent<UIGrid>().Reposition();
	}
	
	GameObject BuildShoppingItem(int i, Transform parent)
	{
		string index = i.ToString();
		// Rows are looked up by the string form of their position, so the table's keys must run 0,
		// 1, 2 and so on.
		string productID = ShoppingTable[index]["productID"];
		string icon = ShoppingTable[index]["icon"];
		
		Dictionary<string,string> items = IAP.FindItem(productID);

		if(items != null)
		{
			string itemName   =	items["name"].ToString();
			string itemPrice  = "$"+items["price"].ToString();
			int itemReward = int.Parse(items["reward"]);
			// With a reward of 25000 and a name containing "Coin" (case-sensitive), the text reads
			// "Get 25,000 coins!", and any other name gets " stars!". int.Parse throws if the
			// reward is not a whole number.
			string rewardSuffix = (itemName.Contains("Coin")) ? " coins!" : " stars!";
			string description = "Get "+itemReward.ToString("#,##0")+rewardSuffix;

			GameObject thisItem = Instantiate(ListItem) as GameObject;
			thisItem.name = i.ToString() + "_CoinShopItem";
			thisItem.transform.parent = parent;
			// Assigning transform.parent keeps the world transform, so local scale and position
			// are reset afterwards to sit the item in the grid, slightly in front.
			thisItem.transform.localScale = new Vector3(1, 1, 1);
			thisItem.transform.localPosition = new Vector3(0, 0, -1);
			
			thisItem.GetComponent<UICoinShopItem>().SetShopItem(itemName, description, itemPrice, icon, itemReward, productID);
			return thisItem;
		}
		
		return null;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
}
