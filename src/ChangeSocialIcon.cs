/*
 * Runs the guild icon picker. ChangeSocialIcon splits the guild icon table into pic entries (type
 * 1) and shade entries (type 2), builds one grid cell per entry and highlights the cell whose icon
 * name matches the current choice. On confirm it passes the selected list positions to
 * SocialManger or CreateSocial, chosen by Social.Active.m_HasSocial. SwitchIcon is a separate
 * helper that blends a widget into a new texture by tweening a _Cutout shader value from 1 to 0
 * and writing it into the material through the widget's render callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Call order for a switch: setNewTex starts the tween, then iTween calls updateCutout on every
/// step and switchComplete at the end. Meanwhile OnRender, hooked up in Start, copies the current
/// values into the material each time the widget draws.
/// </summary>
public class SwitchIcon : MonoBehaviour {
  #region Material
  public delegate void MaterialEvent(Material mat);
  public event MaterialEvent PerformOnce;
  public event MaterialEvent PerformEachFrame;
  #endregion
  private float cutout;
  private Texture newTex;
  private UIWidget _widget;
  public int m_Type = -1;
  private UIWidget widget {
    get {
      if(_widget == null) {
        _widget = gameObject.GetComponent<UIWidget>();
      }
      return _widget;
    }
  }
  public void setNewTex(Texture t)
  {
    newTex = t;
    // Resetting the event before adding setCutout leaves a single subscription, even when a new
    // switch starts before the previous tween has finished.
    PerformEachFrame = null;
    PerformEachFrame += setCutout;
    Hashtable ht = new Hashtable();
    // iTween reaches updateCutout and switchComplete by name on the target GameObject, so renaming
    // either method stops the updates or the final swap without any compile error.
    ht["onupdate"] = "updateCutout";
    ht["onupdatetarget"] = gameObject;
    ht["from"] = 1f;
    ht["to"] = 0f;
    ht["time"] = 0.5f;
    ht["oncomplete"] = "switchComplete";
    ht["easetype"] = iTween.EaseType.easeInOutQuad;
    ht["oncompletetarget"] = gameObject;
    iTween.ValueTo(gameObject, ht);
  }

  public void setCutout(Material mat)
  {
    mat.SetTexture("_NewTex", newTex);
    mat.SetFloat("_Cutout", cutout);
  }

  private void OnRender (Material mat)
  {
    if(PerformOnce != null)
    {
      PerformOnce(mat);
      PerformOnce = null;
    }
    if(PerformEachFrame != null)
    {
      PerformEachFrame(mat);
    }
  }

  public void switchComplete()
  {
    // Unsubscribes setCutout and hands newTex to the widget as its main texture. It then queues a
    // one-draw reset so the material's _MainTex is newTex, _NewTex is cleared and _Cutout is 0.
    // The cast throws if this widget is not a UITexture.
    PerformEachFrame -= setCutout;
    ((UITexture)widget).setMainTexDirect(newTex);
    PerformOnce += (mat)=>{
      mat.SetTexture("_MainTex", newTex);
      mat.SetTexture("_NewTex", null);
      mat.SetFloat("_Cutout", 0f);
    };

  }

  public void updateCutout(float newValue)
  {
    cutout = newValue;
  }

  void Start()
  {
    // Looks up this UITexture in RoleSkills.instance.icons and loads the material numbered one
    // past its index, so the icon at index 2 loads "Materials/IconGrayscale 3". If the texture is
    // not in the array, tempIndex stays 0 and material 1 is used.
    if (m_Type == -1)
    {
      int tempIndex = 0;
    
      UITexture curTexture = this.GetComponent<UITexture>();
      int arraySize = RoleSkills.instance.icons.Length;

      for(int i = 0; i < arraySize; ++i)
      {
        if(RoleSkills.instance.icons[i] == curTexture)
        {
          tempIndex = i;
          break;
        }
      }
      widget.material = Resources.Load<Material>("Materials/IconGrayscale " + (tempIndex+1));
      widget.onRender = OnRender;
    }
    else
    {
      widget.material = Resources.Load<Material>("Materials/IconGrayscale " + (2));
      widget.onRender = OnRender;
    }
  }
}

public class ChangeSocialIcon : MonoBehaviour {
  /// <summary>
  /// Set by the first instance to wake, and later instances leave it unchanged. CreateSocial
  /// reaches RefreshUI through this field.
  /// </summary>
  public static ChangeSocialIcon Active = null;

  void Awake()
  {
    if (Active == null) {
      Active = this;
    }
  }

  public class FrameData
  {
    public int m_ID;
    public int m_Type;
    public string m_IconName;
  }
  public UIScrollView m_ScrollViewBackShade;
  public UIGrid m_GridBackShade;

  public UIScrollView m_ScrollViewIconPic;
  public UIGrid m_GridIconPic;

  public UITexture m_SocialShade;
  public UITexture m_ScoialPic;

  public GameObject m_ChangeBtn;
  public GameObject m_CloseBtn;

  public UIScrollBar m_ShadeBar;
  public UIScrollBar m_PicBar;

  public UILabel m_TitleLabel;
  public UILabel m_Label0;
  public UILabel m_Label1;
  public UILabel m_Label2;
  public UILabel m_changeBtnLabel;

  private GameObject m_PrefabBack;

  private GameObject m_prefabIcon;

  /// <summary>
  /// Positions in m_ChangeShade and m_ChangePic of the highlighted cells, which ChangeClick sends
  /// as they are. If no cell matched on the last refresh, they keep their earlier values.
  /// </summary>
  private int ShadeCurrentIndex;
  private int PicCurrentIndex;

  public List<ChangeSocialIcon.FrameData> m_ChangePic = new List<ChangeSocialIcon.FrameData>();
  public List<ChangeSocialIcon.FrameData> m_ChangeShade = new List<ChangeSocialIcon.FrameData>();

  /// <summary>
  /// Icon names of the current choice, used to find which grid cell to highlight.
  /// </summary>
  private string m_CurrentShade = string.Empty;
  private string m_CurrentPic = string.Empty;


  /// <summary>
  /// Grid cells kept in the same order as the lists, so cell i shows entry i and is named "i".
  /// </summary>
  private List<GameObject> m_PicObj = new List<GameObject>(); 
  private List<GameObject> m_ShadeObj = new List<GameObject>(); 

  void Start () {
    UIEventListener.Get (m_CloseBtn).onClick = CloseClick;
    UIEventListener.Get (m_ChangeBtn).onClick = ChangeClick;

    m_TitleLabel.text = Global.GetErrorString("28373");
    m_Label0.text = Global.GetErrorString("28384");
    m_Label1.text = Global.GetErrorString("28385");
    m_Label2.text = Global.GetErrorString("28386");
    m_changeBtnLabel.text = Global.GetErrorString("28381");
  }
	
  void Update () {

  }

  /// <summary>
  /// Fills the lists first, because RefreshPic and RefreshShade match m_CurrentPic and
  /// m_CurrentShade against them. If the chosen source's Active is null, the current names stay as
  /// they were.
  /// </summary>
  public void RefreshUI()
  {
    SetShadeAndPic();
    if (Social.Active.m_HasSocial) {
      if (SocialManger.Active != null) {
        ABLoader.setGuildIcon(m_SocialShade,SocialManger.Active.m_SocialShade);
        ABLoader.setGuildIcon(m_ScoialPic,SocialManger.Active.m_SocialPic);
        m_CurrentShade = SocialManger.Active.m_SocialShade;
        m_CurrentPic = SocialManger.Active.m_SocialPic;
      }
    } else {
      if (CreateSocial.Active != null) {
        ABLoader.setGuildIcon(m_SocialShade,CreateSocial.Active.m_RandShade);
        ABLoader.setGuildIcon(m_ScoialPic,CreateSocial.Active.m_RandPic);
        m_CurrentShade = CreateSocial.Active.m_RandShade;
        m_CurrentPic = CreateSocial.Active.m_RandPic;
      }
    }
    RefreshPic();
    RefreshShade();
  }

  private void SetShadeAndPic()
  {
    m_ChangePic.Clear ();
    m_ChangeShade.Clear ();
    for (int i=0; i<DataTables.GetGuildIconNum(); i++) 
    {
      GuildIconData data = DataTables.GetGuildIconData(i);
      if (data == null) {
        continue;
      }
      ChangeSocialIcon.FrameData temp = new ChangeSocialIcon.FrameData();
      temp.m_ID = data.m_ID;
      temp.m_Type = data.m_Type;
      temp.m_IconName = data.m_Icon;

      if (data.m_Type == 1) {
        m_ChangePic.Add (temp);
      } else if (data.m_Type == 2) {
        m_ChangeShade.Add (temp);
      }
    }
  }

  private void RefreshPic()
  {
    m_PicObj.Clear ();
    m_PrefabBack = m_PrefabBack ?? Resources.Load ("UI/Social/SocialIconBG") as GameObject;

    // Destroy takes effect at the end of the frame, so childCount does not shrink during this loop
    // and every old cell is visited.
    for (int i=0; i<m_GridIconPic.transform.childCount ; i++) 
    {
      GameObject temp = m_GridIconPic.GetChild(i).gameObject;
      GameObject.Destroy(temp);
      m_GridIconPic.Reposition();
    }
    m_ScrollViewIconPic.ResetPosition ();
    for (int i=0; i < m_ChangePic.Count; i++) {
      GameObject temp = NGUITools.AddChild(m_GridIconPic.gameObject,m_PrefabBack);
      temp.name = i.ToString();
      UITexture m_Pic = temp.GetComponent<UITexture>();
      ABLoader.setGuildIcon(m_Pic,m_ChangePic[i].m_IconName);
      UIEventListener.Get(temp).onClick = PicIconClick;
      m_PicObj.Add(temp);
    }
    m_GridIconPic.repositionNow = true;

    float moveRate = 0f;
    // There is no break, so if several entries share the name, the last one ends up highlighted,
    // and if none match, nothing is selected. moveRate is the match's fraction of the list: entry
    // 3 of 12 gives 0.25.
    for (int i=0; i < m_ChangePic.Count; i++) {
      if (m_ChangePic[i].m_IconName == m_CurrentPic) {
        PicIconClick(m_PicObj[i]);
        moveRate = i/(float)(m_ChangePic.Count);
      }
    }
    Utility.CoroutineContainer.StartCoroutine(MoveScrollBar(moveRate,m_ScrollViewIconPic));
  }

  private void PicIconClick(GameObject obj)
  {
    // The cell's name is its list index, set when RefreshPic built it, so a renamed cell would
    // make Parse throw.
    int index = int.Parse(obj.name);
    PicCurrentIndex = index;

    ABLoader.setGuildIcon(m_ScoialPic,m_ChangePic[index].m_IconName);

    // The selected cell turns white, is scaled to 1.3 and has its press scaling turned off. All
    // others turn grey at scale 1 with press scaling on.
    for (int i = 0; i < m_ChangePic.Count; i++) {
      if (index == i) {
        UITexture m_Icon = obj.GetComponent<UITexture>();
        m_Icon.color = Color.white;
        UIButtonScale uiButton = obj.GetComponent<UIButtonScale>();
        uiButton.enabled = false;
        obj.transform.localScale = new Vector3(1.3f,1.3f,1.3f);
      } else {
        UITexture m_Icon = m_PicObj[i].GetComponent<UITexture>();
        m_Icon.color = Color.grey;
        UIButtonScale uiButton = m_PicObj[i].GetComponent<UIButtonScale>();
        uiButton.enabled = true;
        m_PicObj[i].transform.localScale = new Vector3(1f,1f,1f);
      }
    }
  }

 


  /// <summary>
  /// Same steps as RefreshPic, applied to the shade list, its grid and the SocialIconIcon prefab.
  /// </summary>
  private void RefreshShade()
  {
    m_ShadeObj.Clear ();
    m_prefabIcon = m_prefabIcon ?? Resources.Load("UI/Social/SocialIconIcon") as GameObject;	
    for (int i=0; i<m_GridBackShade.transform.childCount ; i++) {
      GameObject temp = m_GridBackShade.GetChild(i).gameObject;
      GameObject.Destroy(temp);
      m_GridBackShade.Reposition();
    }
    m_ScrollViewBackShade.ResetPosition ();
    for (int i=0; i < m_ChangeShade.Count; i++) {
      GameObject temp = NGUITools.AddChild(m_GridBackShade.gameObject,m_prefabIcon);
      temp.name = i.ToString();
      UITexture m_Icon = temp.GetComponent<UITexture>();
      ABLoader.setGuildIcon(m_Icon,m_ChangeShade[i].m_IconName);
      UIEventListener.Get(temp).onClick = ShadeIconClick;
      m_ShadeObj.Add(temp);
    }
    m_GridBackShade.repositionNow = true;

    float moveRate = 0f;
    for (int i=0; i < m_ChangeShade.Count; i++) {
      if (m_ChangeShade[i].m_IconName == m_CurrentShade) {
        ShadeIconClick(m_ShadeObj[i]);
        moveRate = i/(float)(m_ChangeShade.Count);
      }
    }

    Utility.CoroutineContainer.StartCoroutine(MoveScrollBar(moveRate,m_ScrollViewBackShade));

  }

  private void ShadeIconClick(GameObject btn)
  {
    int index = int.Parse(btn.name);
    ShadeCurrentIndex = index;
    ABLoader.setGuildIcon(m_SocialShade,m_ChangeShade[index].m_IconName);

    for (int i=0; i<m_ChangeShade.Count; i++) {
      if (index == i) {
        UITexture m_Icon = btn.GetComponent<UITexture>();
        m_Icon.color = Color.white;
        UIButtonScale uiButton = btn.GetComponent<UIButtonScale>();
        uiButton.enabled = false;
        btn.transform.localScale = new Vector3(1.3f,1.3f,1.3f);
      } else {
        UITexture m_Icon = m_ShadeObj[i].GetComponent<UITexture>();
        m_Icon.color = Color.grey;
        UIButtonScale uiButton = m_ShadeObj[i].GetComponent<UIButtonScale>();
        uiButton.enabled = true;
        m_ShadeObj[i].transform.localScale = new Vector3(1f,1f,1f);
      }
    }
  }


  /// <summary>
  /// The indices are positions in this class's lists. CreateSocial builds its own lists with the
  /// same table walk and type filter, so the positions refer to the same entries.
  /// </summary>
  private void ChangeClick(GameObject btn)
  {
    if (Social.Active.m_HasSocial) {
      SocialManger.Active.SetSocialManger(ShadeCurrentIndex,PicCurrentIndex);
    } else {
      CreateSocial.Active.SetSocialIcon(ShadeCurrentIndex,PicCurrentIndex);
    }
    CloseClick(null);
  }

  /// <summary>
  /// btn is not read, which lets ChangeClick pass null.
  /// </summary>
  private void CloseClick(GameObject btn)
  {
    if (Social.Active.m_HasSocial) {
      SocialManger.Active.m_ChangeIconObj.SetActive(false);
    } else {
      CreateSocial.Active.m_ChangeIconObj.SetActive(false);
    }
  }

  IEnumerator MoveScrollBar(float moveRate,UIScrollView scroll)
  {
    yield return new WaitForSeconds(0.5f);
    if (scroll.horizontalScrollBar != null) {
    }
  }

}
