/*
 * Holds a message dialog's settings: type, body text, button count, button labels and button
 * callbacks.
 */
using UnityEngine;
using System;


public class MessageDialogInfo
{
    public MessageDialogType Type;
    public string BodyText;

    // number of buttons: 1 or 2
    public int ButtonCount;

    public string YesText;
    public string NoText;

    public Action YesAction;
    public Action NoAction;
}
