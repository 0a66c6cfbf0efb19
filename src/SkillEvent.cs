/*
 * MonoBehaviour whose private handlers forward timed actions to battle objects. Targets are the
 * RoleBase or Hero component on the parent transform, the Teleport on this same object, or
 * BattleCamera.Instance. The three targets are looked up lazily and cached, and every handler
 * returns quietly when its target is missing. The underscore-named methods are empty.
 */
using UnityEngine;
using Battle;
using Dabuger;
using Engine;


/// <summary>
/// 技能动作事件
/// </summary>
public class SkillEvent : MonoBehaviour
{
    private RoleBase myRole;

    private Hero myHero;

    private Teleport myTeleport;

    /// <summary>
    /// The parent is searched only while the cache is null, so with no parent every call returns
    /// null.
    /// </summary>
    private RoleBase MyRole
    {
        get
        {
            if (myRole == null && transform.parent != null)
            {
                myRole = transform.parent.GetComponent<RoleBase>();
            }
            return myRole;

        }
    }

    private Hero MyHero
    {
        get
        {
            if (myHero == null && transform.parent != null)
            {
                myHero = transform.parent.GetComponent<Hero>();
            }
            return myHero;

        }
    }

    /// <summary>
    /// Unlike the role lookups, this looks on this GameObject, not on the parent.
    /// </summary>
    private Teleport MyTeleport
    {
        get
        {
            if (myTeleport == null)
            {
                myTeleport = GetComponent<Teleport>();
            }
            return myTeleport;

        }
    }

    public SkillEvent()
    {

    }
    #region 技能的动作点
    /// <summary>
    /// 释放技能点
    /// </summary>
    private void releaseEvent()
    {
        // Skill release fires only for a living role, while deadReleaseEvent fires only for a dead
        // one, so each event point serves one of the two cases.
        if (MyRole != null && !MyRole.isDead)
        {
            MyRole.curSkillRelease();
        }
    }

    private void _______释放技能点_______()
    {
    }
    /// <summary>
    /// 效果点
    /// </summary>
    private void effectEvent()
    {
        if (MyTeleport != null)
        {
            MyTeleport.effect();
        }
    }
    private void _________效果点_________()
    {

    }

    /// <summary>
    /// 死亡的时候释放技能
    /// </summary>
    private void deadReleaseEvent()
    {
        if (MyRole != null && MyRole.isDead)
        {
            MyRole.deadSkillRelease();
        }
    }

    private void _______死亡释放技能点_______()
    {
    }

    /// <summary>
    /// 动作模型外挂特效播放点1
    /// </summary>
    private void attachEffect1()
    {
        if (MyRole != null && !MyRole.isDead)
        {
            MyRole.roleAttachEffect1();
        }
    }
    private void _____外挂特效1播放点_____()
    {

    }
    /// <summary>
    /// 动作模型外挂特效播放点2
    /// </summary>
    private void attachEffect2()
    {
        if (MyRole != null && !MyRole.isDead)
        {
            MyRole.roleAttachEffect2();
        }
    }
    private void _____外挂特效2播放点_____()
    {

    }
    #endregion

    #region 一些动作点
    /// <summary>
    /// 黑屏开始
    /// </summary>
    private void heroFlashStart()
    {
        // The showCamera and hiddenCamera calls act only when the parent carries a Hero component.
        if (MyHero != null)
        {
            MyHero.showCamera();
        }
    }
    private void ______大招黑屏开始______()
    {

    }
    /// <summary>
    /// 黑屏结束
    /// </summary>
    private void heroFlashEnd()
    {
        if (MyHero != null)
        {
            MyHero.hiddenCamera();
        }
    }
    private void ______大招黑屏结束______()
    {

    }

	/// <summary>
	/// 技能触发震动大
	/// </summary>
	private void shakebig()
	{
		// Both shake handlers do nothing when no BattleCamera instance exists.
		if (BattleCamera.Instance != null)
		{
            BattleCamera.Instance.bigShake();
		}
	}
	private void ______技能触发震动大______()
	{

	}

	/// <summary>
	/// 技能触发震动小
	/// </summary>
	private void shakesmall()
	{
		if (BattleCamera.Instance != null)
		{
            BattleCamera.Instance.smallShake();
		}
	}
	private void ______技能触发震动小______()
	{

	}

	/// <summary>
	/// 技能技能特效延迟播放点
	/// </summary>
	private void teleportDelay()
	{
	}
	private void ____闪击特效延迟播放____()
	{

	}
	/// <summary>
	/// 动作音效播放点
	/// </summary>
	private void skillAudio()
	{
		// Unlike the release and effect points, the audio handlers do not check isDead.
		if (MyRole != null)
		{
			MyRole.roleSkillAudio();
		}
	}
	private void _______动作音效_______()
	{

	}
	/// <summary>
	/// 闪击音效播放点
	/// </summary>
	private void teleportAudio()
	{
		if (MyTeleport != null)
		{
			MyTeleport.playSound();
		}
	}
	private void _______闪击音效_______()
	{

	}
	/// <summary>
	/// 死亡音效播放点
	/// </summary>
	private void deadAudio()
	{
		if (MyRole != null)
		{
			MyRole.roleDeadAudio();
		}
	}
	private void _______死亡音效点_______()
	{

	}
	/// <summary>
	/// 影子消失
	/// </summary>
	private void shadowDisappear()
	{
		// The shadow handlers also ignore isDead, so they act on dead roles too.
		if (MyRole != null )
		{
            MyRole.setShadowActive(false);
		}
	}
	private void _______影子消失_______()
	{

	}
	/// <summary>
	/// 影子出现
	/// </summary>
	private void shadowAppear()
	{
		if (MyRole != null)
		{
            MyRole.setShadowActive(true);
		}
	}
	private void _______影子出现_______()
	{

	}
    private void _________________我是分割线________________________(){

    }
    #endregion
}
