/*
 * Starts and tears down one level. EnterCard records the night flag, sets up the player's data
 * from the card and loads the map with OnMapLoaded as callback. That callback builds the player,
 * wires its battle controller to click input, places the camera and starts filling the map.
 * ClearCardData undoes this, and ExitCard also leaves the close camera and calls MusicPlay(null).
 */
using System.Collections;
using System.Globalization;
using Com.Game.StaticVo;
using Com.Game.StaticVo.Manager;
using Scripts.Com.Game.IO;
using Scripts.Com.Game.Module.Battle;
using Scripts.Com.Game.Module.Guide;
using Scripts.Com.Game.Module.HUD;
using Scripts.Com.Game.Module.Plot;
using Scripts.Com.Game.Utils;
using Scripts.Com.Game.Vo;
using UnityBase.Com.Base;
using UnityBase.Com.Base.Display;
using UnityEngine;

namespace Scripts.Com.Game
{
    /// <summary>
    /// 游戏地图：进入、离开关卡，新手引导标记
    /// </summary>
    public class AppMap : BaseMap
    {
        public static AppMap instance = new AppMap();

        /// <summary>
        /// 引导要点击的显示对象id
        /// </summary>
        public string guideDisplayId;

        /// <summary>
        /// 引导标记
        /// </summary>
        public GameObject goGuide;

        public void Init()
        {
            pathfindingType = PathfindingType.NavMesh;
            goGuide = new GameObject("Guide");
            goGuide.SetActive(false);
        }

        /// <summary>
        /// 进入关卡：先设置昼夜再初始化自己，加载场景后创建自己与场景中的对象
        /// </summary>
        public void EnterCard(string cardId, bool isNight)
        {
            StaticCardVo card = BaseDataMgr.instance.GetCardVo(cardId);
            MeVo.instance.isNight = isNight;
            MeVo.instance.Init(card);
            mapParser.LoadMapLocal(card.map, OnMapLoaded);
        }

        private void OnMapLoaded(string mapName)
        {
            StaticCardVo card = MeVo.instance.curCardVo;
            BaseDisplay display = createMe(MeVo.instance);
            MeVo.instance.battleControler = display.goBase.AddComponent<MeBattleControler>();
            // Paired with the -= in ClearCardData, which must see this same battleControler
            // reference to detach the handler.
            MyInput.instance.NoMoveOnClickEvent += MeVo.instance.battleControler.CheckClick;
            HUDView.instance.AddTips(display);
            // The string is "x,y,z|x,y,z", position then Euler angles: "0,10,-5|30,0,0" puts the
            // camera at (0, 10, -5) turned 30° about x. Night entries read nightCameraInit
            // instead.
            string[] cameraInit = (MeVo.instance.isNight ? card.nightCameraInit : card.cameraInit).Split('|');
            CameraMgr.instance.SetPos(ParseVector(cameraInit[0]));
            CameraMgr.instance.SetAngle(ParseVector(cameraInit[1]));
            MapDataMgr.instance.Init(card);
            MapDataMgr.instance.StartAdd();
            if (!MeVo.instance.isNight) GuideMgr.instance.Start(card.id);
            if (!StringUtils.isEmpty(card.openPlot)) TimeMgr.instance.StartCoroutine(OpenPlot(card));
            SoundsMgr.instance.MusicPlay(card.music);
        }

        /// <summary>
        /// 开场剧情在场景中的对象都创建好之后开始，剧情的对话要显示在它们身上
        /// </summary>
        private IEnumerator OpenPlot(StaticCardVo card)
        {
            while (MapDataMgr.instance.displayVoList.Count > 0) yield return null;
            // After the wait, the card and player are checked again, so if the player left or
            // entered another card meanwhile, the opening plot is dropped.
            if (MeVo.instance.curCardVo == card && me != null) PlotMgr.instance.Start(card.openPlot);
        }

        private static Vector3 ParseVector(string value)
        {
            string[] xyz = value.Split(',');
            // InvariantCulture parses "1.5" with a dot whatever the device locale; values past the
            // third are ignored, and fewer than three throw.
            return new Vector3(float.Parse(xyz[0], CultureInfo.InvariantCulture), float.Parse(xyz[1], CultureInfo.InvariantCulture), float.Parse(xyz[2], CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// 清除当前关卡：停止添加并释放所有显示对象、头顶提示与引导
        /// </summary>
        public void ClearCardData()
        {
            MapDataMgr.instance.StopAdd();
            MapDataMgr.instance.Clear();
            // The null check lets this run when no map has finished loading or after an earlier
            // clear.
            if (MeVo.instance.battleControler != null)
            {
                MyInput.instance.NoMoveOnClickEvent -= MeVo.instance.battleControler.CheckClick;
                MeVo.instance.battleControler = null;
            }
            ClearGuide();
            guideDisplayId = null;
            dispose();
            disposeMe();
            HUDView.instance.Clear();
            Module.MainUI.MainUIControler main = AppFacde.instance.GetControler<Module.MainUI.MainUIControler>();
            // GetControler creates the main UI controller if needed; its view is only cleared when
            // one exists.
            if (main.baseView != null) main.baseView.ClearData();
        }

        /// <summary>
        /// 离开关卡
        /// </summary>
        public void ExitCard()
        {
            ClearCardData();
            if (CameraMgr.instance.isInTwoCamera) CameraMgr.instance.BackOneCamera();
            SoundsMgr.instance.MusicPlay(null);
        }

        /// <summary>
        /// 把引导标记放到显示对象头顶
        /// </summary>
        public void SetGuide(BaseDisplay display)
        {
            // Position is set in world space after parenting: a display at (3, 0, 2) with height
            // 1.8 gets the marker at (3, 1.8, 2), which then follows the display.
            goGuide.transform.parent = display.goBase.transform;
            goGuide.transform.position = display.pos + new Vector3(0, display.getHeight(), 0);
            goGuide.SetActive(true);
        }

        public void ClearGuide()
        {
            goGuide.SetActive(false);
            // Unparenting keeps the marker alive if its former parent is destroyed, so the single
            // Guide object stays reusable.
            goGuide.transform.parent = null;
        }
    }
}
