/*
 * A UI panel base component that plays show and hide animations and reports when they finish.
 * Initialize must run first: it records the panel's resting local position after forcing child
 * anchors to lay out, then either loads JSON transform animations or prepares the panel for its
 * ShowType. Show and Hide then run one of these paths: a JSON animation ticked from Update, an
 * InvokeRepeating scale-up, bounce or translate tweens, or an instant switch. Every path ends in
 * OnAnimationComplete, which settles currentAnimationState and raises onAnimationComplete.
 */
using UnityEngine;


namespace Scripts.Com.Game.Module
{
    public class BaseView : MonoBehaviour
    {


        public IBaseControler controler;

        public enum ShowType
        {
            SacleAndAlpah,
            RotationAndSacle,
            Translate,
            DropDown,
            PopUp,
            None,
        }

        /// <summary>
        /// Chooses the Show/Hide path when useJsonAnimation is false.
        /// </summary>
        public ShowType myShowType = ShowType.Translate;

        /// <summary>
        /// Passed to every tween's Begin call, and also sets the growth per tick in SacleAndAlpah.
        /// </summary>
        public float translateSpeed = 1.5f;

        public enum MyAnimationState
        {
            None,
            OnShowAnimation,
            OnHideAnimation,
            Showed,
            Hided,
        }
        /// <summary>
        /// Show and Hide set this to the On*Animation state, and OnAnimationComplete moves it to
        /// Showed or Hided.
        /// </summary>
        public MyAnimationState currentAnimationState;

        /// <summary>
        /// Offscreen positions 1.5 screens away, read from Screen when the component is created.
        /// For example, a 1920-pixel-wide screen puts tweenPositionIn at x = -2880 and
        /// tweenPositionOut at x = 2880.
        /// </summary>
        protected Vector3 tweenPositionIn = new Vector3(-1.5f * Screen.width, 0, 0);
        protected Vector3 tweenPositionOut = new Vector3(1.5f * Screen.width, 0, 0);
        protected Vector3 tweenPositionUp = new Vector3(0, 1.5f * Screen.height, 0);
        protected Vector3 tweenPositionDown = new Vector3(0, -1.5f * Screen.height, 0);

        /// <summary>
        /// The resting position captured by Get; tweens that end anywhere else count as hides.
        /// </summary>
        private Vector3 primeLocalPosition;

        public delegate void OnAniamtionComplete();
        public OnAniamtionComplete onAnimationComplete;

        /// <summary>
        /// Created only by Initialize in Translate mode; the Translate branches of Show and Hide
        /// reconfigure these same instances and would fail on null if Initialize had not run.
        /// </summary>
        protected MyTweenPosition panelTween;
        protected MyTweenScale panelTweenScale;
        public bool reShow = false;

        protected MyTweenPosition myTweenPosition;

        /// <summary>
        /// Reports activeSelf, so a panel under an inactive parent can still read as active.
        /// </summary>
        public bool active
        {
            get
            {
                return gameObject.activeSelf;
            }
        }


        public bool useJsonAnimation;

        public TextAsset showTextAsset;
        public TextAsset hideTextAsset;

        public TransformAniamtion showTransformAniamtion;
        public TransformAniamtion hideTransformAniamtion;

        /// <summary>
        /// Setting reShow, for example from the Inspector, triggers a single Show on the next frame
        /// because the flag is cleared first.
        /// </summary>
        public void Update()
        {
            if (reShow)
            {
                reShow = false;
                Show();
            }
            // Both JSON animations are advanced every frame, so they must already exist;
            // Initialize creates them when useJsonAnimation is set.
            if (useJsonAnimation)
            {
                showTransformAniamtion.Update(Time.deltaTime);
                hideTransformAniamtion.Update(Time.deltaTime);
            }
        }

        public virtual void Initialize()
        {
            // Must come before any tween setup so primeLocalPosition holds the anchored layout
            // position.
            Get();
            if (useJsonAnimation)
            {
                showTransformAniamtion = new TransformAniamtion(showTextAsset, transform);
                showTransformAniamtion.onComplete = OnJsonAnimationComplete;
                hideTransformAniamtion = new TransformAniamtion(hideTextAsset, transform);
                hideTransformAniamtion.onComplete = OnJsonAnimationComplete;
                // JSON panels start hidden, and Show activates them.
                gameObject.SetActive(false);
            }
            else
            {
                switch (myShowType)
                {
                    case ShowType.SacleAndAlpah:
                        // Starts at zero scale so SacleAndAlpah can grow it back to one.
                        this.transform.localScale = Vector3.zero;
                        break;
                    case ShowType.Translate:
                        panelTween = MyTweenPosition.Begin(gameObject, translateSpeed, tweenPositionOut);
                        panelTween.method = MyTweenBase.Method.Linear;
                        // The scale tween runs from full size down to 0.001, and its completion is
                        // routed through MyOnTweenFinsh together with the position tween.
                        panelTweenScale = MyTweenScale.Begin(gameObject, translateSpeed, 0.001f * Vector3.one);
                        panelTweenScale.form = Vector3.one;
                        panelTweenScale.to = 0.001f * Vector3.one;
                        panelTweenScale.method = MyTweenBase.Method.Linear;
                        panelTween.tweenComplete = new MyTweenBase.myTweenPositionComplete(MyOnTweenFinsh);
                        break;
                    case ShowType.DropDown:
                        // Drop-down and pop-up panels wait offscreen and inactive until Show runs.
                        transform.localPosition = tweenPositionUp;
                        gameObject.SetActive(false);
                        break;
                    case ShowType.PopUp:
                        transform.localPosition = tweenPositionDown;
                        gameObject.SetActive(false);
                        break;
                    case ShowType.None:
                        break;
                }
            }

        }

        /// <summary>
        /// Only the hide animation deactivates the panel; the reference comparison tells it apart
        /// from the show animation that shares this callback.
        /// </summary>
        public void OnJsonAnimationComplete(IAnimation jsonAnimation)
        {
            if (jsonAnimation == hideTransformAniamtion)
            {
                gameObject.SetActive(false);
            }
            OnAnimationComplete();
        }
        /// <summary>
        /// State only advances from an in-progress state, so a completion outside a show or hide
        /// leaves the state as it is. The callback fires either way.
        /// </summary>
        protected virtual void OnAnimationComplete()
        {
            if (currentAnimationState == MyAnimationState.OnHideAnimation)
            {
                currentAnimationState = MyAnimationState.Hided;
            }
            else if (currentAnimationState == MyAnimationState.OnShowAnimation)
            {
                currentAnimationState = MyAnimationState.Showed;
            }
            if (onAnimationComplete != null)
            {
                onAnimationComplete();
            }
        }
        /// <summary>
        /// A tween whose target is not the resting position is treated as a hide, and the panel is
        /// deactivated. For example, Translate's hide targets tweenPositionOut and ends inactive,
        /// while every show targets primeLocalPosition and stays visible.
        /// </summary>
        private void MyOnTweenFinsh(MyTweenBase myTweenBase)
        {
            MyTweenPosition myTweenPosition = (MyTweenPosition)myTweenBase;
            if (myTweenPosition.to != primeLocalPosition)
            {
                myTweenPosition.gameObject.SetActive(false);
            }
            OnAnimationComplete();
        }
        /// <summary>
        /// Forces each child anchor to reposition now by sending Start and Update messages, so the
        /// position recorded afterwards already reflects the anchoring.
        /// </summary>
        private void Get()
        {
            MyUIAnchor[] myUIAnchors = gameObject.GetComponentsInChildren<MyUIAnchor>();
            foreach (MyUIAnchor myUIAnchor in myUIAnchors)
            {
                myUIAnchor.runOnlyOnce = true;
                myUIAnchor.repositionNow = true;
                myUIAnchor.SendMessage("Start");
                myUIAnchor.SendMessage("Update");
            }
            primeLocalPosition = transform.localPosition;
        }

        public virtual void UpdateUI()
        {

        }

        public virtual void Hide()
        {
            // Set before branching so that completion callbacks, including the synchronous ones
            // below, resolve to Hided.
            currentAnimationState = MyAnimationState.OnHideAnimation;

            if (useJsonAnimation)
            {
                // Both animations are stopped first so a show still playing cannot finish after
                // the hide begins.
                hideTransformAniamtion.Stop();
                showTransformAniamtion.Stop();
                hideTransformAniamtion.Play();
                hideTransformAniamtion.onComplete = OnJsonAnimationComplete;
                // Returns before the deactivation at the end; OnJsonAnimationComplete deactivates
                // the panel when the hide animation finishes.
                return;
            }
            switch (myShowType)
            {
                case ShowType.SacleAndAlpah:
                    // Stops a scale-up that may still be running from Show before the panel is
                    // collapsed.
                    CancelInvoke("SacleAndAlpah");
                    this.transform.localScale = Vector3.zero;
                    OnAnimationComplete();
                    break;
                case ShowType.None:
                    OnAnimationComplete();
                    break;
                case ShowType.DropDown:
                    myTweenPosition = MyTweenPosition.Begin(gameObject, translateSpeed, primeLocalPosition);
                    myTweenPosition.form = primeLocalPosition;
                    myTweenPosition.to = tweenPositionUp;
                    myTweenPosition.method = MyTweenBase.Method.BounceOut;
                    myTweenPosition.tweenComplete = new MyTweenBase.myTweenPositionComplete(MyOnTweenFinsh);
                    // Tween branches return and leave deactivation to MyOnTweenFinsh, so the panel
                    // stays visible while it moves.
                    return;
                case ShowType.PopUp:
                    myTweenPosition = MyTweenPosition.Begin(gameObject, translateSpeed, primeLocalPosition);
                    myTweenPosition.form = primeLocalPosition;
                    myTweenPosition.to = tweenPositionDown;
                    myTweenPosition.method = MyTweenBase.Method.BounceOut;
                    myTweenPosition.tweenComplete = new MyTweenBase.myTweenPositionComplete(MyOnTweenFinsh);
                    return;
                case ShowType.Translate:
                    MyTweenPosition.Begin(gameObject, translateSpeed, tweenPositionOut);
                    panelTween.method = MyTweenBase.Method.EaseOut;
                    panelTween.form = primeLocalPosition;
                    panelTween.to = tweenPositionOut;
                    MyTweenScale.Begin(gameObject, translateSpeed, Vector3.one);
                    panelTweenScale.form = Vector3.one;
                    panelTweenScale.to = Vector3.one * 0.001f;
                    panelTweenScale.method = MyTweenBase.Method.EaseOut;
                    panelTween.tweenComplete = new MyTweenBase.myTweenPositionComplete(MyOnTweenFinsh);
                    return;
            }
            // Reached only by SacleAndAlpah and None, which hide at once.
            gameObject.SetActive(false);
        }
        public virtual void Show()
        {
            // Set before branching because the None case completes synchronously and must find
            // OnShowAnimation.
            currentAnimationState = MyAnimationState.OnShowAnimation;

            if (useJsonAnimation)
            {
                hideTransformAniamtion.Stop();
                showTransformAniamtion.Stop();
                showTransformAniamtion.Play();
                // The JSON path also snaps the panel to the left offscreen position before
                // activating it.
                transform.localPosition = tweenPositionIn;
                showTransformAniamtion.onComplete = OnJsonAnimationComplete;
            }
            else
            {
                switch (myShowType)
                {
                    case ShowType.SacleAndAlpah:
                        // Starts at once and repeats every 0.05 s. It assumes scale is already
                        // zero from Initialize or a previous Hide.
                        InvokeRepeating("SacleAndAlpah", 0, 0.05f);
                        break;
                    case ShowType.None:
                        OnAnimationComplete();
                        break;
                    case ShowType.DropDown:
                        // The panel is placed at the start point before activation so it does not
                        // flash at its old position.
                        transform.localPosition = tweenPositionUp;
                        myTweenPosition = MyTweenPosition.Begin(gameObject, translateSpeed, tweenPositionUp);
                        myTweenPosition.form = tweenPositionUp;
                        myTweenPosition.to = primeLocalPosition;
                        myTweenPosition.method = MyTweenBase.Method.BounceIn;
                        myTweenPosition.tweenComplete = new MyTweenBase.myTweenPositionComplete(MyOnTweenFinsh);
                        break;
                    case ShowType.PopUp:
                        transform.localPosition = tweenPositionDown;
                        myTweenPosition = MyTweenPosition.Begin(gameObject, translateSpeed, tweenPositionDown);
                        myTweenPosition.form = tweenPositionDown;
                        myTweenPosition.to = primeLocalPosition;
                        myTweenPosition.method = MyTweenBase.Method.BounceIn;
                        myTweenPosition.tweenComplete = new MyTweenBase.myTweenPositionComplete(MyOnTweenFinsh);
                        break;
                    case ShowType.Translate:
                        // A Translate hide leaves the panel inactive through MyOnTweenFinsh, so it
                        // is reactivated before the new tween is configured.
                        panelTween.gameObject.SetActive(true);
                        transform.localPosition = tweenPositionIn;
                        MyTweenPosition.Begin(gameObject, translateSpeed, primeLocalPosition);
                        panelTween.method = MyTweenBase.Method.EaseIn;
                        panelTween.form = tweenPositionIn;
                        panelTween.to = primeLocalPosition;
                        MyTweenScale.Begin(gameObject, translateSpeed, Vector3.one * 0.001f);
                        panelTweenScale.form = Vector3.one * 0.001f;
                        panelTweenScale.to = Vector3.one;
                        panelTweenScale.method = MyTweenBase.Method.EaseIn;
                        panelTween.tweenComplete = new MyTweenBase.myTweenPositionComplete(MyOnTweenFinsh);
                        break;
                    default:
                        break;

                }
            }
            // Runs on every path, including JSON, so the panel is visible while its show animation
            // plays.
            gameObject.SetActive(true);
        }
        /// <summary>
        /// Each tick adds translateSpeed × 0.05 to every axis. With 1.5 that is 0.075 per tick: 13
        /// ticks reach 0.975 and the 14th reaches 1.05, about 0.7 s. The overshoot is then clamped
        /// back to exactly one and the repeat is cancelled.
        /// </summary>
        public void SacleAndAlpah()
        {
            this.transform.localScale += Vector3.one * translateSpeed * 0.05f;
            if (this.transform.localScale.x >= 1)
            {
                OnAnimationComplete();
                this.transform.localScale = Vector3.one;
                CancelInvoke("SacleAndAlpah");
            }
        }
    }
}
