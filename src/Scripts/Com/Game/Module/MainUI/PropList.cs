/*
 * Shows the player's held props as a horizontal row of item views under an NGUI grid. It turns
 * taps, double taps, long presses and drags on those items into selection, weapon equipping,
 * splitting and combining. The prop data list and the selected index live on the MainUIControler's
 * proxy, so they outlive this object, and the constructor rebuilds one item per entry from them.
 * propItemList must stay index-aligned with that data list, and each item's GameObject name holds
 * its index, which GetIndex parses back in the event handlers. Removals go through RemoveIndex,
 * which fixes the selection, repacks positions and names, and later unloads icons no longer used,
 * while long presses are found by a timer poll that reschedules itself from press down.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityLoader.Com.Loader;
using Scripts.Com.Game.Utils;
using Scripts.Com.Game.Vo;
using Scripts.Com.Game.Module.Target;
using Com.Game.StaticVo;
using Com.Game.StaticVo.Manager;

namespace Scripts.Com.Game.Module.MainUI
{
    /// <summary>
    /// 道具列表UIParent
    /// </summary>
    public class PropList : UIParent
    {
        /// <summary>
        /// 功能是否开启
        /// </summary>
        public bool enabled;

        /// <summary>
        /// 道具实例
        /// </summary>
        public GameObject prefabs;

        /// <summary>
        /// 道具UI列表
        /// </summary>
        public List<PropItem> propItemList;
        /// <summary>
        /// UIGrid组件
        /// </summary>
        private MyUIGrid myUIGrid;
        /// <summary>
        /// 是否已经拖动过
        /// </summary>
        private bool hasDraged;
        /// <summary>
        /// 道具列表
        /// </summary>
        private List<PropData> propDataList
        {
            // Reads through to the proxy rather than a field, so the list is shared with
            // MainUIControler and persists when this view is rebuilt.
            get
            {
                return mainUIProxy.propDataList;
            }
            set
            {
                mainUIProxy.propDataList = value;
            }
        }
        /// <summary>
        /// 右边按钮代理
        /// </summary>
        private MainUIProxy mainUIProxy;
        /// <summary>
        /// 箭头显示按钮
        /// </summary>
        public UISprite Arrow;
        /// <summary>
        /// 动画过渡组件
        /// </summary>
        private MyTweenScale myTweenScale;
        /// <summary>
        /// 当前选择道具的下标
        /// </summary>
        private int selectIndex
        {
            // -1 means nothing is selected; any other value is used directly as an index into both
            // propDataList and propItemList, so it must be in range for both.
            get
            {
                return mainUIProxy.selectIndex;
            }
            set
            {
                mainUIProxy.selectIndex = value;
            }
        }
        /// <summary>
        /// 当前选择的道具
        /// </summary>
        public StaticPropVo curentSelect
        {
            get
            {
                // Assumes selectIndex is in range whenever it is not -1; RemoveIndex and Clear
                // adjust or reset it when props go away.
                if (selectIndex != -1)
                {
                    return propDataList[selectIndex].baseAttribute;
                }
                return null;
            }
        }

        public PropItem currentItem
        {
            get
            {
                if (selectIndex != -1)
                {
                    return propItemList[selectIndex];
                }
                return null;
            }
        }
        /// <summary>
        /// 道具被选中时触发
        /// </summary>
        public PropEvent clickSelectEvent;
        /// <summary>
        /// 道具被使用时触发
        /// </summary>
        public PropEvent usePropEvent;
        /// <summary>
        /// 道具被组合时触发
        /// </summary>
        public CombinePropEvent combinePropEvent;

        /// <summary>
        /// 按压按钮的时间
        /// </summary>
        private float pressDownTime;

        /// <summary>
        /// 按下时是否已触发长按
        /// </summary>
        private bool hasLongClick;

        /// <summary>
        /// 是否处于按压状态
        /// </summary>
        private bool isPressed;

        /// <summary>
        /// 当前被按压的道具
        /// </summary>
        private GameObject currentPresss;

        /// <summary>
        /// 每个item之间的距离
        /// </summary>
        private int distanceX = 100;

        /// <summary>
        /// Added to every slot position, so slot i sits at x = i * distanceX + offset.x; with the
        /// defaults, index 2 lands at 2 * 100 + 100 = 300 and at y = offset.y.
        /// </summary>
        private Vector2 offset = new Vector2(100, 0);
        /// <summary>
        /// 长按的生效时间
        /// </summary>
        private float longPressTime = 0.3f;

        /// <summary>
        /// Reset to zero on each press down, then it accumulates the zoom-corrected drag movement.
        /// </summary>
        private Vector2 dragDelta = Vector2.one;//箭头点击光标偏移
        /// <summary>
        /// 图标资源存储列表
        /// </summary>
        private static List<string> loadedTextureList = new List<string>();
        /// <summary>
        /// 在场景中呈现的道具列表
        /// </summary>
        /// <param name="parent"></param>
        public PropList(Transform parent)
            : base(parent)
        {
            // Selection and data come from the proxy, so this has to run before anything below
            // reads propDataList or selectIndex.
            mainUIProxy = AppFacde.instance.GetControler<MainUIControler>().mainUIProxy;
            // Creates the scale tween on the grid object with a near-zero scale argument, then
            // sets its target back to full scale; ArrowOnClick later swaps the two endpoints.
            myTweenScale = MyTweenScale.Begin(parent.gameObject, 10, Vector3.one * 0.001f);
            myTweenScale.to = Vector3.one;

            // The arrow is looked up by the name Arrow under the grid's parent, and its click
            // toggles the list's size.
            Arrow = parent.parent.FindChild("Arrow").GetComponent<UISprite>();
            UIEventListener.Get(Arrow.gameObject).onClick += ArrowOnClick;

            // One prefab is loaded here and cloned for every item by CreatProp and AddProp.
            prefabs = ResMgr.instance.LocalLoad("UIPrefabs/MainUI/PropItem") as GameObject;
            propItemList = new List<PropItem>();
            myUIGrid = parent.GetComponent<MyUIGrid>();
            // Children left under the grid are cleared before rebuilding, and the arrow stays
            // hidden until CreatProp adds at least one item.
            UIComman.Clear(parent, true);
            Arrow.enabled = false;

            // Rebuilds one view per stored entry at that entry's own index, which keeps the item
            // list aligned with the data list.
            for (int i = 0, count = propDataList.Count; i < count; i++)
            {
                CreatProp(propDataList[i], i);
            }
            // Passing 0 as the old index makes item 0 run OnLeave before the stored selection runs
            // OnSelect; if the selection is 0, the same item gets both calls in that order.
            RefleshSelect(0, selectIndex);
        }

        /// <summary>
        /// 刷新选择实例
        /// </summary>
        /// <param name="oldIndex"></param>
        /// <param name="currentSelect"></param>
        public void RefleshSelect(int oldIndex, int currentSelect)
        {
            // Both indices are range checked against the item list, so -1 or an index past the end
            // is skipped rather than thrown on.
            if (oldIndex != -1 && propItemList.Count > oldIndex)
            {
                propItemList[oldIndex].OnLeave();
            }
            if (currentSelect != -1 && propItemList.Count > currentSelect)
            {
                propItemList[currentSelect].OnSelect();
            }
            // Reads the stored selectIndex through curentSelect, not the currentSelect argument; a
            // selected prop with attack above 0 becomes the player's current weapon.
            if (curentSelect != null && curentSelect.attack > 0)
            {
                MeVo.instance.curWeaponVo = curentSelect;
            }
        }

        /// <summary>
        /// 箭头点击显示隐藏
        /// </summary>
        /// <param name="go"></param>
        protected virtual void ArrowOnClick(GameObject go)
        {
            if (!enabled)
            {
                return;
            }
            // The sprite name doubles as the state: LeftArrow means the list is at full size, so a
            // click shrinks it to 0.001 scale and flips the sprite to RightArrow; any other name
            // expands it again.
            if (Arrow.spriteName == "LeftArrow")
            {
                myTweenScale.form = Vector3.one;
                myTweenScale.to = Vector3.one * 0.001f;
                Arrow.spriteName = "RightArrow";
            }
            else
            {
                myTweenScale.to = Vector3.one;
                myTweenScale.form = Vector3.one * 0.001f;
                Arrow.spriteName = "LeftArrow";
            }
            // Restarts the tween on the grid after its endpoints were set above; form and to are
            // the component's own field names.
            MyTweenScale.Begin(parent.gameObject, 10, myTweenScale.form);
            SoundsMgr.instance.ClickPlay();
        }

        /// <summary>
        /// 清楚道具
        /// </summary>
        public void Clear()
        {
            // Empties the shared data list and the local items, clears the selection and current
            // weapon, then clears the grid's children through UIComman.Clear; loadedTextureList is
            // left as it is, so no icons are unloaded here.
            propDataList.Clear();
            propItemList.Clear();
            selectIndex = -1;
            MeVo.instance.curWeaponVo = null;
            UIComman.Clear(parent.transform, true);
            Arrow.enabled = false;
        }

        /// <summary>
        /// Builds the view for an entry that is already in propDataList at index; unlike AddProp it
        /// does not touch the data list, so callers must have stored the entry there first.
        /// </summary>
        public void CreatProp(PropData propData, int index)
        {
            GameObject tmpObj = NGUITools.AddChild(parent, prefabs);
            PropItem item = new PropItem(tmpObj.transform);
            // Position and name both encode the index: index 3 goes to x = 3 * 100 + 100 = 400 and
            // is named "3", which GetIndex later parses in the event handlers.
            item.parent.transform.localPosition = new Vector3(index * distanceX + offset.x, offset.y, 0);
            item.parent.name = index.ToString();
            propItemList.Add(item);
            item.Update(propData);

            // Each new item is wired to the four handlers; they find the item by its name, so the
            // name must stay equal to its list index.
            UIEventListener.Get(item.parent).onClick += PropItemOnClick;
            UIEventListener.Get(item.parent).onDoubleClick += PropItemOnDoubleClick;
            UIEventListener.Get(item.parent).onDrag += PropItemOnDrag;
            UIEventListener.Get(item.parent).onPress += PropItemOnPress;

            // Flags the grid to reposition its children.
            myUIGrid.repositionNow = true;
            Arrow.enabled = true;
            // Records the icon in the static list so RelaseTexture can later unload it; a name
            // already present is skipped, so each icon appears once.
            if (!loadedTextureList.Contains(propData.baseAttribute.icon))
            {
                loadedTextureList.Add(propData.baseAttribute.icon);
            }
        }

        /// <summary>
        /// 添加道具
        /// </summary>
        /// <param name="propData"></param>
        public void AddProp(PropData propData)
        {
            // Appends to the shared data list first, so Count - 1 is the new item's index: with 2
            // props already held, the new one becomes index 2 at x = 300.
            propDataList.Add(propData);
            GameObject tmpObj = NGUITools.AddChild(parent, prefabs);
            PropItem item = new PropItem(tmpObj.transform);
            item.parent.transform.localPosition = new Vector3((propDataList.Count - 1) * distanceX + offset.x, offset.y, 0);
            item.parent.name = (propDataList.Count - 1).ToString();
            propItemList.Add(item);
            item.Update(propData);

            UIEventListener.Get(item.parent).onClick += PropItemOnClick;
            UIEventListener.Get(item.parent).onDoubleClick += PropItemOnDoubleClick;
            UIEventListener.Get(item.parent).onDrag += PropItemOnDrag;
            UIEventListener.Get(item.parent).onPress += PropItemOnPress;

            myUIGrid.repositionNow = true;
            Arrow.enabled = true;
            if (!loadedTextureList.Contains(propData.baseAttribute.icon))
            {
                loadedTextureList.Add(propData.baseAttribute.icon);
            }
        }

        /// <summary>
        /// 在列表中找到正使用的所有图片资源
        /// </summary>
        /// <returns></returns>
        public List<string> GetUsedList()
        {
            // Collects the distinct icon names of the props currently held; three props with icons
            // a, a and c give [a, c].
            int count = propDataList.Count;
            List<string> usedlist = new List<string>();
            for (int i = 0; i < count; i++)
            {
                if (!usedlist.Contains(propDataList[i].baseAttribute.icon))
                {
                    usedlist.Add(propDataList[i].baseAttribute.icon);
                }
            }
            return usedlist;
        }

        /// <summary>
        /// 获得可以被释放的图片列表
        /// </summary>
        /// <returns></returns>
        public List<string> GetRelaseList()
        {
            // Returns the loaded icons that no current prop uses: loaded [a, b, c] with used [a,
            // c] gives [b].
            List<string> usedList = GetUsedList();
            List<string> relaselist = new List<string>();
            for (int i = 0, length = loadedTextureList.Count; i < length; i++)
            {
                if (!usedList.Contains(loadedTextureList[i]))
                {
                    relaselist.Add(loadedTextureList[i]);
                }
            }
            return relaselist;
        }


        /// <summary>
        /// 使用道具
        /// </summary>
        public void UseItem()
        {
            // Does nothing when there is no selection or when the prop's useTimes is 0.
            if (selectIndex == -1)
            {
                return;
            }
            if (propDataList[selectIndex].baseAttribute.useTimes == 0)
            {
                return;
            }
            // Counts the use and refreshes the item before the limit check, so with useTimes 3 the
            // third call brings the count to 3 and removes the prop.
            propDataList[selectIndex].curentUseTimes++;
            propItemList[selectIndex].Update(propDataList[selectIndex]);
            if (propDataList[selectIndex].baseAttribute.useTimes == propDataList[selectIndex].curentUseTimes)
            {
                RemoveIndex(selectIndex);
            }
        }
        /// <summary>
        /// 移除当前选择的道具
        /// </summary>
        public void RemoveItem()
        {
            if (selectIndex == -1)
            {
                return;
            }
            RemoveIndex(selectIndex);
        }

        /// <summary>
        /// 移除指定的道具
        /// </summary>
        /// <param name="index"></param>
        public void RemoveIndex(int index)
        {
            // The selection is fixed before removal. Removing the selected prop clears the
            // selection, the current weapon and both hand models; removing one before it shifts
            // the selection down, so selected 3 with 1 removed leaves selected 2, which is the
            // same prop.
            if (index == selectIndex)
            {
                selectIndex = -1;
                MeVo.instance.curWeaponVo = null;
                AppMap.instance.me.changeLeftWeapon(null, Vector3.zero, Vector3.zero, Vector3.zero);
                AppMap.instance.me.changeRightWeapon(null, Vector3.zero, Vector3.zero, Vector3.zero);
            }
            else if (index < selectIndex)
            {
                selectIndex--;
            }
            // Data and item are removed at the same index to keep the two lists aligned; the
            // item's GameObject is then destroyed, and the rest are repacked so their names match
            // their new indices.
            propDataList.RemoveAt(index);
            PropItem removedItem = propItemList[index];
            propItemList.RemoveAt(index);

            GameObject.Destroy(removedItem.parent);
            ResetItemPosition();
            // Hides the arrow when the last prop goes; unused icons are released later by the
            // timer call below, whose 1000 the existing comment calls one second.
            if (propDataList.Count == 0)
            {
                Arrow.enabled = false;
            }
            /* 延迟一秒去释放没有使用的资源 */
            TimeMgr.instance.InvokeFunction(
                UIInvokeType.Initialize,
                1000,
                1000,
                RelaseTexture
                );
        }

        /// <summary>
        /// 释放没有使用的图片资源
        /// </summary>
        void RelaseTexture()
        {
            // Unloads each loaded icon that no current prop uses through ResMgr under
            // Textures/PropIcon/, drops it from the static list, then asks Unity to free unused
            // assets.
            List<string> relaseList = GetRelaseList();
            for (int i = 0, listLength = relaseList.Count; i < listLength; i++)
            {
                ResMgr.instance.UnloadObject("Textures/PropIcon/" + relaseList[i]);
                loadedTextureList.Remove(relaseList[i]);
            }
            Resources.UnloadUnusedAssets();
            relaseList.Clear();
            relaseList = null;
        }

        /// <summary>
        /// 释放所有图片资源
        /// </summary>
        public void UnLoadAllLoadedTexture()
        {
            // Each pass removes entry 0, so after Count passes the static list is empty; indexing
            // by i would skip entries as the list shrinks.
            for (int tmpListLength = loadedTextureList.Count, i = 0; i < tmpListLength; i++)
            {
                UIComman.Clear(parent.transform, true);
                ResMgr.instance.UnloadObject("Textures/PropIcon/" + loadedTextureList[0]);
                loadedTextureList.RemoveAt(0);
            }
        }

        /// <summary>
        /// 通过id找寻已获得的道具
        /// </summary>
        /// <returns></returns>
        public UIParent FindItemById(string id)
        {
            // Returns the item for the first data entry whose id matches; with no match it logs an
            // error and returns null.
            for (int i = 0, length = propDataList.Count; i < length; i++)
            {
                if (propDataList[i].baseAttribute.id == id)
                {
                    return propItemList[i];
                }
            }
            Debug.LogError("未在背包中找到指定id的道具");
            return null;
        }

        #region 单击

        /// <summary>
        /// 道单击事件
        /// </summary>
        /// <param name="go"></param>
        public virtual void PropItemOnClick(GameObject go)
        {
            // A click that ends a long press is ignored, because hasLongClick stays true until the
            // next press down resets it.
            if (!enabled || hasLongClick)
            {
                return;
            }

            // The current weapon and both hand models are cleared on every accepted click, so
            // deselecting, or switching to a prop with no attack, leaves the player empty-handed.
            MeVo.instance.curWeaponVo = null;
            AppMap.instance.me.changeLeftWeapon(null, Vector3.zero, Vector3.zero, Vector3.zero);
            AppMap.instance.me.changeRightWeapon(null, Vector3.zero, Vector3.zero, Vector3.zero);

            int curentIndex = GetIndex(go.name);
            // Clicking a different item moves the selection and reports one PropUse target;
            // clicking the selected item again only deselects it.
            if (selectIndex != curentIndex)
            {
                if (selectIndex != -1)
                {
                    propItemList[selectIndex].OnLeave();
                }
                selectIndex = curentIndex;
                propItemList[selectIndex].OnSelect();
                TargetMgr.instance.Excute(TargetConditionType.PropUse, null, null, 1);

                // Props with attack above 0 become the current weapon; curentSelect is non-null
                // here because selectIndex was just set to a valid index.
                if (curentSelect.attack > 0)
                {
                    MeVo.instance.curWeaponVo = curentSelect;
                    // leftPutInfo holds three '|'-separated parts, each with three comma-separated
                    // numbers, read in order as position, rotation and scale, for example
                    // "0,0.1,0|0,90,0|1,1,1". InvariantCulture makes '.' the decimal point on
                    // every device locale, and fewer parts or numbers throw.
                    if (!StringUtils.isEmpty(curentSelect.leftPutInfo))
                    {
                        string[] lineSplit = curentSelect.leftPutInfo.Split('|');
                        string[] v3Str = lineSplit[0].Split(',');
                        Vector3 position = new Vector3(float.Parse(v3Str[0], CultureInfo.InvariantCulture), float.Parse(v3Str[1], CultureInfo.InvariantCulture), float.Parse(v3Str[2], CultureInfo.InvariantCulture));

                        v3Str = lineSplit[1].Split(',');
                        Vector3 rotation = new Vector3(float.Parse(v3Str[0], CultureInfo.InvariantCulture), float.Parse(v3Str[1], CultureInfo.InvariantCulture), float.Parse(v3Str[2], CultureInfo.InvariantCulture));

                        v3Str = lineSplit[2].Split(',');
                        Vector3 scale = new Vector3(float.Parse(v3Str[0], CultureInfo.InvariantCulture), float.Parse(v3Str[1], CultureInfo.InvariantCulture), float.Parse(v3Str[2], CultureInfo.InvariantCulture));

                        AppMap.instance.me.changeLeftWeapon(UrlUtils.ModelUrl(curentSelect.modelUrl),
                            position,
                            rotation,
                            scale
                            );
                    }
                    // The right hand reads the same format from rightPutInfo, and both hands load
                    // the same modelUrl.
                    if (!StringUtils.isEmpty(curentSelect.rightPutInfo))
                    {
                        string[] lineSplit = curentSelect.rightPutInfo.Split('|');
                        string[] v3Str = lineSplit[0].Split(',');
                        Vector3 position = new Vector3(float.Parse(v3Str[0], CultureInfo.InvariantCulture), float.Parse(v3Str[1], CultureInfo.InvariantCulture), float.Parse(v3Str[2], CultureInfo.InvariantCulture));

                        v3Str = lineSplit[1].Split(',');
                        Vector3 rotation = new Vector3(float.Parse(v3Str[0], CultureInfo.InvariantCulture), float.Parse(v3Str[1], CultureInfo.InvariantCulture), float.Parse(v3Str[2], CultureInfo.InvariantCulture));

                        v3Str = lineSplit[2].Split(',');
                        Vector3 scale = new Vector3(float.Parse(v3Str[0], CultureInfo.InvariantCulture), float.Parse(v3Str[1], CultureInfo.InvariantCulture), float.Parse(v3Str[2], CultureInfo.InvariantCulture));

                        AppMap.instance.me.changeRightWeapon(UrlUtils.ModelUrl(curentSelect.modelUrl),
                            position,
                            rotation,
                            scale
                            );
                    }
                }
            }
            else
            {
                propItemList[selectIndex].OnLeave();//当再次点击取消选中状态时
                selectIndex = -1;
            }
            // Listeners hear only about a new selection, never about a deselection.
            if (clickSelectEvent != null && selectIndex != -1)
            {
                clickSelectEvent(propDataList[selectIndex]);
            }
            SoundsMgr.instance.ClickPlay();
            // Clears any drag flag left over from this press.
            hasDraged = false;
        }

        /// <summary>
        /// 重新设置每个道具的位置
        /// </summary>
        public void ResetItemPosition()
        {
            // Slot positions and names are rewritten from list order, so after a removal every
            // item sits at i * distanceX + offset.x and is named i again.
            for (int i = 0, length = propItemList.Count; i < length; i++)
            {
                propItemList[i].localPosition = new Vector3(i * distanceX + offset.x, offset.y, 0);
                propItemList[i].parent.name = i.ToString();
            }
        }

        #endregion

        #region 双击

        /// <summary>
        /// 道具双击事件
        /// </summary>
        /// <param name="go"></param>
        public virtual void PropItemOnDoubleClick(GameObject go)
        {
            if (!enabled)
            {
                return;
            }
            int index = GetIndex(go.name);
            PropData propData = propDataList[index];
            #region 如果可分解，进行分解操作
            // A prop with a non-empty open string is split. Listeners are told first, the prop is
            // removed, then each '|'-separated id in open is looked up and added as a new prop, so
            // "p1|p2" yields two props. propData was read before removal, so it is still usable
            // afterwards.
            if (!string.IsNullOrEmpty(propData.baseAttribute.open))
            {
                if (usePropEvent != null)
                {
                    usePropEvent(propData);
                }
                RemoveIndex(index);
                string[] targets = propData.baseAttribute.open.Split('|');
                PropData tmpPropData;
                StaticPropVo targetPropVo;
                // Ids with no static entry are logged and skipped; the others are still added, and
                // each one counts one PropOpen target.
                foreach (string id in targets)
                {
                    targetPropVo = FindStaticPropById(id);
                    if (targetPropVo != null)
                    {
                        tmpPropData = new PropData(targetPropVo);
                        AppFacde.instance.GetControler<MainUIControler>().AddProp(tmpPropData.baseAttribute);
                        TargetMgr.instance.Excute(TargetConditionType.PropOpen, null, null, 1);
                    }
                    else
                    {
                        Debug.Log("分解物品时未找到指定Id " + id + " 的道具");
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// 道具长按事件
        /// </summary>
        /// <param name="go"></param>
        public void PropOnLongClick(GameObject go)
        {
            // Shows no detail panel after a drag; CalculateLongPress has already set hasLongClick
            // by then, so the click on release is ignored too.
            if (hasDraged)
            {
                return;
            }
            int index = GetIndex(go.name);
            // Clears addToProp on the data before it goes to the prop panel, and the main UI's
            // prop list and buttons are hidden while that panel shows.
            propDataList[index].addToProp = false;
            AppFacde.instance.GetControler<PropUI.PropUIControler>().ShowProp(propDataList[index]);//显示物品fullview
            AppFacde.instance.GetControler<MainUIControler>().baseView.HideProp();
            AppFacde.instance.GetControler<MainUIControler>().baseView.HideButton();
            SoundsMgr.instance.ClickPlay();
        }

        /// <summary>
        /// 通过id获得道具的信息
        /// </summary>
        /// <returns></returns>
        public StaticPropVo FindStaticPropById(string id)
        {
            return BaseDataMgr.instance.GetPropVo(id);
        }

        #endregion

        #region 道具拖动及长按响应事件

        /// <summary>
        /// 道具拖动响应
        /// </summary>
        /// <param name="go"></param>
        /// <param name="delta"></param>
        public virtual void PropItemOnDrag(GameObject go, Vector2 delta)
        {
            if (!enabled)
            {
                return;
            }
            hasDraged = true;
            // Screen-pixel deltas are divided by the smaller ratio of screen size to
            // NGUIPixelFix's current size: a 1920x1080 screen over 960x540 gives zoom 2, so a 10
            // pixel move shifts the item 5 units. Only x changes, which keeps the item on its row.
            float zoom = Mathf.Min(Screen.width / NGUIPixelFix.currentPixelSize_x, Screen.height / NGUIPixelFix.currentPixelSize_y);
            go.transform.localPosition += new Vector3(delta.x / zoom, 0, 0);
            dragDelta += (delta / zoom);
        }

        /// <summary>
        /// 判断道具是否处于长按时间之内
        /// </summary>
        private void CalculateLongPress()
        {
            // Polls while a press is held: once more than longPressTime (0.3 s of Time.time) has
            // passed since press down, it fires the long press and stops; otherwise it reschedules
            // itself while still pressed. A release with the list enabled nulls currentPresss,
            // which also ends the poll here.
            if (currentPresss == null)
            {
                return;
            }
            float tmpTime = Time.time - pressDownTime;
            if (tmpTime > longPressTime)
            {
                hasLongClick = true;
                PropOnLongClick(currentPresss);
            }
            if (isPressed && !hasLongClick)
            {
                TimeMgr.instance.InvokeFunction(
                    UIInvokeType.Initialize,
                    10,
                    10,
                    CalculateLongPress
                    );
            }
        }

        /// <summary>
        /// 道具按压事件
        /// </summary>
        /// <param name="go"></param>
        /// <param name="state"></param>
        public virtual void PropItemOnPress(GameObject go, bool state)
        {
            if (state)
            {
                dragDelta = Vector2.zero;//当开始按压时，将光标偏移置为零
            }
            isPressed = state;
            currentPresss = go;
            if (!enabled)
            {
                return;
            }
            int index = GetIndex(go.name);

            PropData propData = propDataList[index];
            propItemList[index].SetOnDrag(state);
            if (state)
            {
                // Press down resets the long-press flag and the start time, then starts the poll;
                // release clears currentPresss instead.
                hasLongClick = false;
                pressDownTime = Time.time;
                TimeMgr.instance.InvokeFunction(
                    UIInvokeType.Initialize,
                    10,
                    10,
                    CalculateLongPress
                    );
            }
            else
            {
                currentPresss = null;
            }
            // 当放开按键时
            if (!state && hasDraged)
            {
                // After a drag, the drop slot is worked out from where the item was let go, and
                // the item is snapped back to its own slot before anything else; a drop on its own
                // slot ends here.
                hasDraged = false;
                int tmpIndex = GetIndex(go.transform.localPosition);

                go.transform.localPosition = new Vector3(index * distanceX + this.offset.x, this.offset.y, 0);
                if (tmpIndex == index)
                {
                    return;
                }
                #region 合成道具
                // Combining needs a drop slot inside the list and a non-empty mix string. mix is
                // read as target id|result id, so "A|B" dragged onto the prop with id A produces
                // B.
                if (tmpIndex >= 0 && tmpIndex < propDataList.Count && !string.IsNullOrEmpty(propData.baseAttribute.mix))
                {
                    string[] targets = propData.baseAttribute.mix.Split('|');
                    if (targets[0] == propDataList[tmpIndex].baseAttribute.id)
                    {
                        if (combinePropEvent != null)
                        {
                            // The event fires before removal so it still sees both props.
                            combinePropEvent(propDataList[index], propDataList[tmpIndex]);
                        }
                        // The higher index is removed first so the lower one still points at the
                        // same prop: index 3 dropped onto index 1 removes 3, then 1. Removing 1
                        // first would shift the prop at 3 down to 2.
                        if (index > tmpIndex)
                        {
                            RemoveIndex(index);
                            RemoveIndex(tmpIndex);
                        }
                        else
                        {
                            RemoveIndex(tmpIndex);
                            RemoveIndex(index);
                        }
                        // The result is looked up after both sources are removed; a missing id is
                        // logged and nothing is added.
                        StaticPropVo targetPropVo = FindStaticPropById(targets[1]);
                        if (targetPropVo != null)
                        {
                            PropData tmpPropData = new PropData(targetPropVo);
                            AppFacde.instance.GetControler<MainUIControler>().AddProp(tmpPropData.baseAttribute);
                            TargetMgr.instance.Excute(TargetConditionType.PropMix, null, null, 1);
                        }
                        else
                        {
                            Debug.Log("合成物品时未找到指定Id " + targets[1] + " 的道具");
                        }
                        return;
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Item names are their list index, as set in CreatProp, AddProp and ResetItemPosition; a
        /// name that is not an integer makes int.Parse throw.
        /// </summary>
        private int GetIndex(string name)
        {
            return int.Parse(name);
        }

        /// <summary>
        /// Rounds to the nearest integer with exact halves going down: 2.7 gives 3, 2.5 and 2.2
        /// give 2, and a whole 4.0 stays 4.
        /// </summary>
        private int Upbondder(float value)
        {
            int intValue = (int)value;
            if (value == intValue)
            {
                return intValue;
            }
            if ((value - intValue) > 0.5)
            {
                return intValue + 1;
            }
            return intValue;
        }

        /// <summary>
        /// Maps an x position back to a slot, rounding to the nearest with .5 going down. With
        /// offset 100 and spacing 100, x = 260 gives 1.6, whose fraction 0.6 exceeds 0.5, so 2.6
        /// truncates to 2; x = 240 gives 1.4, which truncates to 1. The drop code rejects results
        /// outside the list.
        /// </summary>
        private int GetIndex(Vector3 position)
        {
            return (int)((position.x - offset.x) / distanceX % 1 <= 0.5 ? (position.x - offset.x) / distanceX : (position.x - offset.x) / distanceX + 1);
        }

        #endregion

        /// <summary>
        /// Nothing to do per update; all work runs from the event handlers and timer callbacks.
        /// </summary>
        public override void Update()
        {
        }

    }
}
