/*
 * Tracks the state of one card in the turn-over game and animates its cover. OnSetTurnOver toggles
 * whether the card is face up and queues a show or hide animation. PlayAniamtion must then be
 * called every frame to rotate the cover sprite on its Y axis until it reaches 90 or 0 degrees,
 * where the state settles to Showed or Hided. Matched cards ignore further toggles.
 */
namespace Scripts.Com.Game.Module.TurnOverUI
{
    public class TurnOverData
    {
        /// <summary>
        /// 数据类型
        /// </summary>
        public int type;
        /// <summary>
        /// 预制体
        /// </summary>
        public TurnOverItem turnOverItem;

        /// <summary>
        /// 记录是否翻转正面
        /// </summary>
        private bool isTurnOver;

        /// <summary>
        /// 是否已经配对
        /// </summary>
        public bool isMatched;
        
        /// <summary>
        /// 动画状态
        /// </summary>
        public State animationState;

        /// <summary>
        /// 数据
        /// </summary>
        /// <param name="type"></param>
        /// <param name="turnOverItem"></param>
        public TurnOverData(int type, TurnOverItem turnOverItem)
        {
            this.type = type;

            this.turnOverItem = turnOverItem;

            // New cards start face down with the cover at rest.
            animationState = State.Hided;
        }

        /// <summary>
        /// 翻转速度
        /// </summary>
        private static int speed = 270 ;


        /// <summary>
        /// 设置翻转
        /// </summary>
        public void OnSetTurnOver()
        {

            // Once matched, a card keeps its face and its state.
            if (!isMatched)
            {

                isTurnOver = !isTurnOver;

                // Re-enables the cover, which PlayAniamtion disables when a show finishes, so that
                // a hide animation is visible.
                turnOverItem.spriteAsk.enabled = true;

                if (isTurnOver)
                {
                    animationState = State.Show;
                }
                else
                {
                    animationState = State.Hide;
                }

            }
        }


        /// <summary>
        /// 播放翻转动画
        /// </summary>
        public void PlayAniamtion()
        {

            if (animationState == State.Show)
            {

                // Each frame adds speed × deltaTime degrees; at 60 fps that is 4.5 degrees per
                // frame.
                if (turnOverItem.spriteAsk.transform.eulerAngles.y < 90)
                {
                    turnOverItem.spriteAsk.transform.eulerAngles += new UnityEngine.Vector3(0, speed * UnityEngine.Time.deltaTime, 0);
                }


                if (turnOverItem.spriteAsk.transform.eulerAngles.y >= 90)
                {
                    
                    animationState = State.Showed;

                    // Snaps to exactly 90 degrees, where the cover is edge-on, and disables it so
                    // only the front sprite remains.
                    turnOverItem.spriteAsk.transform.eulerAngles = new UnityEngine.Vector3(0, 90, 0);

                    turnOverItem.spriteAsk.enabled = false;
                }



            }
            else if (animationState == State.Hide)
            {

                if (turnOverItem.spriteAsk.transform.eulerAngles.y > 0f)
                {
                    turnOverItem.spriteAsk.transform.eulerAngles -= new UnityEngine.Vector3(0, speed * UnityEngine.Time.deltaTime, 0);

                }

                // Unity reports eulerAngles in the 0–360 range, so stepping below 0 reads as a
                // value near 360; the > 180 test catches that overshoot.
                if (turnOverItem.spriteAsk.transform.eulerAngles.y == 0 || turnOverItem.spriteAsk.transform.eulerAngles.y > 180f)
                {

                    animationState = State.Hided;

                    turnOverItem.spriteAsk.transform.eulerAngles = new UnityEngine.Vector3(0f, 0f, 0);
                }


            }



        }
        
        /// <summary>
        /// 刷新显示
        /// </summary>
        public void UpdateUI()
        {
            turnOverItem.UpdateUI(type, isTurnOver);
        }



        /// <summary>
        /// Show and Hide mean an animation is running; Showed and Hided are the resting states
        /// after it.
        /// </summary>
        public enum State
        {
            Show,
            Hide,
            Showed,
            Hided
        }

    }
}
