/*
 * Monster template read through BaseDataMgr.GetMonsterVo; hp, searchRadius, attackRadius and drop
 * have same-named fields on the runtime MonsterVo.
 */
using System;
namespace Com.Game.StaticVo
{
[Serializable]
public class StaticMonsterVo
{
	public string id;//	str	default=	id
	
	public string modelUrl;//	str	default=	模型位置
	
	public string textureUrl;//	str	default=	贴图位置
	
	public string name;//	str	default=	名字
	
	public int hp;//	str	default=	生命
	
	public float searchRadius;//	str	default=	索敌范围
	
	public float attackRadius;//	str	default=	攻击范围
	
	public float speed;//	str	default=	移动速度（m/s）,0：静止
	
	public int drop;//	str	default=	掉落
}
}
