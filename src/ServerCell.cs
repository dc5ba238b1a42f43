/*
 * A server-list entry. Assigning serverInfo stores the entry, labels it with the server name and a
 * localized status word, and disables the button for busy servers. Press and release positions are
 * compared so that a drag while scrolling the list isn't taken as a selection. A real click passes
 * the entry to UILogin.selectGameServer.
 */
using UnityEngine;

public class ServerCell : MonoBehaviour
{
	/// <summary>
	/// Distance in UI root units; if the cell moved this far or more between press and release, it
	/// counts as a scroll, not a click.
	/// </summary>
	const float ScrollingThreshold = 20f;
	
	public UILabel name;
	
	ClientDefine.S_SERVER_LIST _serverInfo;
	public ClientDefine.S_SERVER_LIST serverInfo
	{
		get	{ return _serverInfo; }
		set {
			// A null assignment is ignored, keeping the previous entry and label.
			if(value == null) return;
			
			_serverInfo = value;
			RefreshName();
			
			// Server Busy?
			if(value.status == (int)Global.tagServerStatute.SERVER_STATUTE_LOGIN_BUSY)
			{
				UIButton button = GetComponentInChildren<UIButton>();
				if(button) button.isEnabled = false;
			}
		}
	}
	
	Vector3 onPressedPosition;
	public void OnPressed()
	{
		onPressedPosition = this.transform.position;
	}
	
	public void OnReleased()
	{
		Transform root = this.transform.root;
		// Both positions are converted into the root's local space before measuring. For example,
		// a 15-unit move counts as a click, and 20 or more counts as a scroll.
		if (Vector3.Distance(root.InverseTransformPoint(onPressedPosition), root.InverseTransformPoint(this.transform.position)) < ScrollingThreshold)
		{
			OnClick();
		}
	}
	
	public void OnClick()
	{
		UILogin.Active.selectGameServer(_serverInfo);
	}
	
	public void RefreshName()
	{
		// A status outside these four leaves the label text unchanged.
		if(_serverInfo != null)
		{
			if(_serverInfo.status == (int)Global.tagServerStatute.SERVER_STATUTE_LOGIN_BUSY)
			{
				name.text = Global.GetServerName( _serverInfo ) + " (" + Global.GetErrorString("27975") + ")";
			}
			else if(_serverInfo.status == (int)Global.tagServerStatute.SERVER_STATUTE_LOGIN_FINE)
			{
				name.text = Global.GetServerName( _serverInfo ) + " (" + Global.GetErrorString("27976") + ")";
			}
			else if(_serverInfo.status == (int)Global.tagServerStatute.SERVER_STATUTE_LOGIN_MAINTAIN)
			{
				name.text = Global.GetServerName( _serverInfo ) + " (" + Global.GetErrorString("27977") + ")";
			}
			else if(_serverInfo.status == (int)Global.tagServerStatute.SERVER_STATUTE_NEW)
			{
				name.text = Global.GetServerName( _serverInfo ) + " (" + Global.GetErrorString("27978") + ")";
			}
		}
	}
}
