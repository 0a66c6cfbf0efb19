/*
 * Drives an actor's Animator from a small state enum and holds its battle stats in obscured
 * integers. Awake caches the Animator and builds a map from enum names to states. Each Update
 * reads the layer-0 animator state and, once that state is no longer named after preState,
 * searches the map for a matching name to refresh curState and preState. changeAnimatorState
 * either restarts the current clip or writes a code built from curState and the requested state
 * into the transitionID parameter, so Animator state names must equal the enum names.
 */
using System.Collections.Generic;
using Dabuger;
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

using System;
using System.Text;

namespace Battle
{
    public class BaseActor : MonoBehaviour
    {
      /// <summary>
      /// Values after run count up implicitly: attack is 102, dead is 103 and hurt is 104;
      /// getTransition joins these numbers as decimal text.
      /// </summary>
      public enum STATE_ID
      {
        none = -1,
        idle = 100,
        run = 101,
        attack,
        dead,
        hurt,
      }

      public string model;

      public string name;

      public ObscuredInt  level;   //等級
      public ObscuredInt  speed;    //行動條速度
      public ObscuredInt  physicalAttack;   //物理攻擊
      public ObscuredInt  physicalDefence;   //物理防禦
      public ObscuredInt  magicalAttack;    //魔法攻擊
      public ObscuredInt  magicalDefence;   //魔法防禦
      public ObscuredInt  maxHp;            //最大血量
      public ObscuredInt  curHp;            //目前血量
      public ObscuredInt  maxMp;            //最大魔力(MP)
      public ObscuredInt  curMp;            //目前魔力(MP)
      
      public ObscuredInt  critLevel;        //爆擊等級
      public ObscuredInt  critDamage;         //爆擊傷害(%)
      public ObscuredInt dodgeOdds;      //閃躲機率
      public ObscuredInt hitOdds;        //命中率

      public ObscuredInt physicalPenetration; //物理攻擊穿透
      public ObscuredInt magicalPenetration;  //魔法攻擊穿透
      
      public ObscuredInt hpRecover;         //體致回復量
      public ObscuredInt mpRecover;        //魔力回復量
      
      public ObscuredInt physicalHemophagia;  //物理吸血量
      public ObscuredInt magicalHemophagia;   //魔法吸血量

      public ObscuredInt cureInputValue;    //治療技能的回復量

      public STATE_ID curState = STATE_ID.none;
      public STATE_ID preState = STATE_ID.none;

      private Animator animator;

      private AnimatorStateInfo curAnimatorState;

      /// <summary>
      /// Keys are the enum member names, none included, and are matched against Animator state
      /// names.
      /// </summary>
      private Dictionary<string, STATE_ID> stateDic = new Dictionary<string, STATE_ID>();

      //get Transition integer value
      //PS:  Anitor setting first step is  Any->Idle->other state->transition rule
      //     this first transition value is 100(idle)
      //    the animation transition int value is (from)(to)
      //    for example: a integer(100->101) = run 
      int getTransition(STATE_ID from, STATE_ID to)
      {
        int transition = 0;
        StringBuilder transitionBuilder = new StringBuilder();
        Dabug.Log(from.ToString() + to.ToString());
        // For example, idle (100) to run (101) gives "100101", which parses to 100101; a
        // transition from none gives "-1100", or -1100.
        transitionBuilder.Append(((int)from).ToString()).Append(((int)to).ToString());

        try
        {
          transition = int.Parse(transitionBuilder.ToString());
        }
        catch( Exception e )
        {
          // On a parse failure the error is logged and 0 is returned.
          Dabug.LogError("e:" + e);
        }
        return transition;
      }

      void initStateDic ()
      {
        foreach (STATE_ID states in Enum.GetValues(typeof(STATE_ID)))
        {
          // Add throws on a duplicate key, so this must run only once, as Awake does.
          stateDic.Add(states.ToString(), states);
        }
      }

      public void changeAnimatorState ( STATE_ID state )
      {
        // curAnimatorState is the snapshot taken in the last Update, not a fresh read.
        if (curAnimatorState.IsName(state.ToString()))
        {
          animator.Play(state.ToString(), 0, 0.0f);
        }
        else
        {
          // The from part is curState, the last state Update detected.
          var transition = getTransition(curState, state );
          animator.SetInteger("transitionID", transition);
          Dabug.Log(state.ToString() + ": " + transition.ToString());          
        }
      }

      void UpdateCurState ()
      {
        curAnimatorState = animator.GetCurrentAnimatorStateInfo(0);
        if (!curAnimatorState.IsName(preState.ToString()))
        {
          foreach (KeyValuePair<string,STATE_ID> state in stateDic )
          {
            var cur = state.Key;
            var id = state.Value;
            // preState is set on every pass, so after a scan it holds the curState from before the
            // scan, even when no name matches.
            preState = curState;
            if (curAnimatorState.IsName(cur))
            {
              curState = id;
              break;
            }
          }
        }

      }

      protected void Awake()
      {
        animator = GetComponent<Animator>();
        // Both the Animator and the map must be ready before the first Update reads them.
        initStateDic();
      }

        protected void Start()
        {
          Dabug.Log("BaseActor.Start");
        }

        protected void Update()
        {
          UpdateCurState();
        }
    }
}
