using UnityEngine;

namespace Battle
{
    public class StateSkill : FSM.FSMState
    {
        public StateSkill(FSM.FSMMachine m)
        {
            this.stateID = StateID.Skill;
            this.belongMachine = m;
            this.myRole = this.belongMachine.Owner;
        }

        private SkillActive skill;
        private int actionIndex;

        public override void Enter(FSM.FSMState preState)
        {
            skill = myRole.curActiveSkill;
            if (skill == null)
            {
                return;
            }
            // A cast re-arms the cooldown and starts at the first stage and action.
            skill.curCD = skill.buffCd;
            skill.releaseIndex = 0;
            actionIndex = 0;
            if (myRole.moveTarget != null && myRole.moveTarget != myRole)
            {
                myRole.myTrans.LookAt(BattleUtils.v3_xz(myRole.moveTarget.myTrans.position));
            }
            playAction();
        }

        public override void Update()
        {
            // Each action plays to its end, then the next; after the last the role stands by.
            if (skill != null && hasAction(actionIndex) && !myRole.isAnimatorEnd())
            {
                return;
            }
            actionIndex++;
            if (skill != null && hasAction(actionIndex))
            {
                playAction();
                return;
            }
            myRole.curActiveSkill = null;
            myRole.SetTransition(Transition.ToStandby);
        }

        private bool hasAction(int i)
        {
            string[] actions = skill.myData.skillAction;
            return actions != null && i < actions.Length && !string.IsNullOrEmpty(actions[i]) && actions[i] != "0";
        }

        // An action's releaseEvent releases the skill; a skill without actions releases at once.
        private void playAction()
        {
            myRole.curSkillActionIndex = actionIndex;
            skill.curSkillActionIndex = actionIndex;
            if (hasAction(actionIndex))
            {
                myRole.changeAnimatorState(skill.myData.skillAction[actionIndex]);
            }
            else
            {
                skill.release(null);
            }
        }
    }
}
