/*
 * Builds the chapter page strip: one ChapterItem and one ChapterItemRole per saved chapter, spaced
 * distance.x apart, with textures and lock marks taken from the chapter save data. Paging and
 * arrows come from SelectList and MyDragPanel. The current index lives in the drag panel and is
 * 0-based, while currentSelectChapter and SetSelectChapter are 1-based. Changing the index
 * refreshes the player icon, and a click on the drag collider either opens the unlock dialog or
 * switches to level selection for the chosen chapter.
 */
using UnityEngine;
using UnityLoader.Com.Loader;

namespace Scripts.Com.Game.Module.SelectChapterUI
{
    public class SelectChapterList:SelectList
    {
        public ChapterData[] chapterDataArray;
        private GameObject selectLevelPrefabs;
        private Vector3 chapterParentPosition;
        private Texture[] textureArray;
        private ChapterItem[] chapterItemArray;
        public ChapterItemRole[] roleArray;
        private Vector3 lastPosition = new Vector3(0, 0, 0);

        private Vector2 offset=new Vector2(200,0);

        private ChapterItem lastShowLevelPanel;

        public Texture defaultTexture;


        private GameObject roleParent;

        private GameObject rolePrefabs;

        public SelectChapterList(Transform parent)
            : base(parent)
        {
            // Replaces the base spacing with 0.75 of the screen width, scaled the same way, and
            // hands it to the drag panel so snap pages match item positions.
            distance.x = 0.75f * UnityEngine.Screen.width
            / Mathf.Min(NGUIPixelFix.relativeSize_x, NGUIPixelFix.relativeSize_y);
            myDragPanel = parent.GetComponent<MyDragPanel>();
            myDragPanel.distance = distance.x;
            roleParent = parent.parent.parent.parent.parent.FindChild("AnchorBottom/Offset/SelectChapterList").gameObject;
            rolePrefabs = ResMgr.instance.LocalLoad("UIPrefabs/SelectChapterUI/ChapterItemRole") as GameObject;
            myDragPanel = parent.GetComponent<MyDragPanel>();
            UIEventListener.Get(myDragPanel.dragCollider).onClick += ChapterOnClick;
            // Initialize must run before RefleshPlayerIcon, since it creates roleArray.
            Initialize();
            RefleshPlayerIcon();
        }

        /// <summary>
        /// Every index change, whether from dragging, arrows or code, also updates the player icon.
        /// </summary>
        protected override int curentshowIndex
        {
            get
            {
                return base.curentshowIndex;
            }
            set
            {
                base.curentshowIndex = value;
                RefleshPlayerIcon();
            }
        }

        /// <summary>
        /// Looks up the role id saved for the current 1-based chapter and shows it on
        /// roleArray[0]'s sprite, not the current page's role, and on the common UI role
        /// background.
        /// </summary>
        private void RefleshPlayerIcon()
        {
            string playerIcon=SaveDataTools.GameData.GetDataHandle<Game.IO.DataSave.ChapterDataHandle>().GetChapterRoleId(currentSelectChapter);
            roleArray[0].sprite.spriteName = playerIcon;
            roleArray[0].sprite.MakePixelPerfect();
            
            AppFacde.instance.GetControler<Scripts.Com.Game.Module.CommanUI.CommanUIControler>().baseView.RoleBackground.spriteName = playerIcon;
            AppFacde.instance.GetControler<Scripts.Com.Game.Module.CommanUI.CommanUIControler>().baseView.RoleBackground.MakePixelPerfect();

        }
        public ChapterItemRole currentSelectedRole
        {
            get
            {
                return roleArray[curentshowIndex];
            }
        }
        public int currentSelectChapter
        {
            get
            {
                return curentshowIndex + 1;
            }
        }

        /// <summary>
        /// The index is read at click time, so the click acts on whichever page moveIndex names
        /// even while the snap animation is still moving.
        /// </summary>
        public void ChapterOnClick(GameObject go)
        {
            //如果正在切换关卡页则无响应
            if (AppFacde.instance.GetControler<SelectChapterUIControler>().baseView.currentAnimationState==BaseView.MyAnimationState.OnHideAnimation)
            {
                return;
            }
            var chapterData = chapterDataArray[curentshowIndex];
            if (!chapterData.isOpen)
            {
                AppFacde.instance.GetControler<Com.Game.Module.SystemDialogUI.SystemDialogUIControler>().OpenUnLockChapterDialog(chapterData);
            }
            else
            {
                // Stored as a 1-based chapter number before the level view is opened.
                SelectLevelUI.SelectLevelUIControler.currentSelectedChapter = curentshowIndex + 1;
                AppFacde.instance.GetControler<SelectLevelUI.SelectLevelUIControler>().OpenView();
                AppFacde.instance.GetControler<SelectChapterUIControler>().CloseView();
                AppFacde.instance.GetControler<Scripts.Com.Game.Module.CommanUI.CommanUIControler>().OnSetOpenPanel(AppFacde.instance.GetControler<SelectLevelUI.SelectLevelUIControler>());
                SoundsMgr.instance.ClickPlay();
            }
        }



        /// <summary>
        /// The chapter count comes from save data. Arrays are sized first, then items are built,
        /// textures and locks applied, positions set and the count passed to the drag panel.
        /// base.Initialize runs last because arrow visibility depends on count.
        /// </summary>
        public void Initialize()
        {
            defaultTexture = ResMgr.instance.LocalLoad("Texture/Company") as Texture;
            chapterDataArray = SaveDataTools.GameData.GetDataHandle<Game.IO.DataSave.ChapterDataHandle>().baseMessageData.chapterDataArray;
            count = chapterDataArray.Length;
            chapterItemArray = new ChapterItem[count];
            textureArray = new Texture[count];
            roleArray = new ChapterItemRole[count];
            InitChapterList();
            for (int i = 0; i < count; i++)
            {
                // Each chapter's texture is loaded by its textureName under Textures/Figures.
                textureArray[i] = ResMgr.instance.LocalLoad("Textures/Figures/" + chapterDataArray[i].textureName) as Texture;
                chapterItemArray[i].uiTexture.mainTexture = textureArray[i];
                chapterItemArray[i].Lock.enabled = !chapterDataArray[i].isOpen;

            }
            SetChapterPosition();
            myDragPanel.ReSetCount(count);
            base.Initialize();
   
        }
        public ChapterItem currentSelectedLevelPanel
        {
            get
            {
                return chapterItemArray[curentshowIndex];
            }
        }
        /// <summary>
        /// Clears both parents first so calling this again replaces earlier items instead of adding
        /// to them. Items all start at the origin until SetChapterPosition spreads them out.
        /// </summary>
        public void InitChapterList()
        {
            UIComman.Clear(parent.transform, true);
            UIComman.Clear(roleParent.transform, true);
            parent.layer = 8;
            parent.transform.localScale = Vector3.one;
            parent.transform.localEulerAngles = Vector3.zero;
            parent.transform.position = Vector3.zero;
            var ChapterItem = ResMgr.instance.LocalLoad("UIPrefabs/SelectChapterUI/ChapterItem") as GameObject;
            for (int i = 0; i < chapterItemArray.Length; i++)
            {
                chapterItemArray[i] = new ChapterItem(NGUITools.AddChild(parent, ChapterItem).transform);
                chapterItemArray[i].parent.name = "chapterItemArray" + i;
                chapterItemArray[i].chapterIndex = i;
                chapterItemArray[i].Lock.enabled = !chapterDataArray[i].isOpen;
                chapterItemArray[i].localPosition = new Vector3(0f, 0f, 0f);
                roleArray[i] = new ChapterItemRole(NGUITools.AddChild(roleParent,rolePrefabs).transform);
            }
        }
        public void SetChapterPosition()
        {
            for (int i = 0; i < chapterItemArray.Length; i++)
            {
                // Item i sits at distance.x * i + offset.x; with distance.x 600 and offset 200,
                // item 2 is at x 1400. Roles use the same x under their own parent so they line up
                // with their chapter.
                chapterItemArray[i].localPosition = new Vector3(distance.x * i + offset.x, offset.y, 0f);
                roleArray[i].localPosition = new Vector3(distance.x * i+offset.x, offset.y,0f);

            }
        }
        public void ShowLevelPanelIndex(int index)
        {
            curentshowIndex = index;
        }

        public override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// Hides every chapter and role except the current one; ShowAll undoes this.
        /// </summary>
        public void HideNoneSelected()
        {
            for (int i = 0; i < count; i++)
            {
                if (i != curentshowIndex)
                {
                    chapterItemArray[i].SetActive(false);
                    roleArray[i].SetActive(false);
                }
            }
        }

        public void ShowAll()
        {
            for (int i = 0; i < count; i++)
            {
                chapterItemArray[i].SetActive(true);
                roleArray[i].SetActive(true);
            }
        }

        /// <summary>
        /// Reapplies names, indices and lock marks from the current chapterDataArray without
        /// rebuilding items or textures.
        /// </summary>
        public void UpdateUI()
        {
            for (int i = 0; i < count; i++)
            {
                chapterItemArray[i].parent.name = "chapterItemArray" + i;
                chapterItemArray[i].chapterIndex = i;
                chapterItemArray[i].Lock.enabled = !chapterDataArray[i].isOpen;

            }
        }
        /// <summary>
        /// Takes a 1-based chapter number, as SelectList.SetSelectIndex expects.
        /// </summary>
        public void SetSelectChapter(int chapter)
        {
            base.SetSelectIndex(chapter);
        }

    }
}
