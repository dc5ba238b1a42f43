/*
 * Plays a scripted intro sequence over a battle scene and then hands control back to normal
 * combat. Start lifts the listed minions and every battle actor that has a NavMeshAgent 100 units
 * upward, and hides the battle camera group and battle UI. The public methods are then called one
 * by one: to play spawn clips, to spawn minions with an effect, to start the roar effect, and to
 * shake the camera. AnimationOver reverses Start's changes. It moves the actors back down,
 * re-enables and resumes their agents, restores the camera, audio listener and UI, and tells
 * BattleScene the scene animation is over. Start must run before the other methods, because it
 * fills Active and the battle camera references they rely on.
 */
using UnityEngine;
using Assets.Script.Common;

public class Animation_MD : MonoBehaviour
{
	/// <summary>
	/// 骷髅1--6号
	/// </summary>
    public GameObject Kulou1;
    public GameObject Kulou2;
    public GameObject Kulou3;
    public GameObject Kulou4;
    public GameObject Kulou5;
    public GameObject Kulou6;
	
	/// <summary>
	/// 小怪1-11号
	/// </summary>
    public GameObject xiaoguai1;
    public GameObject xiaoguai2;
    public GameObject xiaoguai3;
    public GameObject xiaoguai4;
    public GameObject xiaoguai5;
    public GameObject xiaoguai6;
    public GameObject xiaoguai7;
    public GameObject xiaoguai8;
    public GameObject xiaoguai9;
    public GameObject xiaoguai10;
    public GameObject xiaoguai11;

	/// <summary>
	/// 得到主相机
	/// </summary>
    public GameObject BattleCameraGroup;

    public GameObject BattleCamera;
    public GameObject BattleUI;
	
	/// <summary>
	/// 骷髅头发射这个相机用来做动画
	/// </summary>
    public GameObject AnimationStartCamera;
	
	/// <summary>
	/// 骷髅头发射时聚光灯
	/// </summary>
    public GameObject LightKulouFashi;

	/// <summary>
	/// 骷髅头技能三喷霰
	/// </summary>
    public GameObject PaoXiaoEffect;
	
	/// <summary>
	/// 一亮的摄像机
	/// </summary>
    public GameObject PaoXiaoCamera;

	/// <summary>
	/// 炮哮时太阳光 变暗
	/// </summary>
    public GameObject ShadowLight;
	
	/// <summary>
	/// 震动摄像机
	/// </summary>
    public GameObject ShakeCamereGroup;


    /// <summary>
    /// Static handle to the running instance; it stays null until Start runs, so code reading it
    /// earlier gets null.
    /// </summary>
    public static Animation_MD Active = null;
	
	/// <summary>
	/// 骷髅头复活技能
	/// </summary>
    public void Fuhuo1()
    {    
		//播出出生动画
        if (Kulou1 != null)
        {
            // Each Fuhuo method skips its slot when the skull object is unassigned, and plays the
            // "Chusheng" clip through the legacy Animation component.
            Kulou1.GetComponent<Animation>().Play("Chusheng");
        }


    }
    public void Fuhuo2()
    {
		//播出出生动画
        if (Kulou2 != null)
        {
            Kulou2.GetComponent<Animation>().Play("Chusheng");
        }
        // Only this spawn also starts the small camera shake.
        SmallShake();
    }
    public void Fuhuo3()
    {
		//播出出生动画
        if (Kulou3 != null)
        {
            Kulou3.GetComponent<Animation>().Play("Chusheng");
        }
    }
    public void Fuhuo4()
    {

		//播出出生动画
        if (Kulou4 != null)
        {
            Kulou4.GetComponent<Animation>().Play("Chusheng");
        }

    }
    public void Fuhuo5()
    {

        if (Kulou5 != null)
        {
            // Unlike the other slots, this skull goes straight to the "IdleNormal" clip, and its
            // Animation wrap mode is set to Loop so the idle keeps repeating.
            Kulou5.GetComponent<Animation>().Play("IdleNormal");
            Kulou5.GetComponent<Animation>().wrapMode = WrapMode.Loop;
        }

    }
    public void Fuhuo6()
    {

		//播出出生动画
        if (Kulou6 != null)
        {
            Kulou6.GetComponent<Animation>().Play("Chusheng");
        }


    }

	/// <summary>
	///得到主相机。战斗镜深UI设置不显示，小怪下降。
	/// </summary>
	void Start ()
	{
	    // Set first, so that anything reached from the rest of Start can already see this instance
	    // through Active.
	    Active = this;
        // Absolute hierarchy paths; if an object is missing, Find returns null, and the null
        // checks below and in AnimationOver skip it.
        BattleCameraGroup = GameObject.Find("/CameraGroup");
        BattleCamera = GameObject.Find("/CameraGroup/Main Camera");
        // BattleScene.Active must already exist when this Start runs, or this line throws.
        BattleUI = BattleScene.Active.m_BattleUI;
        // Loads the effects for this sequence ahead of time, before any spawn or skill method asks
        // for them.
        FxPool.preloadSkeletonKingFx();
		
        if (BattleCameraGroup != null)
        {
            // Hidden only for the length of the sequence; AnimationOver turns the camera group and
            // the UI back on.
            BattleCameraGroup.SetActive(false);
        }
        if (BattleUI != null)
        {
            BattleUI.SetActive(false);
        }
        if (xiaoguai1 != null)
        {
            // Each minion is raised by exactly 100 units. For example, a minion placed at y = 0
            // sits at y = 100 until its spawn effect is shown at the original spot.
            xiaoguai1.transform.position += new Vector3(0, 100, 0);
        }

		
		
		
        if (xiaoguai2 != null)
        {
            xiaoguai2.transform.position += new Vector3(0, 100, 0);
        }
        if (xiaoguai3 != null)
        {
            xiaoguai3.transform.position += new Vector3(0, 100, 0);
        }
        if (xiaoguai4 != null)
        {
            xiaoguai4.transform.position += new Vector3(0, 100, 0);
        }

        if (xiaoguai5 != null)
        {
            xiaoguai5.transform.position += new Vector3(0, 100, 0);
        }
        if (xiaoguai6 != null)
        {
            xiaoguai6.transform.position += new Vector3(0, 100, 0);
        }
        if (xiaoguai7 != null)
        {
            xiaoguai7.transform.position += new Vector3(0, 100, 0);
        }
        if (xiaoguai8 != null)
        {
            xiaoguai8.transform.position += new Vector3(0, 100, 0);
        }
        if (xiaoguai9 != null)
        {
            xiaoguai9.transform.position += new Vector3(0, 100, 0);
        }
        if (xiaoguai10 != null)
        {
            xiaoguai10.transform.position += new Vector3(0, 100, 0);
        }
        if (xiaoguai11 != null)
        {
            xiaoguai11.transform.position += new Vector3(0, 100, 0);
        }
        //Actor我方
        for (int i = 0; i < BattleScene.Active.m_myselfObjList.Count; i++)
        {
            if (BattleScene.Active.m_myselfActorList[i].gameObject.GetComponent<NavMeshAgent>() != null)
            {
                // The agent is disabled before the move so it does not drive the transform while
                // the actor is lifted off the navigation mesh; AnimationOver undoes these steps in
                // reverse order.
                BattleScene.Active.m_myselfActorList[i].gameObject.GetComponent<NavMeshAgent>().enabled = false;
                BattleScene.Active.m_myselfActorList[i].gameObject.transform.position += new Vector3(0, 100, 0);

            }

        }
        //Actor 敌方
        for (int i = 0; i < BattleScene.Active.m_enemyObjList.Count; i++)
        {
            if (BattleScene.Active.m_enemyObjList[i].gameObject.GetComponent<NavMeshAgent>() != null)
            {
                BattleScene.Active.m_enemyObjList[i].gameObject.GetComponent<NavMeshAgent>().enabled = false;
                BattleScene.Active.m_enemyObjList[i].gameObject.transform.position += new Vector3(0, 100, 0);

            }

        }
	}
	
	
	public void ChuSheng1() 
	{
		// Each ChuSheng method handles one minion slot and does nothing if that slot is
		// unassigned.
		if(xiaoguai1 != null)
		{
            //播出出生动画
            xiaoguai1.GetComponent<Actor>().m_actionManager.Play(Global.ActionBorn);
            //出生特效
            GlobalFunction.CreateEffectObjFromResource("Skill/Skill_5015101", xiaoguai1.transform.position - new Vector3(0, 100, 0), xiaoguai1.transform.rotation, false);
		}
		
	}
	public void ChuSheng2()
	{
		if(xiaoguai2 != null)
		{
            //播出出生动画
            xiaoguai2.GetComponent<Actor>().m_actionManager.Play(Global.ActionBorn);
            //出生特效
            GlobalFunction.CreateEffectObjFromResource("Skill/Skill_5015101", xiaoguai2.transform.position - new Vector3(0, 100, 0), xiaoguai2.transform.rotation, false);
		}
		
	}
	public void ChuSheng3() 
	{
		if(xiaoguai3 != null)
		{
            //播出出生动画
            xiaoguai3.GetComponent<Actor>().m_actionManager.Play(Global.ActionBorn);
            //出生特效
            GlobalFunction.CreateEffectObjFromResource("Skill/Skill_5015101", xiaoguai3.transform.position - new Vector3(0, 100, 0), xiaoguai3.transform.rotation, false);
		}
		
	}
	public void ChuSheng4()
	{
		if(xiaoguai4 != null)
		{
            //播出出生动画
            xiaoguai4.GetComponent<Actor>().m_actionManager.Play(Global.ActionBorn);
            //出生特效
            GlobalFunction.CreateEffectObjFromResource("Skill/Skill_5015101", xiaoguai4.transform.position - new Vector3(0, 100, 0), xiaoguai4.transform.rotation, false);
		}
		
	}
	public void ChuSheng5() 
	{
		if(xiaoguai5 != null)
		{
            //播出出生动画
            xiaoguai5.GetComponent<Actor>().m_actionManager.Play(Global.ActionBorn);      
            //出生特效
            GlobalFunction.CreateEffectObjFromResource("Skill/Skill_5015101", xiaoguai5.transform.position - new Vector3(0, 100, 0), xiaoguai5.transform.rotation, false);
		}
		
	}
	public void ChuSheng6() 
	{ 
		if(xiaoguai6 != null)
		{
            //播出出生动画
            xiaoguai6.GetComponent<Actor>().m_actionManager.Play(Global.ActionBorn);
            //出生特效
            GlobalFunction.CreateEffectObjFromResource("Skill/Skill_5015101", xiaoguai6.transform.position - new Vector3(0, 100, 0), xiaoguai6.transform.rotation, false);
		}
		
	}
	public void ChuSheng7() 
	{
		if(xiaoguai7 != null)
		{
            //播出出生动画
            xiaoguai7.GetComponent<Actor>().m_actionManager.Play(Global.ActionBorn);
            //出生特效
            GlobalFunction.CreateEffectObjFromResource("Skill/Skill_5015101", xiaoguai7.transform.position - new Vector3(0, 100, 0), xiaoguai7.transform.rotation, false);
		}
		
	}
	public void ChuSheng8() 
	{ 
		if(xiaoguai8 != null)
		{
            //播出出生动画
            xiaoguai8.GetComponent<Actor>().m_actionManager.Play(Global.ActionBorn);
            //出生特效
            GlobalFunction.CreateEffectObjFromResource("Skill/Skill_5015101", xiaoguai8.transform.position - new Vector3(0, 100, 0), xiaoguai8.transform.rotation, false);
		}
		
	}
	public void ChuSheng9() 
	{ 
		if(xiaoguai9 != null)
		{
            //播出出生动画
            xiaoguai9.GetComponent<Actor>().m_actionManager.Play(Global.ActionBorn);
            //出生特效
            GlobalFunction.CreateEffectObjFromResource("Skill/Skill_5015101", xiaoguai9.transform.position - new Vector3(0, 100, 0), xiaoguai9.transform.rotation, false);
		}
		
	}
	public void ChuSheng10() 
	{ 
		if(xiaoguai10 != null)
		{
            //播出出生动画
            xiaoguai10.GetComponent<Actor>().m_actionManager.Play(Global.ActionBorn);
            //出生特效
            GlobalFunction.CreateEffectObjFromResource("Skill/Skill_5015101", xiaoguai10.transform.position - new Vector3(0, 100, 0), xiaoguai10.transform.rotation, false);
		}
		
	}
	public void ChuSheng11()
	{ 
		if(xiaoguai11 != null)
		{
            //播出出生动画
            xiaoguai11.GetComponent<Actor>().m_actionManager.Play(Global.ActionBorn);
            //出生特效
            GlobalFunction.CreateEffectObjFromResource("Skill/Skill_5015101", xiaoguai11.transform.position - new Vector3(0, 100, 0), xiaoguai11.transform.rotation, false);
		}
		
	}
	
	/// <summary>
	/// 炮哮
	/// </summary>
    public void PaoXiaoStart()
    {
        // Shadows on the directional light are switched off before the effect starts.
        CancelShow();
        if (PaoXiaoEffect != null) { PaoXiaoEffect.SetActive(true); }
        if (PaoXiaoCamera != null)
        {
            // Enabling the wave component runs its OnEnable, which picks the wave shader and
            // resets its parameters; its Update then starts the strength ramp from zero.
            PaoXiaoCamera.GetComponent<PP_SoundWave_MD>().enabled = true;
        }
	}

	/// <summary>
	/// 开启炮哮时关闭阴影
	/// </summary>
    public void CancelShow()
    {
        if (ShadowLight != null)
        {
            ShadowLight.GetComponent<Light>().shadows = LightShadows.None;
        }
    }

	/// <summary>
	/// 小幅震动
	/// </summary>
	public void SmallShake()
	{ 
		if(ShakeCamereGroup != null)
		{
			// Plays the light shake clip on the shake group; SmallShakeStop halts it.
			ShakeCamereGroup.GetComponent<Animation>().Play("camShake 1");
		}
	}
	
	/// <summary>
	/// 结束震动
	/// </summary>
	public void SmallShakeStop()
	{ 
		if(ShakeCamereGroup != null)
		{
			// Stop with no argument halts every clip on the shake group, including "camShake 2".
			ShakeCamereGroup.GetComponent<Animation>().Stop();
		}
	}
	
	/// <summary>
	/// 剑雨
	/// </summary>
	public void SwordShake()
	{ 
		if(ShakeCamereGroup != null)
		{
			ShakeCamereGroup.GetComponent<Animation>().Play("camShake 2");
            // The spotlight is hidden only inside this branch, so it stays on when no shake group
            // is assigned.
            LightKulouFashi.SetActive(false);
		}
	}

	/// <summary>
	/// 打开战斗镜深
	/// </summary>
    public void AnimationOver()
    {
        if (BattleCameraGroup != null)
        {
            // This object's listener is turned off only when the battle camera group exists, so
            // the scene is not left with no listener.
            gameObject.GetComponent<AudioListener>().enabled = false;
            BattleCameraGroup.SetActive(true);
        }
        if (BattleCamera != null)
        {
            BattleCamera.GetComponent<AudioListener>().enabled = true;
        }
        if (BattleUI != null)
        {
            BattleUI.SetActive(true);
        }
        //Actor我方
        for (int i = 0; i < BattleScene.Active.m_myselfObjList.Count; i++)
        {
            if (BattleScene.Active.m_myselfActorList[i].gameObject.GetComponent<NavMeshAgent>() != null)
            {
                // Each actor is moved back down before its agent is enabled, so the agent starts
                // from the actor's real ground position.
                BattleScene.Active.m_myselfActorList[i].gameObject.transform.position -= new Vector3(0, 100, 0);
                BattleScene.Active.m_myselfActorList[i].gameObject.GetComponent<NavMeshAgent>().enabled = true;
                //产生寻路
                BattleScene.Active.m_myselfActorList[i].gameObject.GetComponent<NavMeshAgent>().Resume();
            }
        }
        //Actor 敌方
        for (int i = 0; i < BattleScene.Active.m_enemyObjList.Count; i++)
        {
            if (BattleScene.Active.m_enemyObjList[i].gameObject.GetComponent<NavMeshAgent>() != null)
            {
                BattleScene.Active.m_enemyObjList[i].gameObject.transform.position -= new Vector3(0, 100, 0);
                BattleScene.Active.m_enemyObjList[i].gameObject.GetComponent<NavMeshAgent>().enabled = true;
                //产生寻路
                BattleScene.Active.m_enemyObjList[i].gameObject.GetComponent<NavMeshAgent>().Resume();
            }

        }
        // Called last, after the camera, the UI and all actors have been restored.
        BattleScene.Active.SceneAnimationOver();
	}
}
