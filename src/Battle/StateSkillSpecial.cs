/*
 * Plays a hero's special active skill. Enter starts the skill's first action animation, or
 * releases the skill at once when it has no action. Update ends the skill when the animation
 * finishes, or on the first frame when there was no action. Exit clears curHeroActiveSkill.
 */
using UnityEngine;

namespace Battle
{
    public class StateSkillSpecial : FSM.FSMState
    {
        public StateSkillSpecial(FSM.FSMMachine m)
        {
            this.stateID = StateID.SkillSpecial;
            this.belongMachine = m;
            this.myRole = this.belongMachine.Owner;
            myHero = (myRole as Hero);
        }

        private Hero myHero;
        private bool hasAction;

        public override void Enter(FSM.FSMState preState)
        {
            // The hero's special skill: released by its action's releaseEvent, or at once without one.
            string[] actions = myHero.curHeroActiveSkill.myData.skillAction;
            // Only the first entry counts, and it must be non-empty and not "0". Later entries are
            // ignored.
            hasAction = actions != null && actions.Length > 0 && !string.IsNullOrEmpty(actions[0]) && actions[0] != "0";
            if (hasAction)
            {
                myHero.changeAnimatorState(actions[0]);
            }
            else
            {
                myHero.curHeroActiveSkill.release();
            }
        }

        public override void Update()
        {
            if (!hasAction || myHero.isAnimatorEnd())
            {
                myHero.releaseSkillEnd();
            }
        }

        public override void Exit(FSM.FSMState nextState)
        {
            // Later skill events belong to the normal skills again.
            myHero.curHeroActiveSkill = null;
        }
    }
}
