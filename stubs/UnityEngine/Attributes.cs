// Stand-in for the Unity engine (UnityEngine.dll): the attributes scripts put on their classes and fields.
// SerializeField marks a field that Instantiate copies and that scene references fill; the others change nothing here.
using System;

namespace UnityEngine
{
    public sealed class SerializeField : Attribute
    {
    }

    public sealed class HideInInspector : Attribute
    {
    }

    public sealed class ExecuteInEditMode : Attribute
    {
    }

    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
