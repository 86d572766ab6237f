/*
 * Holds one row of the events table, looked up by id through BaseDataMgr.GetEventsVo, which gives
 * null for an empty or unknown id. Apart from time, every action is kept as raw text for the event
 * code to parse.
 */
using System;
namespace Com.Game.StaticVo
{
[Serializable]
public class StaticEventsVo
{
	public string id;//	str	default=	id
	
	public string dialog;//	str	default=	对话
	
	public string gets;//	str	default=	获得
	
	public string move;//	str	default=	移动
	
	public string rotate;//	str	default=	旋转90度
	
	public string action;//	str	default=	动作
	
	public string active;//	str	default=	是否激活
	
	public string camera;//	str	default=	相机位置
	
	public string cameraPlot;//	str	default=	相机跟随剧情
	
	public string view;//	str	default=	新手辅助
	
	public string battle;//	str	default=	战斗
	
	public float time;//	str	default=	事件执行完时间
	
	public string effects;//	str	default=	播放特效
	
	public string hpCuts;//	str	default=	扣除血量1,2,4|..,..,..
	
	public string sounds;//	str	default=	播放音效
}
}
