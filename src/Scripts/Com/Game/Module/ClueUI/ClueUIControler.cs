/*
 * Sets up the clue mini game by pairing ClueUIView with ClueUIGame and loading its panel from the
 * prefab path in URL.
 */
using UnityEngine;
using UnityBase.Com.Base.Display;
using Scripts.Com.Game.Utils;
using UnityLoader.Com.Loader;
using Scripts.Com.Game.Module.TurnOverUI;
using Scripts.Com.Game.Vo;

namespace Scripts.Com.Game.Module.ClueUI
{
    public class ClueUIControler : MiniGameControler<ClueUIView, ClueUIGame>
    {
        public override string URL { get { return "UIPrefabs/ClueUI/ClueUIPanel"; } }

        public ClueUIControler()
        {
        }

        protected override void LoadView()
        {
            LoadUrl(URL);
        }
    }
}
