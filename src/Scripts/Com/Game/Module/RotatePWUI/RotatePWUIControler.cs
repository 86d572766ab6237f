/*
 * Controller for the rotating-password mini game that loads its panel prefab from URL. Test opens
 * map 0 by building a sample ViewData and looking up the controller by name.
 */
using Scripts.Com.Game;
using Scripts.Com.Game.Module.TurnOverUI;
using UnityEngine;

namespace Scripts.Com.Game.Module.RotatePWUI
{
    public class RotatePWUIControler : MiniGameControler<RotatePWUIView, RotatePWGame>
    {
        public override string URL { get { return "UIPrefabs/RotatePWUI/RotatePWUIPanel"; } }
        public RotatePWUIControler()
            : base()
        {
        }
        protected override void LoadView()
        {
            LoadUrl(URL);  
        }

        public void Test()
        {
            global::Com.Game.StaticVo.StaticViewVo staticViewVo = new global::Com.Game.StaticVo.StaticViewVo();
            staticViewVo.id = "xx";
            staticViewVo.view = "RotatePWUIControler|0";
            ViewData viewData = new ViewData(staticViewVo);
            viewData.viewName = "RotatePWUIControler";
            viewData.mapIndex = 0;
            // The controller registered under viewName must implement IMiniGameControler for this
            // cast to succeed.
            IMiniGameControler iminiGameControler = (IMiniGameControler)AppFacde.instance.GetControler(viewData.viewName);
            iminiGameControler.OpenView(viewData);
        }
    }
}
