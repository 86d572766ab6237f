/*
 * Row of the guide table, read through BaseDataMgr.GetGuideVo, tying guide text to a level by
 * cardId.
 */
using System;
namespace Com.Game.StaticVo
{
[Serializable]
public class StaticGuideVo
{
	public string id;//	str	default=	辅助id
	
	public string cardId;//	str	default=	关卡id
	
	public int type;//	str	default=	类型  （0：世界地图，1：战斗主界面）
	
	public string content;//	str	default=	文字
}
}
