/*
 * Turns Unity touch input, polled once per Update, into messages sent to MyInput.instance. With
 * one touch it reports each phase, raises a long press after 0.5 s of accumulated stationary time,
 * and reports a tap on release when the summed drag stays under MyInput.thresholdValue. With two
 * touches it reports pinch changes from the distance between the fingers. When both fingers move,
 * it also reports a pan on each axis where they move the same way. The fields carry state between
 * frames, and outer marks a stored position as unset.
 */
using UnityEngine;

namespace Scripts.Com.Game.IO
{
    public class MobileTouchEventListener
    {

        /// <summary>
        /// 用于存储上一帧是第一个点的位置
        /// </summary>
        private Vector2 position1 = outer;

        /// <summary>
        /// outer is a static field, so it is set before the instance fields that copy it; it is
        /// compared with == as the unset marker.
        /// </summary>
        private static Vector2 outer=new Vector2( 10000, 10000 );

        /// <summary>
        /// 用于存储上一帧是第二个点的位置
        /// </summary>
        private Vector2 position2 = outer;

        /// <summary>
        /// 屏幕上同时触摸的两个点的距离，以前一个点为标准，后一个点在前一个点的上一个位置和当前位置之间的距离，则为该值
        /// </summary>
        private float lastDistance = 0f;

        //鼠标按下时的点
        private Vector2 mousePosition=outer;

        //单Touch 的拖拽矢量
        private Vector2 dragDelta = Vector2.zero;

        public InputState currentState = InputState.Default;

        private bool twoHandMove = false;

        //单点静止按住的累计时间，用于判断长按
        private float rundownTime = 0;

        public void Update()
        {
            // With zero or one touch, the pinch distance and pan positions are reset so the next
            // two-finger gesture starts fresh.
            if (Input.touches.Length <= 1)
            {
                if (this.lastDistance != 0)
                {
                    this.lastDistance = 0;
                }

                position1 = outer;
                position2 = outer;
            }

            if (Input.touches.Length == 1)
            {
                Touch currentTouch = Input.touches[0];

                if (currentTouch.phase == TouchPhase.Began)
                {

                    // The long-press timer restarts with every new touch.
                    this.rundownTime = 0;
                    MyInput.instance.SendMessage("OnAndroidTouchBegan", currentTouch.position);
                    this.dragDelta = Vector2.zero;
                }
                else if (currentTouch.phase == TouchPhase.Moved)
                {
                    this.currentState = InputState.Moved;
                    // The Vector4 packs position x, y, then delta x, y.
                    MyInput.instance.SendMessage
                        ("OnAndroidTouchMoved", new Vector4(currentTouch.position.x, currentTouch.position.y, currentTouch.deltaPosition.x, currentTouch.deltaPosition.y));
                    
                    // rundownTime is not reset on Moved, so after a 0.5 s hold every later move
                    // also sends OnLongDownEvent until a new touch begins.
                    if (rundownTime >= .5f)
                    {
                        MyInput.instance.SendMessage("OnLongDownEvent", currentTouch.position);
                    }

                    // The drag is a vector sum, so moves of (3, 0) then (-3, 0) cancel and still
                    // count as a tap on release.
                    this.dragDelta += currentTouch.deltaPosition;
                }
                else if (currentTouch.phase == TouchPhase.Stationary)
                {
                    MyInput.instance.SendMessage("OnAndroidTouchStationary", currentTouch.position);
                    this.rundownTime += Time.deltaTime;

                    if (rundownTime >= .5f)
                    {
                        MyInput.instance.SendMessage("OnLongDownEvent", currentTouch.position);
                    }
                }
                else if (currentTouch.phase == TouchPhase.Ended)
                {
                    

                    MyInput.instance.SendMessage("OnAndroidTouchEnded", currentTouch.position);
                    //点击没有拖动
                    if (this.dragDelta.magnitude < MyInput.thresholdValue)
                    {
                        MyInput.instance.SendMessage("OnNoMoveOnClickEvent", currentTouch.position);
                    }




                    this.currentState = InputState.Ended;
                }
                else if (currentTouch.phase == TouchPhase.Canceled)
                {
                    MyInput.instance.SendMessage("OnAndroidTouchCanceled", currentTouch.position);
                }
            }
            else if (Input.touches.Length == 2)
            {

                if(Input.touches[0].phase == TouchPhase.Moved || Input.touches[1].phase == TouchPhase.Moved)
                {
                    this.currentState = InputState.Moved;
                }

                
                

                if (Input.touches[0].phase == TouchPhase.Moved || Input.touches[1].phase == TouchPhase.Moved) 
                {
                    float distance = (Input.touches[0].position - Input.touches[1].position).magnitude; //获取当前两个点之间的距离
                    // On the first moving frame lastDistance is 0, so the distance is only stored.
                    if ( this.lastDistance != 0f ) {
                        // x is 1 when the fingers spread and 0 otherwise; y is the old distance
                        // minus the new one. For example, going from 100 to 120 sends (1, -20).
                        MyInput.instance.SendMessage("OnAndroidTouchsGesture", new Vector2( ( this.lastDistance < distance && this.lastDistance != distance )? 1 : 0, this.lastDistance - distance ) );
                    }

                    //存储当前值
                    this.lastDistance = distance;
                }
                
               

                // A pan needs both fingers moving in the same frame.
                if (Input.touches[0].phase == TouchPhase.Moved && Input.touches[1].phase == TouchPhase.Moved)
                {
                    // The first such frame only records the positions to diff against.
                    if (position1 == outer)
                    {
                        position1 = Input.touches[0].position;
                        position2 = Input.touches[1].position;
                    }
                    else
                    {

                        Vector2 delta1 = Input.touches[0].position - position1;
                        Vector2 delta2 = Input.touches[1].position - position2;

                        position1 = Input.touches[0].position;
                        position2 = Input.touches[1].position;
                        float temp=0;

                        // When both x deltas share a sign, Move(1, dx) is sent with the
                        // larger-magnitude delta; for example, 4 and 6 send (1, 6). Opposite
                        // signs, as in a pinch, send nothing for that axis.
                        if (delta1.x < 0 && delta2.x < 0 || delta1.x > 0 && delta2.x > 0)
                        {
                            temp = Mathf.Abs(delta1.x) > Mathf.Abs(delta2.x) ? delta1.x : delta2.x;
                            MyInput.instance.SendMessage("Move", new Vector2(1, temp));
                        }

                        // The y axis is handled the same way with tag 0, so one frame can send two
                        // Move messages.
                        if (delta1.y < 0 && delta2.y < 0 || delta1.y > 0 && delta2.y > 0)
                        {
                            temp = Mathf.Abs(delta1.y) > Mathf.Abs(delta2.y) ? delta1.y : delta2.y;
                            MyInput.instance.SendMessage("Move", new Vector2(0, temp));
                            
                        }
                        
                    }
                }
            }
        }

    }

    

}
