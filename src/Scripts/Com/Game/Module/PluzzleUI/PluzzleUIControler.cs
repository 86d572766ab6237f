/*
 * Controller for the tile puzzle, pairing PuzzleUIView with PluzzleGame and loading the panel
 * prefab from URL.
 */
using Scripts.Com.Game.Vo;
using UnityEngine;
using Scripts.Com.Game.Module;

namespace Scripts.Com.Game.Module.PluzzleUI
{
    /// <summary>
    /// 拼图游戏控制器。
    /// </summary>
    public class PluzzleUIControler : MiniGameControler<PuzzleUIView,PluzzleGame>
	{

        public override string URL { get { return "UIPrefabs/PluzzleUI/PluzzleUIPanel"; } }


        protected override void LoadView()
		{
            LoadUrl(URL);
	    }



        
	}
}
