/*
 * Prop template read through BaseDataMgr.GetPropVo. MeVo.Init also builds one by hand from the
 * selected weapon, with id "0" and type 1. MeVo.curWeaponVo has this type, so weapons and props
 * share these attack fields.
 */
using System;
namespace Com.Game.StaticVo
{
[Serializable]
public class StaticPropVo
{
	public string id;//	str	default=	id
	
	public string modelUrl;//	str	default=	模型位置
	
	public string textureUrl;//	str	default=	贴图位置
	
	public string name;//	str	default=	名字
	
	public int type;//	str	default=	类型（0：可拾取和打开，1：可点击打招呼，2：可作用于道具，3：孢子）
	
	public string icon;//	str	default=	icon
	
	public string descPic;//	str	default=	描述图片
	
	public string descInfo;//	str	default=	描述文字
	
	public string open;//	str	default=	从哪里开启
	
	public string mix;//	str	default=	和什么组合
	
	public bool isStar;//	str	default=	只能使用一次，可不加此项
	
	/// <summary>
	/// Filled straight from StaticWeaponVo.useTimes when MeVo turns a weapon into a prop.
	/// </summary>
	public int useTimes;//		攻击次数
	
	public float attackRadius;//		攻击范围
	
	public int attack;//		攻击力
	//str	default=	1玩家攻击动作，2怪物攻击动作
	public string atackAction;//		攻击动作
	
	public string sounds;//		使用产生的动作
	
	public float injuredRadius;//		伤害辐射范围
	//str	default=	不定形
	public string injuredEffect;//		命中时，伤害效果,攻击点位置，攻击最大次数，最大同时存在数量
	
	public string leftPutInfo;//	str	default=	左手摆放数据
	
	public string rightPutInfo;//	str	default=	右手摆放数据
}
}
