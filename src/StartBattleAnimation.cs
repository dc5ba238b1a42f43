/*
 * Drives a scripted opening battle scene through one public method per action. Each method plays
 * or cross-fades a named clip on a character's Animation, and does nothing if that character is
 * not assigned. Other methods swap Hobit's texture between scared and normal, or set
 * Time.timeScale to 0.1 or to base speed. startAnimationFinished marks a tutorial battle scene's
 * animation as done and restores normal speed. Start must run before the texture swaps, because it
 * fetches the material they change.
 */
using UnityEngine;

public class StartBattleAnimation : MonoBehaviour {
	public GameObject Hobit;
	public GameObject Jieling;

    public GameObject Alagong;
    public GameObject Alagong01;

    public GameObject Gandalf141107;

    public GameObject Jinglisheshou;
    public GameObject Warrior_1000003;

    /// <summary>
    /// Set in Start to the running instance.
    /// </summary>
    public static StartBattleAnimation Active = null;

    private Material HobitMat;
    public Texture2D HobitTextureScare;
    public Texture2D HobitTextureNormal;

	// Use this for initialization
	void Start () {
        Active = this;
        if (this.Hobit != null)
        {
            SkinnedMeshRenderer renderer = this.Hobit.GetComponentInChildren<SkinnedMeshRenderer>();
            // Reading .material gives Hobit its own copy, so texture swaps do not change other
            // objects that use the asset.
            this.HobitMat = renderer.material;
        }
	}

	public void Jielingwalk()
	{
		if (this.Jieling != null)
		{
			// CrossFade blends from the current clip into walk. The methods that use Play switch
			// clips at once.
			Jieling.GetComponent<Animation>().CrossFade ("walk"); 
		}
	}
	
	public void JielingAttack3()
	{
		if (this.Jieling != null)
		{
			Jieling.GetComponent<Animation>().Play ("Attack3"); 
		}
	}
	
	public void JielingIdleNormal()
	{
		if (this.Jieling != null)
		{
			Jieling.GetComponent<Animation>().CrossFade ("IdleNormal"); 
		}
	}
	
	public void JielingRoamIdle()
	{
		if (this.Jieling != null)
		{
			Jieling.GetComponent<Animation>().Play ("RoamIdle"); 
		}
	}
	
	public void JielingAttack()
	{
		if (this.Jieling != null)
		{
			Jieling.GetComponent<Animation>().CrossFade ("Attack"); 
		}
	}

    public void AlagongDang()
    {
        if (this.Alagong != null)
        {
            Alagong.GetComponent<Animation>().Play("dang");
        }
    }

    public void AlagongDangIdle()
    {
        if (this.Alagong != null)
        {
            Alagong.GetComponent<Animation>().CrossFade("dangIdle");
        }
    }


    public void Alagong01Hui()
    {
        if (this.Alagong01 != null)
        {
            Alagong01.GetComponent<Animation>().Play("hui");
        }
    }

    public void Alagong01IdleNormal()
    {
        if (this.Alagong01 != null)
        {
            Alagong01.GetComponent<Animation>().CrossFade("IdleNormal");
        }
    }

    public void AnimationSlower()
    {
        // A scale of 0.1 slows animations and scaled timers to a tenth of their speed until
        // AnimationNormal is called.
        Time.timeScale = 0.1f;
    }

    public void AnimationNormal()
    {
        Time.timeScale = UIMountain.m_GameBaseSpeed;
    }
	
	public void HobitLookup(){
        if (this.Hobit != null)
        {
            Hobit.GetComponent<Animation>().CrossFade ("Look up"); 
        }
	}
	
	public void HobitShock(){
        if (this.Hobit != null)
        {
            Hobit.GetComponent<Animation>().CrossFade ("Shock"); 
        }
	}
	
	public void HobitStandup(){
        if (this.Hobit != null)
        {
            Hobit.GetComponent<Animation>().Play ("Stand up"); 
        }
	}
	
	public void HobitInjured(){
        if (this.Hobit != null)
        {
            Hobit.GetComponent<Animation>().Play ("Injured"); 
        }
	}
	
	public void HobitIdleBattle(){
        if (this.Hobit != null)
        {
            Hobit.GetComponent<Animation>().Play ("IdleBattle"); 
        }
	}

    public void Gandalf141107Run()
    {
        if (this.Gandalf141107 != null)
        {
            Gandalf141107.GetComponent<Animation>().Play("Run");
        }
    }

    public void Gandalf141107IdleNormal()
    {
        if (this.Gandalf141107 != null)
        {
            Gandalf141107.GetComponent<Animation>().CrossFade("IdleNormal");
        }
    }

    public void Warrior_1000003Run()
    {
        if (this.Warrior_1000003 != null)
        {
            Warrior_1000003.GetComponent<Animation>().Play("Run");
        }
    }

    public void Warrior_1000003IdleBattle()
    {
        if (this.Warrior_1000003 != null)
        {
            Warrior_1000003.GetComponent<Animation>().CrossFade("IdleNormal");
        }
    }

    public void JinglisheshouRun()
    {
        if (this.Jinglisheshou != null)
        {
            Jinglisheshou.GetComponent<Animation>().Play("Run");
        }
    }

    public void JinglisheshouStand1()
    {
        if (this.Jinglisheshou != null)
        {
            Jinglisheshou.GetComponent<Animation>().CrossFade("Stand1");
        }
    }

    /// <summary>
    /// Does nothing unless Start found a Hobit renderer and the scared texture is assigned.
    /// </summary>
    public void HobitChangeTextureScare()
    {
        if (this.HobitMat != null && this.HobitTextureScare != null)
        {
            this.HobitMat.mainTexture = this.HobitTextureScare;
        }
    }

    public void HobitChangeTextureNormal()
    {
        if (this.HobitMat != null && this.HobitTextureNormal != null)
        {
            this.HobitMat.mainTexture = this.HobitTextureNormal;
        }
    }

    
    /// <summary>
    /// Acts only when the active battle scene is a BattleSceneTutorial. In any other scene,
    /// Time.timeScale is left as it is.
    /// </summary>
    public void startAnimationFinished()
    {
        if (BattleScene.Active is BattleSceneTutorial)
        {
            (BattleScene.Active as BattleSceneTutorial).AnimationFinished = true;
            this.AnimationNormal();
        }
    }
}
