/*
 * Shows item-acquired notices one at a time. get queues a notice and starts an InvokeRepeating
 * loop that calls showAnimation every 0.9 s until the queue is empty. Each notice spawns a cell
 * that rises 150 units while it scales to 1.5 and plays its alpha tween forward. The iTween
 * completion callback then runs cellEnlargeComplete, which after 0.4 s moves the cell up again,
 * scales it back and reverses the alpha, and finally cellShrinkComplete destroys it. Two lazily
 * created instances share the container prefab.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GetItem : MonoBehaviour
{
    public class AcquireData
    {
        public int itemID;
        public int count;
        public AcquireData(int id, int c)
        {
            itemID = id;
            count = c;
        }
    }
    /// <summary>
    /// Static, so both instances load the container prefab only once between them.
    /// </summary>
    static GameObject prefab = null;

    /// <summary>
    /// Holds the loaded cell prefab asset, which showAnimation loads on its first call.
    /// </summary>
    GameObject itemCell = null;

    Queue<AcquireData> acquireQueue = new Queue<AcquireData>();

    static GetItem _instance = null;
    /// <summary>
    /// Created on first access with no parent, then placed at local z 600 with unit scale.
    /// </summary>
    public static GetItem instance
    {
        get
        {
            if (_instance == null)
            {
                if (prefab == null)
                {
                    prefab = Resources.Load<GameObject>("UI/Mail/GetItemContainer");
                }
                _instance = NGUITools.AddChild(null, prefab).GetComponent<GetItem>();
                _instance.transform.localPosition = new Vector3(0, 0, 600);
                _instance.transform.localScale = Vector3.one;

            }
            return _instance;
        }
    }
    //为发现里面，因为发现的2d相机，其他使用的是3d相机
    static GetItem _discoveryInstance = null;
    public static GetItem instanceInDiscovery
    {
        get {
            if (_discoveryInstance == null)
            {
                if (prefab == null)
                {
                    prefab = Resources.Load<GameObject>("UI/Mail/GetItemContainer");
                }
                // Requires UIDiscovery.Active to exist on first access, because the container
                // becomes a child of its camera.
                _discoveryInstance = NGUITools.AddChild(UIDiscovery.Active.m_UICamera.gameObject, prefab).GetComponent<GetItem>();
                _discoveryInstance.transform.localScale = Vector3.one;

            }
            return _discoveryInstance;
        }
    }


    //每0.9秒显示一个道具获取的动画
    public const float SHOW_INTERVAL = 0.9f;
    public void get (int id,int count)
    {
        // Item IDs that are missing from the table are dropped, so GetItemCell.show only ever
        // receives known IDs.
        if (DataTables.GetItemData(id) == null)
            return;
        acquireQueue.Enqueue(new AcquireData(id, count));
        // The invoking flag stops a second repeating invoke from starting while one is already
        // draining the queue.
        if (!invoking)
        {
            InvokeRepeating("showAnimation", 0.001f, GetItem.SHOW_INTERVAL);
            invoking = true;
        }
    }
    bool invoking = false;
    public void showAnimation ()
    {
        // Cancelling and clearing the flag on an empty queue lets the next get call start the loop
        // again.
        if (acquireQueue.Count <= 0)
        {
            CancelInvoke("showAnimation");
            invoking = false;
            return;
        }
        AcquireData ad = acquireQueue.Dequeue();
        if (itemCell == null)
        {
            itemCell = Resources.Load<GameObject>("UI/Mail/GetItemCell");
        }
        GameObject cell = NGUITools.AddChild(gameObject, itemCell);
        if (cell == null)
            Debug.Log("initiated null cell");
        cell.transform.localPosition = Vector3.zero;
        cell.GetComponent<GetItemCell>().show(ad.itemID, ad.count);

        //上浮
        Hashtable hash = new Hashtable();
        hash["position"] = cell.transform.localPosition + new Vector3(0, 150, 0);
        hash["islocal"] = true;
        hash["easetype"] = iTween.EaseType.linear;
        hash["time"] = 0.5f;
        // iTween calls this method by name on oncompletetarget, with the cell as its parameter, so
        // the name must match the method below.
        hash["oncomplete"] = "cellEnlargeComplete";
        hash["oncompletetarget"] = gameObject;
        hash["oncompleteparams"] = cell;
        // The cell prefab must carry a TweenAlpha, which plays forward here and in reverse in
        // beginTweenAlpha.
        TweenAlpha ta = cell.GetComponent<TweenAlpha>();
        ta.enabled = true;
        ta.PlayForward();
        iTween.MoveTo(cell, hash);           

        iTween.ScaleTo(cell, new Vector3(1.5f,1.5f,1f), 0.5f);
    }
    IEnumerator beginTweenAlpha(GameObject cell,float delay)
    {
        yield return new WaitForSeconds(delay);
        TweenAlpha ta = cell.GetComponent<TweenAlpha>();
        ta.enabled = true;
        ta.PlayReverse();
    }
    /// <summary>
    /// A cell lasts about 0.5 + 0.4 + 0.5 = 1.4 s, longer than the 0.9 s interval, so two cells can
    /// be on screen at once.
    /// </summary>
    public void cellEnlargeComplete(GameObject cell)
    {
        float delaySecond = 0.4f;
        Hashtable hash = new Hashtable();
        hash["delay"] = delaySecond;
        hash["position"] = cell.transform.localPosition + new Vector3(0, 150, 0);
        hash["islocal"] = true;
        hash["easetype"] = iTween.EaseType.linear;
        hash["time"] = 0.5f;
        hash["oncomplete"] = "cellShrinkComplete";
        hash["oncompletetarget"] = gameObject;
        hash["oncompleteparams"] = cell;
        iTween.MoveTo(cell, hash);

        hash = new Hashtable();
        hash["delay"] = delaySecond;
        hash["scale"] = new Vector3(1f, 1f, 1f);
        hash["time"] = 0.5f;
        iTween.ScaleTo(cell, hash);
        // The alpha reversal uses the same 0.4 s delay, so it starts together with the second move
        // and scale.
        StartCoroutine(beginTweenAlpha(cell, delaySecond));
    }
    public void cellShrinkComplete(GameObject cell)
    {
        Destroy(cell);
    }
    void Start()
    {
    }
}
