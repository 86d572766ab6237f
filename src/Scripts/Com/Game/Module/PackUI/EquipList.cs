/*
 * Builds and refreshes the horizontal row of weapon cells on the pack screen, one EquipItem per
 * entry of the equipment list held by PackUIControler's PackProxy. The constructor loads the
 * shared cell prefab and both atlases before Initialize creates the cells, because each cell's
 * Update reads those atlases. Initialize runs again whenever the screen is re-entered, and
 * UpdateUI only refreshes cells that already exist. Clicks on a cell's weapon area change the
 * selection, while drags and presses there are passed on to the drag panel. HideNoneSelected and
 * ShowAll toggle the cells around the view's animations.
 */
using System.Collections.Generic;
using UnityEngine;
using Scripts.Com.Game.Module.SelectChapterUI;
using Scripts.Com.Game.IO.DataSave;
using Scripts.Com.Game.Vo;


namespace Scripts.Com.Game.Module.PackUI
{
    public class EquipList : SelectList
    {
        /// <summary>
        /// 武器顺序
        /// </summary>
        public List<EquipItem> equipItemList;
        /// <summary>
        /// 每个间隔的距离
        /// </summary>
        public static Vector2 offset = new Vector2(0, -150);

        /// <summary>
        /// 武器预制体（所有武器公用一个预制体）
        /// </summary>
        public GameObject prefabs;

        /// <summary>
        /// 竖向背景
        /// </summary>
        private GameObject Background;

        /// <summary>
        /// 武器的总数量
        /// </summary>
        private int equipCount;



        /// <summary>
        /// 图集
        /// </summary>
        public static UIAtlas BWAtlas;
        /// <summary>
        /// Static so EquipItem.Update can read them; RelasePrefabs clears both.
        /// </summary>
        public static UIAtlas CAtlas;

        /// <summary>
        /// 定义全局变量，方便其他脚本使用
        /// </summary>
        public List<EquipData> equipDataList
        {
            // Reads and writes go straight to PackProxy, so this is the same list object PackProxy
            // took from the loaded equipment data.
            get
            {
                return AppFacde.instance.GetControler<PackUIControler>().packProxy.equipDataList;
            }

            set
            {
                AppFacde.instance.GetControler<PackUIControler>().packProxy.equipDataList = value;
            }
        }

        public EquipList(Transform parent)
            : base(parent)
        {
            equipDataList = AppFacde.instance.GetControler<PackUIControler>().packProxy.equipDataList;
            prefabs = UnityLoader.Com.Loader.ResMgr.instance.LocalLoad("UIPrefabs/PackUI/EquipItem") as GameObject;
            BWAtlas = (UnityLoader.Com.Loader.ResMgr.instance.LocalLoad("UIPrefabs/Comman/CommanBW") as GameObject).GetComponent<UIAtlas>();
            CAtlas = (UnityLoader.Com.Loader.ResMgr.instance.LocalLoad("UIPrefabs/Comman/Comman") as GameObject).GetComponent<UIAtlas>();


            // Created before Initialize, which clears and refills it.
            equipItemList = new List<EquipItem>();
            Initialize();

        }

        /// <summary>
        /// 再次进入该界面的时候，需要初始化，恢复至原始状态
        /// </summary>
        public override void Initialize()
        {
            myDragPanel.ResetDragPanel();
            UIComman.Clear(parent.transform, true);
            equipItemList.Clear();
            //体现该值的独立性
            equipCount = equipDataList.Count;

            count = equipCount;

            EquipItem equipItem;
            GameObject go;
            // equipCount is a snapshot taken here. UpdateUI, HideNoneSelected and ShowAll loop up
            // to it, so equipment added later through PackProxy.AddEquip appears only after
            // Initialize runs again.
            for (int i = 0; i < equipCount; i++)
            {

                go = NGUITools.AddChild(parent, prefabs);
                // SelectOnClick and EquipItem.ButtonOnClick parse this name back to find the data
                // entry.
                go.name = i.ToString();
                equipItem = new EquipItem(go.transform);
                // Cells are spaced along x by SelectList's distance.x.
                equipItem.localPosition = new Vector3(distance.x * i, 0, 0);
                equipItem.Update(equipDataList[i]);
                equipItemList.Add(equipItem);
                // Listeners sit on the weapon area. Drag and press events are re-sent to the drag
                // panel's collider so that swiping over a cell still scrolls the list.
                UIEventListener.Get(equipItem.equip.parent).onClick += SelectOnClick;
                UIEventListener.Get(equipItem.equip.parent).onDrag += EquipOnDrag;
                UIEventListener.Get(equipItem.equip.parent).onPress += EquipOnPress;

                equipItemList[i].SelectSprite.enabled = false;
            }

            myDragPanel.ReSetCount(equipCount);
            base.Initialize();

            // A selectIndex of -1 means nothing is selected; any other value must be a valid index
            // into equipItemList.
            if (AppFacde.instance.GetControler<PackUIControler>().packProxy.selectIndex != -1)
            {
                equipItemList[AppFacde.instance.GetControler<PackUIControler>().packProxy.selectIndex].SelectSprite.enabled = true;
            }
        }

        /// <summary>
        /// 武器拖动传递
        /// </summary>
        /// <param name="go"></param>
        /// <param name="delta"></param>
        private void EquipOnDrag(GameObject go, Vector2 delta)
        {

            myDragPanel.dragCollider.SendMessage("OnDrag", delta);
        }

        /// <summary>
        /// 武器按下信息
        /// </summary>
        /// <param name="go"></param>
        /// <param name="state"></param>
        private void EquipOnPress(GameObject go, bool state)
        {
            myDragPanel.dragCollider.SendMessage("OnPress", state);
        }

        /// <summary>
        /// 武器点击事件
        /// </summary>
        private void SelectOnClick(GameObject go)
        {
            int index = int.Parse(go.transform.parent.name);
            // Locked weapons cannot be selected, and clicking the selected one does nothing. A new
            // selection refreshes the pack UI and saves the new selectIndex.
            if (!equipDataList[index].isOpen)
            {
                return;
            }
            if (AppFacde.instance.GetControler<PackUIControler>().packProxy.selectIndex != index)
            {
                AppFacde.instance.GetControler<PackUIControler>().packProxy.selectIndex = index;
                AppFacde.instance.GetControler<PackUIControler>().UpdateUI();
                SaveDataTools.GameData.Save<EquipDataHandle>();
            }
        }

        /// <summary>
        /// 更新UI
        /// </summary>
        public void UpdateUI()
        {
            // Clears every highlight first, so only the selected cell stays highlighted.
            for (int i = 0; i < equipCount; i++)
            {

                equipItemList[i].Update(equipDataList[i]);
                //去掉选中状态
                equipItemList[i].SelectSprite.enabled = false;
            }
            if (AppFacde.instance.GetControler<PackUIControler>().packProxy.selectIndex != -1)
            {
                equipItemList[AppFacde.instance.GetControler<PackUIControler>().packProxy.selectIndex].SelectSprite.enabled = true;
            }

        }

        /// <summary>
        /// 隐藏其他非选中的武器
        /// </summary>
        public void HideNoneSelected()
        {
            for (int i = 0; i < equipCount; i++)
            {
                // Keeps only the cell at SelectList's curentshowIndex active.
                if (curentshowIndex != i)
                {
                    equipItemList[i].SetActive(false);
                }
                else
                {
                    equipItemList[i].SetActive(true);
                }
            }
        }


        /// <summary>
        /// 显示所有武器
        /// </summary>
        public void ShowAll()
        {
            for (int i = 0; i < equipCount; i++)
            {
                equipItemList[i].SetActive(true);
            }
        }

        ~EquipList()
        {
            RelasePrefabs();
            Debug.Log("~EquipList called!");

        }

        /// <summary>
        /// Also called from the finalizer. BWAtlas and CAtlas are static, so clearing them here
        /// affects every EquipItem until another EquipList loads them.
        /// </summary>
        public void RelasePrefabs()
        {
            prefabs = null;
            BWAtlas = null;
            CAtlas = null;
            ResourcePositionManager.instance.EnqueueLocation("UIPrefabs/PackUI/EquipItem");
            ResourcePositionManager.instance.EnqueueLocation("UIPrefabs/Comman/CommanBW");
            ResourcePositionManager.instance.EnqueueLocation("UIPrefabs/Comman/Comman");
        }
    }
}
