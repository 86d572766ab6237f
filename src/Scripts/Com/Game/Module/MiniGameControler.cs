/*
 * Generic controller for a mini-game panel whose view type also implements the templated mini-game
 * view. OpenView loads and initializes the view once, links it back to this controller and
 * registers the back key at priority 3, then sets the view data before each Show. The back key
 * becomes a close-button click on the view, and GetCurrentMiniGame returns the view's current
 * selection.
 */
using UnityEngine;
using UnityLoader.Com.Loader;
using Scripts.Com.Game.Module.TurnOverUI;

namespace Scripts.Com.Game.Module
{
    public class MiniGameControler<Template1, Template2> : BaseControler<Template1>, IMiniGameControler
        where Template1 : BaseView, IMiniGameView<Template2>
        where Template2 : MiniGame
    {
        /// <summary>
        /// Exposes baseView through the interface; the setter casts, so assigning a view of any
        /// other type throws InvalidCastException.
        /// </summary>
        public IMiniGameView iMiniGameView
        {
            get
            {
                return baseView;
            }
            set
            {
                baseView = (Template1)value;
            }
        }
        /// <summary>
        /// Empty by default; a subclass overrides it with its prefab path, which DestroyView
        /// unloads.
        /// </summary>
        public virtual string URL { get { return string.Empty; } }
        /// <summary>
        /// 打开小游戏界面：首次加载时初始化并登记返回键，viewData须在Show之前设置
        /// </summary>
        public void OpenView(ViewData viewData)
        {
            // Loading, initialization, linking and back-key registration happen only when no view
            // is loaded yet.
            if (baseView == null)
            {
                LoadView();
                baseView.Initialize();
                baseView.controler = this;
                PriorityCalculater.instance.AddPriorityData(3, CloseCallBack, this);
            }
            // Set on every open, so reopening with different data reuses the loaded view.
            baseView.viewData = viewData;
            baseView.Show();
            enabled = true;
        }
        public void Reset()
        {
            if (baseView != null)//当存在BaseView时，通过重新初始化重置
            {
                baseView.ReInitialize();
            }
        }
        public void DestroyView()
        {
            GameObject.Destroy(baseView.gameObject);
            ResMgr.instance.UnloadObject(URL);
        }
        public void CloseCallBack(object ob)
        {
            GameObject tempObj = new GameObject("ReturnButton");
            // A temporary object named ReturnButton is passed as the clicked sender and destroyed
            // right after the view handles it.
            baseView.CloseButtonOnClick(tempObj);
            GameObject.Destroy(tempObj);
        }
        public IMiniGameView<Template2> GetMiniGameView()
        {
            return baseView;
        }
        public MiniGame GetCurrentMiniGame()
        {
            // Returns curentSelect, not currentMiniGame; Template2 derives from MiniGame, so no
            // cast is needed.
            return baseView.curentSelect;
        }
    }
}
