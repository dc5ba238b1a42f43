using UnityEngine;

/// <summary>
/// Panel with no behaviour of its own yet beyond what BasePanel supplies.
/// </summary>
public class Shop : BasePanel
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
