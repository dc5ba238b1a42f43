/*
 * Record pairing a preloaded skill effect instance with its Resources path, owner and use state,
 * which starts Free.
 */
using UnityEngine;

public class SkillEffectPreload
{
    public GameObject SkillEffect;
    public enum SkillEffectPreloadState
    {
        Active,     //被调用不可用状态
        Free,       //空闲状态
    }
    public SkillEffectPreloadState State = SkillEffectPreloadState.Free;
    public string Path;
    public Actor Owner;
}
