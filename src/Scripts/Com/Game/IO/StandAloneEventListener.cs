/*
 * Turns left mouse button activity into the touch-style messages that MyInput relays, so a mouse
 * can stand in for a finger. Each Update call checks the button once. A press sends a begin, and a
 * release sends an end and possibly a no-move click. Holding sends either a move with its delta or
 * a stationary message, plus a long-down message on every frame once the button has been held for
 * half a second.
 */
namespace Scripts.Com.Game.IO
{
    using UnityEngine;

    public class StandAloneEventListener
    {
        public InputState currentState;
        private Vector2 mousePosition = outer;
        private Vector2 dragDelta = Vector2.zero;
        private float lastDistance;
        private float rundownTime;
        /// <summary>
        /// Sentinel position meaning no press is in progress. A release counts as a click only when
        /// a press was recorded first.
        /// </summary>
        private static readonly Vector2 outer = new Vector2(10000f, 10000f);

        public void Update()
        {
            Vector2 currentPosition = new Vector2(UnityEngine.Input.mousePosition.x, UnityEngine.Input.mousePosition.y);
            if (UnityEngine.Input.GetMouseButtonDown(0))
            {
                this.rundownTime = 0f;
                this.mousePosition = currentPosition;
                MyInput.instance.SendMessage("OnAndroidTouchBegan", currentPosition);
                this.dragDelta = Vector2.zero;
            }
            else if (UnityEngine.Input.GetMouseButtonUp(0))
            {
                MyInput.instance.SendMessage("OnAndroidTouchEnded", currentPosition);
                // dragDelta sums every per-frame step, so it is the net movement since the press.
                // Dragging 20 pixels right and back again gives magnitude 0 and still counts as a
                // click.
                if ((this.mousePosition != outer) && (this.dragDelta.magnitude < MyInput.thresholdValue))
                {
                    MyInput.instance.SendMessage("OnNoMoveOnClickEvent", currentPosition);
                }
                this.currentState = InputState.Ended;
                this.mousePosition = outer;
                this.rundownTime = 0f;
            }
            else if (UnityEngine.Input.GetMouseButton(0))
            {
                this.rundownTime += Time.deltaTime;
                if (this.mousePosition != currentPosition)
                {
                    this.currentState = InputState.Moved;
                    MyInput.instance.SendMessage("OnAndroidTouchMoved", new Vector4(currentPosition.x, currentPosition.y, (currentPosition - this.mousePosition).x, (currentPosition - this.mousePosition).y));
                    // rundownTime accumulates from the press, so once 0.5 seconds have passed this
                    // fires on every later frame, not just once.
                    if (this.rundownTime >= 0.5f)
                    {
                        MyInput.instance.SendMessage("OnLongDownEvent", currentPosition);
                    }
                    this.dragDelta += currentPosition - this.mousePosition;
                    this.mousePosition = currentPosition;
                }
                else
                {
                    MyInput.instance.SendMessage("OnAndroidTouchStationary", currentPosition);
                    if (this.rundownTime >= 0.5f)
                    {
                        MyInput.instance.SendMessage("OnLongDownEvent", currentPosition);
                    }
                }
            }
        }
    }
}
