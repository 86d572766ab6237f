/*
 * Builds and drives the achievement list. Each HonourItem wraps one cloned row prefab and redraws
 * it from an HonourData, and HonourItemList lays the rows out in columns of four inside a drag
 * panel. Data is read through the controller's HonourDataProxy on every access. After
 * SortByProgress replaces the array, UpdateUI refreshes the rows so they show the new order by
 * position. Claiming marks an item claimed, plays a fly-to-counter animation, then re-sorts, saves
 * and redraws. AddProgress raises a count and turns the item claimable once it reaches its target.
 */
using Scripts.Com.Game.Module.SelectChapterUI;
using System.Collections.Generic;
using UnityEngine;
using UnityLoader.Com.Loader;

namespace Scripts.Com.Game.Module.HonourUI
{
    public class HonourItem : UIParent
    {
        /// <summary>
        /// 奖励区域
        /// </summary>
        public Award award;

        /// <summary>
        /// 标题
        /// </summary>
        public UILabel Title;
        /// <summary>
        /// 描述
        /// </summary>
        public UILabel Describle;
        /// <summary>
        /// 进度显示
        /// </summary>
        public UILabel ProgressLabel;
        /// <summary>
        /// 奖励图标
        /// </summary>
        public UISprite AwardIcon;
        /// <summary>
        /// 进度条
        /// </summary>
        public UISlider progressBar;
        /// <summary>
        /// 点击响应区域
        /// </summary>
        public GameObject clickCollider;
        /// <summary>
        /// 完成按钮
        /// </summary>
        public GameObject ComplateButton;
        UILabel AwardLabel;
        UILabel NumLabel;
        UILabel GetTips;
        Color ColorA = new Color(195,114,77);
        Color ColorB = new Color(191,66,10);

        public HonourItem(Transform parent)
            : base(parent)
        {
            // Child names and paths must match the HonourItem prefab.
            award = new Award(parent.FindChild("Award"));
            Title = parent.FindChild("Title").GetComponent<UILabel>();
            Describle = parent.FindChild("Describle").GetComponent<UILabel>();
            ProgressLabel = parent.FindChild("Progress Bar/ProgressLabel").GetComponent<UILabel>();
            AwardIcon = parent.FindChild("Award/Icon").GetComponent<UISprite>();
            AwardLabel = parent.FindChild("Award/AwardLabel").GetComponent<UILabel>();
            NumLabel = parent.FindChild("Award/NumLabel").GetComponent<UILabel>();
            progressBar = parent.FindChild("Progress Bar").GetComponent<UISlider>();
            ComplateButton = parent.FindChild("CompleteButton").gameObject;
            GetTips = parent.FindChild("GetTips").GetComponent<UILabel>();

            // Hidden until Update sees the PASS state.
            ComplateButton.SetActive(false);
        }

        public void Update(HonourData honourData)
        {
            // Unfinished shows the bar and the plain reward icon. PASS shows the claim button and
            // the icon name with "Pass" appended, so "Gold" becomes "GoldPass". Any other state is
            // treated as claimed and shows only the got-tips label.
            if (honourData.state == TaskState.NoCompele)
            {
                AwardIcon.spriteName = honourData.rewardIcon;
                ComplateButton.SetActive(false);
                progressBar.gameObject.SetActive(true);
                award.SetActive(true);
                GetTips.gameObject.SetActive(false);
            }
            else if (honourData.state == TaskState.PASS)
            {
                ComplateButton.SetActive(true);
                progressBar.gameObject.SetActive(false);
                award.SetActive(true);

                AwardIcon.spriteName = honourData.rewardIcon + "Pass";
                GetTips.gameObject.SetActive(false);
            }
            else
            {
                ComplateButton.SetActive(false);
                progressBar.gameObject.SetActive(false);
                award.SetActive(false);
                GetTips.gameObject.SetActive(true);
                GetTips.text = Consts.UIConst.GotTips;
            }

            // The float cast keeps the fraction: 3 of 5 gives 0.6 rather than 0, and the label
            // reads "3/5".
            progressBar.value = honourData.completeTimes / (float)honourData.requireTimes;
            ProgressLabel.text = honourData.completeTimes.ToString() + "/" + honourData.requireTimes.ToString();
            // Reading staticTargetVo may trigger the BaseDataMgr lookup on first use.
            Describle.text = honourData.staticTargetVo.desc;
            Title.text = honourData.staticTargetVo.name;

            // Resizes the sprite to the native size of whichever icon was just chosen.
            AwardIcon.MakePixelPerfect();
            NumLabel.text = honourData.rewardCount.ToString();
        }
    }

    public class Award : UIParent
    {
        public UISprite Icon;
        public UILabel NumLabel;

        public Award(Transform parent)
            : base(parent)
        {
            Icon = parent.FindChild("Icon").GetComponent<UISprite>();
            NumLabel = parent.FindChild("NumLabel").GetComponent<UILabel>();
        }
    }

    public class HonourItemList : SelectList
    {
        /// <summary>
        /// Added to every row position; with distance.y at 90 and four rows, y runs 120, 30, -60,
        /// -150 from the top to the bottom of a column.
        /// </summary>
        public static Vector2 offset = new Vector2(0, -150);
        public HonourItem[] honourItemArray;  //成就列表
        /// <summary>
        /// Reads and writes the controller proxy's array on every access, so the list sees the
        /// array produced by the latest SortByProgress.
        /// </summary>
        public HonourData[] honourDataArray
        {
            get
            {
                return AppFacde.instance.GetControler<HonourUIControler>().honourDataProxy.honourDataArray;
            }
            set
            {
                AppFacde.instance.GetControler<HonourUIControler>().honourDataProxy.honourDataArray = value;
            }
        }  //成就数据
        public GameObject prefabs;           //成就预设
        GameObject Background;
        List<GameObject> backgroundList;
        /// <summary>
        /// Rows per column; the layout, the backgrounds and the drag panel's page count all divide
        /// by this.
        /// </summary>
        int row = 4;

        public HonourItemList(Transform parent)
            : base(parent)
        {
            backgroundList = new List<GameObject>();
            prefabs = ResMgr.instance.LocalLoad("UIPrefabs/HonourUI/HonourItem") as GameObject;
            Background = ResMgr.instance.LocalLoad("UIPrefabs/HonourUI/Background") as GameObject;
            LoadData();

            distance.y = 90;
            InitHonourItem();
        }

        /// <summary>
        /// 加载成就数据
        /// </summary>
        public void LoadData()
        {
            int num = 0;
            num = honourDataArray.Length;
        }

        public void InitHonourItem()
        {
            myDragPanel.ResetDragPanel();
            // Removes the container's existing children and the background list, so the list can
            // be rebuilt from scratch.
            UIComman.Clear(parent.transform, true);
            backgroundList.Clear();
            count = honourDataArray.Length;
            honourItemArray = new HonourItem[count];
            HonourItem honourItem;
            GameObject backGroundTemp;
            for (int i = 0; i < count; i++)
            {
                honourItem = new HonourItem(NGUITools.AddChild(this.parent, prefabs).transform);
                // The index is stored in the object name; ComplateOnClick parses it back from the
                // button's parent.
                honourItem.parent.name = i.ToString();
                // Item i goes to column i / row and slot i % row. For example, i = 5 is column 1,
                // slot 1: x = distance.x + offset.x and y = 90 * 2 - 150 = 30.
                honourItem.localPosition = new Vector3(distance.x * (i / row) + offset.x, distance.y * (row - 1 - i % row) + offset.y, 0);
                honourItemArray[i] = honourItem;
                UIEventListener.Get(honourItem.ComplateButton).onClick += ComplateOnClick;
                honourItem.Update(honourDataArray[i]);
                // One background per column, created with its first item, so backgroundList[i /
                // row] is that column's background.
                if (i % row == 0)
                {
                    backGroundTemp = NGUITools.AddChild(this.parent, Background);
                    backGroundTemp.transform.FindChild("Label").GetComponent<UILabel>().text = Consts.UIConst.HonourTitle;
                    backGroundTemp.transform.localPosition = new Vector3(distance.x * (i / row) + offset.x - 3f, 0, 0);
                    backgroundList.Add(backGroundTemp);
                }
            }
            // Turns the item count into a column count, rounding up: 10 items give 3 columns for
            // the drag panel.
            count = count % row == 0 ? count / row : count / row + 1;
            myDragPanel.ReSetCount(count);
            Initialize();
        }

        public void ComplateOnClick(GameObject go)
        {
            // The index is a position, not an achievement id: after sorting, the row at that
            // position shows whatever data now sits there, and that data is what gets claimed.
            int index = int.Parse(go.transform.parent.name);

            // 2 is the claimed state; the animation starts from the icon before Update hides the
            // award.
            honourDataArray[index].state = 2;
            if (honourDataArray[index].rewardIcon == "Gold")
                PlayRewardAniamtion(0, honourItemArray[index].AwardIcon.transform, honourDataArray[index].rewardCount);
            else
                PlayRewardAniamtion(1, honourItemArray[index].AwardIcon.transform, honourDataArray[index].rewardCount);
            honourItemArray[index].Update(honourDataArray[index]);

            SoundsMgr.instance.ClickPlay();

            // SortByProgress also saves, so the claim is stored here; UpdateUI then redraws all
            // rows in the new order.
            AppFacde.instance.GetControler<HonourUIControler>().honourDataProxy.SortByProgress();
            UpdateUI();
        }

        void PlayRewardAniamtion(int type, Transform originOB, int rewardCount)
        {
            Vector3 targetPos;
            if (type == 1)
            {
                //星星
                targetPos = UICamera.currentCamera.WorldToScreenPoint(AppFacde.instance.GetControler<Scripts.Com.Game.Module.CommanUI.CommanUIControler>().baseView.Diamond.Label.transform.position);
            }
            else
            {
                //金币
                targetPos = UICamera.currentCamera.WorldToScreenPoint(AppFacde.instance.GetControler<Scripts.Com.Game.Module.CommanUI.CommanUIControler>().baseView.Gold.Label.transform.position);
            }
            // Shifts screen points so the centre of the screen is the origin; on 1920×1080, (960,
            // 540) becomes (0, 0). Both ends of the animation use the same conversion.
            targetPos = new Vector3(targetPos.x - (Screen.width >> 1), targetPos.y - (Screen.height >> 1), 0);
            Vector3 formPos = UICamera.currentCamera.WorldToScreenPoint(originOB.position);
            formPos = new Vector3(formPos.x - (Screen.width >> 1), formPos.y - (Screen.height >> 1), 0);

            AppFacde.instance.GetControler<HonourUIControler>().baseView.PlayGetAwardAnimation(type, formPos, targetPos, rewardCount);
        }

        public void AddProgress(string id, int num)
        {
            // Linear search by static id; returns the first match or -1.
            int index = FinItemByID(id);
            if (index == -1)
            {
                UnityEngine.Debug.LogError("指定id成就不存在！");
                return;
            }
            // Progress counts only while the item is unfinished; claimable and claimed items
            // ignore it.
            if (honourDataArray[index].state != TaskState.NoCompele)
            {
                return;
            }
            honourDataArray[index].completeTimes += num;

            // completeTimes may pass requireTimes: 4 + 3 against a target of 5 gives 7 and PASS.
            if (honourDataArray[index].completeTimes >= honourDataArray[index].requireTimes)
            {
                honourDataArray[index].state = TaskState.PASS;
            }

            honourItemArray[index].Update(honourDataArray[index]);
            // Saves the data but leaves the list order alone; HonourUIControler.AddProgress
            // re-sorts afterwards.
            SaveDataTools.GameData.Save<Scripts.Com.Game.IO.DataSave.HonourDataHandle>();
        }

        public void UpdateUI()
        {
            // Assumes honourItemArray was built for the same number of items as the data.
            int count = honourDataArray.Length;
            for (int i = 0; i < count; i++)
            {
                honourItemArray[i].Update(honourDataArray[i]);
            }
        }

        int FinItemByID(string id)
        {
            for (int i = 0; i < honourDataArray.Length; i++)
            {
                if (honourDataArray[i].baseAttributeID == id)
                {
                    return i;
                }
            }
            return -1;
        }

        // 隐藏所有非选中成就
        public void HideNoneSelected()
        {
            int count = honourItemArray.Length;
            for (int i = 0; i < count; i++)
            {
                // curentshowIndex is the column on show; every item and background in any other
                // column is hidden.
                if (i / row != curentshowIndex)
                {
                    honourItemArray[i].SetActive(false);

                    if (i % row == 0)
                    {
                        backgroundList[i / row].SetActive(false);
                    }
                }
            }
        }

        public void ShowAll()
        {
            int count = honourItemArray.Length;
            for (int i = 0; i < count; i++)
            {
                honourItemArray[i].SetActive(true);

                if (i % row == 0)
                {
                    backgroundList[i / row].SetActive(true);
                }
            }
        }

        private void LevelOnClick(GameObject go)
        {
            Debug.Log(go.transform.parent.name + "Clicked ");
        }
    }
}
