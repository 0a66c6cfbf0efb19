/*
 * Enter plays the role's win animation, and the state adds nothing more.
 */
using UnityEngine;

namespace Battle
{
    public class StateWin : FSM.FSMState
    {
        public StateWin(FSM.FSMMachine m)
        {
            this.stateID = StateID.Win;
            this.belongMachine = m;
            this.myRole = this.belongMachine.Owner;
        }

        public override void Enter(FSM.FSMState preState)
        {
            myRole.changeAnimatorState(AniID.win);
        }
    }
}
