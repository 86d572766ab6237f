/*
 * Generic handler that owns one data object of type Template and saves or loads it through
 * SaveDataControler. The file path is persistentDataPath plus the object's type name. Load
 * replaces the object with the stored copy and calls UpdateData when GameData reports a version
 * change for an existing install. It calls Initialize when the exception message says the file is
 * missing or deserialization failed. Initialize and UpdateData both just save the current object.
 */
using UnityEngine;
using System;
using BinarySaveTools;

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
    public class DataHandle<Template> : IDataHandle where Template : BaseMessageData, new()
    {
        //数据对象数据
        public Template baseMessageData;

        public DataHandle()
        {
            // A default object exists from construction, so dataPath and Initialize work before
            // any Load.
            baseMessageData = new Template();
        }
        /// <summary>
        /// 游戏数据存放路径
        /// </summary>
        public  String dataPath
        {
            get 
            {
                // Example: a Template whose full name is Game.PlayerData gives persistentDataPath
                // + "//Game.PlayerData". Because the name comes from the runtime type, renaming or
                // moving the class changes the file used.
                return pathFirst + "//" + baseMessageData.modeName; 
            }
        }
        //数据中心存放的位置
        public static string pathFirst
        {
            get
            {
                return Application.persistentDataPath;
            }
        }
        /// <summary>
        /// 保存数据
        /// </summary>
        public virtual bool Save()
        {
            try
            {
                // Any exception from the serializer is caught and reported as a false result
                // instead of propagating.
                SaveDataControler.instance.Serialize(baseMessageData, dataPath, 1);
                Debug.Log(baseMessageData.ToString()+"保存成功！");
                
            }
            catch (Exception)
            {
                Debug.Log(baseMessageData.ToString() + "保存失败！");
                return false;
            }
            return true;
        }
        /// <summary>
        /// 读取数据
        /// </summary>
        public virtual void Load()
        {
            // On success baseMessageData is replaced by the deserialized object. If an exception
            // is thrown, no assignment happens and the previous object stays.
            try
            {
                //加载数据
                
                    baseMessageData = (Template)SaveDataControler.instance.DeSerialize(
                        baseMessageData, dataPath, 1);
                    //如果游戏版本不匹配
                    //加载旧版本数据
                    if (GameData.lastVersion.version != GameData.version && GameData.versionExist)
                    {
                        // Reached only when GameData read version.data and its stored version
                        // differs from GameData.version, so GameData.Load must set those statics
                        // before calling this.
                        Debug.Log(baseMessageData.ToString()+"版本不匹配，升级数据！");
                        UpdateData();
                        
                    }
                    Debug.Log(baseMessageData.ToString() + "读取成功！");
            }
            catch (Exception ex)
            {
                String message = ex.Message;
                Debug.Log(message);
                // The branch is chosen by exact exception message text, so these strings must
                // match what SaveDataControler throws. Any other failure is only logged as an
                // error.
                if (message.Equals("文件不存在"))
                {
                    Initialize();
                    Debug.Log("文件不存在 加载初始化数据");
                }
                else if (message.Equals("反序列化失败"))
                {
                    // Both branches end in Initialize, which writes the current object over the
                    // unreadable file.
                    if (GameData.versionExist)
                    { Debug.Log("加载游戏数据失败,退出游戏"); Initialize(); }
                    else
                    Initialize();
                }
                else Debug.LogError(ex.Message);
            }
        }
        //初始化数据对象
        public virtual void Initialize()
        {
            // Initializing means saving the current object, so a missing file is created with
            // default values on first load.
            Save();
        }
        //当加载数据不成功时，初始化数据存储结构,或者游戏增加新的字段时更新数据库
        public virtual void UpdateData()
        { Save(); }
    }
}
