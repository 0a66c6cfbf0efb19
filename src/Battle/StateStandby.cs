using UnityEngine;

namespace Battle
{
    public class StateStandby : FSM.FSMState
    {
        public StateStandby(FSM.FSMMachine m)
        {
            this.stateID = StateID.Standby;
            this.belongMachine = m;
            this.myRole = this.belongMachine.Owner;
        }

        public override void Enter(FSM.FSMState preState)
        {
            myRole.changeAnimatorState(AniID.idle);
        }

        public override void Update()
        {
            // Death and the battle's end first, then the way to the target, then the next skill.
            if (myRole.checkLaterDead() || myRole.checkWin())
            {
                return;
            }
            if (!myRole.cantMove && myRole.checkMove())
            {
                return;
            }
            myRole.checkBattle();
        }
    }
}
