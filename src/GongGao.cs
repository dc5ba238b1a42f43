/*
 * Notice popup that scales in on Open and scales out when closed, then hides itself after a fixed
 * wait. On one SDK platform, closing also opens the server list when no last server is recorded.
 */
using UnityEngine;
using System.Collections;
public class GongGao : MonoBehaviour
{
	public static GongGao Active = null;
	void Awake (){
		if(Active == null)	{
			Active = this;
		}
	}
	public UILabel LabelText;
	public GameObject m_Closebtn ;
	public TweenScale m_TweenScale;
	public GameObject MainObj;
	public UILabel m_TitleLabel;
	public UILabel m_BtnLabel;

	void Start () {
										UIEventListener.Get (m_Closebtn).onClick = CloseClick; 
										m_TitleLabel.text = UpdateGameResources.downloadTextOfKey ("Notice");
										m_BtnLabel.text = UpdateGameResources.downloadTextOfKey ("Close");
	}
		
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Open()	{
													MainObj.SetActive(true);
													// Resetting first makes every opening replay the
													// full scale-in from the start.
													m_TweenScale.ResetToBeginning();
													m_TweenScale.enabled = true;
													m_TweenScale.PlayForward();
	}

	void CloseClick (GameObject CloseBtn){
												
												m_TweenScale.enabled = true;
												m_TweenScale.PlayReverse();		
												// The coroutine waits for the reverse tween before
												// deactivating MainObj.
												StartCoroutine(StopTweenScale());
	}
	
	IEnumerator StopTweenScale(){
												// Half a second is waited before hiding; if the
												// tween runs longer, MainObj disappears
												// mid-animation.
												yield return new WaitForSeconds(.5f);
        MainObj.SetActive(false);

        if (FenriVio.SDK.current.type == FenriVio.SDK.Platform.BelviVio)
        {
            // A last server ID of -1 is taken as no previous server, so the full server list is
            // shown.
            if (UILogin.Active.getLastServerID() == -1)
            {
                UILogin.Active.showAllGameServers();
            }
        }
	}
}
