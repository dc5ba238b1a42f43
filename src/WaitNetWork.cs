using UnityEngine;

/// <summary>
/// This subsystem temporarily waiting for a network.
/// </summary>
public class WaitNetWork : MonoBehaviour 
{
	public static WaitNetWork Active = null;
	public GameObject WriteObj;
	public GameObject MainObj;
	public GameObject BG;
	public GameObject QiPao;

    /// <summary>
    /// True only while a wait is requested, which may be before the overlay itself appears.
    /// </summary>
    public static bool isShowing
    {
        get { return Active != null && Active.IsShowing; }
    }
    public float TimeWaitMax = 1f;
    private float TimeWait = 0f;
    private bool IsTimeOut = false;
    private bool IsShowing = false;

	void Awake()
	{
		if(Active == null)
		{
			Active = this;
		}
		BG.SetActive(false);
		QiPao.SetActive(false);
	}

	/// <summary>
	/// The background and bubble appear only once the wait has lasted TimeWaitMax seconds, so short
	/// requests show only MainObj.
	/// </summary>
	void Update()
	{
		if(!IsShowing)
		{
			return;
		}
		if(TimeWait < TimeWaitMax)
		{
			TimeWait += Time.deltaTime;
			return;
		}


		if(!IsTimeOut && TimeWait >= TimeWaitMax)
		{
			IsTimeOut = true;
			BG.SetActive(true);
			QiPao.SetActive(true);
		}
	}
	
	/// <summary>
	/// Shows the network wait.
	/// </summary>
	/// <param name="time">How long can stand by.</param>
    public static void ShowNetworkWait(float time = 0f)
	{
		if(Active != null)
		{
			Active.Show(time);		
		}
	}
	
	/// <summary>
	/// Hides the network wait.
	/// </summary>
	public static void HideNetworkWait()
	{
		if(Active != null)
		{
			Active.Hide();
		}
	}

	/// <summary>
	/// Show the specified time.
	/// </summary>
	/// <param name="time">Time.</param>
	private void Show(float time)
	{
        // A repeat Show while already showing keeps the original timer and delay instead of
        // restarting them.
        if (!IsShowing)
        {
            IsShowing = true;
            IsTimeOut = false;
            TimeWait = 0f;
            // With the default time of 0 the full overlay appears on the next Update.
            TimeWaitMax = time;
        }
		if(!MainObj.activeSelf)
		{
			MainObj.SetActive(true);
		}

	}

	/// <summary>
	/// Hide this instance.
	/// </summary>
	private void Hide()
	{
        IsShowing = false;
		if(MainObj.activeSelf)
		{
			MainObj.SetActive(false);
		}
		if(BG.activeSelf)
		{
			BG.SetActive(false);
		}
		if(QiPao.activeSelf)
		{
			QiPao.SetActive(false);
		}
	}
}
