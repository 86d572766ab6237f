/*
 * Row of the plot table, read through BaseDataMgr.GetPlotVo; every step except time is stored as
 * raw text.
 */
using System;
namespace Com.Game.StaticVo
{
[Serializable]
public class StaticPlotVo
{
	public string id;//	str	default=	id
	
	public string dialog;//	str	default=	对话
	
	public string move;//	str	default=	移动
	
	public string rotate;//	str	default=	旋转
	
	public string action;//	str	default=	动作
	
	public string active;//	str	default=	是否激活
	
	public string camera;//	str	default=	相机位置
	
	public float time;//	str	default=	剧情运行时间
}
}
