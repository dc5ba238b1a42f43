/*
 * Spawns three login buttons from a prefab in a row under this object and gives them the facebook,
 * tourist and google kinds by index. A click on any button calls loginCallback with that button's
 * kind. Init clears the item list, then clones and sets up the buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoginTry : MonoBehaviour {
    public delegate void loginDelegate(LoginKind type);

    private static string m_path = "UI/UIRoot/LoginItem";

    /// <summary>
    /// Must be set through loginCallback before any click, since ClickBtn calls it directly.
    /// </summary>
    private loginDelegate m_cb;

    private List<LoginTryItem> m_Items = new List<LoginTryItem>();

    public loginDelegate loginCallback
    {
        get
        {
            return m_cb;
        }
        set
        {
            m_cb = value;
        }
    }

	// Use this for initialization
	void Start ()
    {
        Init();
	}

    private void CloneItem(int index)
    {
        UnityEngine.Object _perfab = Resources.Load<GameObject>(m_path);
        GameObject _go = (GameObject)GameObject.Instantiate(_perfab);
        _go.transform.parent = this.transform;
        _go.transform.localPosition = new Vector3(150 * (index - 1), 0);	//x分别为-150,0,150
        _go.transform.localRotation = Quaternion.identity;
        _go.transform.localScale = Vector3.one;

        LoginTryItem _item = _go.GetComponent<LoginTryItem>();
        // Each item reports its clicks back to this component.
        _item.EventClickBtn = ClickBtn;
        m_Items.Add(_item);
    }

    public void Init()
    {
        // Only the list is cleared; earlier clones stay as children, so a second Init adds three
        // more.
        m_Items.Clear();
        BornItems();
        InitItemsData();
    }

    private void BornItems()
    {
        for (int _index = 0; _index < 3; ++_index)
        {
            CloneItem(_index);
        }
    }

    private void InitItemsData()
    {
        int _count = m_Items.Count;
        for (int _index = 0; _index < _count; ++_index)
        {
            LoginTryItem _item = m_Items[_index];
            // Index order gives facebook on the left, tourist in the middle and google on the
            // right, matching the x positions.
            if (_index == 1)
            {
                _item.SetItemKind(LoginKind.tourist);
            }
            else if (_index == 2)
            {
                _item.SetItemKind(LoginKind.google);
            }
            else if (_index == 0)
            {
                _item.SetItemKind(LoginKind.facebook);
            }
        }
    }

    private void ClickBtn(LoginTryItem _item)
    {
        if (_item != null)
        {
            m_cb(_item.GetItemKind());
        }
    }
}
