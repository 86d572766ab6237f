/*
 * Classifies the device's sideways tilt on each Update call, using the accelerometer's x reading
 * with a dead zone of 0.1 on either side of zero.
 */
namespace Scripts.Com.Game.IO
{
    using UnityEngine;

    public class TurnAroundListener
    {
        public Turn currentTurn = Turn.None;
        private float x;
        private float y;

        public event TurnHorizontalEventHandle TurnHorizontalEvent;

        public event TurnVerticalEventHandle TurnVerticalEvent;

        public void Update()
        {
            x = UnityEngine.Input.acceleration.x;
            y = UnityEngine.Input.acceleration.y;
            // Outside the dead zone, the raw reading is passed on: x = -0.3 gives TurnLeft and
            // TurnHorizontalEvent(-0.3). At -0.05 the state is None and no event fires. Update
            // only ever sets TurnLeft, TurnRight or None, and it does not raise TurnVerticalEvent.
            if (x < -0.1f)
            {
                this.currentTurn = Turn.TurnLeft;// 左 
                if (TurnHorizontalEvent != null) TurnHorizontalEvent(x);
            }
            else if (x > 0.1f)
            {
                this.currentTurn = Turn.TurnRight;// 右 
                if (TurnHorizontalEvent != null) TurnHorizontalEvent(x);
            }
            else
            {
                this.currentTurn = Turn.None;
            }
        }

        public enum Turn
        {
            TurnLeft,
            TurnRight,
            TurnUP,
            TurnDown,
            None
        }

        public delegate void TurnHorizontalEventHandle(float delta);

        public delegate void TurnVerticalEventHandle(float delta);
    }
}
