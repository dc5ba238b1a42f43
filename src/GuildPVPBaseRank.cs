/*
 * Unity component offering an empty, overridable SetRankTokenInfo hook that takes any parameters.
 */
using UnityEngine;
using NewServerEvent;

public class GuildPVPBaseRank : MonoBehaviour {

	public virtual void SetRankTokenInfo(params object[] _params)
	{

	}
}
