/*
 * Keeps the login character looping its run clip and starts the login background music. LoginBegin
 * forwards to KCamera.LoginBegin.
 */
using UnityEngine;
using System.Collections;
using Assets.Script.Common;

public class PCameraLoad : MonoBehaviour
{
    public GameObject person;
    public UILabel lable;
    private Animation animation;
    private bool canRun;
    private AsyncOperation async;
    public float speed = 1;
    private int progress = 1;
    public KCamera ControlScript;

    // Use this for initialization
    void Awake()
    {

    }
    void Start()
    {
        // Caches the Animation on the named child; Update uses it every frame and throws if the
        // child is missing.
        animation = person.transform.FindChild("Warrior_1000002").GetComponent<Animation>();
        GlobalFunction.GetSoundManager().PlayBGM("MJLM_Login", 0.5f, 0.5f, true);
    }

    IEnumerator LoadScence()
    {
        DontDestroyOnLoad(gameObject);
        async = Application.LoadLevelAsync("MainMenuScene");
        yield return async;
    }
    void Update()
    {
        canRun = true;
        animation.wrapMode = WrapMode.Loop;
        animation.CrossFade("Run");


    }

    void LoginBegin()
    {
        ControlScript.LoginBegin();
    }
}
