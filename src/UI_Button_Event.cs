/*
 * Wires two scene objects, found by absolute hierarchy path in Awake, to the same toggle on the
 * Btns position tweens. Both handlers share State, so clicks on either button alternate. When
 * State is true the tweens are enabled and played forward. When it is false the objects are
 * reactivated and played in reverse. ButtonClick also logs the clicked object's name.
 */
using UnityEngine;

public class UI_Button_Event : MonoBehaviour
{
	private bool State = true;
	public TweenPosition[] Btns;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	void Awake()
	{
		GameObject btn=GameObject.Find ("UI Root MainCity(2D)/Camera/DownMainMenu/MenuItem 0");
		UIEventListener.Get (btn).onClick = ButtonClick;
		
		GameObject btn1=GameObject.Find ("UI Root MainCity(2D)/Camera/Button");
		UIEventListener.Get (btn1).onClick = ButtonClick1;
	}
	
	void ButtonClick(GameObject button)
	{if(State)
		{
			for(int i=0;i<Btns.Length;++i)
			{
				Btns[i].GetComponent<TweenPosition>().enabled = true;
				
				Btns [i].PlayForward();
				
			}
			State=false;
		}
		else
		{
			for(int i=0;i<Btns.Length;++i)
			{
				// Reactivated before reversing, so a button hidden after moving out can be
				// animated back into view.
				NGUITools.SetActive(Btns[i].gameObject, true);
				              
				Btns [i].PlayReverse();
			}			
			State=true;
		}
		
		Debug.Log("GameObject " + button.name);
	}
	
	void ButtonClick1(GameObject button)
	{
		if(State)
		{
			for(int i=0;i<Btns.Length;++i)
			{
				Btns[i].GetComponent<TweenPosition>().enabled = true;
				
				Btns [i].PlayForward();	
				
			}
			State=false;
		}
		else
		{
			for(int i=0;i<Btns.Length;++i)
			{
				NGUITools.SetActive(Btns[i].gameObject, true);
				
				Btns [i].PlayReverse();
			}			
			State=true;
		}
	}
}
