// Stand-ins for TextMeshPro, Unity UI, URP's Light2D and the Wwise sound engine, written for this
// project's scripts: they keep the values the scripts set; no text is drawn and no sound plays.
using System.Collections.Generic;
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float maxValue = 1;
        public float value;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Light2D : Component { }
}

namespace AK.Wwise
{
    [System.Serializable]
    public class Event
    {
        /// <summary>Every post as "event on object", for the host to show the sounds asked for.</summary>
        public static readonly List<string> posted = new List<string>();
        public string Name = "";

        public void Post(GameObject gameObject) => posted.Add($"{Name} on {gameObject.name}");
    }
}
