using UnityEngine;

/// <summary>
/// The Menus level's player screen and message dialog, under GAMEHUDUI: the main menu's button to the player screen;
/// in "Panel Player" the team grid (UILoadTeamIcons, with the atlas prefab it loads), the previewed team's logo, the
/// purchase, join-team and skin colour buttons, the preview model "ContinuePlayerMesh" with the name and number on
/// its back and their input fields, the player's team logo, the get-jersey popup and the way back; and the message
/// dialog "Panel MessageDialog", hidden until a message shows.
/// </summary>
public static class MenusCustomize
{
	public static void Build(GameObject hud)
	{
		Engine.RegisterPrefab("RunUI/ui_SYRITRARunner", delegate { return Scene.Add<UIAtlas>("ui_SYRITRARunner", null).gameObject; });
		GameObject toPlayer = Scene.Transition("ButtonPlayer", hud.transform.Find("_Panel Main").gameObject, Panels.Main, Panels.Player);
		Scene.Label("Label", toPlayer);

		GameObject panel = hud.transform.Find("Panel Player").gameObject;
		Scene.Add<UIGrid>("TeamGrid", panel).gameObject.AddComponent<UILoadTeamIcons>();
		Scene.Add<UISprite>("PreviewTeamLogo", panel);
		Scene.Add<UISprite>("TeamLogo", panel).tag = "TeamLogoSprite";
		Scene.Label("Label", Scene.Add<UIJerseySwap>("ButtonPurchase", panel).gameObject);
		Scene.Add<UISetTeam>("ButtonSetTeam", panel);
		for (SkinColor skin = SkinColor.Light; skin < SkinColor.count; skin++)
		{
			Scene.Add<UIColorInput>("ButtonSkin" + skin, panel).skinColorIndex = skin;
		}
		GameObject preview = Scene.Obj("ContinuePlayerMesh", panel);
		preview.AddComponent<Animator>();
		preview.AddComponent<SkinnedMeshRenderer>();
		Field("InputName", panel, Scene.Add<TextMesh>("NameText", preview).gameObject, UIInput.KeyboardType.ASCIICapable, "NAME");
		Field("InputNumber", panel, Scene.Add<TextMesh>("NumberText", preview).gameObject, UIInput.KeyboardType.NumberPad, "0");
		toPlayer.AddComponent<PreviewToConsole>().preview = preview.transform;
		GameObject popup = Scene.Add<Animation>("GetJerseyPopup", panel).gameObject;
		UIPlayerGetJerseyPopupButton practice = Scene.Add<UIPlayerGetJerseyPopupButton>("ButtonPractice", popup);
		practice.GetJerseyPopup = popup;
		practice.gameObject.AddComponent<UICompositeJersey>();
		Scene.Transition("ButtonBack", panel, Panels.Player, Panels.Main);

		GameObject dialog = Scene.Panel("Panel MessageDialog", hud);
		Scene.Label("BodyLabel", dialog);
		Scene.Label("Label", Scene.Add<UIMessageDialogButton>("ButtonYes", dialog).gameObject);
		UIMessageDialogButton no = Scene.Add<UIMessageDialogButton>("ButtonNo", dialog);
		no.isYes = false;
		Scene.Label("Label", no.gameObject);
		dialog.SetActive(false);
	}


	// A field that mirrors what is typed onto the preview's back (the name shows with the preview turned round).
	static void Field(string name, GameObject parent, GameObject text, UIInput.KeyboardType type, string placeholder)
	{
		UIInput input = Scene.Add<UIInput>(name, parent);
		input.type = type;
		input.label = Scene.Label("Label", input.gameObject);
		input.label.text = placeholder;
		UIPlayerTextChanged changed = input.gameObject.AddComponent<UIPlayerTextChanged>();
		changed.textObject = text;
		changed.previewState = previewPlayerState.Back;
		changed.dataType = type == UIInput.KeyboardType.NumberPad ? UIPlayerTextChanged.DataType.Int : UIPlayerTextChanged.DataType.String;
		// The end of the typing stops the mirroring.
		input.functionName = type == UIInput.KeyboardType.NumberPad ? "UpdatePlayerNumber" : "UpdatePlayerName";
	}
}

// The console's view of the preview's back: its name and number, printed as the player screen opens.
public class PreviewToConsole : MonoBehaviour
{
	public Transform preview;

	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			Debug.Log("[preview] " + preview.Find("NameText").GetComponent<TextMesh>().text + " " + preview.Find("NumberText").GetComponent<TextMesh>().text);
		}
	}
}
