// Stand-in for a native (phone OS) dialog plug-in: a dialog is printed with its two button labels,
// and the host's "answer LABEL" presses one of them.
using System;
using UnityEngine;

public class DialogManager
{
	public static DialogManager Instance = new DialogManager();

	private string decideLabel;
	private string cancelLabel;
	private Action<bool> callback;

	public void SetLabel(string decide, string cancel, string close)
	{
		decideLabel = decide;
		cancelLabel = cancel;
	}

	public void ShowSelectDialog(string title, string message, Action<bool> callback)
	{
		this.callback = callback;
		Debug.Log("[dialog] " + title + ": " + message + " [" + decideLabel + "] [" + cancelLabel + "]");
	}

	/// <summary>
	/// The decide label gives true, the cancel label false; the dialog then closes.
	/// </summary>
	public void Answer(string label)
	{
		var open = callback;
		if (open == null || (label != decideLabel && label != cancelLabel))
		{
			Debug.Log("[dialog] no open dialog has a button " + label);
			return;
		}
		callback = null;
		open(label == decideLabel);
	}
}
