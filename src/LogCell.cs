/*
 * Holds three label references, for time, date and log text.
 */
using UnityEngine;

public class LogCell : MonoBehaviour {

  public UILabel m_Time;

  public UILabel m_Date;

  public UILabel m_Log;

	void Start () {
	
	}
	
	void Update () {
	
	}
}
