/*
 * Runs countdown timers keyed by an index. Active creates a persistent host object on first use,
 * and SetTimer adds a SelfTimer to the run list. Each Update subtracts unscaled frame time from
 * the timers, and when one reaches zero it calls that timer's finish callback with its parameter
 * and removes it. GetTimer returns the first timer with a matching index, which TempleBoxBase
 * polls for its display.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelfTimer
{
	public float m_CurTime;					//当前时间
	public object m_param;					//参数
	public EventCall OnFinishCall;			//计时结束执行
	public int m_TimerIndex;				//计时的ID
	
	public SelfTimer( int _index , float _curTime ,object _para, EventCall _finishCall )
	{
		m_TimerIndex = _index;
		m_CurTime = _curTime;
		m_param = _para;
		OnFinishCall = _finishCall;
	}
	
	public void FinishDo()
	{
		if( OnFinishCall != null )
			OnFinishCall( m_param );
	}
	
	/// <summary>
	/// Subtracts before testing, so a timer created at 0 or less finishes on its first tick.
	/// </summary>
	public bool isFinish( float _fElapsed )
	{
		m_CurTime -= _fElapsed;
		if( m_CurTime <= 0f )
			return true;
		return false;
	}
}

public class TempleBoxTimerHold : MonoBehaviour
{
	static TempleBoxTimerHold _Active=null;
    public static TempleBoxTimerHold Active
	{
		get{
			if(_Active != null)
				return _Active;
	        // DontDestroyOnLoad keeps the host and its running timers across scene loads.
	        GameObject obj=new GameObject("TempleTimer");
	        _Active = obj.AddComponent<TempleBoxTimerHold>();
	        DontDestroyOnLoad(_Active.gameObject);
	        return _Active;
		}
	}
	
	void Start(){}

	void Update()
	{
		Hold();
	}
	
	List<SelfTimer> removeList = new List<SelfTimer>();
	
	List<SelfTimer> runList = new List<SelfTimer>();
	
	/// <summary>
	/// Duplicate indices are accepted; GetTimer and UpdateTimer act only on the first match.
	/// </summary>
	public void SetTimer( int _index , float _allTime , object _para , EventCall _finishCall )
	{
		SelfTimer st = new SelfTimer(_index , _allTime , _para , _finishCall);
		runList.Add( st );
	}
	
	public SelfTimer GetTimer( int _index )
	{
		if(runList != null && runList.Count > 0)
		{
			for(int i=0 ; i<runList.Count ; i++)
			{
				if(runList[i].m_TimerIndex == _index)
					return runList[i];
			}
		}
		return null;
	}
	
	public void ClearAllTimer()
	{
		if(runList!=null && runList.Count > 0)
		{
			runList.Clear();
		}
	}
	
	public void UpdateTimer( int _index , SelfTimer st)
	{
		if( runList != null && runList.Count > 0 )
		{
			for(int i=0;i<runList.Count;i++)
			{
				if(runList[i].m_TimerIndex == _index)
				{
					runList[i] = st;
					break;
				}
			}
		}
	}
	
	void Hold()
	{
		for( int i = 0 ; i < runList.Count ; i++ )
		{
			SelfTimer st = runList[i];
			// Unscaled frame time keeps timers running at the same rate when timeScale changes.
			if( st.isFinish( Time.unscaledDeltaTime ) )
			{
				st.FinishDo();
				runList.Remove(st);
			}
		}
	}
}
