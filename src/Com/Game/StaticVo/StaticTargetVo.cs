/*
 * Target row read through BaseDataMgr.GetTargetVo; type decides how the parameters in condition
 * are read.
 */
using System;
namespace Com.Game.StaticVo
{
[Serializable]
public class StaticTargetVo
{
	public string id;//	str	default=	id
	
	public string name;//	str	default=	名字
	
	public string desc;//	str	default=	描述
	//str	default=	类型（1：解谜者，2：战斗者，3：收藏家）
	public int type;//	str	default=	0不激活 1 推倒自己组的sanGuardRaw1 2击败4个敌人 3购买一个道具
	//str	default=	条件[参数;..;..]
	public string condition;//	str	default=	 类型1，则必要参数j解谜次数，类型2，则必要参数是敌人id 类型3，则必要参数为id，加件数 id，个数
	
	public string reward;//	str	default=	奖励
}
}
