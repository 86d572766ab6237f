/*
 * Row describing a puzzle-style view, read through BaseDataMgr.GetViewVo. type picks the kind of
 * view, and num holds its expected input or answer as text.
 */
using System;
namespace Com.Game.StaticVo
{
[Serializable]
public class StaticViewVo
{
	public string id;//	str	default=	id
	
	public int type;//	str	default=	类型.0:插入手机号；1：密码输入；2：模拟拼图；3：模拟翻牌子
	
	public string view;//	str	default=	UI加载路径+资源名称
	
	public string num;//	str	default=	插入手机号：输入数组 密码输入：密码，拼图，排序  
	
	public int mapIndex;//	str	default=	地图指向
	
	public string inputBackPic;//	str	default=	插入手机号/密码输入：输入界面背景
	
	public string inputNumPic;//	str	default=	插入手机号/密码输入：待输入图片
	
	public string pluzzlePic;//	str	default=	模拟拼图背景图片,个数
	
	public string turnOverPic;//	str	default=	模拟翻牌子：翻牌背面
	
	public string behaviorId;//	str	default=	关联点击的id	 	
	
	public bool isStar;//	str	default=	一次出现还是每次出现
}
}
