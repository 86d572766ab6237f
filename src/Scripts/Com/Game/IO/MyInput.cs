/*
 * Gathers device input into one component. Awake creates listeners for tilt, shake, keys, touches
 * and mouse. Each frame, Update polls the shake, tilt, key and touch listeners, but only while the
 * game is not paused and enableInput is true, and it raises ShakeEvent itself when the shake
 * listener reports one. Listeners such as the mouse one reach the private On... methods through
 * Unity's SendMessage by method name, and those methods re-raise the calls as public events that
 * other code subscribes to via the static instance. Payloads needing more than one value arrive
 * packed in a Vector2 or Vector4 and are unpacked here.
 */
namespace Scripts.Com.Game.IO
{
    using UnityEngine;

    public class MyInput : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake. Listeners send their messages to this one instance, so only the most
        /// recently awoken MyInput receives them.
        /// </summary>
        public static MyInput instance;
        private TurnAroundListener turnAroundListener;
        private ShakeListener shakeListener;
        private KeyListener keyListener;
        private MobileTouchEventListener mobileTouchEventListener;
        private StandAloneEventListener standAloneEventListener;
        /// <summary>
        /// Frame counter, window start in whole seconds, and last per-second total, all used by
        /// ShowFPS.
        /// </summary>
        private int count;
        private int time;
        private int fps;
        /// <summary>
        /// Drag distance in screen pixels below which a mouse release still counts as a click
        /// without movement.
        /// </summary>
        public static float thresholdValue = 5f;
        /// <summary>
        /// When this is false, or Time.timeScale is 0, Update polls no listener.
        /// </summary>
        public static bool enableInput = true;

        private void Awake()
        {
            instance = this;
            this.turnAroundListener = new TurnAroundListener();
            this.turnAroundListener.TurnHorizontalEvent += new TurnAroundListener.TurnHorizontalEventHandle(this.TurnHorizontalEvent);
            this.turnAroundListener.TurnVerticalEvent += new TurnAroundListener.TurnVerticalEventHandle(this.TurnHorizontalEvent);
            this.shakeListener = new ShakeListener();
            this.keyListener = new KeyListener();
            this.mobileTouchEventListener = new MobileTouchEventListener();
            this.standAloneEventListener = new StandAloneEventListener();
        }

        /// <summary>
        /// Takes a Vector2 because SendMessage carries only one argument. x equal to 1 becomes true
        /// for the direction flag, and y is the distance. For example, (1, 3.5) raises
        /// MoveEvent(true, 3.5), and (0, 3.5) raises MoveEvent(false, 3.5).
        /// </summary>
        private void Move(Vector2 parameters)
        {
            if (this.MoveEvent != null)
            {
                this.MoveEvent(parameters.x == 1f, parameters.y);
            }
        }

        private void OnAndroidTouchBegan(Vector2 position)
        {
            if (this.OnAndroidTouchBeganEvent != null)
            {
                this.OnAndroidTouchBeganEvent(position);
            }
        }

        private void OnAndroidTouchCanceled(Vector2 position)
        {
            if (this.OnAndroidTouchCanceledEvent != null)
            {
                this.OnAndroidTouchCanceledEvent(position);
            }
        }

        private void OnAndroidTouchEnded(Vector2 position)
        {
            if (this.OnAndroidTouchEndedEvent != null)
            {
                this.OnAndroidTouchEndedEvent(position);
            }
        }

        /// <summary>
        /// x and y carry the touch position, and z and w carry the delta from the previous recorded
        /// position. For example, (100, 200, 5, -2) becomes position (100, 200) and delta (5, -2).
        /// </summary>
        private void OnAndroidTouchMoved(Vector4 position)
        {
            if (this.OnAndroidTouchMovedEvent != null)
            {
                this.OnAndroidTouchMovedEvent(new Vector2(position.x, position.y), new Vector2(position.z, position.w));
            }
        }

        private void OnAndroidTouchStationary(Vector2 position)
        {
            if (this.OnAndroidTouchStationaryEvent != null)
            {
                this.OnAndroidTouchStationaryEvent(position);
            }
        }

        /// <summary>
        /// Same packing as Move: x equal to 1 becomes the gesture flag, and y becomes the amount.
        /// </summary>
        private void OnAndroidTouchsGesture(Vector2 parameters)
        {
            if (this.OnAndroidTouchsGestureEvent != null)
            {
                this.OnAndroidTouchsGestureEvent(parameters.x == 1f, parameters.y);
            }
        }

        /// <summary>
        /// Runs in Unity's IMGUI pass. A mouse-down event with clickCount 2 is reported as a double
        /// click at the current mouse position. This path is not gated by enableInput or timeScale.
        /// </summary>
        private void OnGUI()
        {
            UnityEngine.Event current = UnityEngine.Event.current;
            if ((current.isMouse && (current.type == EventType.MouseDown)) && ((current.clickCount == 2) && (this.OnDoubleClickEvent != null)))
            {
                this.OnDoubleClickEvent(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
            }
        }

        private void OnKey(KeyCode keyCode)
        {
            if (this.OnKeyEvent != null)
            {
                this.OnKeyEvent(keyCode);
            }
        }

        private void OnKeyDown(KeyCode keyCode)
        {
            if (this.OnKeyDownEvent != null)
            {
                this.OnKeyDownEvent(keyCode);
            }
        }

        private void OnKeyUp(KeyCode keyCode)
        {
            if (this.OnKeyUpEvent != null)
            {
                this.OnKeyUpEvent(keyCode);
            }
        }

        private void OnLongDownEvent(Vector2 position)
        {
            if (this.LongDownEvent != null)
            {
                this.LongDownEvent(position);
            }
        }

        private void OnLongPressKey(KeyCode keyCode)
        {
            if (this.OnLongPressKeyEvent != null)
            {
                this.OnLongPressKeyEvent(keyCode);
            }
        }

        private void OnNoMoveOnClickEvent(Vector2 position)
        {
            if (this.NoMoveOnClickEvent != null)
            {
                this.NoMoveOnClickEvent(position);
            }
        }

        /// <summary>
        /// Counts frames, and once a second or more has passed since time, stores the count in fps
        /// and starts again. time is truncated to whole seconds, so a reset at Time.time 3.7 stores
        /// 3 and the next reset comes at 4.0. That first window is therefore only 0.3 seconds long.
        /// </summary>
        private void ShowFPS()
        {
            if ((Time.time - this.time) >= 1f)
            {
                this.fps = this.count;
                this.count = 0;
                this.time = (int) Time.time;
            }
            this.count++;
        }

        private void TurnHorizontalEvent(float x)
        {
        }

        private void TurnVerticalEvent(float y)
        {
        }

        /// <summary>
        /// Order each frame: the shake check comes first, so ShakeEvent subscribers run before the
        /// tilt, key and touch listeners update.
        /// </summary>
        private void Update()
        {
            if ((Time.timeScale != 0f) && enableInput)
            {
                if (this.shakeListener.ListenShake() && (this.ShakeEvent != null))
                {
                    this.ShakeEvent();
                }
                this.turnAroundListener.Update();
                this.keyListener.Update();
                this.mobileTouchEventListener.Update();
            }
        }

        /// <summary>
        /// Each private relay checks its event for null, so raising an event with no subscribers
        /// does nothing.
        /// </summary>
        public event MoveEventHandle MoveEvent;

        public event NoMoveOnClickEventHandel NoMoveOnClickEvent;

        public event OnAndroidTouchBeganEventHandel OnAndroidTouchBeganEvent;

        public event OnAndroidTouchCanceledEventHandel OnAndroidTouchCanceledEvent;

        public event OnAndroidTouchEndedEventHandel OnAndroidTouchEndedEvent;

        public event OnAndroidTouchMovedEventHandel OnAndroidTouchMovedEvent;

        public event OnAndroidTouchStationaryEventHandel OnAndroidTouchStationaryEvent;

        public event OnAndroidTouchsGestureEventHandel OnAndroidTouchsGestureEvent;

        public event LongDownEventHandel LongDownEvent;

        public event OnDoubleClickEventHandel OnDoubleClickEvent;

        public event ShakeEventHandel ShakeEvent;

        public event OnKeyDownEventHandel OnKeyDownEvent;

        public event OnKeyEventHandel OnKeyEvent;

        public event OnKeyUpEventHandel OnKeyUpEvent;

        public event OnLongPressKeyEventHandel OnLongPressKeyEvent;

        public delegate void LongDownEventHandel(Vector2 position);

        public delegate void MoveEventHandle(bool direction, float diatance);

        public delegate void NoMoveOnClickEventHandel(Vector2 position);

        public delegate void OnAndroidTouchBeganEventHandel(Vector2 position);

        public delegate void OnAndroidTouchCanceledEventHandel(Vector2 position);

        public delegate void OnAndroidTouchEndedEventHandel(Vector2 position);

        /// <summary>
        /// Position and delta are the two halves of the Vector4 unpacked in OnAndroidTouchMoved.
        /// </summary>
        public delegate void OnAndroidTouchMovedEventHandel(Vector2 position, Vector2 delta);

        public delegate void OnAndroidTouchStationaryEventHandel(Vector2 position);

        public delegate void OnAndroidTouchsGestureEventHandel(bool gesture, float delate);

        public delegate void OnDoubleClickEventHandel(Vector2 positon);

        public delegate void OnKeyDownEventHandel(KeyCode keyCode);

        public delegate void OnKeyEventHandel(KeyCode keyCode);

        public delegate void OnKeyUpEventHandel(KeyCode keyCode);

        public delegate void OnLongPressKeyEventHandel(KeyCode keyCode);

        public delegate void ShakeEventHandel();
    }
}
