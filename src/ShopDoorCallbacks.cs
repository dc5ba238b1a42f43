/*
 * Animation event handlers that forward to ShopPanel, plus helpers that freeze, resume or set the
 * speed of every state on this object's Animation.
 */
using UnityEngine;

public class ShopDoorCallbacks : MonoBehaviour 
{
	public ShopPanel shop;
	
	public void loading_shut()
	{
		shop.beginLoading();
	}
	
	public void quiting_shut()
	{
		shop.beginQuiting();
	}
	
	public void show_box_complete()
	{
		ShopPanel.instance.showBoxComplete();
	}
	
	public void openBox(int lvl)
	{
		ShopPanel.instance.basePanelDidShut(-1);
	}
	
	public bool _isPaused;
	
	/// <summary>
	/// Switches every state between speed 0 and 1; _isPaused tracks which one is current.
	/// </summary>
	public void pauseAnimation()
	{
		Animation a = gameObject.GetComponent<Animation>();
		foreach(AnimationState state in a)
		{
			state.speed = _isPaused? 1:0;
		}
		_isPaused = !_isPaused;
	}
	
	public void setAnimationSpeed(float spd)
	{
		Animation a = gameObject.GetComponent<Animation>();
		foreach(AnimationState state in a)
		{
			state.speed = spd;
		}
	}
}
