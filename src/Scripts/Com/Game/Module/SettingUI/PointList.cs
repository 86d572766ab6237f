/*
 * Builds a row of indicator dots from a prefab and tracks which one is highlighted. Clicking a dot
 * highlights it and tells the PlayerHelp of the settings view to show the matching image.
 */
using UnityEngine;
using System.Collections.Generic;
using Com.Game;

namespace Scripts.Com.Game.Module.SettingUI
{
    public class PointList:UIParent
    {
        public List<Point> pointList;
        public int count = 3;
        public int currentSelectIndex;

        public Vector3 distance = new Vector3(20, 0, 0);
        Vector3 offset = new Vector3(0, -111, 0);

        public PointList(Transform parent, GameObject prefabs, int count)
            : base(parent)
        {
            this.count = count;
            UIComman.Clear(parent, true);
            // Centers the row: with count 3 and spacing 20 the dots sit at x -20, 0 and 20, all
            // shifted down by 111.
            Vector3 beginPosition = -((count - 1) / 2f) * distance;
            pointList = new List<Point>();
            GameObject pointGameObject;
            Point subPoint;
            for (int i = 0; i < count; i++)
            {
                pointGameObject = NGUITools.AddChild(parent.gameObject , prefabs);
                subPoint = new Point(pointGameObject.transform);
                subPoint.localPosition = beginPosition + distance * i + offset;
                // The dot's index is stored in its name for OnClick to parse.
                subPoint.parent.name = i.ToString();
                UIEventListener.Get(subPoint.parent).onClick += OnClick;
                pointList.Add(subPoint);
            }

            pointList[currentSelectIndex].OnSelect();
        }

        /// <summary>
        /// Clears every dot before highlighting, so it works whatever was highlighted before.
        /// </summary>
        public void SelectIndex(int selectIndex)
        {
            for (int i = 0; i < count; i++)
            {
                pointList[i].OnLeave();
            }
            pointList[selectIndex].OnSelect();
            currentSelectIndex = selectIndex;
        }

        /// <summary>
        /// Only the previous dot and the new dot are toggled here.
        /// </summary>
        void OnClick(GameObject go)
        {
            int index=int.Parse(go.name);
            pointList[currentSelectIndex].OnLeave();
            currentSelectIndex = index;
            pointList[currentSelectIndex].OnSelect();
            AppFacde.instance.GetControler<SettingUIControler>().baseView.playerHelp.OnIndexChange(currentSelectIndex);
        }

    }
}
