/*
 * Animates dropped diamonds flying to a UI icon. splash shows pooled diamond objects at a point
 * with random forces, FixedUpdate pulls them down, and a poll every 0.15 seconds tweens each
 * diamond that has stopped to diamondIcon. A diamond leaves the diamonds list when its flight
 * starts and is destroyed when the tween completes. The first arrival in a poll spins the diamond
 * label up to the player's stored total.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThrowDiamonds : MonoBehaviour
{
	const float DIAMOND_FLIGHT_LENGTH_MIN = 0.9f;//钻石从出生到碰到UI图标上的最短时间长度
	const float DIAMOND_FLIGHT_LENGTH_MAX = 1.1f;//钻石从出生到碰到UI图标上的最长时间长度
	const float DIAMOND_FLIGHT_DELAY_MIN = 0.1f;//钻石飞起来之前的最短得延迟时间
	const float DIAMOND_FLIGHT_DELAY_MAX = 0.3f;//钻石飞起来之前的最长得延迟时间
	const int MAX_DISPLAY_DIAMOND_COUNT = 50;//在界面上随机出现的钻石的最大个数
	const int MIN_DISPLAY_DIAMOND_COUNT = 20;//在界面上随机出现的钻石的最小个数
	public Vector2 XForceRange;//钻石出生时的X方向上的力范围
	public Vector2 YForceRange;//钻石出生时的Y方向上的力范围
	public GameObject diamondPrefab;//钻石的预设
	public Transform diamondIcon;//这个父物体对应的UI上的钻石图标的Transform
	private List<Transform> diamonds = new List<Transform>();//用这个List存储所有出现在界面上的钻石
	private Dictionary<Transform,Vector3> lastPos = new Dictionary<Transform,Vector3>();//记录钻石上一次的位置 用于判断钻石是否停止运动
	private bool isFirstDiamond = true;//第一个到达钻石图标的钻石

	/// <summary>
	/// 在此位置生成指定数目的钻石
	/// </summary>
	/// <param name="count">指定的钻石数目</param>
	/// <param name="position">钻石出生的位置</param>
	public void splash(int count , Vector3 position)
	{
		//计算掉落的钻石被拾取时 累计次数
		int steps = count/10;
		//在界面上出现的钻石数量不能超过最大个数
		if(count>MAX_DISPLAY_DIAMOND_COUNT)
		{
			// The displayed count is clamped to 20..50, e.g. 5 becomes 20 and 80 becomes 50; the
			// pool then grows by the shortfall, so 12 pooled objects gain 8 for a count of 20.
			count = MAX_DISPLAY_DIAMOND_COUNT;
		}
		
		if(count<MIN_DISPLAY_DIAMOND_COUNT)
		{
			count = MIN_DISPLAY_DIAMOND_COUNT;
		}
		//在界面显示的钻石对象的个数不满足要求时 创建缺少的部分
		if(diamonds.Count < count)
		{
			createDiamond(count - diamonds.Count);
		}
		int i=0;
		//首先显示指定数量的钻石 并添加力 让钻石飞出来
		for(i=0;i<count;i++)
		{
			Transform t = diamonds[i];
			t.gameObject.SetActive(true);
			t.position = position;
			t.GetComponent<Rigidbody>().AddForce(new Vector3(Random.Range(XForceRange.x,XForceRange.y),Random.Range(YForceRange.x,YForceRange.y),0));
		}
		//将上一次掉落时展示出来但没有销毁的钻石干掉
		for(;i<diamonds.Count;i++)
		{
			Transform t = diamonds[i];
			// Pooled objects beyond this call's count are hidden.
			t.gameObject.SetActive(false);
		}
	}

	//创建指定数量的钻石
	void createDiamond(int count)
	{		
		for(int i=0;i<count;i++)
		{			
			Transform newT = ((GameObject)Object.Instantiate(diamondPrefab)).transform;
			diamonds.Add(newT);
			newT.parent = transform;
			newT.localScale = Vector3.one;			
		}
	}

	void init()
	{
		if(diamondPrefab==null)
		{
			diamondPrefab = Resources.Load("UI/Arena/Diamond") as GameObject;
		}
	}

	//判断钻石是否已经停止运动
	bool notMoved(Transform t)
	{
		// A diamond counts as stopped only when its local position equals the one stored at the
		// previous poll, so it needs two polls; the first sighting just records it.
		bool result = lastPos.ContainsKey(t)&&(lastPos[t]-t.localPosition).magnitude ==0 ;
		lastPos[t] = t.localPosition;
		return result;
	}

	//检查并移除到达目标位置的钻石
	void checkSplashed()
	{
		if(diamonds.Count <=0)
		{
			return;
		}
		//将界面上当前出现的钻石数量存起来
		int oldCount = diamonds.Count;
		isFirstDiamond = true;
		//遍历所有在界面上的钻石对象 将已经停止运动的钻石移动到目标位置上
		for(int i=0;i<diamonds.Count;i++)
		{
			Transform t = diamonds[i];
			if(t!=null && t.gameObject.activeSelf && notMoved(t))
			{
				//确定钻石停止运动后 将随机的飞行时间 和随机的出发延时的都发送给插值动画工具
				float flightLength = Random.Range(DIAMOND_FLIGHT_LENGTH_MIN,DIAMOND_FLIGHT_LENGTH_MAX);
				float flightDelay = Random.Range(DIAMOND_FLIGHT_DELAY_MIN,DIAMOND_FLIGHT_DELAY_MAX);
				diamondFlight(t.gameObject,flightLength,flightDelay);
			}
		}
	}

	void diamondFlight(GameObject d , float duration , float delay)
	{
		Hashtable args = new Hashtable();
		//钻石的目标位置为 UI图标的位置
		args["position"] = diamondIcon.position;
		//钻石的移动动画时间 随机
		args["time"] = duration;
		args["delay"] = delay;
		//钻石移动之后 销毁钻石对象
		args["oncomplete"] = "diamondMoveComplete";
		args["oncompletetarget"] = gameObject;
		args["oncompleteparams"] = d;
		iTween.MoveTo(d,args);
		// Dropped from both collections at launch so later polls and FixedUpdate no longer touch
		// it; iTween then calls diamondMoveComplete on this object with the diamond.
		diamonds.Remove(d.transform);
		lastPos.Remove(d.transform);
	}

	void diamondMoveComplete(GameObject d)
	{
		if(isFirstDiamond)
		{
			isFirstDiamond = false;
			UILabel icon = Arena.Instance.playerInfo.diamondCount;
			if(icon!=null)
			{
				int newValue = ClientDataManager.CurrNewPlayerData.m_sPlayer.m_Diamond;
				// Spins from the number currently shown to the stored diamond total; the label's
				// text must parse as an integer.
				icon.gameObject.AddComponent<NGUILabelNumSpin>().beginSpinning(newValue,60,int.Parse(icon.text));
			}
		}
		Object.Destroy(d);
	}
	//使用Physics.gravity替换RigidBody的自带重力 使物体重力方向变化更加自然一致
	void FixedUpdate()
	{
		for(int i=0;i<diamonds.Count;i++)
		{
			Transform t = diamonds[i];
			if(t!=null)
			{
				// Adds a force equal to the body's weight each physics step, so each listed
				// diamond is pulled at the global gravity acceleration.
				t.GetComponent<Rigidbody>().AddForce(Physics.gravity*t.GetComponent<Rigidbody>().mass);
			}
		}
	}

	void Start () 
	{
	   init();
       InvokeRepeating("checkSplashed",0f,0.15f);
	}
	
	void Update () 
	{

	}
}
