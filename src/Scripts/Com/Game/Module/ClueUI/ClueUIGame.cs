/*
 * Shows a clue picture in the panel's Icon texture. The picture is loaded from Textures/ClueIcon
 * by the view data's inputBackPic name on setup and on reuse, and unloaded by the same path on
 * release.
 */
using UnityEngine;
using Scripts.Com.Game.Vo;
using UnityLoader.Com.Loader;
using Scripts.Com.Game.Utils;
using Scripts.Com.Game.Module.TurnOverUI;

namespace Scripts.Com.Game.Module.ClueUI
{
    public class ClueUIGame : MiniGame
    {
        public UITexture Icon;

        public ClueUIGame(Transform parent, ViewData viewData)
            : base(parent, viewData)
        {
            Icon = parent.FindChild("Icon").GetComponent<UITexture>();
        }

        public override void Initialize()
        {
            Icon.mainTexture = ResMgr.instance.LocalLoad("Textures/ClueIcon/" + viewData.staticViewVo.inputBackPic) as Texture;
            // Resizes the widget to match the loaded texture's pixel size.
            Icon.MakePixelPerfect();
        }

        public void OnClick(GameObject go)
        {
        }

        public override void ReInitialize()
        {
            Icon.mainTexture = ResMgr.instance.LocalLoad("Textures/ClueIcon/" + viewData.staticViewVo.inputBackPic) as Texture;
            Icon.MakePixelPerfect();
        }

        public override void RelaseResource()
        {
            Icon.mainTexture = null;
            // The path must match the one used for loading, so that the same asset is released.
            ResMgr.instance.UnloadObject("Textures/ClueIcon/" + viewData.staticViewVo.inputBackPic);
        }
    }
}
