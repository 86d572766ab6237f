/*
 * Describes one object placed in a level, fetched through BaseDataMgr.GetLayoutVo. staticId points
 * at a template row, cardId at the level, and pos, angle and scale are comma-separated strings
 * that callers parse.
 */
using System;
namespace Com.Game.StaticVo
{
[Serializable]
public class StaticLayoutVo
{
	public string id;//	str	default=	id
	
	public int type;//	str	default=	类型
	
	public string staticId;//	str	default=	模板id
	
	public string name;//	str	default=	名字
	
	public string cardId;//	str	default=	关卡id
	
	public string pos;//	str	default=	x,y,z
	
	public string angle;//	str	default=	x,y,z
	
	public string scale;//	str	default=	x,y,z
	
	public bool isActive;//	str	default=	(true,false)是否激活
	//str default = 触发点击，收集，孢子等事件，触发过的将显示为灰白的标识，除收集品外，都不再执行动作
	public string action;//	str	default=	(点击打招呼,..,..) 
	
	public string normalClick;//	str	default=	收集品点击动作
	
	public string propClick;//	str	default=	道具
	
	public bool isPick;//	str	default=	（true,false）是否可以拾取
	
	public string pathInfo;//	str	default=	移动路径路点
	
	public bool isBattle;//	str	default=	是否战斗构件
}
}
