/*
 * Contracts that link mini-game controllers, their views and the games inside them. A controller
 * opens a view from ViewData and keeps it through its view property. The view places that data
 * under a parent transform, tracks the current game, and handles closing and restarting. A static
 * field holds one shared current view. Games report results through a success callback that
 * carries ViewData, or through a failure call.
 */
using System.Collections.Generic;
using UnityEngine;
using Scripts.Com.Game.Module.TurnOverUI;
using Scripts.Com.Game.IO;

namespace Scripts.Com.Game.Module
{
    /// <summary>
    /// Matches IMiniGame.OnSuccess, so that method can be assigned to onSuccess.
    /// </summary>
    public delegate void OnSuccessDelegate(ViewData viewData);
    public interface ICallBack
    {
        void CallBack();
    }
    public delegate void LoadBack();
    public interface IMiniGameControler
    {
        void OpenView(ViewData viewData);
        void Reset();

        MiniGame GetCurrentMiniGame();

        IMiniGameView iMiniGameView
        {
            get;
            set;
        }
        void CloseView();
        void DestroyView();

        string URL { get; }
    }
    public interface IMiniGameView
    {
        void ReInitialize();
        void AddViewData(Transform parent, ViewData viewData);
        void CloseButtonOnClick(GameObject go);
       
        ViewData viewData
        {
            get;
            set;
        }
        Transform miniGameParent
        {
            get;
            set;
        }
        bool enableClose
        {
            get;
            set;
        }
        MiniGame currentMiniGame
        {
            get;
            set;
        }   
        void ReStart();
        void AddReStartButton();
    }
       

   
    /// <summary>
    /// Adds string-keyed Template entries and a current selection; the repeated members carry the
    /// base signatures, so one implementation can serve both interfaces.
    /// </summary>
    public interface IMiniGameView<Template> : IMiniGameView
    {

        Dictionary<string, Template> miniGameDic
        {
            get;
            set;
        }
        void ReInitialize();
        void AddViewData(Transform parent,ViewData viewData);
        void CloseButtonOnClick(GameObject go);

        ViewData viewData
        {
            get;
            set;
        }
        Transform miniGameParent
        {
            get;
            set;
        }
        Template curentSelect
        {
            get;
            set;
        }
        MiniGame currentMiniGame
        {
            get;
            set;
        }
        void ReStart();
        void AddReStartButton();
    }
    
    public static class MiniGameStaticData
    {
        /// <summary>
        /// A single process-wide slot; each assignment replaces the previous view, and it stays
        /// null until first set.
        /// </summary>
        public static IMiniGameView current;
    }
    public interface IMiniGame
    {
        OnSuccessDelegate onSuccess
        {
            get;
            set;
        }
        bool enabled
        {
            get;
            set;
        }
        int gameState
        {
            get;
            set;
        }
        void Dispose();
        void Initialize();
        void ReInitialize();

        void OnSuccess(ViewData viewData);
        void OnFailed();
      

        void RelaseResource();
    }
}
