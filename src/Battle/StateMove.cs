/*
 * Moves a role each frame across the ground plane toward one of two goals. While the battle is in
 * its Move state, the goal is the role's formation place. Otherwise it is the move target, until
 * the current skill's range covers it. On arrival, or when there is any reason to stop, the role
 * switches to standby. Arrival at the formation place is also reported to BattleManager.
 */
using UnityEngine;

namespace Battle
{
    public class StateMove : FSM.FSMState
    {
        public StateMove(FSM.FSMMachine m)
        {
            this.stateID = StateID.Move;
            this.belongMachine = m;
            this.myRole = this.belongMachine.Owner;
        }

        // Units per second.
        private const float speed = 4f;

        public override void Enter(FSM.FSMState preState)
        {
            myRole.changeAnimatorState(AniID.run);
        }

        public override void Update()
        {
            // Nothing moves on a frame where the death check or the win check returns true.
            if (myRole.checkLaterDead() || myRole.checkWin())
            {
                return;
            }
            BattleManager bm = BattleManager.Instance;
            Vector3 to;
            if (bm.bState == BattleManager.BattleState.Move)
            {
                // Entering a wave: walk to the formation place, then report in.
                to = myRole.moveTo;
                if (BattleManager.isClose(myRole.myTrans.position, to))
                {
                    myRole.SetTransition(Transition.ToStandby);
                    bm.someBodyMoveEnd(myRole);
                    return;
                }
            }
            else
            {
                // In the fight: walk until the skill reaches the target, then stand to cast.
                myRole.isReadBattle = true;
                RoleBase target = myRole.moveTarget;
                if (bm.bState != BattleManager.BattleState.Battle || myRole.cantMove || target == null || target.isDead || myRole.curActiveSkill == null)
                {
                    myRole.SetTransition(Transition.ToStandby);
                    return;
                }
                to = target.myTrans.position;
                // The target's attackD counts toward the reach. For example, a distance of 6 with
                // attackD 1 and a skill distance of 5 gives 5 ≤ 5, so the role stops.
                if (BattleUtils.v3Distance_xz(myRole.myTrans.position, to) - target.myData.attackD <= myRole.curActiveSkill.myData.distance)
                {
                    myRole.SetTransition(Transition.ToStandby);
                    return;
                }
            }
            to = BattleUtils.v3_xz(to);
            myRole.myTrans.LookAt(to);
            // At 4 units per second and a frame of 1/60 s, the role moves about 0.067 units per
            // frame. MoveTowards never carries it past the point.
            myRole.myTrans.position = Vector3.MoveTowards(myRole.myTrans.position, to, speed * Time.deltaTime);
        }
    }
}
