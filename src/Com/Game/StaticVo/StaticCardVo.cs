/*
 * Holds one row of the level table, fetched by id through BaseDataMgr.GetCardVo, which returns
 * null for an empty or unknown id. Start poses and cameras are kept as delimited strings for their
 * users to parse.
 */
using System;
namespace Com.Game.StaticVo
{
[Serializable]
public class StaticCardVo
{
	public string id;//	str	default=	id
	
	public int card;//	str	default=	关卡id
	
	public string name;//	str	default=	名字
	
	public string icon;//	str	default=	icon
	
	public string music;//	str	default=	音乐
	
	public string map;//	str	default=	场景
	
	public string starAward;//	str	default=	评分
	
	public string cameraInit;//	str	default=	相机x,相机y,相机z|旋转x,旋转y,旋转z
	
	public string cameraH;//	str	default=	x,y,z|y,z
	
	public string cameraLookPoint;//	str	default=	x,y,z
	
	public string playerId;//	str	default=	主角id
	
	/// <summary>
	/// MeVo.Init splits this on '|' and then ',' into position, rotation and scale, so it needs
	/// three groups of three numbers or parsing throws.
	/// </summary>
	public string playerInit;//	str	default=	x,y,z|xyz|xyz
	
	public string openPlot;
	
	public string closePlot;//	str	default=	结束剧情任务
	
	public string tipsCost;//	str	default=	tips消耗
	
	public string tipsContent;//	str	default=	提示内容
	
	public int powerCost;//	str	default=	体力消耗
	
	public string openConditions;//	str	default=	进入关卡必要条件 
	
	public int type;//	str	default=	是否为挑战关卡（0：否，1：是）
	
	public string hideOpen;//	str	default=	如果有，则棋盘开启后才出现
	
	public string hideOpenConditions;//	str	default=	顺序小，则先处理
	
	/// <summary>
	/// Same layout as playerInit; MeVo.Init reads this one instead when its isNight flag is set.
	/// </summary>
	public string nightPlayerInit;//	str	default=	夜里主角初始化位置
	
	public string nightCameraInit;//	str	default=	夜里相机初始化
	
	public string nightMonstersInfo;//	str	default=	夜里怪物顺序
	
	public string pieceId;//	str	default=	棋盘
}
}
