/*
 * Static registry and startup sequence for saved data handlers. Load reads version.data, and on
 * its first call scans the given assembly to register one instance of each IDataHandle type. It
 * then deletes every handler file if the re-initialize marker changed, initializes
 * SaveDataControler for mydata.data, loads each handler and writes the new version pair. Handlers
 * read lastVersion, version and versionExist during their own Load, so these are set before the
 * loop. Other code reaches registered handlers by type through GetDataHandle, GetDataMessage and
 * Save<Template>.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq.Expressions;
using System.IO;

namespace SaveDataTools
{
    /// <summary>
    /// 核心数据管理单例类
    /// </summary>
    public sealed class GameData:IDisposable
    {
        /// <summary>
        /// Runs from Load only while isFirst is true; clearing it keeps later Load calls from
        /// scanning the assembly again.
        /// </summary>
        private static void Initialize(Assembly curentAssembly)
        {
            gameDataPath = pathFirst + "//mydata.data";
            versionPath = pathFirst + "//version.data";
            AutoRegister(curentAssembly);
            isFirst = false;
        }

        private static void AutoRegister(Assembly curentAssembly)
        {
            // Every type in the assembly implementing IDataHandle is registered, except the open
            // generic DataHandle<Template>, which is matched by its type name string and skipped.
            Type[] types = curentAssembly.GetTypes();
            foreach (Type type in types)
            {
                if (type.GetInterface("SaveDataTools.IDataHandle") != null)
                {
                    if(type.ToString() =="SaveDataTools.DataHandle`1[Template]")
                    { continue; }
                    AddData(type);
                }
            }
        }

        /// <summary>
        /// 最开始游戏数据的父级文件目录
        /// </summary>
        public static string pathFirst
        {
            get { return Application.persistentDataPath; }
        }

        /// <summary>
        /// 游戏版本
        /// </summary>
        public static string version;
        /// <summary>
        /// 是否新游戏
        /// </summary>
        public static bool isFirst = true;

        /// <summary>
        /// 上次游戏版本
        /// </summary>
        public static VerSionData lastVersion=new VerSionData();
        /// <summary>
        /// 后来增加此变量props 版本存货发生错位，卸载游戏安装由视为第一次登陆
        /// </summary>
        public static bool versionExist=true;

        /// <summary>
        /// 游戏数据存放路径
        /// </summary>
        private static string gameDataPath = pathFirst + "//mydata.data";
        /// <summary>
        /// 版本数据存放路径
        /// </summary>
        private static string versionPath = pathFirst + "//version.data";

        /// <summary>
        /// 游戏各数据类反射字典
        /// </summary>
        public static Dictionary<Type, IDataHandle> typeReflectionDic = new Dictionary<Type, IDataHandle>();

        /// <summary>
        /// 增加数据类型反射，修改运行系统的数据对象，一般使用DataMessage类型需要
        /// </summary>
        /// <typeparam name="Template">DataClass</typeparam>
        public static void AddData<Template>() where Template : IDataHandle, new()
        {
            // Duplicate registrations are ignored, so the first instance stored for a type stays
            // in use.
            if (!typeReflectionDic.ContainsKey(typeof(Template)))
            {
                typeReflectionDic.Add(typeof(Template), new Template());
            }
        }

        public static void AddData(Type type)
        {
            // Same rule as the generic overload, but the instance is created by reflection, which
            // needs a public parameterless constructor.
            if (!typeReflectionDic.ContainsKey(type))
            {
                typeReflectionDic.Add(type, (IDataHandle)Activator.CreateInstance(type));
            }
        }
        
        

        /// <summary>
        /// 加载之前初始化游戏数据平台
        /// </summary>
        public static void InitializeDataSecurity(string path, bool shouldReInit)
        {
            // Load passes true when the stored re-initialize marker differs from the current one.
            if (shouldReInit)
                BinarySaveTools.SaveDataControler.instance.ReInitialize(path);
            else
                BinarySaveTools.SaveDataControler.instance.Initialize(path);
        }

        /// <summary>
        /// 获取指定数据类对象
        /// </summary>
        /// <typeparam name="Template">DataClass</typeparam>
        public static Template GetDataHandle<Template>() where Template : IDataHandle
        {
            // The dictionary indexer throws KeyNotFoundException if Template was never registered.
            return (Template)typeReflectionDic[typeof(Template)];
        }

        /// <summary>
        /// 获取指定数据类DataMessage对象
        /// </summary>
        /// <typeparam name="TemplateMessage">DataMessage</typeparam>
        /// <typeparam name="TemplateDataHandel">DataClass</typeparam>
        /// <returns>当此类型没有注册返回空</returns>
        public static TemplateMessage GetDataMessage<TemplateMessage, TemplateDataHandel>()
            where TemplateMessage : BaseMessageData, new()
        {            
            // Returns the handler's live data object by reference, so changes to it are written by
            // that handler's next Save.
            DataHandle<TemplateMessage> data = (DataHandle<TemplateMessage>)typeReflectionDic[typeof(TemplateDataHandel)];
            return data.baseMessageData;
        }
        
        public static void Save()
        {
        }

        /// <summary>
        /// 保存指定类型数据
        /// </summary>
        /// <typeparam name="Template">DataClass</typeparam>
        public static void Save<Template>()
        {
            // The boolean result of the handler's Save is discarded.
            typeReflectionDic[typeof(Template)].Save();
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public static void Load(string maxVersion,string ReInitializeVersion,Assembly curentAssembly)
        {
            // Set before anything else because handlers compare lastVersion.version with version
            // and check versionExist while loading.
            version = maxVersion;
            versionExist = true;
            try
            {
                // A successful read leaves versionExist true whether or not the version matches. A
                // mismatch is only logged here, and handlers run UpdateData later.
                lastVersion = (VerSionData)BinarySaveTools.SaveDataControler.instance.DeSerialize(lastVersion, versionPath);
                if (lastVersion.version != version)
                { Debug.Log("版本不匹配！，升级数据"); }
                else { versionExist = true; Debug.Log("加载版本成功！"); }
                versionExist = true;
            }
            catch (Exception)
            {
                Debug.Log("加载版本失败！");
                // Example: maxVersion "1.2" becomes "1.2xx", so both stored values compare unequal
                // to the current ones. This forces the delete branch below, while versionExist
                // false keeps handlers from calling UpdateData.
                lastVersion = new VerSionData();
                lastVersion.version = version+"xx";
                lastVersion.ReInitializeVersion = ReInitializeVersion + "xx";
                versionExist = false;
            }
            // Registration has to come before the delete and load loops, which walk
            // typeReflectionDic.
            if(isFirst)
            Initialize(curentAssembly);
            // Example: stored marker "A" and current marker "B" differ, so each registered
            // handler's file is deleted and every handler then loads with no file on disk.
            if(lastVersion.ReInitializeVersion!=ReInitializeVersion)
            {
                foreach (KeyValuePair<Type, IDataHandle> keyValue in typeReflectionDic)
                {
                   if(File.Exists(keyValue.Value.dataPath))
                       File.Delete(keyValue.Value.dataPath);
                } 
            }
            // The same marker comparison decides whether the controller is reinitialized or
            // plainly initialized.
            InitializeDataSecurity(gameDataPath, lastVersion.ReInitializeVersion != ReInitializeVersion);
            // Every registered handler loads here; the order follows the dictionary's enumeration.
            foreach (KeyValuePair<Type, IDataHandle> keyValue in typeReflectionDic)
            {
                Load(keyValue.Key);
            }
            try
            {
                // Written only after all handlers loaded, so the next start compares against this
                // pair. A write failure is logged and otherwise ignored.
                VerSionData data = new VerSionData();
                data.version = maxVersion;
                data.ReInitializeVersion = ReInitializeVersion;
                BinarySaveTools.SaveDataControler.instance.Serialize(data, versionPath);
                Debug.Log("保存版本成功！");
            }
            catch 
            {
                UnityEngine.Debug.LogError("保存版本失败！");
            }
        }

        private static void Load(System.Type classType)
        {
            // Unregistered types are logged and skipped instead of throwing.
            if (!typeReflectionDic.ContainsKey(classType))
            {
                Debug.LogError("Type of class Reflection Not Founded,Load Data Failed!");
                return;
            }
            IDataHandle data = typeReflectionDic[classType];
            data.Load();
        }

        /// <summary>
        /// 加载指定类型数据
        /// </summary>
        /// <typeparam name="Template">DataClass</typeparam>
        public void Load<Template>()
        {
            // This is an instance method, so it needs a GameData object even though all the state
            // it uses is static.
            Load(typeof(Template));
        }

        
        public void Dispose()
        {
        }
    }
}
