/*
 * Returns a pooled skill effect to BattleScene's pool after time seconds. It counts down, marks
 * its matching entry in m_skillEffectObjList as Free, and stops child particles. It then restores
 * the child trail lengths recorded at Start and deactivates itself, with the timer reset for
 * reuse.
 */
using UnityEngine;

public class SetActiveThisTimed : MonoBehaviour
{
    public float time;
    float setTime;
    /// <summary>
    /// Holds each child TrailRenderer's time in child order from Start, so the reset can restore
    /// them; it has room for 50 trails.
    /// </summary>
    private float[] trailsTime = new float[50];
    // Use this for initialization
    void Start()
    {
        setTime = time;

        TrailRenderer[] trails = this.gameObject.GetComponentsInChildren<TrailRenderer>();
        for(int i=0;i<trails.Length;i++){
            trailsTime[i] = trails[i].time;
        }
    }

    // Update is called once per frame
    void Update()
    {
        time -= Time.deltaTime;
        if (time <= 0)
        {

            // If this object is not in the list, time stays at or below zero and the search
            // repeats every frame.
            for (int i = 0; i < BattleScene.Active.m_skillEffectObjList.Count; ++i)
            {
                if (BattleScene.Active.m_skillEffectObjList[i].SkillEffect == this.gameObject)
                {
                    BattleScene.Active.m_skillEffectObjList[i].State = SkillEffectPreload.SkillEffectPreloadState.Free;
                    time = setTime;

                    ParticleSystem[] particleSys = this.gameObject.GetComponentsInChildren<ParticleSystem>();//设置摸个特效不播放
                    foreach (ParticleSystem particle in particleSys)
                    {
                        particle.Stop();
                    }

                    TrailRenderer[] trails= this.gameObject.GetComponentsInChildren<TrailRenderer>();
                    for(int t=0;t<trails.Length;t++){
                        trails[t].time =trailsTime[t];
                    }
                    gameObject.BroadcastMessage("SetActiveTrue");
                    gameObject.SetActive(false);
                    return;
                }
            }
           
        }
    }
}
