using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The message dialogs, kept as a queue of MessageDialogInfo with at most one entry per MessageDialogType: the first
/// entry is the one on screen, the others wait behind it. Showing a type already queued replaces its entry in place.
/// The dialog is the HUD's "Panel MessageDialog" (BodyLabel, ButtonYes and ButtonNo, each button with a Label); a
/// dialog without buttons stays until hidden, one with an OK button shows it as ButtonYes.
/// </summary>
public static class UIMessageDialog
{
	private static List<MessageDialogInfo> sQueue = new List<MessageDialogInfo>();
	private static MessageDialogInfo sShown;

	public static void Show(MessageDialogType type, string text)
	{
		Show(type, text, false);
	}

	public static void Show(MessageDialogType type, string text, bool hasOkButton)
	{
		MessageDialogInfo info = new MessageDialogInfo();
		info.Type = type;
		info.BodyText = text;
		info.ButtonCount = hasOkButton ? 1 : 0;
		info.YesText = "OK";
		Enqueue(info);
	}

	public static void ShowTwoButton(MessageDialogType type, string text, string yesText, string noText, Action yesAction, Action noAction)
	{
		MessageDialogInfo info = new MessageDialogInfo();
		info.Type = type;
		info.BodyText = text;
		info.ButtonCount = 2;
		info.YesText = yesText;
		info.NoText = noText;
		info.YesAction = yesAction;
		info.NoAction = noAction;
		Enqueue(info);
	}

	public static void Hide(MessageDialogType type)
	{
		sQueue.RemoveAll(info => info.Type == type);
		Refresh();
	}

	public static bool IsShowing(MessageDialogType type)
	{
		return sQueue.Exists(info => info.Type == type);
	}

	/// <summary>
	/// A press on a button of the dialog on screen (UIMessageDialogButton): closes it, then runs the button's action.
	/// </summary>
	public static void Press(bool isYes)
	{
		MessageDialogInfo info = sQueue[0];
		sQueue.RemoveAt(0);
		Refresh();
		Action action = isYes ? info.YesAction : info.NoAction;
		if (action != null)
		{
			action();
		}
	}

	private static void Enqueue(MessageDialogInfo info)
	{
		int index = sQueue.FindIndex(queued => queued.Type == info.Type);
		if (index < 0)
		{
			sQueue.Add(info);
		}
		else
		{
			sQueue[index] = info;
		}
		Refresh();
	}

	// Puts the first entry on screen, and tells the console when another one comes up.
	private static void Refresh()
	{
		Transform panel = RunUI.GetGameHud().Find("Panel MessageDialog");
		panel.gameObject.SetActive(sQueue.Count > 0);
		if (sQueue.Count > 0 && sQueue[0] != sShown)
		{
			sShown = sQueue[0];
			Debug.Log("Message dialog: " + sShown.BodyText);
			panel.Find("BodyLabel").GetComponent<UILabel>().text = sShown.BodyText;
			SetButton(panel.Find("ButtonYes"), sShown.ButtonCount > 0, sShown.YesText);
			SetButton(panel.Find("ButtonNo"), sShown.ButtonCount > 1, sShown.NoText);
		}
	}

	private static void SetButton(Transform button, bool shown, string text)
	{
		button.gameObject.SetActive(shown);
		button.Find("Label").GetComponent<UILabel>().text = text;
	}
}
