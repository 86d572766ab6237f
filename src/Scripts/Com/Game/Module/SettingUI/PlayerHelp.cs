/*
 * Pages through three help images by swiping, with a row of dots marking the current image. The
 * current index is stored in PointList, so swipes here and dot clicks there share it. A release
 * after a horizontal drag of more than 10 steps one image, clamped to the first and last.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityLoader.Com.Loader;
using UIComman;

namespace Scripts.Com.Game.Module.SettingUI
{
    public class PlayerHelp : UIParent
    {
        GameObject DragCollider;
        Vector2 dragDelta = Vector2.zero;
        List<string> textureNameList;
        UISprite HelpSprite;
        PointList pointList;

        GameObject prefabs;
        public PlayerHelp(Transform parent)
            : base(parent)
        {
            DragCollider = parent.FindChild("DragCollider").gameObject;
            UIEventListener.Get(DragCollider).onDrag += OnDrag;
            UIEventListener.Get(DragCollider).onPress += OnPress;
            textureNameList = new List<string>();
            textureNameList.Add("0");
            textureNameList.Add("1");
            textureNameList.Add("2");
            prefabs = ResMgr.instance.LocalLoad("UIPrefabs/SettingUI/Point") as GameObject;
            pointList = new PointList(parent.FindChild("PointList"), prefabs, textureNameList.Count);
            HelpSprite = parent.FindChild("HelpSprite").GetComponent<UISprite>();
            HelpSprite.spriteName = textureNameList[0];
            HelpSprite.MakePixelPerfect();
        }


        /// <summary>
        /// Kept in PointList.currentSelectIndex so that dot clicks and swipes agree.
        /// </summary>
        int selectIndex 
        {
            get
            {
                return pointList.currentSelectIndex;
            }
            set
            {
                pointList.currentSelectIndex = value;
            }
        }

        private void OnDrag(GameObject go, Vector2 delta)
        {
            dragDelta += delta;
        }

        private void OnPress(GameObject go, bool isPress)
        {
            if (isPress)
            {
 
            }
            else
            {
                
                // A rightward drag of more than 10 goes back and a leftward one goes forward;
                // smaller drags change nothing, and the sum is cleared on every release.
                if (dragDelta.x > 10)
                {
                    selectIndex = Mathf.Max(0, selectIndex - 1);
                    OnIndexChange(selectIndex);
                    pointList.SelectIndex(selectIndex);
                }
                else if (dragDelta.x < -10)
                {
                    selectIndex = Mathf.Min(textureNameList.Count - 1, selectIndex + 1);
                    OnIndexChange(selectIndex);
                    pointList.SelectIndex(selectIndex);
                }
                dragDelta = Vector2.zero;
            }
        }

        public void OnIndexChange(int index)
        {
            HelpSprite.spriteName = textureNameList[index];
            HelpSprite.MakePixelPerfect();
        }

        /// <summary>
        /// Runs when the garbage collector finalizes this object, not when the panel closes.
        /// </summary>
        ~PlayerHelp()
        {
            Instance<ResourcePositionManager>.instance.EnqueueLocation("UIPrefabs/SettingUI/Point");
        }
    }
}
