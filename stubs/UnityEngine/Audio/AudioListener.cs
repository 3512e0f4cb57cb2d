// Stand-in for UnityEngine.AudioListener (Unity's ears in the scene): the global volume and pause that sources obey.
using System;

namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
