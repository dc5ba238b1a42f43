/*
 * Drives a repeating fog-and-blur pulse on three post-process components from one timer that
 * advances each frame. Each cycle ramps from the begin values to the end values over timeIn, holds
 * the end values for timeKeep, ramps back over timeOut, then rests for timeKeep2 before the timer
 * wraps.
 */
using UnityEngine;

public class CameraEffect : MonoBehaviour {

	public PP_BlurV BlurV;
	public PP_BlurH BlurH;
	public PP_FoggyScreen FoggyScreen;

	/// <summary>
	/// These two are never assigned, so both blur values start at 0 and the pulse blurs from 0 up
	/// to 30 and back.
	/// </summary>
	float blurMultiplierHBegin;
	float blurMultiplierVBegin;
	float blurMultiplierHEnd=30f;
	float blurMultiplierVEnd=30f;

	Color fogColorBegin=new Color(1,1,1,0f);
	Color fogColorEnd=new Color(0,0,0,0.5f);
	float fogThicknessBegin;
	float fogThicknessEnd=1f;

	/// <summary>
	/// Seconds into the current cycle. The four durations below sum to 1 + 0.5 + 0.5 + 3 = 5 s,
	/// which is the cycle length.
	/// </summary>
	float time = 0;
	float timeIn = 1;
	float timeKeep = 0.5f;
	float timeOut = 0.5f;
	// 停留在最明亮处的停留时间
	float timeKeep2 = 3;

	void Update () 
	{
		if (time < this.timeIn)
		{
			// Fraction of the ramp-in that has passed. For example, at time 0.5 this is 0.5, so
			// blur becomes 15, fog thickness 0.5 and fog color (0.5, 0.5, 0.5, 0.25).
			float lerpTime = time / this.timeIn;
			FoggyScreen.fogColor = Color.Lerp(this.fogColorBegin, this.fogColorEnd, lerpTime);
			FoggyScreen.fogThickness = Mathf.Lerp(this.fogThicknessBegin, this.fogThicknessEnd, lerpTime);

			BlurV.blurMultiplier = Mathf.Lerp(this.blurMultiplierHBegin, this.blurMultiplierHEnd, lerpTime);
			BlurH.blurMultiplier = Mathf.Lerp(this.blurMultiplierVBegin, this.blurMultiplierVEnd, lerpTime);
		}
		else if (time < this.timeIn + this.timeKeep)
		{
			FoggyScreen.fogColor = this.fogColorEnd;
			FoggyScreen.fogThickness = this.fogThicknessEnd;

			BlurV.blurMultiplier = this.blurMultiplierHEnd;
			BlurH.blurMultiplier = this.blurMultiplierVEnd;
		}
		else if (time < this.timeIn + this.timeKeep + this.timeOut)
		{
			// Fraction of the ramp-out that has passed. For example, time 1.75 gives (1.75 - 1 -
			// 0.5) / 0.5 = 0.5.
			float lerpTime = (time - this.timeIn - this.timeKeep) / this.timeOut;
			FoggyScreen.fogColor = Color.Lerp(this.fogColorEnd, this.fogColorBegin, lerpTime);
			FoggyScreen.fogThickness = Mathf.Lerp(this.fogThicknessEnd, this.fogThicknessBegin, lerpTime);
			
			BlurV.blurMultiplier = Mathf.Lerp(this.blurMultiplierHEnd, this.blurMultiplierHBegin, lerpTime);
			BlurH.blurMultiplier = Mathf.Lerp(this.blurMultiplierVEnd, this.blurMultiplierVBegin, lerpTime);
		}
		else if (time < this.timeIn + this.timeKeep + this.timeOut + this.timeKeep2)
		{
			FoggyScreen.fogColor = Color.white;
			FoggyScreen.fogThickness = this.fogThicknessBegin;
			
			BlurV.blurMultiplier = this.blurMultiplierHBegin;
			BlurH.blurMultiplier = this.blurMultiplierVBegin;
		}
		else
		{
			// Subtracting deltaTime here cancels the increment below, so time ends at its old
			// value minus 5 s and keeps any overshoot. No effect values are written on this frame.
			time = time - (this.timeIn + this.timeKeep + this.timeOut+ this.timeKeep2) - Time.deltaTime;
		}
		time += Time.deltaTime;
	}
}
