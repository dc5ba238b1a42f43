/*
 * NGUI's OnClick on this object toggles two independent groups, position tweens and rotation
 * tweens, each with its own flag. A forward play moves them out and the next click plays them
 * back. Update hides any button whose local x is exactly 558. The reverse branch reactivates
 * buttons before playing back.
 */
using UnityEngine;

public class UI_Button_List : MonoBehaviour
{
	private bool State = true;
	private bool StateR = true;
	public TweenPosition[] Btns;
	public TweenRotation[] BtnsR;

	void OnClick()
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
		if(StateR)
		{
			for(int i=0;i<BtnsR.Length;++i)
			{
				BtnsR[i].GetComponent<TweenRotation>().enabled = true;
				
				BtnsR [i].PlayForward();
				
			}
			StateR=false;
		}
		else
		{
			for(int i=0;i<BtnsR.Length;++i)
			{
				NGUITools.SetActive(BtnsR[i].gameObject, true);
				
				BtnsR [i].PlayReverse();
			}			
			StateR=true;
		}
	}

	void Update()
	{
		for(int i=0;i<Btns.Length;++i)
		{
		// Exact float comparison, so a button is hidden only when its x is precisely 558.
		if(Btns[i].transform.localPosition.x==558)
			{
				NGUITools.SetActive(Btns[i].gameObject, false);
			}
		}
	}
}
