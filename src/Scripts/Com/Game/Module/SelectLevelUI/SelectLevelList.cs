/*
 * Shows the levels of the current chapter as two-page spreads of six slots, and turns spreads by
 * swiping with a short flip animation. Each read of levelDataArray rebuilds the shown list from
 * the chapter list of SelectChapterUIControler, keeping only levels whose prerequisites are all
 * passed. Paging and selection state lives in the SelectLevelUILG of SelectLevelUIControler, so
 * the controller shares it: the index stored there points into the full chapter array, while slot
 * names and click handlers use indices into the shown list. Initialize builds the slots and page
 * counts and must run before paging or clicks; the owning view then calls Update each frame to
 * play the flip.
 */
using System;
using UnityEngine;
using UnityLoader.Com.Loader;
using UIComman;
using Com.Game.StaticVo;
using System.Collections.Generic;
using Scripts.Com.Game.Vo;
using Scripts.Com.Game.Module.GameCenter;
using Scripts.Com.Game.IO.DataSave;
using Scripts.Com.Game.Module.SelectChapterUI;
using Scripts.Com.Game.Module.NewbieUI;
using Scripts.Com.Game.Module.MainUI;
using Scripts.Com.Game.Module.SystemDialogUI;
using Scripts.Com.Game.Module.Target;
using Scripts.Com.Game.Module.PackUI;
using Scripts.Com.Game.Module.CommanUI;
using Scripts.Com.Game.Consts;
using SaveDataTools;
namespace Scripts.Com.Game.Module.SelectLevelUI
{
    public class SelectLevelList:SelectList
    {
       public static Vector2 offset = new Vector2(-100, -20);
       /// <summary>
       /// Slots per spread: the first colNum / 2 fill the left page and the rest fill the right
       /// page, one row each.
       /// </summary>
       public int colNum = 6;
       /// <summary>
       /// Column and row spacing used by the slot layout in InitLevelItem.
       /// </summary>
       public Vector2 distancePage = new Vector2(260, 100);
       public Vector2 offsetPage = new Vector2(-130, -20);
       /// <summary>
       /// Holds exactly colNum reusable slots; slot i % colNum shows shown-list entry i of the
       /// current spread.
       /// </summary>
       public LevelItem[] levelItemArray;
        public GameObject prefabs;
        public List<StaticCardVo> staticCardVoList;

        /// <summary>
        /// Each read rebuilds the filtered list through GetCurrentShowList, so it follows saved
        /// progress but costs a full pass over the chapter on every access, including each read
        /// inside a loop.
        /// </summary>
        public LevelData[] levelDataArray
        {
            get 
            {
                return GetCurrentShowList();
            }
        }



        /// <summary>
        /// The setter takes an index into the shown list, moves selectPage to that level's spread,
        /// and stores the matching position in the full chapter array, found with Array.IndexOf;
        /// the getter returns that stored full-array index.
        /// </summary>
        public int selectIndex 
        { 
            get 
            {
                return AppFacde.instance.GetControler<SelectLevelUIControler>().selectIndex;
            }
            set
            {
                selectPage = value / colNum;
                AppFacde.instance.GetControler<SelectLevelUIControler>().selectIndex = Array.IndexOf(AppFacde.instance.GetControler<SelectLevelUIControler>().selectLevelUIData.levelDataArray, levelDataArray[value]);
            }
        }

        private int _selectIndex
        {
            get
            {
                return AppFacde.instance.GetControler<SelectLevelUIControler>().selectIndex;
            }
            set
            {
                selectPage = value / colNum;
                AppFacde.instance.GetControler<SelectLevelUIControler>().selectIndex = value;
            }
        }

        /// <summary>
        /// 查看当前的地图
        /// </summary>
        public StaticCardVo curentSelected
        {
            get
            {
                // Returns null when no level is shown; otherwise returns the card of the
                // controller's selected entry in the full chapter array.
                if (levelDataArray.Length > 0)
                {
                    return AppFacde.instance.GetControler<SelectLevelUIControler>().selectLevelData.staticCardVo;
                }
                else 
                {
                    return null;
                }
                
            }
        }


        /// <summary>
        /// Spread index reached by swiping, kept in SelectLevelUILG so it outlives this list.
        /// </summary>
        public int moveIndex 
        { 
            get
            {
                return AppFacde.instance.GetControler<SelectLevelUIControler>().selectLevelUIData.moveIndex;
            }
            set
            {
                AppFacde.instance.GetControler<SelectLevelUIControler>().selectLevelUIData.moveIndex = value;
            }
        }
        /// <summary>
        /// Spread whose levels fill the slots; SetLevel reads it, and OnIndexChange and the
        /// selectIndex setter change it.
        /// </summary>
        private int selectPage
        {
            get 
            {
                return AppFacde.instance.GetControler<SelectLevelUIControler>().selectLevelUIData.selectPage;
            }
            set 
            {
                AppFacde.instance.GetControler<SelectLevelUIControler>().selectLevelUIData.selectPage=value;
            }
        }

        public UILabel rightLabel;
        public UILabel leftLabel;

        GameObject dragCollider;
        /// <summary>
        /// Sprite whose enabled flag tells Update to keep stepping the flip animation.
        /// </summary>
        UISprite PageAnimation;

        //拖动相关的变量
        bool isDrag = false;
        public Vector2 dragDelta = Vector2.zero;
        /// <summary>
        /// Signed single-frame delta.x with the largest magnitude during the current drag, used to
        /// detect a fast swipe.
        /// </summary>
        float maxMoveAmount = 0;
        /// <summary>
        /// maxPage counts pages of three slots (shown count / (colNum / 2), rounded up); maxCount
        /// counts two-page spreads (maxPage / 2, rounded up).
        /// </summary>
        int maxPage = 0;
        int maxCount = 0;


        /// <summary>
        /// Chooses night mode for the level entered by DelayEnterLevel; the normal and secret click
        /// handlers set it.
        /// </summary>
        bool isNight = false;

        /// <summary>
        /// Looks up the labels, the drag background and the flip sprite as children of parent's
        /// parent. The background's drag and press handlers are assigned with =, which replaces any
        /// earlier ones.
        /// </summary>
        public SelectLevelList(Transform parent):base(parent)
        {
            prefabs = ResMgr.instance.LocalLoad("UIPrefabs/SelectLevelUI/LevelItem") as GameObject;
            rightLabel = parent.parent.FindChild("RightLabel").GetComponent<UILabel>();
            leftLabel = parent.parent.FindChild("LeftLabel").GetComponent<UILabel>();
            dragCollider = parent.parent.FindChild("Background").gameObject;
            UIEventListener.Get(dragCollider).onDrag = OnDrag;
            UIEventListener.Get(dragCollider).onPress = OnPress;
            PageAnimation = parent.parent.FindChild("PageAnimation").GetComponent<UISprite>();
        }

        int animationIndex;
        /// <summary>
        /// Adds the drag to the running total and keeps the largest single-frame horizontal move
        /// with its sign; e.g. deltas 5, -30 and 12 leave maxMoveAmount at -30.
        /// </summary>
        public void OnDrag(GameObject go, Vector2 delta)
        {
            dragDelta += delta;
            isDrag = true;
            maxMoveAmount = Mathf.Abs(maxMoveAmount) > Mathf.Abs(delta.x) ? maxMoveAmount : delta.x;
        }

        /// <summary>
        /// On release after a drag, moves at most one spread. The drag state is reset on every
        /// release, even when nothing was dragged.
        /// </summary>
        public void OnPress(GameObject go , bool isPress)
        {
            if (!isPress)
            {
                if (isDrag)
                {
                    int targetIndex = moveIndex;

                         
                    // A fast swipe steps one spread against the swipe sign, so a rightward swipe
                    // goes back. It is detected when the largest frame move divided by the frame
                    // time at release is beyond ±1500, e.g. 30 / 0.016 ≈ 1875. Slower drags use
                    // the sign of the total drag instead.
                    if (maxMoveAmount / Time.deltaTime > 1500 || maxMoveAmount / Time.deltaTime < -1500)
                    {
                        targetIndex += maxMoveAmount > 0 ? -1 : 1 ;
                        maxMoveAmount = 0;
                    }
                    else if (dragDelta.x < 0)
                    {
                        if (targetIndex < maxCount - 1)
                        {
                            targetIndex += 1;
                        }
                    }
                    else if (dragDelta.x > 0)
                    {
                        if (targetIndex > 0)
                        {
                            targetIndex -= 1;
                        }
                    }

                    // Clamps to the spread range 0..maxCount - 1, because the fast-swipe step is
                    // not bounded.
                    if (targetIndex < 0)
                    {
                        targetIndex = 0;
                    }
                    else if (targetIndex > maxCount - 1)
                    {
                        targetIndex = maxCount - 1;
                    }

                    // OnIndexChange runs before moveIndex is stored, and it compares the target
                    // with selectPage, not with moveIndex.
                    if (moveIndex != targetIndex)
                    {
                       OnIndexChange(targetIndex);
                    }

                    moveIndex = targetIndex;
                }
                isDrag = false;
                dragDelta = Vector2.zero;
                maxMoveAmount = 0;
                
            }
        }

        /// <summary>
        /// Accepts a spread only when its left page exists (index * 2 + 1 &lt;= maxPage), and flips
        /// forward or back by comparing it with the current spread; e.g. with maxPage 5, spread 2
        /// is accepted (5 &lt;= 5) but spread 3 is not. The slots refresh later, at the middle
        /// frame of the flip, so selectPage must be set here before Update reaches that frame.
        /// </summary>
        public void OnIndexChange(int index)
        {

            if (index * 2 + 1 <= maxPage)
            {
                if (selectPage > index)
                {
                    PalyPageAnimation(false);
                }
                else
                {
                    PalyPageAnimation(true);
                    
                }

                selectPage = index;
            }
               
           
        }

        /// <summary>
        /// Fills the six slots for selectPage and hides slots past the end of the list. Each slot's
        /// parent is named with its shown-list index so the click handlers can parse it back. The
        /// labels then show page numbers; e.g. spread 2 with maxPage 5 shows "5-5" on the left and
        /// nothing on the right, since page 6 does not exist.
        /// </summary>
        void SetLevel()
        {
            for (int i = selectPage*colNum;i<colNum*(selectPage+1);i++)
            {
                levelItemArray[i%colNum].parent.name = i.ToString();
                if (i < levelDataArray.Length)
                {
                    levelItemArray[i % colNum].SetActive(true);
                    levelItemArray[i % colNum].Update(levelDataArray[i]);
                }
                else 
                {
                    levelItemArray[i % colNum].SetActive(false);
                }
            }
            leftLabel.text = (selectPage * 2 + 1).ToString() + "-" + maxPage.ToString();
            if ((selectPage + 1) * 2 <= maxPage)
            {
                rightLabel.text = (selectPage + 1) * 2 + "-" + maxPage.ToString();
                
            }
            else 
            {
                rightLabel.text = string.Empty;
            }
        }


        /// <summary>
        /// Order matters: LoadData resets selectPage to 0 so InitLevelItem builds the first spread,
        /// and SetShowIndex runs after InitLevelItem so its value is not reset to 0 there. count
        /// ends as the shown-level count divided by colNum, rounded down, e.g. 14 becomes 2.
        /// </summary>
        public void Initialize()
        {
            LoadData(SelectLevelUIControler.currentSelectedChapter);
            InitLevelItem();
            SetShowIndex(selectIndex / colNum);
            count = count / colNum;
        }

        /// <summary>
        /// Advances the flip by one sprite frame per call while the flip sprite is enabled, so the
        /// flip speed follows the frame rate.
        /// </summary>
        public override void Update()
        {
            if (PageAnimation.enabled == true)
            {
                if (pageUP)
                {
                    SwapPageUPSprite();
                }
                else
                {
                    SwapPageDownSprite();
                }
            }
        }

        public void LoadData(int chapter)
        {
            selectPage = 0;
        }


        /// <summary>
        /// Recreates the colNum slots for the spread in selectPage, then derives the page counts
        /// and labels from the shown list.
        /// </summary>
        public void InitLevelItem()
        {
            myDragPanel.ResetDragPanel();
            UIComman.Clear(parent.transform, true);
            count = levelDataArray.Length;
            levelItemArray = new LevelItem[colNum];
            for (int i = colNum*selectPage; i < colNum * (selectPage+1); i++)
            {
                LevelItem levelItem = new LevelItem(NGUITools.AddChild(parent, prefabs).transform);
                levelItem.parent.name = i.ToString();
                // Layout: x is -130 for slots 0-2 and 130 for slots 3-5, and y is 80, -20 or -120
                // by row (i % 3); e.g. slot 4 sits at (130, -20).
                levelItem.localPosition = new Vector3((i % colNum) / (colNum / 2) * distancePage.x + offsetPage.x, distancePage.y * (colNum / 2 - 2 - (i % (colNum / 2))) + offsetPage.y, 0);
                // Press and drag are also wired on each slot and on its secret-level child, so a
                // swipe that starts on a level still turns the spread.
                UIEventListener.Get(levelItem.clickCollider).onPress += OnPress; 
                UIEventListener.Get(levelItem.clickCollider).onDrag += OnDrag;
                UIEventListener.Get(levelItem.clickCollider).onClick += LevelOnClick;
                UIEventListener.Get(levelItem.SecretLevel).onPress += OnPress;
                UIEventListener.Get(levelItem.SecretLevel).onDrag += OnDrag;
                UIEventListener.Get(levelItem.SecretLevel).onClick += SecretLevelOnClick;

                levelItemArray[i % colNum] = levelItem;
                if (i < count)
                {
                    levelItem.Update(levelDataArray[i]);
                }
                else
                {
                    levelItem.SetActive(false);
                }
            }

            // E.g. 14 shown levels give maxPage 5 and maxCount 3, with labels "1-5" and "2-5".
            maxPage = count % (colNum / 2) == 0 ? count / (colNum / 2) : count / (colNum / 2) + 1;
            maxCount = maxPage % 2 == 0 ? maxPage / 2 : maxPage / 2 + 1;
            leftLabel.text = "1-" + maxPage.ToString();
            if (maxPage >= 2)
            {
                rightLabel.text = "2-" + maxPage.ToString();
            }
            else 
            {
                rightLabel.text = string.Empty;
            }
            // Resets paging to the first spread after the slots are built.
            selectPage = 0;
            curentshowIndex = 0;
            moveIndex = 0;
        }

        /// <summary>
        /// Takes the chapter at currentSelectedChapter - 1 (chapters are counted from 1) and keeps,
        /// in chapter order, only levels whose prerequisites are all passed.
        /// </summary>
        private LevelData[] GetCurrentShowList()
        {
            List<LevelData> list = new List<LevelData>();
            LevelData[] temp = AppFacde.instance.GetControler<SelectChapterUIControler>().baseView.selectChapterList.chapterDataArray[SelectLevelUIControler.currentSelectedChapter - 1].levelDataArray;
            for (int i = 0; i < temp.Length; i++)
            {
                if (CheckOpenCondition(temp[i]))
                {
                    list.Add(temp[i]);
                }
            }
            return list.ToArray();
        }

        public void UpdateUI()
        {
            SetLevel();
        }

        public void HideNoneSelected()
        {
        }


        public void ShowAll()
        {
        }

        public void SetShowIndex(int index)
        {
            this.curentshowIndex = index;
        }

        private void LevelOnClick(GameObject go)
        {

            // The slot's parent name holds the shown-list index set by SetLevel or InitLevelItem.
            int index=int.Parse(go.transform.parent.name);
            // Type 1 levels need their prerequisites passed. With no hideOpenConditions they
            // unlock and save at once; otherwise a still-locked one opens the unlock dialog, and
            // the lock check below then ends the click.
            if (levelDataArray[index].staticCardVo.type == 1)
            {
                if (CheckOpenCondition(levelDataArray[index]))
                {
                    if (string.IsNullOrEmpty(levelDataArray[index].staticCardVo.hideOpenConditions))
                    {
                        levelDataArray[index].isLock = false;
                        GameData.Save<ChapterDataHandle>();
                    }
                    else if (levelDataArray[index].isLock == true)
                    {
                        AppFacde.instance.GetControler<SystemDialogUIControler>().OpenUnLockLevelData(levelDataArray[index]);
                    }
                }
                else
                {
                    return;
                }
            }
            if (levelDataArray[index].isLock == true)
            {
                return;
            }
            // Entering needs enough power. The panel closes with isEnterLevel marking the close as
            // a level entry, the newbie view opens, and DelayEnterLevel runs after a delay of 800
            // through TimeMgr.
            if (MeVo.instance.power >= levelDataArray[index].staticCardVo.powerCost)
            {
                selectIndex = index;
                isNight = false;
                selectIndex = index;

                SelectLevelUIView.isEnterLevel = true;
                AppFacde.instance.GetControler<SelectLevelUIControler>().CloseViewImmediately();
                AppFacde.instance.GetControler<NewbieUIControler>().OpenView();
                AppFacde.instance.GetControler<CommanUIControler>().CloseViewImmediately();
                TimeMgr.instance.InvokeFunction(UIInvokeType.Initialize, 800, 0, DelayEnterLevel);
            }
            else
            {
                AppFacde.instance.GetControler<SystemDialogUIControler>().OpenTextDialog(ConsumeType.Other, UIConst.tipsTitle, UIConst.powerError);
            }
            // The click sound plays after both the entry path and the power-error path, but not
            // after the early returns.
            SoundsMgr.instance.ClickPlay();
        }

        /// <summary>
        /// hideOpen lists prerequisite level keys separated by commas. The level is open only when
        /// every key resolves to a passed level, so an unknown key keeps it closed; an empty
        /// hideOpen means open.
        /// </summary>
        private bool CheckOpenCondition(LevelData levelData)
        {
            string hideOpen = levelData.staticCardVo.hideOpen;
            if (string.IsNullOrEmpty(hideOpen))
            {
                return true;
            }
            string[] openConditions = hideOpen.Split(',');
            int length = openConditions.Length;
            ChapterDataHandle chapterData = GameData.GetDataHandle<ChapterDataHandle>();
            LevelData ld;
            for (int i = 0; i < length; i++)
            {
                ld = chapterData.GetLevelData(openConditions[i]);
                if (ld == null || ld.isPass == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same entry path as LevelOnClick for the secret variant, except that it skips the type 1
        /// handling and enters with isNight set.
        /// </summary>
        private void SecretLevelOnClick(GameObject go)
        {
            int index = int.Parse(go.transform.parent.name);
            if (levelDataArray[index].isLock == true)
            {
                return;
            }
            if (MeVo.instance.power >= levelDataArray[index].staticCardVo.powerCost)
            {
                isNight = true;
                selectIndex = index;

                SelectLevelUIView.isEnterLevel = true;
                AppFacde.instance.GetControler<SelectLevelUIControler>().CloseViewImmediately();
                AppFacde.instance.GetControler<NewbieUIControler>().OpenView();
                AppFacde.instance.GetControler<CommanUIControler>().CloseViewImmediately();
                TimeMgr.instance.InvokeFunction(UIInvokeType.Initialize, 800, 0, DelayEnterLevel);
            }
            else
            {
                AppFacde.instance.GetControler<SystemDialogUIControler>().OpenTextDialog(ConsumeType.Other, UIConst.tipsTitle, UIConst.powerError);
            }
            SoundsMgr.instance.ClickPlay();
        }

        /// <summary>
        /// Runs after the delay and reads curentSelected then, so the level entered is whatever is
        /// selected when the delay ends.
        /// </summary>
        public void DelayEnterLevel()
        {
            AppMap.instance.EnterCard(curentSelected.id, isNight);
            AppFacde.instance.GetControler<MainUIControler>().OpenView();
            AppFacde.instance.GetControler<NewbieUIControler>().OpenView();
            MainUIControler.EnterLevel();
            GameCenterManager.instance.StartLevel("level id= " + curentSelected.id + " isNight= " + isNight.ToString());
        }



        /************************翻页动画*************************/

        TimerEvent timerEvent;



        public bool pageUP = false;

        /// <summary>
        /// Forward flips start at frame 0 and count up; backward flips start at 6 and count down.
        /// Update steps them.
        /// </summary>
        public void PalyPageAnimation(bool pageUP)
        {
            this.pageUP = pageUP;
            PageAnimation.enabled = true;
            if (pageUP)
            {
                animationIndex = 0;
            }
            else 
            {
                animationIndex = 6;
            }
        }

        /// <summary>
        /// Shows frames 1 to 5 and refreshes the slots at frame 3, mid-flip. At 6 it disables the
        /// sprite and resets to frame 0, which is the name left on the sprite.
        /// </summary>
        private void SwapPageUPSprite()
        {
            animationIndex++;
            if (animationIndex == 1)
            {
                PageAnimation.enabled = true;
            }
            if (animationIndex == 6)
            { 
                PageAnimation.enabled = false;
                timerEvent = null;
                animationIndex = 0;
            }

            if (animationIndex == 3)
            {
                SetLevel();
            }
            PageAnimation.spriteName = animationIndex.ToString();
        }

        /// <summary>
        /// Counts down from 5 to 0, refreshes the slots at frame 3, and disables the sprite when it
        /// reaches 0.
        /// </summary>
        private void SwapPageDownSprite()
        {
            animationIndex--;
            if (animationIndex == 5)
            {
                PageAnimation.enabled = true;
            }
            if (animationIndex == 0)
            {
                PageAnimation.enabled = false;
                timerEvent = null;
                animationIndex = 0;
            }

            if (animationIndex == 3)
            {
                SetLevel();
            }
            PageAnimation.spriteName = animationIndex.ToString();
        }
    }
}
