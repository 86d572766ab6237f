/*
 * Snaps an NGUI scroll view to whole pages after a horizontal drag. Drag events on dragCollider
 * build up the drag and its largest per-frame step. On release, OnPress picks the target page from
 * either a fast flick or how far past a page boundary the panel sits, clamps it to count, reports
 * a change through onIndexChange and stores it in moveIndex. Update then eases the panel toward
 * local x = -distance * moveIndex until it arrives. InitDrag must run before any drag or Update,
 * since it fetches the scroll view.
 */
using UnityEngine;

namespace Scripts.Com.Game.Module.SelectChapterUI
{
    public class MyDragPanel:MonoBehaviour
    {
        /// <summary>
        /// Horizontal step with the largest magnitude seen during the current drag; its sign gives
        /// the flick direction.
        /// </summary>
        private float maxMoveAmount;
        private Vector2 dragDelta;
        private bool isDrag;
        private UIScrollView uiScrollView;
        private float startPositionx;
        private Vector3 panelAniamtionVec;
        private Vector3 panelAniamtiontemp;
        public bool isPlayPanelAniamtion;
        public int moveIndex;
        public IndexChangeDelegate onIndexChange;
        public GameObject dragCollider;
        private int count = 3;
        /// <summary>
        /// Width of one page in panel units; the owning list overwrites it to match its item
        /// spacing.
        /// </summary>
        public float distance = UnityEngine.Screen.width + 50;
        /// <summary>
        /// Momentum is zeroed so the scroll view does not coast after release; all settling is done
        /// by PanelAniamtion.
        /// </summary>
        public void InitDrag(int count)
        {
            this.count = count;
            uiScrollView = transform.GetComponent<UIScrollView>();
            startPositionx = uiScrollView.transform.localPosition.x;
            UIEventListener.Get(dragCollider).onDrag = OnDrag;
            UIEventListener.Get(dragCollider).onPress = OnPress;
            uiScrollView.momentumAmount = 0f;
        }
        public void ResetDragPanel()
        {
            uiScrollView.transform.localPosition = 
                new Vector3(startPositionx,uiScrollView.transform.localPosition.y, uiScrollView.transform.localPosition.z);
        }
        public void ReSetCount(int count)
        {
            this.count = count;
        }

        public void OnDrag(GameObject go, Vector2 delta)
        {
            dragDelta += delta;
            isDrag = true;
            isPlayPanelAniamtion = false;
            // Keeps whichever step is larger in magnitude, so steps of -4, -30 and 12 leave -30.
            maxMoveAmount = Mathf.Abs(maxMoveAmount) > Mathf.Abs(delta.x) ? maxMoveAmount : delta.x;
        }


        public void OnPress(GameObject go, bool isPress)
        {
            if (!isPress)
            {
                if (isDrag)
                {
                    uiScrollView.momentumAmount = 0f;
                    int moveChapter;
                    // Dividing by the release frame's deltaTime turns the step into units per
                    // second; beyond 1500 either way counts as a flick, but only while no snap is
                    // flagged as playing.
                    if ((maxMoveAmount / Time.deltaTime > 1500f || maxMoveAmount / Time.deltaTime <-1500f)
                        && !isPlayPanelAniamtion)
                    {
                        moveChapter = moveIndex;
                        // A positive (rightward) flick goes back one page, a negative one forward.
                        moveChapter += maxMoveAmount > 0f ? -1 : 1;
                        maxMoveAmount = 0f;
                    }
                    else
                    {
                        uiScrollView.momentumAmount = 0f;
                        // Pages scrolled so far, including a fraction; the integer part is the
                        // page already passed and the loop keeps only the fraction. Example:
                        // distance 1000 and the panel 1350 left of its start give 1.35, page 1,
                        // fraction 0.35.
                        var  abs = (startPositionx - uiScrollView.transform.localPosition.x) / distance;
                        moveChapter = (int)abs;
                        while(abs>1)
                        {
                            abs-=1;
                        }
                        // Dragging left moves on once 0.3 of the next page shows, while dragging
                        // right needs 0.7, so in the example a left drag picks page 2 and a right
                        // drag stays on page 1.
                        if (dragDelta.x < 0f)
                        {
                            if (abs >= 0.3f)
                            {
                                panelAniamtionVec = new Vector3(-(1f - abs) * distance, 0f, 0f);

                                if (moveChapter < count - 1)
                                {
                                    moveChapter++;
                                }
                            }
                            else
                            {
                                panelAniamtionVec = new Vector3(abs * distance, 0f, 0f);

                            }
                            uiScrollView.transform.localPosition = new Vector3(uiScrollView.transform.localPosition.x, uiScrollView.transform.localPosition.y, 0);

                        }
                        else if (dragDelta.x > 0f)
                        {
                            if (abs >= 0.7f)
                            {
                                panelAniamtionVec = new Vector3(-(1 - abs) * distance, 0f, 0f);

                                if (moveChapter < count - 1)
                                {
                                    moveChapter++ ;
                                }
                            }
                            else
                            {
                                panelAniamtionVec = new Vector3(abs * distance, 0f, 0f);
                            }
                            uiScrollView.transform.localPosition = new Vector3(uiScrollView.transform.localPosition.x, uiScrollView.transform.localPosition.y,0);

                        }
                    }

                    // Keeps both the flick result and the rounded result inside 0..count-1.
                    if(moveChapter < 0)
                    {
                        moveChapter = 0;
                    }
                    else if(moveChapter > count - 1)
                    {
                        moveChapter = count - 1;
                    }

                    isPlayPanelAniamtion = true;
                    panelAniamtiontemp = panelAniamtionVec;
                    
                    // The callback fires before moveIndex is updated here, so the handler still
                    // reads the old index unless it writes moveIndex itself.
                    if (moveIndex != moveChapter && onIndexChange != null)
                    {
                        onIndexChange(moveChapter);
                    }
                    moveIndex = moveChapter;
                }
                // Drag state is cleared on every release so the next gesture starts fresh.
                isDrag = false;
                dragDelta = Vector2.zero;
                maxMoveAmount = 0f;
            }
        }
        public void Update()
        {
            PanelAniamtion();
        }
       
        /// <summary>
        /// Each frame moves the panel by 10 * deltaTime of the remaining offset from -distance *
        /// moveIndex, capped at the full offset, which gives an eased stop. Example: deltaTime 0.02
        /// with 500 units left moves it 100. Once fewer than b units remain, it jumps the rest and
        /// stops.
        /// </summary>
        public void PanelAniamtion()
        {
            if (isPlayPanelAniamtion)
            {
                float b = 10 * Time.deltaTime;

               // Recomputed from the live position each frame, so the vector set in OnPress is
               // replaced before it is used.
               panelAniamtionVec = new Vector3(uiScrollView.transform.localPosition.x + distance * moveIndex, 0f, 0f);

                Vector3 cachVec = panelAniamtionVec * b; 
                cachVec = cachVec.magnitude > panelAniamtionVec.magnitude ? panelAniamtionVec : cachVec;
                if (panelAniamtionVec.magnitude < b)
                {
                    uiScrollView.MoveRelative(-panelAniamtionVec);
                    isPlayPanelAniamtion = false;
                }
                else
                {
                    uiScrollView.MoveRelative(-cachVec);
                }

            }
        }

        
    }
}
