/*
 * Holds one action's serializable settings: a name, a sequence of animation names with speed
 * values, a loop flag, a UI flag and a category.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ActionData
{
    public enum Type
    {
        Normal = 0,
        Hurt,
        Skill,
        ShowTime
    }


    public string Name = "Action";
    public List<string> animationSequence = new List<string>();
    /// <summary>
    /// Nothing here keeps this list the same length as animationSequence.
    /// </summary>
    public List<float> animationSequenceSpeed = new List<float>();
    public bool IsLoop;
    public bool IsShowUiFlag;
    public Type type;

}
