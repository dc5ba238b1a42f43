/*
 * Shows the cross-server formation adjustment window from a prefab under the competition panel.
 * Active loads and parents the window on first use and caches it, and Start fills the title and
 * two description labels and wires the close button. InitWin shows the window and closing only
 * hides it, so the cached instance is reused on the next open.
 */
using System;
using UnityEngine;
using ClientApp;

/*
 *@brief :点击布阵按钮弹出跨服调整布阵窗口
 */

[Serializable]
public class FormationItem
{
    public UITexture m_HeadIcon;
    public UnityEngine.GameObject m_ItemObj;
}

//调整布阵窗口
public class CrossAdjustFormation : MonoBehaviour
{
    private static string m_path = "UI/CrossCompetition/CrossFormationAdjust";
    //instance
    public static CrossAdjustFormation m_Active;
    public static CrossAdjustFormation Active
    {
        get
        {
            if (m_Active == null)
            {
                // The prefab is loaded and instantiated only while no cached instance exists.
                GameObject instObj = Resources.Load<GameObject>(m_path);
                GameObject inst = GameObject.Instantiate(instObj) as GameObject;
                // Resetting the local transform after parenting places the window at the panel's
                // origin at unit scale, whatever transform the prefab was saved with.
                inst.transform.parent = CrossCompetitionPanel.Instance.transform;
                inst.transform.localPosition = Vector3.zero;
                inst.transform.localRotation = Quaternion.identity;
                inst.transform.localScale = Vector3.one;
                m_Active = inst.GetComponent<CrossAdjustFormation>();
            }
            return m_Active;
        }
    }

    public UnityEngine.GameObject m_CloseBtn;   //关闭按钮

    public CrossFormation m_AttCF;  //攻击侧布阵
    public CrossFormation m_DefCF;  //防守侧布阵

    public UILabel m_Title;
    public UILabel m_FormationDesc1;
    public UILabel m_FormationDesc2;

    public UnityEngine.GameObject selectedFormationIndicator; // currently selected formation item
    // Use this for initialization
    void Start()
    {
        if (m_CloseBtn != null)
        {
            UIEventListener.Get(m_CloseBtn).onClick = CloseButton;
        }
        if (m_FormationDesc1 != null)
        {
            m_FormationDesc1.text = Global.GetErrorString("28677");
        }

        if (m_FormationDesc2 != null)
        {
            m_FormationDesc2.text = Global.GetErrorString("28678");
        }

        if (m_Title != null)
        {
            m_Title.text = Global.GetErrorString("28679");
        }
    }

    void CloseButton(UnityEngine.GameObject Btn)
    {
        // Hiding rather than destroying keeps m_Active set, so Active returns this same window
        // later.
        this.gameObject.SetActive(false);
    }

    public void InitWin()
    {
        this.gameObject.SetActive(true);

    }
}
