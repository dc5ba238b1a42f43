/*
 * Drives the login screen camera flow. Start finds three cameras by name and runs the Load
 * coroutine. The coroutine creates the login scene prefab from the pool, waits one second, then
 * hides the "Label" object and plays the camera turn. LoginBegin needs the prefab instance that
 * Load stores.
 */
using UnityEngine;
using System.Collections;
using Assets.Script.Common;

public class KCamera : MonoBehaviour
{

    private GameObject mc;

    private GameObject RoleCamera;

    private GameObject pcamera;

    private GameObject go;

    // Use this for initialization
    void Start()
    {
        mc = GameObject.Find("Main Camera");
        pcamera = GameObject.Find("PCamera");
        RoleCamera = GameObject.Find("Role Camera");
        // The coroutine is started by its string name, so renaming Load breaks this call without
        // any compile error.
        StartCoroutine("Load");
    }

    // Update is called once per frame
    void Update()
    {
    }

    IEnumerator Load()
    {
        LoadPrefab();
        // The turn-behind animation starts one second after the prefab is instantiated.
        yield return new WaitForSeconds(1);
        TureBehind();
    }

    void TureBehind()
    {
        GameObject lbl_go = GameObject.Find("Label");
        NGUITools.SetActive(lbl_go,false);
        pcamera.GetComponent<Animation>().Play("TurnBehind");
    }

    public void LoginBegin()
    {
        GameObject first = GameObject.Find("DeletWhenReady");
        Destroy(first);
        // go is filled by LoadPrefab inside Load, so calling LoginBegin before Load has run
        // throws.
        go.SetActive(true);
        pcamera.SetActive(false);
        RoleCamera.GetComponent<Animation>().Play("animation 1");
        mc.GetComponent<Animation>().Play("animation");
        mc.GetComponent<AudioListener>().enabled = true;
        // This enables the main camera's LoadSceceProgress, which starts moving and animating the
        // login character.
        mc.GetComponent<LoadSceceProgress>().enabled = true;
        mc.GetComponent<PP_LoginBlack>().enabled = true;
        mc.GetComponent<PP_GodraysLogin>().enabled = true;
    }

    void LoadPrefab()
    {
        UnityEngine.Object first = PoolMananger.Instance.GetCommonObjectByName(GameObjectName.LoginScanec);
        go = (GameObject)GameObject.Instantiate(first);
    }
}
