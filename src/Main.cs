/*
 * Boots the game from one persistent object: it reads resource settings from the Config text
 * asset, sets up the resource manager, and attaches the input, time, sound, map and camera
 * components. It then deserializes the static data table, loads saves and payments, and
 * initializes the engine, facade and map. Last, it opens the common UI and chapter selection
 * views. Everything runs once in Start, and the order matters because later steps read from
 * managers set up earlier. The Test methods open a mini-game directly by building its view data by
 * hand.
 */
using Com.Game.StaticVo.Manager;
using Scripts.Com.Game;
using Scripts.Com.Game.IO;
using Scripts.Com.Game.Module;
using Scripts.Com.Game.Module.CommanUI;
using Scripts.Com.Game.Module.GameCenter;
using Scripts.Com.Game.Module.SelectChapterUI;
using Scripts.Com.Game.Module.TurnOverUI;
using Scripts.Com.Game.Utils;
using SaveDataTools;
using System.Reflection;
using System.Xml;
using UnityEngine;
using UnityLoader.Com.Loader;
using Com.Game.StaticVo;
/// <summary>
/// 游戏基类
/// </summary>
public class Main : MonoBehaviour
{

    void Start()
    {
        // Caps rendering at 30 frames per second.
        Application.targetFrameRate = 30;
        // Keeps this object, and every component added to it below, alive across scene loads.
        DontDestroyOnLoad(this.gameObject);

        XmlDocument document = new XmlDocument();
        // With no resolver, the parser fetches no external DTDs or entities while reading the
        // config.
        document.XmlResolver = null;
        TextAsset configAsset = Resources.Load("Config") as TextAsset;
        // Resources.Load returns null when there is no text asset named Config under a Resources
        // folder, and this line then throws.
        document.LoadXml(configAsset.text);

        XmlNode node = document.SelectSingleNode("config").SelectSingleNode("res");
        XmlElement element = (XmlElement)node;
        string basePath = element.GetAttribute("basePath");
        string lang = element.GetAttribute("language");
        string MaxVersion = element.GetAttribute("maxVersion");
        string ReInitializeVersion = element.GetAttribute("ReInitializeVersion");
        // int.Parse throws FormatException if threadNum or tryNum is absent or not an integer,
        // because GetAttribute yields an empty string for a missing attribute.
        int threadNum = int.Parse(element.GetAttribute("threadNum"));                 
        int tryNum = int.Parse(element.GetAttribute("tryNum"));

        // 加载报名分包
        BinLoadControler controler = base.gameObject.AddComponent<BinLoadControler>();
        // The resource manager is initialized here, before LocalLoad below reads the binary data
        // through it.
        ResMgr.instance.InitBin(controler, threadNum, tryNum);

        // 加载assetbundle
        ResMgr.instance.InitVer(basePath, lang);

        base.gameObject.AddComponent<MyInput>();     // 用户输入接口
        gameObject.AddComponent<TimeMgr>();            // 时间管理工具
        gameObject.AddComponent<SoundsMgr>();       // 音频管理工具

        this.gameObject.AddComponent<MapDataMgr>();   // Map地图的数据管理类 
        // Camera.main is null when no camera is tagged MainCamera, and this line then throws.
        Camera.main.transform.gameObject.AddComponent<CameraMgr>();     // 主摄像机
        // Initialized the baseDataMgr.
        TextAsset textBinary = (TextAsset)ResMgr.instance.LocalLoad("Datas/BinaryData");
        // The deserialized object is handed as-is to BaseDataMgr.init, with no type check at this
        // point.
        object binDatas = SerializerUtils.binaryDerialize(textBinary.bytes);
        BaseDataMgr.instance.init(binDatas);

        //初始化存储系统
        GameData.Load(MaxVersion, ReInitializeVersion, Assembly.GetExecutingAssembly());
        //初始化支付系统
        PaymentManager.Initialize();

        //初始化游戏界面
        AppEngine.instance.Init();
        // The GetControler lookups at the end of Start run only after this Init.
        AppFacde.instance.Init();
        AppMap.instance.Init();

        PriorityCalculater.CreateInstance();

        GameCenterManager.instance.Initialize();

        AppFacde.instance.GetControler<CommanUIControler>().OpenView();
        AppFacde.instance.GetControler<SelectChapterUIControler>().OpenView();
    }

    #region 模拟小游戏
    /// <summary>
    /// Opens the TurnOverUIControler mini-game directly, using a hand-built StaticViewVo, the
    /// TurnOverAtlas picture and map index 2. GetControler looks the controller up by viewName, and
    /// the cast requires that controller to implement IMiniGameControler.
    /// </summary>
    public void Test()
    {
        StaticViewVo resData = new StaticViewVo()
        {
            id = "xx",
            view = "TurnOverUIControler",
        };
        ViewData staticInfo = new ViewData(resData);
        staticInfo.viewName = "TurnOverUIControler";
        staticInfo.staticViewVo.turnOverPic = "TurnOverAtlas";
        staticInfo.mapIndex = 2;
        IMiniGameControler miniGameControler = (IMiniGameControler)AppFacde.instance.GetControler(staticInfo.viewName);
        miniGameControler.OpenView(staticInfo);
    }

    /// <summary>
    /// Same path as Test, for WaterDropUIControler with map index 0.
    /// </summary>
    public void Test1()
    {
        StaticViewVo resData = new StaticViewVo()
        {
            id = "xx",
            view = "WaterDropUIControler",
        };
        ViewData staticInfo = new ViewData(resData);
        staticInfo.viewName = "WaterDropUIControler";
        staticInfo.staticViewVo.turnOverPic = "TurnOverAtlas";
        staticInfo.mapIndex = 0;
        IMiniGameControler miniGameControler = (IMiniGameControler)AppFacde.instance.GetControler(staticInfo.viewName);
        miniGameControler.OpenView(staticInfo);
    }

    /// <summary>
    /// Same path, for PluzzleUIControler with the PuzzleGameAtlasGun puzzle picture and map index
    /// 1.
    /// </summary>
    public void Test2()
    {
        StaticViewVo resData = new StaticViewVo()
        {
            id = "xx",
            view = "PluzzleUIControler",
        };
        ViewData staticInfo = new ViewData(resData);
        staticInfo.viewName = "PluzzleUIControler";
        staticInfo.staticViewVo.pluzzlePic = "PuzzleGameAtlasGun";
        staticInfo.mapIndex = 1;
        IMiniGameControler miniGameControler = (IMiniGameControler)AppFacde.instance.GetControler(staticInfo.viewName);
        miniGameControler.OpenView(staticInfo);
    }

    /// <summary>
    /// Same path, for SudokuUIControler with map index 1 and no picture set.
    /// </summary>
    public void TestSudo()
    {
        StaticViewVo resData = new StaticViewVo()
        {
            id = "xx",
            view = "SudokuUIControler",
        };
        ViewData staticInfo = new ViewData(resData);
        staticInfo.viewName = "SudokuUIControler";
        staticInfo.mapIndex = 1;
        IMiniGameControler miniGameControler = (IMiniGameControler)AppFacde.instance.GetControler(staticInfo.viewName);
        miniGameControler.OpenView(staticInfo);
    }
    #endregion




    void Update()
    {
    }
}
