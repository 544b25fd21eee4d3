// Stand-in for UnityEngine.Animator (Unity is not on this machine): no animation plays. The host
// gives each animator the trigger-to-state table its controller asset would hold; a trigger moves
// the current state at once.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Host's table: trigger name -> name of the state it leads to.
        public Dictionary<string, string> triggerStates = new Dictionary<string, string>();
        public string currentState = "Idle";
        // Every trigger set, in order (for tests).
        public List<string> triggers = new List<string>();
        // Parameters come from the controller in Unity, so a copy starts without them.
        [NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            string state;
            if (triggerStates != null && triggerStates.TryGetValue(name, out state)) currentState = state;
        }

        public void SetBool(string name, bool value) { bools[name] = value; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(currentState);
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        public AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) { return state == name; }
    }
}
