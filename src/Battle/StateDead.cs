/*
 * FSM death state. On entry it tells a hero's shadowAttendant through setLaterDead, calls getDead,
 * and plays the dead animation and effect. Once that animation ends, the role UI is hidden. Pets
 * and roles with a deadActiveSkill are deactivated on the next frame. Others sink, then
 * deactivate.
 */
using UnityEngine;
using Engine;
namespace Battle
{
    public class StateDead : FSM.FSMState
    {
        public StateDead(FSM.FSMMachine m)
        {
            this.stateID = StateID.Dead;
            this.belongMachine = m;
            this.myRole = this.belongMachine.Owner;
            myHero = (myRole as Hero);
        }

		private Hero myHero;
        bool isAniEnd;
        int count;   //计数器

        //缓慢下沉效果计数器
        float curCount = 0;
        private int maxCount = 20;
        public override void Enter(FSM.FSMState preState)
        {
			if (myHero != null && myHero.shadowAttendant!=null)
			{
				myHero.shadowAttendant.setLaterDead();
			}
            myRole.getDead();
            myRole.changeAnimatorState(AniID.dead);
            myRole.dieEffect();
		}

        public override void Update()
        {
            if (isAniEnd)
            {
                // isAniEnd is cleared after deactivation so this branch does not run again.
                if(myRole.isPet|| myRole.deadActiveSkill != null)
                {
                    myRole.gameObject.SetActive(false);
                    isAniEnd = false;
                    return;
                }
                float dt = Time.deltaTime;
                curCount += dt;
                // From 0.5 s to 2 s after the animation ends, the role sinks 1 unit per second,
                // about 1.5 units in all; at 2 s it is deactivated and the timer resets.
                if(curCount >= 0.500f && curCount < 2f)
                {
                    myRole.myTrans.position -= dt * new Vector3(0, 1, 0);
                }
                else if(curCount>= 2f)
                {
                    //下沉缓慢过渡
                    myRole.gameObject.SetActive(false);
                    isAniEnd = false;
                    curCount =0;
                }
            }
            else if (myRole.isAnimatorEnd())
            {
                isAniEnd = true;
                myRole.setRoleUIDisplay(false);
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
