/*
 * FSM attack state: on entry it turns the owner toward its moveTarget on the ground plane and
 * plays the attack animation. Each frame it switches to standby once that animation has ended.
 * moveTarget must be set before entry.
 */
using UnityEngine;
namespace Battle
{
    public class StateAttack : FSM.FSMState
    {
        public StateAttack(FSM.FSMMachine m)
        {
            this.stateID = StateID.Attack;
            this.belongMachine = m;
            this.myRole = this.belongMachine.Owner;
        }

        public override void Enter(FSM.FSMState preState)
        {
            //朝向自己的攻击目标
            myRole.transform.LookAt(BattleUtils.v3_xz(myRole.moveTarget.transform.position));
            myRole.changeAnimatorState(AniID.attack);
        }

        public override void Update()
        {
            //动作结束
            if (myRole.isAnimatorEnd())
            {
                myRole.SetTransition(Transition.ToStandby);
            }
        }

        public override void FixUpdate()
        {
        }

        public override void Exit(FSM.FSMState nextState)
        {
        }
    }
}
