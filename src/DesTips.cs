/*
 * Shows a single shared text tooltip near the mouse and opens and closes it with a scale tween.
 * The Active getter creates the panel on first use, and Awake registers the instance. ShowDesTips
 * plays the tween forward, places the panel, then sets the label text. SetMainObjPosition picks
 * one of two layouts depending on whether a main camera exists. Both layouts use offsets scaled by
 * the screen size. Close plays the tween in reverse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DesTips : MonoBehaviour
{
     public UILabel DesLabel;

     public GameObject MainObj;

     public TweenScale MainScale;
    /// <summary>
    /// Only Awake assigns this, and only while it is still null, so the first instance to wake
    /// stays the shared one.
    /// </summary>
    public static DesTips _Active = null;
    public static DesTips Active
    {
        get
        {
            // When no instance has woken yet, the panel is created from the resource path. The
            // getter then returns whatever _Active holds after that call.
            if (_Active == null)
            {
                UIBagFuntionClick.createPanel("UI/UIRoot/BagClickProfab/DesTips");
            }
            return _Active;
        }
    }

    // Use this for initialization
    void Awake()
    {
        if (_Active == null)
        {
            _Active = this;
        }
    }

    void Start()
    {
         

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 显示提示
    /// </summary>
    /// <param name="ItemObj">Item object.</param>
    /// <param name="str">Tip text.</param>
    public void ShowDesTips(GameObject ItemObj,string str)
    {
       // A static tween object makes the tip ignore show requests. Close reads the same flag to
       // decide whether to deactivate the object.
       if (MainScale.transform.gameObject.isStatic)
        {
            return;
        }
        Open();

        SetMainObjPosition(ItemObj);

        DesLabel.text = str;


    }

    /// <summary>
    /// 手动设置打开
    /// </summary>
    private void Open()
    {
        MainScale.transform.gameObject.SetActive(true);
        MainScale.enabled = true;

        MainScale.PlayForward();
    }
    


    /// <summary>
    /// 关闭Tips
    /// </summary>
    public void Close()
    {
        // Only a static tween object is deactivated, 0.3 seconds later through SleepClose. The
        // reverse tween runs in both cases.
        if (MainScale.transform.gameObject.isStatic)
        {
            StartCoroutine(SleepClose(0.3f));
        }
        MainScale.enabled = true;

        MainScale.PlayReverse();
    }

    IEnumerator SleepClose(float Delay)
    {

        yield return new WaitForSeconds(Delay);
        MainScale.transform.gameObject.SetActive(false);
    }

    /// <summary>
    /// 设置Tips的位置
    /// </summary>
    /// <param name="ItemObj"></param>

    void SetMainObjPosition(GameObject ItemObj)
    {


        // Both branches first convert the mouse pixel position with a camera. Each branch then
        // overwrites localPosition with offsets scaled by con1 (screen width / 1136) and con2
        // (screen height / 640). This branch uses the bag panel's camera because no main camera
        // exists.
        if (Camera.main==null)
        {
            Vector3 pos =  Input.mousePosition;

            Transform trans = this.transform;

            trans.position = UIBagFuntionClick.Active.MainCamera.ViewportToWorldPoint(pos);

            float con1 = (float)Screen.width / (float)1136;
            float con2 = (float)Screen.height / (float)640;

            // Example at 1136x640, where con1 = con2 = 1: a mouse y of 500 gives 300, which
            // exceeds 150. So IsChangY becomes false and y is pinned to 170.
            float y = pos.y - 200 * con2;

            bool IsChangY = true;
            // On screens shorter than 640 pixels the tip sits 50*con2 higher, and the pinned
            // height becomes 260*con2 instead of 170*con2.
            if (con2 < 1)
            {
                y += (50 * con2);

                if (y > con2 * 150)
                {
                    IsChangY = false;
                    y = 260 * con2;

                }
            }
            else
            {
                if (y > con2 * 150)
                {
                    IsChangY = false;
                    y = 170 * con2;

                }
            }


            if (IsChangY)
            {


                // Mouse x is split into thirds using integer division. The left third shifts by
                // 420, the middle by 520 and the right by 725, each times con1.
                if (Screen.width / 3 < (int)Input.mousePosition.x)
                {
                    if (Screen.width / 3 * 2 >= (int)Input.mousePosition.x)
                    {
                        trans.localPosition = new Vector3(pos.x - 520 * con1, y, pos.z);

                    }
                    else
                    {
                        trans.localPosition = new Vector3(pos.x - 725 * con1, y, pos.z);

                    }

                }
                else
                {
                    trans.localPosition = new Vector3(pos.x - 420 * con1, y, pos.z);
                }
            }
            else
            {
                // Once y is pinned, only the halves matter. Continuing the example, mouse x 800 is
                // past 568, so x = 800 - 850 = -50.
                if (Screen.width / 2 < (int)Input.mousePosition.x)
                {
                    trans.localPosition = new Vector3(pos.x - 850 * con1, y, pos.z);
                }
                else
                {
                    trans.localPosition = new Vector3(pos.x - 330 * con1, y, pos.z);

                }

            }









        }
        else
        {
            Vector3 pos = Input.mousePosition;

            Transform trans = this.transform;



            trans.position = Camera.main.ViewportToWorldPoint(pos);

            float con1 = (float)Screen.width / (float)1136;
            float con2 = (float)Screen.height / (float)640;


            // In this branch the mouse y is halved. At 640 pixels high, maxY = 320 - 120 - 20 =
            // 180. A mouse y of 600 gives 300 - 100 = 200, which is clamped to 180, while a mouse
            // y of 500 gives 150 and stays.
            float y = pos.y / 2 - 200 * con2 / 2;


            float maxY = Screen.height / 2 - 120 * con2 - 20;

            if (con2 >= 1)
            {

                if (y >= maxY)
                {
                    y = maxY;
                }
            }
            else
            {
                // Screens shorter than 640 pixels skip the clamp and use a smaller 50*con2
                // downward shift.
                y = pos.y / 2 - 50 * con2 / 2;
            }




            // The width is split into thirds again, with smaller offsets when the screen is
            // narrower than 1136. The left third uses 300 or 400, the middle 400 or 500, and the
            // right 600 or 800.
            if (Screen.width / 3 < (int)Input.mousePosition.x)
            {
                if (Screen.width / 3 * 2 >= (int)Input.mousePosition.x)
                {
                    if (con1 < 1)
                    {
                        trans.localPosition = new Vector3(pos.x - 400 * con1, y, pos.z);
                    }
                    else
                    {
                        trans.localPosition = new Vector3(pos.x - 500 * con1, y, pos.z);
                    }

                }
                else
                {
                    if (con1 < 1)
                    {
                        trans.localPosition = new Vector3(pos.x - 600 * con1, y, pos.z);
                    }
                    else
                    {
                        trans.localPosition = new Vector3(pos.x - 800 * con1, y, pos.z);
                    }

                }

            }
            else
            {
                if (con1 < 1)
                {
                    trans.localPosition = new Vector3(pos.x - 300 * con1, y, pos.z);
                }
                else
                {
                    trans.localPosition = new Vector3(pos.x - 400 * con1, y, pos.z);
                }
            }

        }
    }
}
