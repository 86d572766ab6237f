/*
 * Key and text value pair from the global settings table, read through BaseDataMgr.GetGobalVo.
 */
using System;
namespace Com.Game.StaticVo
{
[Serializable]
public class StaticGobalVo
{
	public string id;//	str	default=	id
	
	public string value;//	str	default=	值
}
}
