/*
 * FSM lose state: it plays the lose animation on entry, then has no per-frame logic and requests
 * no transition.
 */
using UnityEngine;
namespace Battle
{
    public class StateLose : FSM.FSMState
    {
        public StateLose(FSM.FSMMachine m)
        {
            this.stateID = StateID.Lose;
            this.belongMachine = m;
            this.myRole = this.belongMachine.Owner;
        }

        public override void Enter(FSM.FSMState preState)
        {
            myRole.changeAnimatorState(AniID.lose);
        }

        public override void Update()
        {
        }

        public override void FixUpdate()
        {
        }

        public override void Exit(FSM.FSMState nextState)
        {
        }
    }
}
