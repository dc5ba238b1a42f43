/*
 * Shows the cross competition rules window. It is created on first access from a Resources prefab
 * under the panel singleton and reused afterwards. Start fills the title, the rule text and the
 * five tier labels from the string table and wires the close button. Closing only deactivates the
 * object, and InitWin reactivates it.
 */
using UnityEngine;

public class CrossRule : MonoBehaviour {
	public static CrossRule m_Active;
    static string m_path = "UI/CrossCompetition/CrossRuleWin";

    public GameObject m_CloseBtn;

    public UILabel m_Bronze1;
    public UILabel m_Silver1;
    public UILabel m_Gold1;
    public UILabel m_Diamond1;
    public UILabel m_King1;

    public UILabel m_Title;
    public UILabel m_RuleContent;

    /// <summary>
    /// Lazy creation parents the instance to CrossCompetitionPanel.Instance and resets its local
    /// transform, so the panel must exist first. Unity's null check also turns true once the object
    /// is destroyed, which triggers a fresh load.
    /// </summary>
    public static CrossRule Active
    {
        get
        {
            if (m_Active == null)
            {
                GameObject ui = Resources.Load<GameObject>(m_path);
                GameObject uiObj = (GameObject)Instantiate(ui);
                uiObj.transform.parent = CrossCompetitionPanel.Instance.transform;
                uiObj.transform.localPosition = Vector3.zero;
                uiObj.transform.localRotation = Quaternion.identity;
                uiObj.transform.localScale = Vector3.one;
                m_Active = uiObj.GetComponent<CrossRule>();
            }
            return m_Active;
        }
    }

    void Start()
    {
        if (m_CloseBtn != null)
        {
            UIEventListener.Get(m_CloseBtn).onClick = CloseButton;
        }

        // Each tier label joins two string-table entries.
        if (m_Bronze1 != null)
        {
            m_Bronze1.text = Global.GetErrorString("28690") + Global.GetErrorString("28691");
        }
        if (m_Silver1 != null)
        {
            m_Silver1.text = Global.GetErrorString("28688") + Global.GetErrorString("28689");
        }
        if (m_Gold1 != null)
        {
            m_Gold1.text = Global.GetErrorString("28686") + Global.GetErrorString("28687");
        }
        if (m_Diamond1 != null)
        {
            m_Diamond1.text = Global.GetErrorString("28684") + Global.GetErrorString("28685");
        }
        if (m_King1 != null)
        {
            m_King1.text = Global.GetErrorString("28682") + Global.GetErrorString("28683");
        }
        if (m_Title != null)
        {
            m_Title.text = Global.GetErrorString("28308");
        }
        if (m_RuleContent != null)
        {
            m_RuleContent.text = Global.GetErrorString("28692");
        }
    }

    void CloseButton(GameObject Btn)
    {
        this.gameObject.SetActive(false);
    }

    public void InitWin()
    {
        this.gameObject.SetActive(true);
    }
}
