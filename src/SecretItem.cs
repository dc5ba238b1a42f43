using UnityEngine;
/// <summary>
/// 秘境item的脚本
/// </summary>
public class SecretItem : MonoBehaviour 
{
    public GameObject ZheJiao;
    public UILabel ZheJiaoLabel;
    public UISprite BackColor;            //背景框
    public UITexture ItemIcon;
    public UISprite ColorFrame;
    public UILabel Name;
    public UILabel NeedMoney;

    public static SecretItem Active = null;
	// Use this for initialization
    void Awake()
    {
        // Each new instance overwrites Active, so it always points to the most recently woken
        // entry.
        Active = this;
    }
	void Start () 
    {
     
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    /// <summary>
    /// Only the ZheJiao label is updated, with the given index.
    /// </summary>
    public void UpdateUI(int index)
    {
        ZheJiaoLabel.text = index.ToString();
    }
}
