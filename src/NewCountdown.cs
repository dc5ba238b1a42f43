/*
 * Scrolls queued text messages one at a time across a banner, moving each label with iTween from
 * just right of the background to just left of it at a constant speed. Callers enqueue
 * NoticeIdInfo items in my_SingleNotice and call ShowNotice. SetNoticeText starts a tween, and its
 * completion callback, cellEnlargeComplete, counts the finished id in m_ArrivedIdArray, then plays
 * the next queued message or hides MainObj and resets IsFirstShow. iTmpId carries the on-screen
 * message id from SetNoticeText to that callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;
using static ClientDefine;

public class NoticeIdInfo
{
	public string _info;
	public int _id;
	public NoticeIdInfo(string str, int id)
	{
		_info = str;
		_id = id;
	}
}
public class Notice : MonoBehaviour
{
	public static Notice Active;				//单例
	public UILabel NoticeLabel;				//文字
	public GameObject BackGround;			//背景
	public GameObject MainObj;				//游戏节点
	public Dictionary<int, int> m_ArrivedIdArray = new Dictionary<int, int>();
	private int m_NoticeIndex;
	public Queue<NoticeIdInfo> my_SingleNotice = new Queue<NoticeIdInfo>();
	public bool IsFirstShow = true;
	private int iTmpId;
	private void Awake()
	{
		if (Active == null)
		{
			Active = this;
		}
	}

	void Start()
	{

	}

	void Update()
	{

	}

	static float Speed = 130;				//速度 
	static float BackWidth = 260;			//背景宽度

	public void Test()
	{
	}

	public void ShowNotice()
	{
		MainObj.SetActive(true);
		// The first call that finds a message queued starts playback; later calls while a message
		// scrolls leave the queue to the completion chain, so messages never overlap.
		if (IsFirstShow)
		{
			if (m_NoticeIndex < my_SingleNotice.Count)
			{
				SetNoticeText(my_SingleNotice.Dequeue());
				IsFirstShow = false;
			}
		}
	}

	


	//设置文字内容
	public void SetNoticeText(NoticeIdInfo str)
	{
		iTmpId = str._id;
		NoticeLabel.text = str._info;
		Bounds textBounds = NGUIMath.CalculateAbsoluteWidgetBounds(NoticeLabel.transform);
		float LabelWidth = NoticeLabel.width;

		// Start and end sit half a label width outside the background edge, so the text enters and
		// leaves fully; a 200-wide label travels from 360 to -360, 720 units, about 5.5 seconds at
		// speed 130.
		float LabelStartPos = BackWidth + LabelWidth / 2;
		float LabelEndPos = -BackWidth - LabelWidth / 2;

		NoticeLabel.transform.localPosition = Vector3.zero + new Vector3(LabelStartPos, 149, 0);
		Vector3 Endpoint = Vector3.zero + new Vector3(LabelEndPos, 149, 0);

		Hashtable args = new Hashtable();
		args["position"] = Endpoint;
		args["islocal"] = true;
		args["easetype"] = iTween.EaseType.linear;
		args["speed"] = Speed;
		// iTween invokes this callback by method name on gameObject, so renaming
		// cellEnlargeComplete silently breaks the chain to the next message.
		args["oncomplete"] = "cellEnlargeComplete";
		args["oncompletetarget"] = gameObject;
		args["oncompleteparams"] = NoticeLabel.gameObject;
		iTween.MoveTo(NoticeLabel.gameObject, args);
		float TargetTime = (LabelStartPos - LabelEndPos) / Speed;

	}
	void cellEnlargeComplete()
	{
		if (m_ArrivedIdArray.ContainsKey(iTmpId))
		{
			m_ArrivedIdArray[iTmpId]++;
		}
		else
		{
			m_ArrivedIdArray[iTmpId] = 1;
		}
		if (my_SingleNotice.Count > 0)
		{
			SetNoticeText(my_SingleNotice.Dequeue());
		}
		else
		{
			MainObj.SetActive(false);
			IsFirstShow = true;
		}
	}
}
