/*
 * Persistent floating-text manager. Each of the three entry points queues a string, and a
 * repeating invoke takes one message per tick, spawns a TextLabel cell under m_Camera and animates
 * it with iTween. Each tween's completion callback starts the next stage, and cellShrinkComplete
 * destroys the cell at the end. Normal and center-screen messages rise in two moves; NEW messages
 * pop in scale, rise slowly and fade through a TweenAlpha.
 */
using UnityEngine;
using System.Collections;
using Common.Utils;
using System.Collections.Generic;
using Protocol.Common;
using Common.ClientConfig;

public class TextLabelCamera : MonoBehaviour
{
    /// <summary>
    /// Each entry is cloned once in Awake, placed at the camera's local origin with the source's
    /// local rotation and scale, and left inactive.
    /// </summary>
    public List<GameObject> m_PrefabList;
    public Transform m_Camera;
    public const float SHOW_INTERVAL = 0.01f;
    /// <summary>
    /// Drives NewFastShowAnimation, so NEW messages appear at most one every 0.3 s, while the other
    /// two kinds use SHOW_INTERVAL.
    /// </summary>
    public const float NEW_SHOW_INTERVAL = 0.3f;

    private static TextLabelCamera _instance;
    private static GameObject prefab;

    public Camera MainCamera;

    private GameObject TextLabelCell;
    private GameObject newTextLabelCell;
    private GameObject msgboxCell;
    private GameObject newmsgboxCell;
    /// <summary>
    /// Loaded lazily from Resources by whichever spawner runs first, then shared by all three.
    /// </summary>
    private GameObject m_TextLabel;
    
    public static TextLabelCamera Active = null;

    private Queue<AcquireData> acquireQueue = new Queue<AcquireData>();
    private Queue<AcquireData> NewAcquireQueue = new Queue<AcquireData>();
    private Queue<AcquireData> SetAcquireQueue = new Queue<AcquireData>();

    void Awake()
    {
        if (Active == null) Active = this;

        foreach (GameObject gameObject in m_PrefabList)
        {
            GameObject prefabGameObject = Instantiate(gameObject) as GameObject;
            prefabGameObject.transform.parent = m_Camera;
            prefabGameObject.transform.localPosition = new Vector3(0, 0, 0);
            prefabGameObject.transform.localRotation = gameObject.transform.localRotation;
            prefabGameObject.transform.localScale = gameObject.transform.localScale;
            prefabGameObject.SetActive(false);
        }

        // Awake requires MainCamera to be assigned and to carry a UICamera component.
        MainCamera.GetComponent<UICamera>().allowMultiTouch = false;

        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start()
    {
        transform.position = new Vector3(100,0,0);
    }

    /// <summary>
    /// Three queues each have their own repeating invoke, and only one kind runs at a time. A message is dropped
    /// whenever another kind still has queued messages.
    /// </summary>
    public void getTextLabel(string str)
    {
        if (SetAcquireQueue.Count > 0)
            return;
        if (NewAcquireQueue.Count > 0)
            return;
        acquireQueue.Enqueue(new AcquireData(str));
        // A second repeating invoke is not started while one is running. Another kind's loop,
        // whose queue the check above found empty, is stopped before this one starts.
        if (!IsInvoking("ShowAnimation"))
        {
            CancelInvoke("NewFastShowAnimation");
            CancelInvoke("setShowAnimation");
            InvokeRepeating("ShowAnimation", 0.001f, SHOW_INTERVAL);
        }
    }

    private void ShowAnimation()
    {
        // Runs every SHOW_INTERVAL (0.01 s), one message per tick; the repeat stops only once the
        // queue is empty.
        if (acquireQueue.Count <= 0)
        {
            CancelInvoke("ShowAnimation");
            return;
        }

        AcquireData data = acquireQueue.Dequeue();
        if (m_TextLabel == null)
        {
            m_TextLabel = Resources.Load("UI/SystemFuntion/TextLabel") as GameObject;
        }
        // Every message gets its own cell, so several cells can be moving at once.
        GameObject gameObject = NGUITools.AddChild(m_Camera.gameObject, m_TextLabel);
        TextLabel cell = gameObject.transform.GetComponent<TextLabel>();
        // Normal messages pass through Global.GetErrorString, while setShowAnimation shows its
        // string unchanged.
        cell.label.text = Global.GetErrorString(data.strLabel);
        cell.label.gameObject.SetActive(true);
        cell.BackGroud.SetActive(true);
        cell.NewLabel.gameObject.SetActive(false);
        gameObject.transform.localPosition = Vector3.zero;

        System.Collections.Hashtable tw = new System.Collections.Hashtable();
        // The cell first rises 100 units in 0.5 s, then iTween calls cellEnlargeComplete on this
        // object with the cell as its argument.
        tw["position"] = gameObject.transform.localPosition + new Vector3(0, 100, 0);
        tw["islocal"] = true;
        tw["easetype"] = iTween.EaseType.easeOutExpo;
        tw["time"] = 0.5f;
        tw["oncomplete"] = "cellEnlargeComplete";
        tw["oncompletetarget"] = this.gameObject;
        tw["oncompleteparams"] = gameObject;

        iTween.MoveTo(gameObject, tw);

    }

    /// <summary>
    /// Second stage for normal and center-screen cells: after a 0.5 s pause, the cell rises a
    /// further 120 units over 1 s before it is destroyed. Timeline: it reaches y 100 at 0.5 s,
    /// starts again at 1.0 s, and reaches y 220 and is destroyed at about 2.0 s.
    /// </summary>
    public void cellEnlargeComplete(GameObject cell)
    {
        float delayTime = 0.5f;
        System.Collections.Hashtable tw = new System.Collections.Hashtable();
        tw["delay"] = delayTime;
        tw["position"] = cell.transform.localPosition + new Vector3(0, 120, 0);
        tw["islocal"] = true;
        tw["easetype"] = iTween.EaseType.easeOutExpo;
        tw["time"] = 1.0f;
        tw["oncomplete"] = "cellShrinkComplete";
        // No local variable hides gameObject here, so this is the manager's own object, the same
        // target that this.gameObject names elsewhere.
        tw["oncompletetarget"] = gameObject;
        tw["oncompleteparams"] = cell;

        iTween.MoveTo(cell, tw);
    }

    /// <summary>
    /// Final callback for all three message kinds; it removes the finished cell.
    /// </summary>
    public void cellShrinkComplete(GameObject cell)
    {
        GameObject.Destroy(cell);
    }




// 战斗中由刷怪或boss来设置屏幕中心文字

    public void setTextLabel(string str)
    {
        // Center-screen text is dropped while normal or NEW messages are still queued.
        if (acquireQueue.Count > 0)
            return;
        if (NewAcquireQueue.Count > 0)
            return;
        SetAcquireQueue.Enqueue(new AcquireData(str));
        if(!IsInvoking("setShowAnimation"))
        {
            CancelInvoke("ShowAnimation");
            CancelInvoke("NewFastShowAnimation");
            InvokeRepeating("setShowAnimation", 0.001f, SHOW_INTERVAL);
        }
    }

    private void setShowAnimation()
    {
        if (SetAcquireQueue.Count <= 0)
        {
            CancelInvoke("setShowAnimation");
            return;
        }

        AcquireData data = SetAcquireQueue.Dequeue();
        if (m_TextLabel == null)
        {
            m_TextLabel = Resources.Load("UI/SystemFuntion/TextLabel") as GameObject;
        }
        GameObject gameObject = NGUITools.AddChild(m_Camera.gameObject, m_TextLabel);
        TextLabel cell = gameObject.transform.GetComponent<TextLabel>();
        // The text is shown as given, with no error-string lookup.
        cell.label.text = data.strLabel;
        cell.label.gameObject.SetActive(true);
        cell.BackGroud.SetActive(true);
        cell.NewLabel.gameObject.SetActive(false);
        gameObject.transform.localPosition = Vector3.zero;

        System.Collections.Hashtable tw = new System.Collections.Hashtable();
        tw["position"] = gameObject.transform.localPosition + new Vector3(0, 100, 0);
        tw["islocal"] = true;
        tw["easetype"] = iTween.EaseType.easeOutExpo;
        tw["time"] = 0.5f;
        tw["oncomplete"] = "cellEnlargeComplete";
        tw["oncompletetarget"] = this.gameObject;
        tw["oncompleteparams"] = gameObject;

        iTween.MoveTo(gameObject, tw);
    }


// 推送NEW信息
    public void NewFastTextLabel(string str)
    {
        // NEW messages are dropped while center-screen or normal messages are still queued.
        if (SetAcquireQueue.Count > 0)
            return;
        if (acquireQueue.Count > 0)
            return;
        NewAcquireQueue.Enqueue(new AcquireData(str));
        if (!IsInvoking("NewFastShowAnimation"))
        {
            CancelInvoke("ShowAnimation");
            CancelInvoke("setShowAnimation");
            InvokeRepeating("NewFastShowAnimation", 0.001f, NEW_SHOW_INTERVAL);
        }
    }

    public void NewFastShowAnimation()
    {
        if (NewAcquireQueue.Count <= 0)
        {
            CancelInvoke("NewFastShowAnimation");
            return;
        }

        AcquireData data = NewAcquireQueue.Dequeue();
        if (m_TextLabel == null)
        {
            m_TextLabel = Resources.Load("UI/SystemFuntion/TextLabel") as GameObject;
        }
        GameObject gameObject = NGUITools.AddChild(m_Camera.gameObject, m_TextLabel);
        TextLabel cell = gameObject.transform.GetComponent<TextLabel>();
        cell.NewLabel.text = data.strLabel;
        cell.label.gameObject.SetActive(false);
        cell.BackGroud.SetActive(false);
        cell.NewLabel.gameObject.SetActive(true);
        // NEW cells show only NewLabel, start 50 units up, and animate in scale instead of moving
        // at first.
        gameObject.transform.localPosition = new Vector3(0,50,0);

        System.Collections.Hashtable tw = new System.Collections.Hashtable();
        // The cell pops to 1.2 scale in 0.15 s, then NewcellEnlargeComplete runs with the cell.
        tw["scale"] = new Vector3(1.2f, 1.2f, 1.2f);
        tw["islocal"] = true;
        tw["easetype"] = iTween.EaseType.easeInOutQuad;
        tw["time"] = 0.15f;
        tw["oncomplete"] = "NewcellEnlargeComplete";
        tw["oncompletetarget"] = this.gameObject;
        tw["oncompleteparams"] = gameObject;

        iTween.ScaleTo(gameObject, tw);

    }

    /// <summary>
    /// Second stage for NEW cells. Taking the callback time as t = 0, the cell scales back to 1
    /// from 0.15 to 0.30 s, rises 170 units from 0.15 to 3.15 s and is then destroyed. The alpha
    /// tween plays forward from 0.15 s and in reverse from 3.0 s.
    /// </summary>
    public void NewcellEnlargeComplete(GameObject cell)
    {
        float delayTime = 0.15f;
        System.Collections.Hashtable tw = new System.Collections.Hashtable();
        tw["delay"] = delayTime;
        tw["scale"] = new Vector3(1, 1, 1);
        tw["islocal"] = true;
        tw["easetype"] = iTween.EaseType.easeInOutQuad;
        tw["time"] = 0.15f;

        iTween.ScaleTo(cell, tw);

        tw = new System.Collections.Hashtable();
        tw["delay"] = delayTime;
        tw["position"] = cell.transform.localPosition + new Vector3(0, 170, 0);
        tw["islocal"] = true;
        tw["easetype"] = iTween.EaseType.easeOutExpo;
        tw["time"] = 3.0f;
        tw["oncomplete"] = "cellShrinkComplete";
        tw["oncompletetarget"] = gameObject;
        tw["oncompleteparams"] = cell;

        iTween.MoveTo(cell, tw);

        // Both coroutines start now, so StopTweenAlpha runs 0.15 s before the move ends and the
        // cell is destroyed.
        StartCoroutine(beginTweenAlpha(cell, delayTime));
        StartCoroutine(StopTweenAlpha(cell, 3.0f));
    }

    IEnumerator beginTweenAlpha(GameObject cell, float delay)
    {
        yield return new WaitForSeconds(delay);
        // The TextLabel prefab must carry a TweenAlpha component; it is reset so every cell fades
        // from the tween's start value.
        TweenAlpha ta = cell.transform.GetComponent<TweenAlpha>();
        ta.enabled = true;
        ta.ResetToBeginning();
        ta.PlayForward();
    }

    IEnumerator StopTweenAlpha(GameObject cell, float delay)
    {
        yield return new WaitForSeconds(delay);
        // A destroyed Unity object compares equal to null, so a cell that is already gone is
        // skipped.
        if (cell != null)
        {
            TweenAlpha ta = cell.transform.GetComponent<TweenAlpha>();
            ta.enabled = true;
            ta.PlayReverse();
        }

    }

    /// <summary>
    /// Holds one queued string until its spawner takes it from the queue.
    /// </summary>
    public class AcquireData
    {
        public string strLabel;

        public AcquireData(string str)
        {
            strLabel = str;
        }
    }
}
