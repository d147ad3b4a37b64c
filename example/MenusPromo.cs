using UnityEngine;

/// <summary>
/// The Menus level's promo slot machine, more-games list and partner SDK, under GAMEHUDUI: in the main panel
/// "StartButtonSelector" (UILorreVexButtonSwitch: the way to the spinner once a promo is unlocked, else the start
/// button); "Spinner Panel" (UISlotMachine, a slot for each promo 1..5, its spin and play buttons); "Panel MoreGames"
/// with the list that UIGamesList fills from Data/GamesList; the partner SDK's object (PGSDK), which the advert button
/// (ShowAdvert, on the continue popup) and the join-team button's notice (PGNotifyJoinTeam) call. No "Promo Spinner
/// Panel" is built: no script receives the RefreshPowerups that RunUI sends it.
/// </summary>
public static class MenusPromo
{
	public static void Build(GameObject hud)
	{
		UILorreVexButtonSwitch selector = Scene.Add<UILorreVexButtonSwitch>("StartButtonSelector", hud.transform.Find("_Panel Main").gameObject);
		selector.SpinButton = Scene.Transition("ButtonSpin", selector.gameObject, Panels.Main, Panels.Spin);
		selector.StartButton = Scene.Button(Scene.Obj("ButtonStart", selector.gameObject)).gameObject;
		SlotMachine(hud);
		MoreGames(hud);
		Scene.Add<PGSDK>("PGSDK", null);
		hud.transform.Find("Panel Player/ButtonSetTeam").gameObject.AddComponent<PGNotifyJoinTeam>();
	}

	static void SlotMachine(GameObject hud)
	{
		UISlotMachine machine = Scene.Add<UISlotMachine>("Spinner Panel", hud);
		machine.gameObject.AddComponent<UIPanel>();
		machine.SlotMachineItems = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			UISlotMachineItem item = Scene.Add<UISlotMachineItem>("Slot" + (i + 1), machine.gameObject);
			item.PromoIndex = i + 1;
			item.SlotIcon = Scene.Add<UISprite>("SlotIcon", item.gameObject);
			item.InventoryIcon = Scene.Add<UISprite>("InventoryIcon", item.gameObject);
			item.LockLabel = Scene.Label("LockLabel", item.gameObject);
			machine.SlotMachineItems[i] = item.gameObject;
		}
		machine.DescriptionLabel = Scene.Label("DescriptionLabel", machine.gameObject);
		machine.Description1 = "Grippy gloves: the magnet lasts twice as long";
		machine.Description2 = "A free continue";
		machine.Description3 = "Distance boost";
		machine.Description4 = "Jumpy shoes: the jump shoes last twice as long";
		machine.Description5 = "Breakables burst twice the coins";
		machine.SpinButton = Scene.Button(Scene.Obj("ButtonSpin", machine.gameObject));
		UISendMessage spin = machine.SpinButton.gameObject.AddComponent<UISendMessage>();
		spin.eventReceiverPath = "Spinner Panel";
		spin.eventToCall = "StartSpin";
		machine.PlayButton = Scene.Button(Scene.Obj("ButtonPlay", machine.gameObject));
		Scene.Transition("ButtonBack", machine.gameObject, Panels.Spin, Panels.Main);
	}

	// The list's entries are copies of two prefabs: a game (its labels, icon and link button) and a divider. The main
	// menu's button to it is the one RunUI turns off.
	static void MoreGames(GameObject hud)
	{
		Engine.RegisterPrefab("MoreGames/GameItem", delegate
		{
			UIGameItem item = Scene.Add<UIGameItem>("GameItem", null);
			item.CompanyTitle = Scene.Label("CompanyTitle", item.gameObject);
			item.GameTitle = Scene.Label("GameTitle", item.gameObject);
			item.GameIcon = Scene.Add<UISprite>("GameIcon", item.gameObject);
			item.URLButton = Scene.Add<UIOpenURL>("ButtonOpen", item.gameObject);
			return item.gameObject;
		});
		Engine.RegisterPrefab("MoreGames/Divider", Scene.Divider);
		GameObject panel = Scene.Panel("Panel MoreGames", hud);
		UIHandlePanelTransition open = hud.transform.Find("_Panel Main/UpperButtonContainer/ButtonMoreGames").gameObject.AddComponent<UIHandlePanelTransition>();
		open.ThisPanel = Panels.Main;
		open.TargetPanel = Panels.MoreGames;
		UIGamesList list = Scene.Add<UIGamesList>("GamesGrid", panel);
		list.gameObject.AddComponent<UIGrid>();
		list.TablePath = "Data/GamesList";
		list.GameItems = new GameObject[0];
		list.GameItemPrefab = (GameObject)Resources.Load("MoreGames/GameItem");
		list.DividerPrefab = (GameObject)Resources.Load("MoreGames/Divider");
		Scene.Transition("ButtonBack", panel, Panels.MoreGames, Panels.Main);
	}
}
