/*
 * Keeps a stunned role in its vertigo animation. Each frame it runs the death check and, only if
 * that returns false, the win check.
 */
using UnityEngine;

namespace Battle
{
    public class StateVertigo : FSM.FSMState
    {
        public StateVertigo(FSM.FSMMachine m)
        {
            this.stateID = StateID.Vertigo;
            this.belongMachine = m;
            this.myRole = this.belongMachine.Owner;
        }

        public override void Enter(FSM.FSMState preState)
        {
            myRole.changeAnimatorState(AniID.vertigo);
        }

        public override void Update()
        {
            // The buff that stuns ends the state when it goes.
            if (!myRole.checkLaterDead())
            {
                myRole.checkWin();
            }
        }
    }
}
