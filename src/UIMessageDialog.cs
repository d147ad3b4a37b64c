using System;
using System.Collections.Generic;

/// <summary>
/// The message dialogs, kept as a queue of MessageDialogInfo with at most one entry per MessageDialogType: the first
/// entry is the one on screen, the others wait behind it. Showing a type already queued replaces its entry in place.
/// </summary>
public static class UIMessageDialog
{
	private static List<MessageDialogInfo> sQueue = new List<MessageDialogInfo>();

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
	}

	public static bool IsShowing(MessageDialogType type)
	{
		return sQueue.Exists(info => info.Type == type);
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
	}
}
