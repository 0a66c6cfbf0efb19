namespace Battle
{
	/// <summary>
	/// 技能数据
	/// </summary>
	public class SkillData
	{
		//当前技能触发类型
		public const int cTriggerType_1 = 1;//1、普通释放 (包含眩晕)
		/// <summary>
		/// Values 1 and 2 are what cTriggerType is compared against after it is read from the
		/// table.
		/// </summary>
		public const int cTriggerType_2 = 2;//2、死亡释放(包含召唤技能)

		//是否为继承数据
		public const int isInheritData_no = 0;//技能数据本身数据不继承上一个技能
		public const int isInheritData_yes = 1;//技能数据自身数据继承上一个技能
		//是否继承目标
		public const int isInheritTarget_no = 0;//技能不继承上一个技能的技能目标
		public const int isInheritTarget_yes = 1;//技能继承上一个技能的技能目标

		public string id;			//技能ID
		public string name;			//技能名称
		public int level;			//技能等级
		/// <summary>
		/// preCD and CD are at least 1 once initData has run.
		/// </summary>
		public int preCD;           //技能预冷却 单位：秒
		public int CD;              //技能冷却时间
		public int targetNum;       //目标数量
		public int effectValue;     //效果值 （伤害最大值，眩晕值，治疗量，闪避增加，减速值，Buff增益）
		/// <summary>
		/// This is a fraction from 0 to 1, already divided by 100.
		/// </summary>
		public float effectOdds;    //效果概率 (触发技能的概率)
		public float distance;      //作用范围

		/// <summary>
		/// The meaning of each entry depends on effectAreaType: rectangle gives length, width and
		/// range; ring gives inner radius, outer radius and range.
		/// </summary>
		public float[] effectAreaNum;   //效果区域 （矩形：长、宽、范围。环形：内径、外径、范围）
		/// <summary>
		/// One entry per target, in target order, read from the actionOdds column.
		/// </summary>
		public int[] effectPercent;     //技能作用多目标时，依次改变技能效果比率 衰减比率之类的
		public string[] buffGroups;     //增加BUFF GROUP

		public string[] inheritSkill;   //继承某技能 （填继承技能的ID）

		public int cTriggerType;     //当前技能触发类型	     //1、普通释放 (包含眩晕) 2、死亡释放 (包含召唤技能)
		public int isInheritData;    //是否为继承数据         //0、技能数据本身数据不继承上一个技能 1、技能数据自身数据继承上一个技能
		public int isInheritTarget;  //是否继承目标          0、技能不继承上一个技能的技能目标 1、技能继承上一个技能的技能目标

		public string summon;       //召唤技能填写的怪物的ID
		public int releaseNum;       //多次施放技能的次数
		public int hitOdds;         //这个是技能命中率
		public int mpSelfAdd;       //释放技能后增加的怒气
		public int mpKillAdd;       //击杀目标后增加的怒气
		public float driftX;      //震退距离
		public float driftY;      //被击起飞距离
		public int isSmallShake;//技能触发震动动作

		public string[] skillAction;     //技能动作
		public string[] attachEffect1;     //技能外挂特效1
		public string[] attachPos1;
		public string[] attachEffect2;     //技能外挂特效2
		public string[] attachPos2;
		public string[] hurtEffect;     //技能受击特效
		public string bulletEffect;     //技能子弹特效
		public string bulletPos;        //子弹创建坐标（特效挂载点）
		public int bulletType;     //创建子弹的类型  0 普通》2闪击
		public float bulletSpeed;   //子弹飞行速度
		public string teleportEffect;     //闪电特效
		public string teleportPos;       //闪电创建坐标（特效挂载点）
		public string[] skillAudio;//技能音效
		public string[] hurtAudio;//受击音效
		public string teleportAudio;      //闪电音效
	}
}
