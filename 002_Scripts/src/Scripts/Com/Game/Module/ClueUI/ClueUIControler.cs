using UnityEngine;
using UnityBase.Com.Base.Display;
using Scripts.Com.Game.Utils;
using UnityLoader.Com.Loader;
using UnityBase.Assets.Scripts.Com.Game.Vo;
using Scripts.Com.Game.Module.Dialog;
using Scripts.Com.Game.Module.TurnOverUI;
using Scripts.Com.Game.Vo;

namespace Scripts.Com.Game.Module.ClueUI
{
    public class ClueUIControler : MiniGameControler<ClueUIView, ClueUIGame>
    {
        private const string URL = "UIPrefabs/ClueUI/ClueUIPanel";

        public ClueUIControler()
        {
        }

        protected override void LoadView()
        {
            LoadUrl(URL);
        }
    }
}
