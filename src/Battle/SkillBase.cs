namespace Battle
{
	/// <summary>
	/// 技能基类
	/// </summary>
	public class SkillBase
	{
		public RoleBase myRole; //所属角色
		public string Id;//技能ID
		public UnityEngine.Vector3 tmpPos;//临时释放坐标
		public int tmpBuffValue;//临时buff值
		/// <summary>
		/// An empty Id and a null role mark a skill that has no data yet.
		/// </summary>
		public SkillBase()
		{
			Id = string.Empty;
			myRole = null;
		}
		public SkillBase(string id, RoleBase role)
		{
			Id = id;
			myRole = role;
		}
	}
}
