/*
 * FSM hurt state. It plays the hurt animation and clears a hero's isInRealease on entry. When the
 * animation ends it waits while the role is in drift. It then goes to Dead if curHP is 0 or less,
 * and to Standby otherwise.
 */
using UnityEngine;
using Engine;

namespace Battle
{
    public class StateHurt : FSM.FSMState
    {
        public StateHurt(FSM.FSMMachine m)
        {
            this.stateID = StateID.Hurt;
            this.belongMachine = m;
            this.myRole = this.belongMachine.Owner;
            myHero = (myRole as Hero);
        }
		private Hero myHero;
		public override void Enter(FSM.FSMState preState)
        {
            myRole.changeAnimatorState(AniID.hurt);
			// Being hurt cancels a hero's in-release flag, the same flag heroJinchang clears.
			if (myHero != null && myHero.isInRealease)
			{
				myHero.isInRealease = false;
			}
        }

        public override void Update()
        {
            //动作结束
            if (myRole.isAnimatorEnd())
            {
				// While isInDrift is set, the check repeats every frame until the drift ends.
				if (myRole.isInDrift)
				{
					return;
				}
                if (myRole.curHP <= 0)
                {
                    // Negative HP is clamped before death; for example, -15 becomes 0.
                    myRole.curHP = 0;
                    myRole.SetTransition(Transition.ToDead);
                    return;
                }
                else
                {
                    myRole.SetTransition(Transition.ToStandby);

                }
            }

        }

        public override void FixUpdate()
        {
        }

        public override void Exit(FSM.FSMState nextState)
        {
        }

		void addEff()
		{
			GameObject prefab = AssetLoader.Instance.loadAsset("Arts/BattleRes/Effs/Prefabs/eff_01.prefab") as GameObject;
			GameObject gameObject = GameObject.Instantiate(prefab) as GameObject;
			gameObject.AddComponent<Effect>();
			// The effect is placed under point2, or under myTrans when point2 is null, at local
			// zero.
			gameObject.transform.parent = myRole.point2 == null ? myRole.myTrans : myRole.point2;
			gameObject.transform.localPosition = new Vector3(0, 0, 0);
		}
	}
}
