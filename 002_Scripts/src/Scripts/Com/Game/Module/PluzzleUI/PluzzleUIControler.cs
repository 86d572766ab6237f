using Com.Game.Module.MiniGame;
using MapEditor;
using Scripts.Com.Game.Vo;
using UnityEngine;
using Com.Game.Manager;
using Com.Game.Utils;
using Com.Game.Module.ResultUI;
using MyCompany.Common;
using Com.Game.Interface;
using Scripts.Com.Game.Module;

namespace Scripts.Com.Game.Module.PluzzleUI
{
    /// <summary>
    /// 拼图游戏控制器。
    /// </summary>
    public class PluzzleUIControler : MiniGameControler<PuzzleUIView,PluzzleGame>
	{

        const string URL = "UIPrefabs/PluzzleUI/PluzzleUIPanel";


        protected override void LoadView()
		{
            LoadUrl(URL);
	    }



        
	}
}
