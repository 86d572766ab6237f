/*
 * Weapon template. Its key field is weaponId rather than id, but BaseDataMgr.GetWeaponVo finds
 * rows by dictionary key, not by this field.
 */
using System;
namespace Com.Game.StaticVo
{
[Serializable]
public class StaticWeaponVo
{
	/// <summary>
	/// MeVo.Init copies most fields into a StaticPropVo but gives that prop id "0" rather than this
	/// value.
	/// </summary>
	public string weaponId;
	
	public string name;
	
	public string modelUrl;
	
	public string textureUrl;
	
	public string desc;
	
	public string icon;
	
	public int lev;
	
	public string upWeaponId;
	
	public string updatePrice;
	
	public int useTimes;
	
	public float attackRadius;
	
	public int attack;
	//str	default=	1玩家攻击动作，2怪物攻击动作
	public string atackAction;
	
	public string sounds;
	//str	default=	不定形
	public string injuredEffect;
	
	public float injuredRadius;
	
	public string leftPutInfo;

	public string rightPutInfo;
	//str	default=	碎片
	public string needPieces;
	//str	default=	碎片
	public string needPrice;
}
}
