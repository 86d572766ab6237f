/*
 * Serializable pair stored in version.data: version holds the last run game version, and a change
 * in ReInitializeVersion makes GameData.Load delete all handler files.
 */
using UnityEngine;
using System;
using System.Linq.Expressions;

namespace SaveDataTools
{
    /*游戏数据管理介绍
     * 	1、游戏数据存放介绍
     *		1.游戏数据固定存放在Application.persistentDataPath下的mydata.data文件
     *		3.数据库读写设置密钥，不解密无法读取，保证数据安全
     *	2、数据库模块如何添加数据
     *		1.创建新的数据类型时按照如下步骤操作
     *		2.添加一个类继承自DataHandle<Template>,其中泛型为数据类型,最好脚本名与数据类名相同
     *		3.数据类继承自BaseMessageData，并重写ToString方法*/
    [System.Serializable]
    public class VerSionData
    {
        public string version;
        public string ReInitializeVersion;
    }    
}
