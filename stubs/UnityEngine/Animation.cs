// Stand-in for the Unity engine (UnityEngine): Animator with an int-driven state machine, clips and animation events.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        Dictionary<string, int> ints = new Dictionary<string, int>();
        RuntimeAnimatorController ctrl;
        string state;
        AnimationClip clip;
        float elapsed;
        int switches;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => ctrl;
            set { ctrl = value; state = null; clip = null; elapsed = 0; }
        }

        void Sync()
        {
            if (state == null && ctrl != null && ctrl.states.TryGetValue(0, out var s)) (state, clip) = s;
        }

        public int GetInteger(string name) => ints.TryGetValue(name, out var v) ? v : 0;

        /// <summary>
        /// The state changes at once here, unlike Unity, where the controller's transitions switch
        /// states during a later animator update.
        /// </summary>
        public void SetInteger(string name, int value)
        {
            Sync();
            ints[name] = value;
            if (name == "ActionState" && ctrl != null && ctrl.states.TryGetValue(value, out var s) && s.name != state)
            {
                (state, clip) = s;
                elapsed = 0;
                switches++;
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            Sync();
            return new AnimatorStateInfo { name = state, normalizedTime = clip != null && clip.length > 0 ? elapsed / clip.length : 0 };
        }

        internal void Advance(float dt)
        {
            Sync();
            if (state == null) return;
            float prev = elapsed;
            elapsed += dt;
            if (clip == null) return;
            int now = switches;
            foreach (var e in clip.events.OrderBy(e => e.time))
            {
                if (e.time <= prev || e.time > prev + dt) continue;
                foreach (var m in go.comps.OfType<MonoBehaviour>().ToArray())
                    if (switches == now) m.Call(e.functionName, null, e);
                if (switches != now) return;
            }
        }
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime;
        public bool IsName(string n) => n == name;
    }

    public class RuntimeAnimatorController : Object
    {
        internal Dictionary<int, (string name, AnimationClip clip)> states = new Dictionary<int, (string, AnimationClip)>();
        public AnimationClip[] animationClips => states.Values.Select(s => s.clip).Where(c => c != null).Distinct().ToArray();
        public void AddState(int value, string stateName, AnimationClip clip) => states[value] = (stateName, clip);
    }

    public class AnimationClip : Object
    {
        /// <summary>
        /// length is writable here, while in Unity AnimationClip.length is read-only.
        /// </summary>
        public float length;
        List<AnimationEvent> list = new List<AnimationEvent>();
        public AnimationEvent[] events => list.ToArray();
        public void AddEvent(AnimationEvent e) => list.Add(e);
    }

    public class AnimationEvent
    {
        public string functionName, stringParameter;
        public float time, floatParameter;
        public int intParameter;
    }
}
