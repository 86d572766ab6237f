/*
 * Base for a horizontally paged list. It keeps the item count, wires up MyDragPanel snapping and a
 * pair of left/right arrows, and stores the current 0-based index in the drag panel's moveIndex.
 * Drag releases arrive through OnIndexChange and arrow clicks through ArrowOnClick. Both end in
 * SetSelectIndex, which takes a 1-based number, sets arrow visibility and starts the drag panel's
 * snap. Update also drives an optional MoveTo slide and a pulsing arrow tint. Subclasses set count
 * and then call Initialize.
 */
using UnityEngine;
using UnityLoader.Com.Loader;

namespace Scripts.Com.Game.Module.SelectChapterUI
{
    public class SelectList:UIParent
    {
        protected int count;//关卡总数目
        public MyDragPanel myDragPanel;

        private GameObject ArrowLeft;
        private GameObject ArrowRight;

        public UISprite ArrowLeftSP;
        public UISprite ArrowRightSP;
        public bool enableArrowAni=true;
        private bool onMove;
        private Vector3 toPositon;
        private Vector3 moveVector;
        private float showTime;
        /// <summary>
        /// x starts as the screen width plus 50 pixels and is divided by the smaller NGUI pixel
        /// scale in the constructor.
        /// </summary>
        protected Vector2 distance =new Vector2(UnityEngine.Screen.width + 50,150f);

        public SelectList(Transform parent)
            : base(parent)
        {
            distance.x = distance.x / Mathf.Min(NGUIPixelFix.relativeSize_x, NGUIPixelFix.relativeSize_y);
            myDragPanel = parent.GetComponent<MyDragPanel>();
            myDragPanel.distance = distance.x;
            myDragPanel.onIndexChange += OnIndexChange;
            // Count starts at 0 here; the subclass supplies the real count later through
            // ReSetCount.
            myDragPanel.InitDrag(0);
            ArrowLeft=parent.parent.parent.FindChild("ArrowLeft").gameObject;
            ArrowRight = parent.parent.parent.FindChild("ArrowRight").gameObject;
            UIEventListener.Get(ArrowLeft).onClick += ArrowOnClick;
            UIEventListener.Get(ArrowRight).onClick += ArrowOnClick;
            ArrowLeftSP = ArrowLeft.GetComponent<UISprite>();
            ArrowRightSP = ArrowRight.GetComponent<UISprite>();
        }

        /// <summary>
        /// Setting the index keeps the arrows in step; subclasses override it to react to page
        /// changes.
        /// </summary>
        protected virtual int curentshowIndex
        {
            get
            {
                return myDragPanel.moveIndex;
            }
            set
            {
                myDragPanel.moveIndex = value;
                SetArrow(value + 1);
            }
        }

        /// <summary>
        /// SetSelectIndex is 1-based, so passing the current index steps back one and current + 2
        /// steps forward one. From index 2, the left arrow selects 1 and the right arrow selects 3.
        /// The left arrow is hidden on the first page and the right one on the last.
        /// </summary>
        private void ArrowOnClick(GameObject go)
        {
            if (go.name == "ArrowLeft")
            {
                SetSelectIndex(curentshowIndex);
            }
            else
            {
                SetSelectIndex(curentshowIndex + 2);
            }
            SoundsMgr.instance.ClickPlay();
        }

        public void MoveTo(Vector3 position)
        {
            onMove = true;
            toPositon = position;
            moveVector = position - parent.transform.localPosition;
        }

        /// <summary>
        /// MoveTo slides the parent 200 units per frame toward the target and snaps onto it once a
        /// step overshoots, detected by the dot product turning negative. Example: moving from 0 to
        /// 500 passes 200, 400 and 600, then snaps to 500.
        /// </summary>
        public virtual void Update()
        {
            if (onMove)
            {

                parent.transform.localPosition += new Vector3(200*(moveVector.x>0?1:-1), 0f, 0f);
                if (Vector3.Dot(moveVector, toPositon - parent.transform.localPosition) < 0f
                    || parent.transform.localPosition == toPositon)
                {
                    parent.transform.localPosition = toPositon;
                    onMove = false;
                }
            }
            if (enableArrowAni)
            {
                showTime += Time.deltaTime;
                if (showTime > 0.5f)
                {
                    showTime = 0f;
                }
                // showTime ramps from 0 to 0.5 seconds and resets, so brightness rises from
                // 155/255 to 255/255 and drops back twice a second.
                float brightness = (155f + showTime * 200) / 255f;
                ArrowLeftSP.color = new Color(brightness, brightness, brightness);
                ArrowRightSP.color = ArrowLeftSP.color;
            }

        }

        /// <summary>
        /// Called by the drag panel on release; the index is applied, then SetSelectIndex refreshes
        /// the arrows and starts the snap.
        /// </summary>
        public void OnIndexChange(int index)
        {
            curentshowIndex = index;
            SetSelectIndex(curentshowIndex+1);
        }

       
        /// <summary>
        /// 设置视图状态
        /// </summary>
        public virtual void Initialize()
        {
            ArrowLeft.SetActive(false);
            ArrowRight.SetActive(count > 1);
        }

        /// <summary>
        /// Takes a 1-based chapter; with a single item, both arrows hide.
        /// </summary>
        public void SetArrow(int chapter)
        {
            int index = chapter - 1;
            if (index == 0 && index == count - 1)
            {
                ArrowRight.SetActive(false);
                ArrowLeft.SetActive(false);
            }
            else if (index == 0)
            {
                ArrowRight.SetActive(true);
                ArrowLeft.SetActive(false);
            }
            else if (index == count - 1)
            {
                ArrowRight.SetActive(false);
                ArrowLeft.SetActive(true);
            }
            else
            {
                ArrowRight.SetActive(true);
                ArrowLeft.SetActive(true);
            }
        }

        public virtual void SetSelectIndex(int chapter)
        {
            int index = chapter - 1;
            if (index == 0 && index == count - 1)
            {
                ArrowRight.SetActive(false);
                ArrowLeft.SetActive(false);
            }
            else if (index == 0)
            {
                ArrowRight.SetActive(true);
                ArrowLeft.SetActive(false);
            }
            else if (index == count - 1)
            {
                ArrowRight.SetActive(false);
                ArrowLeft.SetActive(true);
            }
            else
            {
                ArrowRight.SetActive(true);
                ArrowLeft.SetActive(true);
            }
            // Goes through the virtual setter, so subclass hooks run before the snap animation is
            // flagged to start.
            curentshowIndex = index;
            myDragPanel.moveIndex = curentshowIndex;
            myDragPanel.isPlayPanelAniamtion = true;
        }
    }
}
