/*
 * Splits an '&'-joined id list into skills. The first id starting with "A" becomes the single
 * active skill and loads from "skill_active"; later "A" ids are ignored. "B" ids become passive
 * skills without initData, and any other id is dropped. findTarget asks the active skill for a
 * move target and returns null when there is no active skill.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Battle
{
	/// <summary>
	/// 技能组
	/// </summary>
	public class SkillGroup
	{
		private string Id; //组ID
		private RoleBase myRole;//拥有者


		public SkillActive skillActive; //主动技能
		private List<SkillActive> skillActiveGroup = new List<SkillActive>(); //主动技能组
		public List<SkillPassive> skillPassiveGroup = new List<SkillPassive>(); //被动技能组

		public SkillGroup(string id, RoleBase role)
		{
			Id = id;
			myRole = role;

			string[] arr = id.Split('&'); //技能个数
			for (int i = 0; i < arr.Length; i++)
			{
				if (arr[i].StartsWith("A"))
				{
					if (skillActive == null)
					{
						skillActive = new SkillActive(arr[i], role); //只能有一个主动
						skillActive.initData("skill_active");
					}
				}
				else if (arr[i].StartsWith("B"))
				{
					SkillPassive skill = new SkillPassive(arr[i], role);
					skillPassiveGroup.Add(skill);
				}
			}
		}
		public RoleBase findTarget()
		{
			RoleBase target = null;
			if (skillActive != null)
			{
				target = skillActive.findMoveTarget();
			}
			return target;
		}
		public void effect()
		{
		}
	}
}
