// Stand-in for NGUI's UIEventTrigger: the lists of EventDelegates that the editor binds to an object's press, release
// and click, run when the touch reaches the object.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnPress(bool pressed)
    {
        EventDelegate.Execute(pressed ? onPress : onRelease);
    }

    void OnClick()
    {
        EventDelegate.Execute(onClick);
    }
}
