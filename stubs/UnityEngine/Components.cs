// A stand-in for the Unity engine: the animator, sprite renderer and UI text keep what is set on
// them; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Component {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public string state { get; private set; }

        public void SetBool(string name, bool value) => values[name] = value ? 1 : 0;
        public bool GetBool(string name) => values.GetValueOrDefault(name) != 0;
        public void SetFloat(string name, float value) => values[name] = value;
        public void Play(string stateName) => state = stateName;
    }

    public class SpriteRenderer : Component {
    }
}

namespace UnityEngine.UI
{
    public class Text : Component {
        public string text;
    }
}
