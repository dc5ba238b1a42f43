/*
 * Moves the login character toward a target and picks its looping clip from state. State 0 plays
 * "Run" and state 1 plays "IdleBattle"; the Stop trigger sets state to 1. Other public methods
 * show the logo, route to the login menu, and reveal the "Myself" layer while starting the white
 * fade.
 */
using UnityEngine;
using Assets.Script.Common;

public class LoadSceceProgress : MonoBehaviour {

    public GameObject person;
    public PP_LoginWhite loginFX;
    private Animation animation;
    private bool canRun;
    private int progress = 1;
    public float speed;
    public Transform Target;
    public GameObject LOGO;
    public GameObject LOGOLight;
    public Camera UICamera;
    public Camera mainCam;
    public Camera roleCam;
    public int state = 0;

	// Use this for initialization
	void Start () {
        animation = person.transform.FindChild("Warrior_1000002").GetComponent<Animation>();
	}
    public void ShowButton()
    {
        if (UILogin.Active)
        {
        }
        else if (LoginMenuNew.Active)
        {
            LoginMenuNew.Active.ShowLogin();
        }
    }

    public void ShowLogo()
    {
        if (LOGO != null)
        {
            LOGO.GetComponent<Animation>().Play("LOGO");
        }
        if (LOGOLight != null)
        {
            LOGOLight.SetActive(true);
        }
    }
    void Update()
    {

        if (canRun = true)
        {
            // MoveTowards never overshoots the target. For example, speed 5 at a 0.02-second frame
            // moves the character at most 0.1 units.
            person.transform.position = Vector3.MoveTowards(person.transform.position, Target.transform.position, speed * Time.deltaTime);
        }
        animation.wrapMode = WrapMode.Loop;
        switch (state)
        {
            // CrossFade is requested every frame, but asking again for the clip already fading in
            // has no further effect.
            case 0: animation.CrossFade("Run"); break;
            case 1: animation.CrossFade("IdleBattle"); break;
        }
    }

    public void LoginWhite()
    {
        // Adds the "Myself" layer to the main camera's culling mask; masking with 31 keeps the
        // shift count between 0 and 31.
        mainCam.cullingMask |= 1 << (LayerMask.NameToLayer("Myself") & 31);
        roleCam.enabled = false;
        if (loginFX != null)
        {
            loginFX.enabled = true;
        }
    }
}
