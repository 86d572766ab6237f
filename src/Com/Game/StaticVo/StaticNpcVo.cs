/*
 * Model, texture and name row for an NPC, read through BaseDataMgr.GetNPCVo.
 */
using System;
namespace Com.Game.StaticVo
{
[Serializable]
public class StaticNpcVo
{
	public string id;//	str	default=	id
	
	public string modelUrl;//	str	default=	模型位置
	
	public string textureUrl;//	str	default=	贴图位置
	
	public string name;//	str	default=	名字
}
}
