using UnityEngine;

////法器  装备 
public class Equip : BasePanel
{
    /// <summary>
    /// Always reports true, so this panel never waits for a message.
    /// </summary>
    public override bool hasReceivedMsg()
    {
        return true;
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
