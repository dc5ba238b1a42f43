using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the menu panels that UIPanelManager builds by index. The manager calls Init once after
/// building the panel, then OpenPanel (blurs the scene behind) or ShowMenuPanel to show it, and
/// ClosePanel (unblurs) or HideMenuPanel before it destroys it. Each of these passes the panel
/// through EnterState, which the panels override.
/// </summary>
public class BasePanel : MonoBehaviour
{
    public enum PanelState
    {
        Back,
        Normal,
        // The panels name the shown state differently; every name is the same state.
        NormalDisplay = Normal,
        Enter = Normal,
        Show = Normal,
        Active = Normal,
        Open = Normal,
        Idle = Normal,
    }

    /// <summary>
    /// Set by the reply handlers once the data the panels show has arrived. Panels that show
    /// server data return it from hasReceivedMsg, so the manager does not show them before that.
    /// </summary>
    public static bool msgReceived = false;

    public static BasePanel Active = null;

    public GameObject m_CloseBtn;

    [HideInInspector]
    public PanelState m_currState = PanelState.Back;

    public virtual bool hasReceivedMsg()
    {
        return true;
    }

    public virtual void Init()
    {
        // Added, not assigned: panels add their own close handlers in Awake, before Init runs.
        if (m_CloseBtn != null)
        {
            UIEventListener.Get(m_CloseBtn).onClick += CloseBtnClick;
        }
        if (!hasReceivedMsg())
        {
            StartCoroutine(OpenWhenMsgReceived());
        }
    }

    /// <summary>
    /// The manager builds a panel whose data has not arrived but does not show it; the panel
    /// waits here and asks the manager again once the data is in, unless it was shown meanwhile.
    /// </summary>
    IEnumerator OpenWhenMsgReceived()
    {
        while (!hasReceivedMsg())
        {
            yield return null;
        }
        UIPanelManager manager = UIPanelManager.Active;
        int index = manager.m_PanelPrefabList.FindIndex(prefab => prefab.name + "(Clone)" == name);
        if (index >= 0 && m_currState == PanelState.Back)
        {
            manager.OpenPanel(index);
        }
    }

    public virtual void EnterState(PanelState state)
    {
        m_currState = state;
    }

    public virtual void UpdateData()
    {
    }

    public void OpenPanel()
    {
        SetBlur(true);
        ShowMenuPanel();
    }

    public void ShowMenuPanel()
    {
        EnterState(PanelState.Normal);
    }

    /// <summary>
    /// Closes back to the city: unblurs and brings the city's buttons back.
    /// </summary>
    public virtual void ClosePanel()
    {
        DisBlurScene();
        HideMenuPanel();
        if (UIMainCity.Active != null)
        {
            UIMainCity.Active.ShowButtonList();
        }
    }

    /// <summary>
    /// Hides the panel for another one to open in its place.
    /// </summary>
    public virtual void HideMenuPanel()
    {
        EnterState(PanelState.Back);
    }

    /// <summary>
    /// Closes the panel while another player's role panel opens or closes over it.
    /// </summary>
    public virtual void CloseOtherRolePanel()
    {
        DisBlurScene();
        HideMenuPanel();
    }

    public void DisBlurScene()
    {
        SetBlur(false);
    }

    void SetBlur(bool isBlur)
    {
        if (Camera.main != null)
        {
            PP_MenuOpenBlur blur = Camera.main.GetComponent<PP_MenuOpenBlur>();
            if (blur != null)
            {
                blur._enabled = isBlur;
            }
        }
    }

    void CloseBtnClick(GameObject button)
    {
        if (UIPanelManager.Active != null)
        {
            UIPanelManager.Active.CloseCurrPanel();
        }
    }
}
