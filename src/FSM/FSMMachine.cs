using System.Collections.Generic;
using Battle;

namespace FSM
{
    /// <summary>
    /// A role's state machine. The first state added is the starting one; a transition the current
    /// state does not list is ignored.
    /// </summary>
    public class FSMMachine
    {
        private List<FSMState> states = new List<FSMState>();
        private FSMState savedState;

        public RoleBase Owner { get; private set; }
        public FSMState CurrentState { get; private set; }
        public StateID CurrentStateID { get { return CurrentState == null ? StateID.NullStateID : CurrentState.stateID; } }

        public FSMMachine(RoleBase owner)
        {
            Owner = owner;
        }

        public void AddState(FSMState s)
        {
            states.Add(s);
            if (CurrentState == null)
            {
                CurrentState = s;
            }
        }

        public void PerformTransition(Transition t)
        {
            if (CurrentState == null)
            {
                return;
            }
            StateID id = CurrentState.GetOutputState(t);
            FSMState next = states.Find(s => s.stateID == id);
            if (next == null)
            {
                return;
            }
            FSMState pre = CurrentState;
            pre.Exit(next);
            CurrentState = next;
            next.Enter(pre);
        }

        /// <summary>Stops the machine, keeping its state for reCurrentState (scripted hero skills).</summary>
        public void nullCurrentState()
        {
            savedState = CurrentState;
            CurrentState = null;
        }

        public void reCurrentState()
        {
            CurrentState = savedState;
            savedState = null;
        }
    }
}
