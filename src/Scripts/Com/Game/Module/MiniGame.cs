/*
 * Base classes for a mini game hosted in a view. Each instance keeps an enabled flag, a gameState
 * and a success callback, and OnSuccess fires the level's behaviour event, star, guide step and
 * callback, then marks gameState 1. The delayed variant holds its first OnSuccess back for
 * delayTime seconds through a timer and marks gameState -1 meanwhile. If the game is disabled when
 * the timer fires, the success is parked and restarted on ReInitialize.
 */
using System.Collections.Generic;
using UnityEngine;
using Scripts.Com.Game.Vo;

namespace Scripts.Com.Game.Module
{
    public abstract class MiniGame : UIParent, IMiniGame
    {
        private bool _enabled;
        private int _gameState;
        /// <summary>
        /// 释放游戏资源
        /// </summary>
        public abstract void RelaseResource();
        private OnSuccessDelegate _onSuccess;
        public TurnOverUI.ViewData viewData;
        #region 属性
        public bool enabled
        {
            set
            {
                _enabled = value;
            }
            get
            {
                return _enabled;
            }
        }

        public int gameState
        {
            set
            {
                _gameState = value;
            }
            get
            {
                return _gameState;
            }
        }

        public OnSuccessDelegate onSuccess
        {
            set
            {
                _onSuccess = value;
            }
            get
            {
                return _onSuccess;
            }
        }
        #endregion

        public MiniGame(Transform parent, TurnOverUI.ViewData viewData)
            : base(parent)
        {
            this.viewData = viewData;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public abstract void Initialize();
        /// <summary>
        /// 重新初始化
        /// </summary>
        public abstract void ReInitialize();
       
        /// <summary>
        /// Drops the parent and callback, so a disposed game no longer reports success to its view.
        /// </summary>
        public virtual void Dispose()
        {
            parent = null;
            _onSuccess = null;
        }
        /// <summary>
        /// 成功调用
        /// </summary>
        /// <param name="viewData"></param>
        public virtual void OnSuccess(TurnOverUI.ViewData viewData)
        {
            // A non-empty behaviorId is pushed as an event; a star level also sets star2 and
            // lights star 2 on the main UI.
            if (!string.IsNullOrEmpty(viewData.staticViewVo.behaviorId))
            {
                Events.EventsMgr.instance.PushEvents(viewData.staticViewVo.behaviorId);
            }
            if (viewData.staticViewVo.isStar)
            {
                MeVo.instance.star2 = true;
                AppFacde.instance.GetControler<MainUI.MainUIControler>().LightUpStar(2);
            }
            //引导任务
            Guide.GuideMgr.instance.Excute(Guide.GuideType.ClickDisplay, Events.EventsMgr.instance.curEventsDisplayId, null, null, null, null, null);
            if (_onSuccess != null) 
            {
                _onSuccess(viewData);
            }
            // gameState becomes 1 only after the callback has run.
            _gameState = 1;
        }
        public virtual void OnFailed()
        {

        }
    }

    public abstract class MiniGameDelaySuccess : MiniGame, ICallBack
    {
        public float remainTime;
        public float delayTime;
        public bool timeOut;
        private TimerEvent timerEvent;

        private bool successCancled;//入口被关闭时取消时间计时，当再次进入页面时
        public MiniGameDelaySuccess(Transform parent,TurnOverUI.ViewData viewData)
            : base(parent,viewData)
        {
             // delayTime is 0.5 seconds; remainTime is what the next timer waits for, and it is
             // reset to delayTime after each cancel or CallBack.
             timeOut = false;
            delayTime = 0.5f;
            remainTime = delayTime;
        }
        public override void Initialize()
        {
            gameState = 0;
        }
        public override void ReInitialize()
        {
            if (successCancled)
            {
                StartTime();
            }
            successCancled = false;
        }

        /// <summary>
        /// Resets the delay and removes any pending timer.
        /// </summary>
        public void CallBack()
        {
            remainTime = delayTime;
            TimeMgr.instance.Remove(timerEvent);
        }

        private void StartTime()
        {
            // -1 marks a success waiting on the timer; a remainTime of 0.5 is passed to the timer
            // as 500.
            gameState = -1;
            timerEvent=TimeMgr.instance.InvokeFunction(
                UnityLoader.Com.Loader.UIInvokeType.Initialize,
                (int)(remainTime * 1000),
                0,
                TimeOutCallBack);
        }

        private void TimeOutCallBack()
        {
            // timeOut is raised only around the OnSuccess call, so the override passes it through
            // to the base. When disabled, the success is marked cancelled so that ReInitialize
            // restarts the timer.
            if (enabled)
            {
                timeOut = true;
                gameState = 1;
                OnSuccess(viewData);
                timeOut = false;
            }
            else
            {
                successCancled = true;
                remainTime = delayTime;
            }
        }

        public override void OnSuccess(TurnOverUI.ViewData viewData)
        {
            // Only the timer's own call goes through to the base; any other call starts the delay
            // instead.
            if (timeOut)
            {
                base.OnSuccess(viewData);
            }
            else
            {
                StartTime();
            }
        }
    }
}
