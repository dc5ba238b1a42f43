/*
 * Handles taps and hover on two 3D buildings. A tap counts only if the pointer goes up on an
 * object named EnterBattleScene3 or EnterBattleScene at exactly the point where it went down. The
 * main camera's pose is then saved in static fields, and LoadScene_New is loaded with
 * LoadSceneNew.toWhichMenu set to MainCity or HeroShopScene. Each frame, a raycast under the
 * pointer enlarges the hovered building by 10 percent and restores it once another object is hit.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnterBattleUI : MonoBehaviour
{
    /// <summary>
    /// 用于判断点击的位置是否被移动过
    /// </summary>
    Vector2 LastMousePos = new Vector2(0, 0);
    Vector2 curMousePos = new Vector2(0, 0);

    /// <summary>
    /// 用于记录建筑的值
    /// </summary>
    bool m_bSetScale = true;
    /// <summary>
    /// Holds at most one object, the last one hovered, because every add happens on an empty list
    /// or right after Clear.
    /// </summary>
    public List<GameObject> m_CurrentObjList = new List<GameObject>();
    public List<GameObject> m_PreObjList = new List<GameObject>();
    Vector3 ObjScale = Vector3.zero;
    Vector3 NoObjScale = Vector3.zero;

    /// <summary>
    /// 用于摄像机对象发生漂浮的值
    /// </summary>
    public static Vector3 MainCameraPos = new Vector3(0, 0, 0);
    public static Quaternion MainCameraRoa = new Quaternion(0, 0, 0, 0);

    Vector3 OScale = Vector3.zero;
    Vector3 OOScale = Vector3.zero;
    bool m_bScale = true;

    void Start()
    {
        GetComponent<Collider>().enabled = true;
    }
    void Update()
    {
        TouchDownDate();
        TouchUpDate();

        ShowHightLight();

    }


    //< 第一次的点击用来得到点击的值
    void TouchDownDate()
    {
        if (JFConst.TouchBegin())
        {
            LastMousePos = GameInput.GetMousePoint();

            GameObject backObj = RayhitControl();
            if (backObj)
            {
                Debug.Log(" 123");
            }
        }

    }
    //< 第2次的点击用来与第1次相比较 判断是否点击在同一个地方 防止漂移
    void TouchUpDate()
    {
        // Example: down at (100,200) and up at (100,201) on the same building is not a tap,
        // because MouseIsMove uses Vector2 equality, which accepts only nearly identical points.
        if (JFConst.TouchEnd())
        {
            GameObject backObj = RayhitControl();
            if (backObj)
            {
                if (MouseIsMove())
                {
                    Debug.Log(" 456");
                    MainCameraPos = Camera.main.transform.position;
                    MainCameraRoa = Camera.main.transform.rotation;
                    if (backObj.name == "EnterBattleScene3")
                    {                       
                        LoadSceneNew.toWhichMenu = "MainCity";                       
                        Application.LoadLevel("LoadScene_New");
                    }
                    else if (backObj.name == "EnterBattleScene")
                    {
                        LoadSceneNew.toWhichMenu = "HeroShopScene";
                        Application.LoadLevel("LoadScene_New");
                    }

                }

            }
        }

    }

    //< 射线点击的 GameObject 名字必须为 EnterBattleScene3 或 EnterBattleScene
    GameObject RayhitControl()
    {
        // Reads Input.mousePosition rather than GameInput. Only the nearest collider within 200
        // units counts, so an object in front hides a building.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hitInfo;
        if (Physics.Raycast(ray, out hitInfo, 200))
        {
            GameObject hitObj = hitInfo.collider.gameObject;
            if (hitObj.name == "EnterBattleScene3")
                return hitObj;
            if (hitObj.name == "EnterBattleScene")
                return hitObj;
        }

        return null;
    }
    //< 判断鼠标位置是否移动过
    public bool MouseIsMove()
    {

        // Returns true when the pointer has not moved since TouchDownDate.
        curMousePos = GameInput.GetMousePoint();
        if (LastMousePos == curMousePos)
        {
            return true;
        }
        return false;
    }
    //< 建筑改变颜色
    public void ShowHightLight()
    {

        Ray ray = Camera.main.ScreenPointToRay(GameInput.GetMousePoint());
        RaycastHit hitInfo;
        if (Physics.Raycast(ray, out hitInfo, 200))
        {
            GameObject hitObj = hitInfo.collider.gameObject;
            // WorldMap is stored only in an empty list. Neither restore branch matches its name,
            // so it simply holds the slot until a building replaces it.
            if(hitObj.name == "WorldMap")
            {
                if (m_CurrentObjList.Count == 0)
                {
                    m_CurrentObjList.Add(hitObj);
                }
            }
            #region 旅社
            if (hitObj.name == "EnterBattleScene3")
            {
                if (m_CurrentObjList.Count == 0)
                {
                    m_CurrentObjList.Add(hitObj);
                }
                else
                {
                    m_CurrentObjList.Clear();
                    m_CurrentObjList.Add(hitObj);

                    m_CurrentObjList[0] = hitObj;
                }


                // Trace: the first hovered frame saves scale (1,1,1) and computes (1.1,1.1,1.1);
                // the next frame applies it.
                if (m_bSetScale)
                {
                    NoObjScale = hitObj.transform.localScale;
                    ObjScale = new Vector3(hitObj.transform.localScale.x * 1.1f, hitObj.transform.localScale.y * 1.1f, hitObj.transform.localScale.z * 1.1f);
                    m_bSetScale = false;                    
                }
                else
                {
                    hitObj.transform.localScale = ObjScale;
                }               
            }
            else
            {
                // The restore runs only when the ray hits another object; with nothing under the
                // pointer, the building stays enlarged.
                if (m_CurrentObjList.Count > 0 && m_CurrentObjList[0].name == "EnterBattleScene3")
                {
                    m_CurrentObjList[0].transform.localScale = NoObjScale;
                    m_bSetScale = true;
                }
            }
            #endregion

            #region 酒馆
            if (hitObj.name == "EnterBattleScene")
            {
                if (m_CurrentObjList.Count == 0)
                {
                    // With an empty list the hit is recorded so the restore below runs for it.
                    m_CurrentObjList.Add(hitObj);
                }
                else
                {
                    m_CurrentObjList.Clear();
                    m_CurrentObjList.Add(hitObj);
                }

                if (m_bSetScale)
                {
                    NoObjScale = hitObj.transform.localScale;
                    ObjScale = new Vector3(hitObj.transform.localScale.x * 1.1f, hitObj.transform.localScale.y * 1.1f, hitObj.transform.localScale.z * 1.1f);
                    m_bSetScale = false;
                }
                else
                {
                    hitObj.transform.localScale = ObjScale;
                }
            }
            else
            {
                if (m_CurrentObjList.Count > 0 && m_CurrentObjList[0].name == "EnterBattleScene")
                {
                    m_CurrentObjList[0].transform.localScale = NoObjScale;
                    m_bSetScale = true;
                }
            }
            #endregion
        }
    }
}
