/*
 * Handles the background click for the bag view. Closing shuts each open popup that exposes an
 * _Active instance, then hides the bag object 0.2 seconds later through a coroutine. A static
 * helper also instantiates a prefab under this camera.
 */
using UnityEngine;
using System.Collections;

public class UIBagFuntionClick : MonoBehaviour
{
    public Transform m_Camera;
	public UIButton BackGround;
    public Camera MainCamera;
    // Use this for initialization
    public static UIBagFuntionClick Active = null;
    void Awake()
    {
        if (Active == null)
        {
            Active = this;
        }
		// Any click on the background runs Close.
		EventDelegate.Set(BackGround.onClick,delegate(){
			Close();
		});
    }


    /// <summary>
    /// Does nothing when no instance is active. The new object is parented to m_Camera at the local
    /// origin, left inactive, and not returned.
    /// </summary>
    static public void createPanel(string path)
    {
        if (Active != null)
        {
            GameObject _prefab = Resources.Load(path) as GameObject;
            GameObject _obj = GameObject.Instantiate(_prefab) as GameObject;
            _obj.transform.parent = Active.m_Camera;
            _obj.transform.localPosition = new Vector3(0, 0, 0);
            _obj.transform.localRotation = _prefab.transform.localRotation;
            _obj.transform.localScale = _prefab.transform.localScale;
            _obj.SetActive(false);
            
        }
    }
    void Start()
    {
   
    }

    // Update is called once per frame
    void Update()
    {

    }

	
    public void Open(ClientDefine.S_Item itemData)
    {
      
    }

    public void Close()
    {
        if (UseItem._Active != null)
        {
            UseItem._Active.Close();
        }
        if (Tips._Active != null)
        {
            Tips._Active.Close();
            Tips.Active.BackGroundonClick();
        }

        if (EquipDecompose._Active != null)
        {
            EquipDecompose._Active.Close(null);
        }
        if (EquipP._Active != null)
        {
            EquipP._Active.Close();
        }

        if (RoleLevelUp._Active != null)
        {
            RoleLevelUp._Active.Close();
        }



        // The popups close immediately; the bag itself hides only after the 0.2 s delay.
        StartCoroutine(ClosetBagObj());
    }


    IEnumerator ClosetBagObj()
    {
        yield return new WaitForSeconds(0.2f);
        if (MainCityScene.Active != null)
        {
            MainCityScene.Active.setBagObjActive(false);
        }
   
    }
	
	

	
	public void OpenUseBtn(ClientDefine.S_Item itemData)
	{
		
	}
}
