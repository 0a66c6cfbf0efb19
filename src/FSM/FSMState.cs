using System.Collections.Generic;
using Battle;

namespace FSM
{
    /// <summary>
    /// One state of a role's machine: the transitions it accepts and what it does on entry, each
    /// frame, each fixed step and on exit. A state does nothing in a step it does not override.
    /// </summary>
    public abstract class FSMState
    {
        public StateID stateID;
        public FSMMachine belongMachine;
        public RoleBase myRole;
        private Dictionary<Transition, StateID> map = new Dictionary<Transition, StateID>();

        public void AddTransition(Transition t, StateID id)
        {
            map[t] = id;
        }

        /// <summary>The state a transition leads to from here, NullStateID when it is not allowed.</summary>
        public StateID GetOutputState(Transition t)
        {
            StateID id;
            return map.TryGetValue(t, out id) ? id : StateID.NullStateID;
        }

        public virtual void Enter(FSMState preState) { }
        public virtual void Update() { }
        public virtual void FixUpdate() { }
        public virtual void Exit(FSMState nextState) { }
    }
}
