/*
 * Lays out the city's bottom menu by showing a chosen set of buttons and moving each one onto a
 * numbered slot. Slots 0 to 6 are horizontal anchors, and higher slots index the vertical anchors
 * after subtracting 7. Start stores the component in the static instance and picks the arena
 * layout when the loaded scene name contains "DJC"; otherwise it picks the main layout. Both
 * layout methods build a button-index-to-slot map and pass it to setButtons, which finishes by
 * refreshing the first-charge button.
 */
using UnityEngine;
using System.Collections.Generic;

public class DownMenuItems : MonoBehaviour
{
	
	
	public UnityEngine.Transform[] horizontalButtonPositions = new Transform[7]; //only takes the first 7 as there are only 7 buttons in the main city UI menu
	public UnityEngine.Transform[] verticalButtonPositions = new Transform[2];
	public UnityEngine.Transform[] buttons = new Transform[9];
	public static DownMenuItems instance;
	enum buttonType
	{
		Hero = 0, Backpack = 1, Formation = 2, Social = 3, Mail = 4, Quest = 7, Achievement = 8, Shop = 5, Activity = 9
	}

	private const int HORIZONTAL_BUTTON_LIMIT = 7;
	private const int VERTICAL_BUTTON_LIMIT = 2;

	/// <summary>
	/// Keys index buttons and values are slots, with -1 meaning hidden. Every button is hidden
	/// first, so any button missing from the map stays hidden. Each placed button's TweenPosition
	/// start point becomes its new local position, so its slide animation starts from that slot.
	/// </summary>
	public void setButtons(Dictionary<int, int> buttonOrder)
	{


		foreach (Transform j in buttons) {
			j.gameObject.SetActive(false);
			j.GetComponent<TweenPosition>().from = Vector3.zero;
		}
		
		foreach (KeyValuePair<int, int> i in buttonOrder) {
			buttons[i.Key].gameObject.SetActive(i.Value != -1);
			if (i.Value != -1) {
				if (i.Value < HORIZONTAL_BUTTON_LIMIT) {
					buttons[i.Key].position = horizontalButtonPositions[i.Value].position;
					buttons[i.Key].GetComponent<TweenPosition>().from = buttons[i.Key].localPosition;
				}
				else {
					// Example: Shop maps to slot 7, so it takes vertical anchor 7 - 7 = 0.
					buttons[i.Key].position = verticalButtonPositions[i.Value - HORIZONTAL_BUTTON_LIMIT].position;
					buttons[i.Key].GetComponent<TweenPosition>().from = buttons[i.Key].localPosition;
				}
			}
		}

		// Runs after placement so the first-charge button's visibility is set by the player's
		// charge status, not by the layout map.
		checkFirstChargeButton ();



	}
	
	/// <summary>
	/// Only four buttons are placed, in horizontal slots 0 to 3; setButtons hides the rest.
	/// </summary>
	public void arena()
	{
		Dictionary<int, int> arenaOrder = new Dictionary<int, int>();
		arenaOrder.Add((int)buttonType.Hero, 3);
		arenaOrder.Add((int)buttonType.Backpack, 2);
		arenaOrder.Add((int)buttonType.Formation, 1);
		arenaOrder.Add((int)buttonType.Mail, 0);
		setButtons(arenaOrder);
	}
	
	public void main()
	{
		Dictionary<int, int> mainOrder = new Dictionary<int, int>();
		mainOrder.Add((int)buttonType.Hero, 6);
		mainOrder.Add((int)buttonType.Backpack, 5);
		mainOrder.Add((int)buttonType.Formation, 4);
		mainOrder.Add((int)buttonType.Social, 3);
		mainOrder.Add((int)buttonType.Mail, 2);
		mainOrder.Add((int)buttonType.Quest, 1);
		mainOrder.Add((int)buttonType.Achievement, 0);
		mainOrder.Add((int)buttonType.Shop, 7);
		mainOrder.Add((int)buttonType.Activity, 8);
		mainOrder.Add (10, 9);
		mainOrder.Add (11, 10);
		setButtons(mainOrder);
	}
	
	// Use this for initialization
	void Start()
	{
		instance = this;
		if (Application.loadedLevelName.Contains("DJC")) {
			arena();
		}
		else {
			main();
		}
	}

	public void checkFirstChargeButton()
	{
		// Shown while the first-charge reward is not yet Taken.
		buttons [11].gameObject.SetActive (ClientDataManager.CurrNewPlayerData.m_sPlayer.firstCharge != ClientDefine.FirstChargeStatus.Taken);
	}
	
}
