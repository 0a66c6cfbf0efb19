/*
 * Plays a role's start animation when its Animator has that state. The role then goes to standby
 * and BattleManager is told its act is over. Without the state, both happen on the first Update.
 */
using UnityEngine;

namespace Battle
{
    public class StateStartAct : FSM.FSMState
    {
        public StateStartAct(FSM.FSMMachine m)
        {
            this.stateID = StateID.StartAct;
            this.belongMachine = m;
            this.myRole = this.belongMachine.Owner;
        }

        private bool hasAct;

        public override void Enter(FSM.FSMState preState)
        {
            // The entrance act, skipped when the model has none.
            hasAct = myRole.hasAnimatorState(AniID.start.ToString());
            if (hasAct)
            {
                myRole.changeAnimatorState(AniID.start);
            }
        }

        public override void Update()
        {
            if (!hasAct || myRole.isAnimatorEnd())
            {
                myRole.SetTransition(Transition.ToStandby);
                BattleManager.Instance.someBodyStartActEnd(myRole);
            }
        }
    }
}
