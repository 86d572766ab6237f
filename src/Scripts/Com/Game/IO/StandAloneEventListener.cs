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
        private static readonly Vector2 outer = new Vector2(10000f, 10000f);

        public void Update()
        {
            Vector2 vector = new Vector2(UnityEngine.Input.mousePosition.x, UnityEngine.Input.mousePosition.y);
            if (UnityEngine.Input.GetMouseButtonDown(0))
            {
                this.rundownTime = 0f;
                this.mousePosition = vector;
                MyInput.instance.SendMessage("OnAndroidTouchBegan", vector);
                this.dragDelta = Vector2.zero;
            }
            else if (UnityEngine.Input.GetMouseButtonUp(0))
            {
                MyInput.instance.SendMessage("OnAndroidTouchEnded", vector);
                if ((this.mousePosition != outer) && (this.dragDelta.magnitude < MyInput.thresholdValue))
                {
                    MyInput.instance.SendMessage("OnNoMoveOnClickEvent", vector);
                }
                this.currentState = InputState.Ended;
                this.mousePosition = outer;
                this.rundownTime = 0f;
            }
            else if (UnityEngine.Input.GetMouseButton(0))
            {
                this.rundownTime += Time.deltaTime;
                if (this.mousePosition != vector)
                {
                    this.currentState = InputState.Moved;
                    MyInput.instance.SendMessage("OnAndroidTouchMoved", new Vector4(vector.x, vector.y, (vector - this.mousePosition).x, (vector - this.mousePosition).y));
                    if (this.rundownTime >= 0.5f)
                    {
                        MyInput.instance.SendMessage("OnLongDownEvent", vector);
                    }
                    this.dragDelta += vector - this.mousePosition;
                    this.mousePosition = vector;
                }
                else
                {
                    MyInput.instance.SendMessage("OnAndroidTouchStationary", vector);
                    if (this.rundownTime >= 0.5f)
                    {
                        MyInput.instance.SendMessage("OnLongDownEvent", vector);
                    }
                }
            }
        }
    }
}
