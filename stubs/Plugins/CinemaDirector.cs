// Stand-in for Cinema Director (the cutscene plug-in): the event-args class its CutsceneHandler in src/CinemaDirector takes.
using System;

namespace CinemaDirector
{
    public class CutsceneEventArgs : EventArgs
    {
    }
}
