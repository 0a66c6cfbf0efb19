/*
 * FSM state driven by a Hero's shadowAttendant in two steps. Enter plays "fangshe" on the hero and
 * on the attendant's snake. In step 0 it waits for the snake animation to end, then detaches and
 * hides the snake and shows the attendant beside the snake's spot playing "jin". In step 1 it
 * waits for the attendant's animation, returns the owner to standby and reports
 * someBodyFangsheEnd. The owner must be a Hero with a shadowAttendant, because myHero is
 * dereferenced without a check.
 */
using UnityEngine;

namespace Battle
{
    public class StateFangshe : FSM.FSMState
    {
        public StateFangshe(FSM.FSMMachine m)
        {
            this.stateID = StateID.Fangshe;
            this.belongMachine = m;
            this.myRole = this.belongMachine.Owner;
            myHero = (myRole as Hero);
        }

		private Hero myHero;

        AnimatorStateInfo sheAnimatorState;
        AnimatorStateInfo shefsAnimatorState;

        int step=0;

        public override void Enter(FSM.FSMState preState)
        {
			myHero.changeAnimatorState("fangshe");
			myHero.shadowAttendant.changeSnakeAnimatorState("fangshe");
			step = 0;
		}

        public override void Update()
        {

			if (step == 0)
			{
				if (myHero.shadowAttendant.isSnakeAniEnd())
				{
					myHero.shadowAttendant.shadowSnakeTrans.parent = null;
					myHero.shadowAttendant.shadowSnake.SetActive(false);
					// Team 1 places the attendant 1.65 to +x of the snake, other teams 1.65 to -x;
					// for example, a snake at x 2 on team 2 gives x 0.35.
					int sign = 1;
					if (myHero.myTeam != 1)
					{
						sign = -sign;
					}
					Vector3 v3 = new Vector3(myHero.shadowAttendant.shadowSnakeTrans.position.x + sign * 1.65f, 0, myHero.shadowAttendant.shadowSnakeTrans.position.z);
					myHero.shadowAttendant.transform.position = v3;
					myHero.shadowAttendant.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
					myHero.shadowAttendant.moveTo = myHero.shadowAttendant.transform.position;
					myHero.shadowAttendant.gameObject.SetActive(true);
					myHero.shadowAttendant.changeAnimatorState("jin");
					step = 1;
				}
			}
			else
			{
				if (myHero.shadowAttendant.isAnimatorEnd())
				{
					myRole.SetTransition(Transition.ToStandby);
					BattleManager.Instance.someBodyFangsheEnd(myRole);
					// step goes back to 0 so the next entry starts again with the snake animation,
					// as Enter also does.
					step = 0;
				}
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
