/*
 * Plain row of the effect table, fetched by id through BaseDataMgr.GetEffectVo.
 */
using System;
namespace Com.Game.StaticVo
{
[Serializable]
public class StaticEffectVo
{
	public string id;
	
	public string modelUrl;
	
	public string textureUrl;
}
}
