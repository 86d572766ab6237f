/*
 * Player template chosen by a level's playerId; MeVo.Init uses modelUrl as both the model name and
 * the texture folder.
 */
using System;
namespace Com.Game.StaticVo
{
[Serializable]
public class StaticPlayerVo
{
	public string id;//	str	default=	id
	
	public string modelUrl;//	str	default=	模型位置
	
	public string textureUrl;//	str	default=	贴图位置
	
	public string bodyPic;//	str	default=	形象图片
	
	public float speed;//	str	default=	移动速度（m/s）,0：静止
}
}
