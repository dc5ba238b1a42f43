/*
 * Replaces the fence raising of its base trigger with a single 0.25-second local move of one gate
 * down to its closed height, easing in exponentially.
 */
using UnityEngine;
using System.Collections;

public class GateTrigger : FenceTrigger {

	const float GATE_OPEN_Y = 1.58f;//栅栏开启的本地坐标
	const float GATE_CLOSE_Y = -0.48f;//栅栏关闭的本地坐标	
	public Transform gate;//该触发器对应的栅栏对象
	protected override void trigger()
	{
		Hashtable args = new Hashtable();
		Vector3 goalPosition = gate.localPosition;
		goalPosition.y = GATE_CLOSE_Y;
		//设置大门的运动参数
		args["position"] = goalPosition;
		args["time"] = 0.25f;//运动时长
		args["easetype"] = iTween.EaseType.easeInExpo;
		args["islocal"] = true;

		//开启动画
		iTween.MoveTo(gate.gameObject,args);
	}
}
