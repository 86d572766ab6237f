/*
 * Hosts mini games of one type in a view, keeping one game per static view id so that leaving and
 * re-entering resumes it. Show passes the current view data to AddViewData, which disables the
 * previous game, then creates and Initializes a new one or ReInitializes the stored one. If that
 * game had already succeeded, it redraws the success label. A game's success is wired to this
 * view's OnSuccess, which records targets, blinks a success label and closes the view after a
 * delay; when the hide animation ends, the current game releases its resources.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityLoader.Com.Loader;
using Scripts.Com.Game.Module.TurnOverUI;
using Scripts.Com.Game.Consts;

using Scripts.Com.Game.Module.Target;
using Scripts.Com.Game.Module.MiniGameTipsUI;
using Scripts.Com.Game.Module.Guide;
using Scripts.Com.Game.Module.Events;
using Scripts.Com.Game.Module.NewbieUI;

namespace Scripts.Com.Game.Module
{
    public class MiniGameView<Template> : BaseView, IMiniGameView<Template>, IMiniGameView where Template : MiniGame, IMiniGame
    {
        /// <summary>
        /// 小游戏限定数据
        /// </summary>
        private ViewData _viewData;

        private Transform _miniGameParent;
        /// <summary>
        /// 存储游戏实例的Dic
        /// </summary>
        private Dictionary<string, Template> _miniGameDic;
        /// <summary>
        /// 存储实例的当前选择
        /// </summary>
        private Template _curentSelect;
        /// <summary>
        /// 关闭按钮关闭开关
        /// </summary>
        public bool _enableClose;
        private GameObject SuccessPrefab;
        private GameObject currentSuccessObject;
        #region 属性

        public ViewData viewData
        {
            get
            {
                return _viewData;
            }
            set
            {
                _viewData = value;
            }
        }

        public Transform miniGameParent
        {
            get
            {
                return _miniGameParent;
            }
            set
            {
                _miniGameParent = value;
            }
        }

        public Dictionary<string, Template> miniGameDic
        {
            get
            {
                return _miniGameDic;
            }
            set
            {
                _miniGameDic = value;
            }
        }

        public Template curentSelect//小游戏泛型类
        {
            get
            {
                return _curentSelect;
            }
            set
            {
                _curentSelect = value;
            }
        }

        /// <summary>
        /// The setter casts to Template, so a MiniGame of another type throws InvalidCastException.
        /// </summary>
        public MiniGame currentMiniGame//小游戏中的泛型类
        {
            get
            {
                return curentSelect;
            }
            set
            {
                curentSelect = (Template)value;
            }
        }

        public bool enableClose
        {
            get
            {
                return _enableClose;
            }
            set
            {
                _enableClose = value;
            }
        }
        #endregion

        public override void Initialize()
        {
            base.Initialize();
            // The success label prefab is loaded once here and cloned by AddSuccessLabel.
            SuccessPrefab = ResMgr.instance.LocalLoad("UIPrefabs/MiniGamePrefabs/SuccessPrefab") as GameObject;
            _miniGameDic = new Dictionary<string, Template>();
            enableClose = true;
            AddReStartButton();
        }

        /// <summary>
        /// 重新初始化background里的各个组件
        /// </summary>
        public virtual void ReInitialize()
        {
            // Disposes every stored game and forgets them, so the next AddViewData creates fresh
            // ones.
            foreach (KeyValuePair<string, Template> tmpKV in _miniGameDic)
            {
                tmpKV.Value.Dispose();
            }
            _miniGameDic.Clear();
        }
        /// <summary>
        /// 展现视图
        /// </summary>
        public override void Show()
        {
            base.Show();
            // Needs viewData and miniGameParent set beforehand; it also makes this view the
            // current one in MiniGameStaticData.
            AddViewData(miniGameParent, viewData);
            MiniGameStaticData.current = this;//保存当前MiniGameView
            AppFacde.instance.GetControler<MiniGameTipsUIControler>().OpenView(viewData);//显示游戏指引
            AppFacde.instance.GetControler<NewbieUIControler>().CloseView();
 
        }

        /// <summary>
        /// 关闭视图
        /// </summary>
        public override void Hide()
        {
            base.Hide();
            // Removes a success label still on screen.
            if (currentSuccessObject != null)
            {
                GameObject.Destroy(currentSuccessObject);
            }
        }


        /// <summary>
        /// 当隐藏动画播放结束的事件
        /// </summary>
        protected override void OnAnimationComplete()
        {
            base.OnAnimationComplete();
            // The current game frees its resources only once the view is fully hidden, so its
            // visuals stay during the hide animation.
            if (currentAnimationState == MyAnimationState.Hided)
            {
                _curentSelect.RelaseResource();
                AppFacde.instance.GetControler<NewbieUIControler>().OpenView();
            }
        }

        /// <summary>
        /// 按界面数据取出（没有则创建）小游戏实例，设为当前选择并初始化
        /// </summary>
        public void AddViewData(Transform parent, ViewData viewData)
        {
            // The previous game is disabled first, so a delayed success pending on it, as in
            // MiniGameDelaySuccess, is parked rather than fired.
            if (_curentSelect != null)
            {
                _curentSelect.enabled = false;
            }
            Template game;
            bool isNew = !_miniGameDic.TryGetValue(viewData.staticViewVo.id, out game);
            if (isNew)
            {
                // Activator needs Template to have a public constructor taking (Transform,
                // ViewData), as MiniGame's does; otherwise it throws MissingMethodException.
                game = (Template)System.Activator.CreateInstance(typeof(Template), parent, viewData);
                game.onSuccess = OnSuccess;
                _miniGameDic.Add(viewData.staticViewVo.id, game);
            }
            _curentSelect = game;
            game.enabled = true;
            if (isNew)
            {
                // New games run Initialize; stored ones run ReInitialize, which lets a parked
                // delayed success restart.
                game.Initialize();
            }
            else
            {
                game.ReInitialize();
            }
            // A game that already succeeded shows the label again, with no blinking and no timed
            // removal.
            if (game.gameState == 1)
            {
                AddSuccessLabel(true);
            }
        }

        /// <summary>
        /// 关闭按钮：停用当前小游戏并关闭界面
        /// </summary>
        public void CloseButtonOnClick(GameObject go)
        {
            if (!enableClose)
            {
                return;
            }
            // Disables the game before closing, so a pending delayed success is parked instead of
            // firing while the view is closed.
            _curentSelect.enabled = false;
            controler.CloseView();
        }

        /// <summary>
        /// 重新开始：丢弃当前小游戏并重新创建
        /// </summary>
        public void ReStart()
        {
            // Removing the entry forces AddViewData to build and Initialize a new instance.
            _curentSelect.Dispose();
            _miniGameDic.Remove(viewData.staticViewVo.id);
            DestroyLabel();
            AddViewData(miniGameParent, viewData);
        }

        #region SuccessEvent

        protected virtual void OnSuccess(ViewData viewData)
        {
            // Counts one solve for this puzzle id and one toward the puzzle total, shows the
            // blinking label, then closes the view after a 1500 delay if it is still shown.
            TargetMgr.instance.Excute(TargetConditionType.Puzzle, null, viewData.staticViewVo.id, 1);
            TargetMgr.instance.Excute(TargetConditionType.PuzzleNum, null, null, 1);
            AddSuccessLabel(false);
            TimeMgr.instance.InvokeFunction(
                        UIInvokeType.Initialize,
                        1500,
                        0,
                        HideByCondition);
        }

        #endregion
        public void AddReStartButton()
        {
            // The button is added under the bottom-right button group, and its click restarts the
            // current game.
            Transform currentButtonParent = transform.FindChild("AnchorRightBottom/Offset/Buttons");
            GameObject tempButton = NGUITools.AddChild(currentButtonParent.gameObject, ResMgr.instance.LocalLoad("UIPrefabs/MiniGamePrefabs/ReStartButton") as GameObject);
            UIEventListener.Get(tempButton).onClick += ((go) =>
            {
                Debug.Log("ddd");
                ReStart();
            });
        }
      
        public void AddSuccessLabel(bool isReInitialize)
        {
            // The password view of type 0 never shows the label.
            if (viewData.viewName == "InputPWUIControler" && viewData.type == 0)//当为点击输入密码按钮时不显示successlabel
            {
                return;
            }
             currentSuccessObject = NGUITools.AddChild(transform.FindChild("AnchorCenter/Offset").gameObject, SuccessPrefab);
             UILabel currentLabel = currentSuccessObject.GetComponent<UILabel>();
             currentLabel.text = UIConst.onSuccess;

            // On re-entry the label stays static; after a fresh success it blinks on a repeating
            // FixedUpdate timer every 200 and is destroyed after 1500.
            if (isReInitialize)
            {
                return;
            }
            TimeMgr.instance.InvokeFunction(
             UIInvokeType.FixedUpdate,
             200,
             200,
             LabelAniamtion);
            TimeMgr.instance.InvokeFunction(
             UIInvokeType.Initialize,
             1500,
             0,
             DestroyLabel);
        }

        private void LabelAniamtion()
        {
            // Toggles the label's visibility on each tick; once the label is destroyed, the null
            // check skips it.
            if (currentSuccessObject != null)
            {
                UILabel currentLabel = currentSuccessObject.GetComponent<UILabel>();
                currentLabel.enabled = !currentLabel.enabled;
            }
        }

        public void HideByCondition()
        {
            // Closes only if the view is still fully shown, so a view already closed or closing is
            // left alone.
            if (currentAnimationState == MyAnimationState.Showed)
            {
                controler.CloseView();
            }
        }
        
        private void DestroyLabel()
        {
            if (currentSuccessObject != null)
            {
                GameObject.Destroy(currentSuccessObject);
            }
        }
    }
}
