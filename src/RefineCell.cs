/*
 * Holds inspector references for one refine cell's sprites, icon texture, child objects and two
 * lists of sprites; Start and Update are empty, so it adds no behaviour itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class RefineCell : MonoBehaviour {

    public GameObject m_MainObj;
    public UISprite m_BackColor;
    public UITexture m_Icon;
    public UISprite m_Frame;
    public GameObject m_DuiGou;
    public GameObject m_Mengban;
    public GameObject m_Start2;
    public GameObject m_Start13;

    public List<UISprite> m_StartSprite2 = new List<UISprite>();
    public List<UISprite> m_StartSprite13 = new List<UISprite>();
    void Start()
    {
	
	}
	
	void Update()
	{
	
	}
}
