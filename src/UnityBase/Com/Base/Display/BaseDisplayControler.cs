/*
 * Drives a display object's animation, movement and turning from three queues of action, move and
 * turn items. The PlayOn, MoveTo, MoveToAndPlay and TurnTo methods add items under a QueueType
 * rule. Once init has run, FixedUpdate calls execute on every physics step while vo is active and
 * enabled, and execute runs the animation, move and turn steps in that order. Each step works on
 * the head item of its queue until it finishes, then calls the item's end callback, removes it and
 * takes the next one. The display property must be set before init or any other call, because vo
 * reads through it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityBase.Com.Base.Display.Item;

namespace UnityBase.Com.Base.Display
{
    public class BaseDisplayControler : MonoBehaviour
    {
        /// <summary>
        /// Set only at the end of init, so FixedUpdate does nothing until the cached components
        /// exist.
        /// </summary>
        private bool hasInit = false;

        /// <summary>
        /// init clears this when the model has no Animation or its Animation plays automatically,
        /// which switches AniControler off.
        /// </summary>
        public bool canPlay = true;
        /// <summary>
        /// Clip name the animation step treats as current; it falls back to vo.defaultState
        /// whenever the action queue runs out.
        /// </summary>
        public string curAction = "idle";
        public bool canMove = true;
        public bool canTurn = true;

        /// <summary>
        /// Cached by init; col and ani come from the display's model object, and nav is only added
        /// for NavMesh pathfinding.
        /// </summary>
        protected GameObject go;
        protected Transform tr;
        protected Collider col;
        protected Animation ani;
        protected NavMeshAgent nav;

        protected BaseDisplay _display;
        /// <summary>
        /// The head item is the action being played; the first PlayOn call creates the list.
        /// </summary>
        protected IList<ActionItem> listAction;
        /// <summary>
        /// Clip for the running move item; when it is non-empty it takes priority over the action
        /// queue in AniControler.
        /// </summary>
        protected string curMoveAction = null;
        public Vector3 curTarget;//当前移动的目标
        /// <summary>
        /// The head item is the active move; the first MoveTo or MoveToAndPlay call creates the
        /// list.
        /// </summary>
        protected IList<MoveItem> listMove;
        /// <summary>
        /// Reset whenever the head move changes, so that the next step sends the new destination to
        /// the NavMeshAgent.
        /// </summary>
        private bool hasSetTarget = false;//目标是否已设置
        private bool hasTarget = false;//是否有当前目标（目标可为原点）
        /// <summary>
        /// beforePos and stopTime detect a stalled move; 3 seconds without any change in position
        /// ends the move with isNormal false.
        /// </summary>
        private Vector3 beforePos = Vector3.zero;//上一次控制时的位置
        private float stopTime = 0f;//已经停止的时间

        /// <summary>
        /// Vector3.zero means no turn is in progress.
        /// </summary>
        public Vector3 curDir = Vector3.zero;//当前转向的目标
        protected IList<TurnItem> listDir;


        /// <summary>
        /// Empties all three queues and resets state without calling any end callbacks;
        /// hasSetTarget, beforePos and stopTime are left as they are.
        /// </summary>
        public void Clear()
        {
            if (listAction != null) listAction.Clear();
            curAction = vo.defaultState;
            curMoveAction = null;
            if (listMove != null) listMove.Clear();
            curTarget = Vector3.zero;
            hasTarget = false;
            if (listDir != null) listDir.Clear();
            curDir = Vector3.zero;
        }

        #region 属性
        /// <summary>
        /// Must be assigned before init, because vo, init and the callbacks all read _display.
        /// </summary>
        public BaseDisplay display
        {
            get
            {
                return _display;
            }
            set
            {
                _display = value;
            }
        }

        /// <summary>
        /// Read through _display on every access, so using it before display is set throws
        /// NullReferenceException.
        /// </summary>
        public BaseDisplayVo vo
        {
            get
            {
                return _display.getVo();
            }
        }
        #endregion

        #region 操作类
        /// <summary>
        /// Runs on the physics step, which is why all movement and turning is scaled by
        /// Time.fixedDeltaTime.
        /// </summary>
        void FixedUpdate()
        {
            if (!hasInit) return;
            if (_display == null) return;
            if (vo.isActive && vo.isEnable)
            {
                execute();
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public virtual void init()
        {
            go = gameObject;
            tr = transform;
            // col must be set before getWidth is called at the NavMesh setup below.
            col = _display.goModel.collider;
            ani = _display.goModel.GetComponent<Animation>();
            // An Animation that plays automatically is left to Unity, so the controller never
            // cross-fades on it.
            if (ani == null || ani.playAutomatically)
            {
                canPlay = false;
            }
            if (vo.canPathfinding)
            {
                if (_display.map.pathfindingType == PathfindingType.Astar)
                {
                }
                else if (_display.map.pathfindingType == PathfindingType.NavMesh)
                {
                    nav = go.AddComponent<NavMeshAgent>();
                    nav.angularSpeed = 720f;
                    // Agent radius is half of getWidth; for example a BoxCollider of size x 1, z
                    // 0.5 with scale (2,1,2) gives width max(2,1)=2 and radius 1.
                    nav.radius = getWidth() / 2f;
                }
            }

            // Set last so that FixedUpdate cannot run against components that are still uncached.
            hasInit = true;
        }

        /// <summary>
        /// 执行
        /// </summary>
        protected virtual void execute()
        {
            // Animation runs before movement, so a move clip that MoveControler picks up in this
            // step only starts cross-fading on the next step.
            if (canPlay)
            {
                AniControler();
            }
            if (canMove)
            {
                MoveControler();
            }
            if (canTurn)
            {
                TurnControler();
            }

        }

        #region 动画
        private void AniControler()
        {
            if (ani == null) return;
            // While a move with a clip is running, the action queue is not advanced at all.
            if (curMoveAction != null && curMoveAction.Length > 0)
            {
                if (!ani.IsPlaying(curMoveAction + ""))
                {
                    // Cross-fades only when the clip is not already playing, so it is not
                    // restarted on every step; names with no clip are skipped.
                    if (ani.GetClip(curMoveAction) != null) ani.CrossFade(curMoveAction);
                }
            }
            else
            {
                //当前动作为空时，则寻找下一个动作或者动作
                if (curAction == vo.defaultState)
                {
                    if (listAction != null && listAction.Count > 0)
                    {
                        // From the default state a queued action starts at once; the return skips
                        // the completion check below for this step.
                        curAction = listAction[0].action;
                        if (ani.GetClip(curAction) != null) ani.CrossFade(curAction);
                        //是否需要设置方向
                        if (listAction != null && listAction.Count > 0 && listAction[0].isChangeDir)
                        {
                            tr.localEulerAngles = listAction[0].actionDir;
                        }
                        return;
                    }
                }
                //当前动作完成后
                if (!ani.isPlaying)
                {
                    // isPlaying false means the whole Animation has stopped, which counts as one
                    // finished play of the head; for example times 3 replays the clip twice more
                    // and ends on the third finish.
                    if (listAction != null && listAction.Count > 0)
                    {
                        listAction[0].times -= 1;
                        if (listAction[0].times <= 0)
                        {
                            // The callback runs before removal and may change the queue or
                            // deactivate the display, hence the Count re-check and the vo check
                            // that follows.
                            listAction[0].PlayEnd(_display, true);
                            if (listAction.Count > 0)
                            {
                                listAction.RemoveAt(0);
                            }
                            if (vo == null || !vo.isEnable || !vo.isActive) return;
                            if (listAction.Count > 0)
                            {
                                curAction = listAction[0].action;
                            }
                            else
                            {
                                curAction = vo.defaultState;
                            }
                        }
                    }
                    else
                    {
                        // With nothing queued, the object goes back to its default state.
                        curAction = vo.defaultState;
                    }
                }
                // Restarts curAction whenever it is not playing: this replays the head for its
                // remaining times or keeps the default clip going, and reapplies the head's
                // direction on each start.
                if (!ani.IsPlaying(curAction + ""))
                {
                    if (ani.GetClip(curAction) != null) ani.CrossFade(curAction);
                    //是否需要设置方向
                    if (listAction != null && listAction.Count > 0 && listAction[0].isChangeDir)
                    {
                        tr.localEulerAngles = listAction[0].actionDir;
                    }
                }
            }
        }
        #endregion

        #region 移动
        private void MoveControler()
        {
            if (!hasTarget)
            {
                // A newly picked target starts moving on the next step, because this branch does
                // nothing else.
                if (listMove != null && listMove.Count > 0)
                {
                    curTarget = listMove[0].target;
                    curMoveAction = listMove[0].action;
                    hasSetTarget = false;
                    hasTarget = true;
                }
            }
            else//有目标 并 不是目标点
            {
                // beforePos is only updated while the object moves, so stopTime counts consecutive
                // unmoved steps; at a fixedDeltaTime of 0.02, 150 such steps reach 3 seconds.
                if (Vector3.Distance(tr.position, beforePos) <= 0)//如果前后2次控制的位置相同，则表示已经停止
                {
                    stopTime += Time.fixedDeltaTime;
                    if (stopTime >= 3)
                    {
                        stopTime = 0;
                        if (_display.map.pathfindingType == PathfindingType.NavMesh && nav != null)
                        {
                            nav.Stop();
                        }
                        if (listMove != null && listMove.Count > 0)
                        {
                            // A stalled move ends with isNormal false, and the next queued move,
                            // if any, becomes current.
                            listMove[0].MoveEnd(_display, false);
                            curMoveAction = null;
                            if (listMove.Count > 0)
                            {
                                listMove.RemoveAt(0);
                            }
                            // Stops if the callback deactivated or disabled the display.
                            if (vo == null || !vo.isEnable || !vo.isActive) return;
                            if (listMove.Count > 0)
                            {
                                curTarget = listMove[0].target;
                                curMoveAction = listMove[0].action;
                            }
                            else
                            {
                                curTarget = Vector3.zero;
                                hasTarget = false;
                            }
                        }
                        else
                        {
                            curTarget = Vector3.zero;
                            hasTarget = false;
                        }
                        // Makes the following move, if there is one, send its destination to the
                        // agent again.
                        hasSetTarget = false;
                        return;
                    }
                }
                else
                {
                    beforePos = tr.position;
                    stopTime = 0;
                }
                if (vo.canPathfinding)
                {
                    if (_display.map.pathfindingType == PathfindingType.Astar)
                    {
                    }
                    else if (_display.map.pathfindingType == PathfindingType.NavMesh)
                    {
                        if (!hasSetTarget)
                        {
                            // Destination, stopping distance and speed are sent once per head
                            // item; later steps only poll the agent.
                            nav.SetDestination(curTarget);
                            nav.stoppingDistance = listMove[0].stopDistance;
                            nav.speed = listMove[0].speed;
                            hasSetTarget = true;
                        }
                        else
                        {
                            // While pathPending is true, remainingDistance is not yet valid, so
                            // arrival is only tested after the path exists.
                            if (!nav.pathPending && nav.remainingDistance <= nav.stoppingDistance)
                            {
                                nav.Stop();
                                if (listMove != null && listMove.Count > 0)
                                {
                                    listMove[0].MoveEnd(_display, true);
                                    curMoveAction = null;
                                    if (listMove.Count > 0)
                                    {
                                        listMove.RemoveAt(0);

                                        if (listMove.Count > 0)
                                        {
                                            curTarget = listMove[0].target;
                                            curMoveAction = listMove[0].action;
                                        }
                                        else
                                        {
                                            curTarget = Vector3.zero;
                                            hasTarget = false;
                                        }
                                    }
                                }
                                else
                                {
                                    curTarget = Vector3.zero;
                                    hasTarget = false;
                                }
                                hasSetTarget = false;
                            }
                        }
                    }
                }
                else
                {
                    // Straight-line movement in full 3D world space toward curTarget when
                    // pathfinding is off.
                    Vector3 offset = curTarget - tr.position;
                    // Arrival within stopDistance ends the move normally; with a stopDistance of 0
                    // this is detected on the step after the snap below.
                    if (offset.magnitude <= listMove[0].stopDistance)
                    {
                        if (listMove != null && listMove.Count > 0)
                        {
                            listMove[0].MoveEnd(_display, true);
                            curMoveAction = null;
                            if (listMove.Count > 0)
                            {
                                listMove.RemoveAt(0);
                                if (listMove.Count > 0)
                                {
                                    curTarget = listMove[0].target;
                                    curMoveAction = listMove[0].action;
                                }
                                else
                                {
                                    curTarget = Vector3.zero;
                                    hasTarget = false;
                                }
                            }
                        }
                        else
                        {
                            curTarget = Vector3.zero;
                            hasTarget = false;
                        }
                    }
                    else if (offset.magnitude <= listMove[0].speed * Time.fixedDeltaTime)
                        tr.position = curTarget;
                    else
                        tr.Translate(offset.normalized * listMove[0].speed * Time.fixedDeltaTime, Space.World);
                }
            }
        }
        #endregion

        #region 转向
        private void TurnControler()
        {
            if (curDir == Vector3.zero)
            {
                // A newly picked direction starts turning on the next step.
                if (listDir != null && listDir.Count > 0) curDir = listDir[0].dir;
            }
            else//有目标 并 不是目标方向
            {
                Quaternion bq = tr.rotation;
                Quaternion tq = Quaternion.LookRotation(curDir);
                // Only yaw is compared; a difference under 1 degree or over 359 (wrap-around, for
                // example 0.5 against 359.8) counts as aligned.
                float dy = Mathf.Abs(bq.eulerAngles.y - tq.eulerAngles.y);
                if (dy < 1 || dy > 359)
                {
                    if (listDir != null && listDir.Count > 0)
                    {
                        // A reached direction ends normally; the item is removed and the next
                        // direction, if any, becomes current.
                        listDir[0].TurnEnd(_display, true);
                        if (listDir.Count > 0)
                        {
                            listDir.RemoveAt(0);
                        }
                        if (vo == null || !vo.isEnable || !vo.isActive) return;
                        if (listDir.Count > 0)
                        {
                            curDir = listDir[0].dir;
                        }
                        else
                        {
                            curDir = Vector3.zero;
                        }
                    }
                    else
                    {
                        curDir = Vector3.zero;
                    }
                    return;
                }
                // The turn covers a fraction of the remaining rotation on each step, so it slows
                // near the target; for example turnSpeed 5 at 0.02 s gives t 0.1, which is 10% per
                // step.
                bq = Quaternion.Slerp(bq, tq, listDir[0].turnSpeed * Time.fixedDeltaTime);
                Vector3 en = bq.eulerAngles;
                bq = Quaternion.Euler(en);
                tr.rotation = bq;
            }
        }
        #endregion
        #endregion

        #region 播放
        /// <summary>
        /// 播放
        /// </summary>
        /// <param name="action"></param>
        /// <param name="times"></param>
        public void PlayOn(string action, int times = 1, PlayEndCallback playEndCallback = null, QueueType queueType = QueueType.RightNow)
        {
            // Requests made while the display is inactive or disabled are dropped without calling
            // their callback.
            if (!vo.isActive || !vo.isEnable) return;
            ActionItem item = new ActionItem();
            item.action = action;
            item.times = times;
            item.playEndCallback = playEndCallback;
            item.isChangeDir = false;
            item.actionDir = Vector3.zero;
            // The first call only creates the queue and adds the item, whatever queueType asks
            // for.
            if (listAction == null)
            {
                listAction = new List<ActionItem>();
                listAction.Add(item);
                return;
            }
            switch (queueType)
            {
                // Order appends; Insert goes ahead of the head without calling its callback;
                // InsertAndDel drops every queued item without calling callbacks.
                case QueueType.Order:
                    listAction.Add(item);
                    break;

                case QueueType.Insert:
                    listAction.Insert(0, item);
                    break;

                case QueueType.InsertAndDel:
                    listAction.Clear();
                    listAction.Add(item);
                    break;

                case QueueType.RightNow:
                    // RightNow ends the head with isNormal false only if it is the action being
                    // played, replaces the queue, and sets curAction so that AniControler
                    // cross-fades it on the next step.
                    if (listAction.Count > 0 && curAction == listAction[0].action)
                        listAction[0].PlayEnd(_display, false);
                    listAction.Clear();
                    listAction.Add(item);
                    curAction = item.action;
                    break;
            }

        }

        /// <summary>
        /// 播放
        /// </summary>
        /// <param name="action"></param>
        /// <param name="times"></param>
        public void PlayOn(string action, Vector3 actionDir, int times = 1, PlayEndCallback playEndCallback = null, QueueType queueType = QueueType.RightNow)
        {
            if (!vo.isActive || !vo.isEnable) return;
            ActionItem item = new ActionItem();
            item.action = action;
            item.times = times;
            item.playEndCallback = playEndCallback;
            // Marks the item so that AniControler sets localEulerAngles to actionDir every time
            // the clip starts.
            item.isChangeDir = true;
            item.actionDir = actionDir;
            if (listAction == null)
            {
                listAction = new List<ActionItem>();
                listAction.Add(item);
                return;
            }
            switch (queueType)
            {
                case QueueType.Order:
                    listAction.Add(item);
                    break;

                case QueueType.Insert:
                    listAction.Insert(0, item);
                    break;

                case QueueType.InsertAndDel:
                    listAction.Clear();
                    listAction.Add(item);
                    break;

                case QueueType.RightNow:
                    if (listAction.Count > 0 && curAction == listAction[0].action)
                        listAction[0].PlayEnd(_display, false);
                    listAction.Clear();
                    listAction.Add(item);
                    curAction = item.action;
                    break;
            }
        }

        /// <summary>
        /// 设置站立动作
        /// </summary>
        public void SetDefaultState(string action)
        {
            if (!vo.isActive || !vo.isEnable) return;
            // If the object is idle, it switches to the new default clip at once; otherwise the
            // new default only takes effect after the queue runs out.
            if (curAction == vo.defaultState)
            {
                curAction = action;
            }
            vo.defaultState = action;
        }

        public void StopPlay()
        {
            // The callback fires with isNormal false only when the head is the action actually
            // playing; the default clip then resumes through AniControler.
            if (listAction != null && listAction.Count > 0 && curAction == listAction[0].action)
            {
                listAction[0].PlayEnd(_display, false);
            }
            curAction = vo.defaultState;
            if (listAction != null) listAction.Clear();
        }

        #endregion
        #region 移动
        /// <summary>
        /// 移动到目标
        /// </summary>
        /// <param name="target"></param>
        /// <param name="speed"></param>
        public void MoveTo(Vector3 target, float stopDistance = 0, float speed = 0, MoveEndCallback moveEndCallback = null, QueueType queueType = QueueType.RightNow)
        {
            if (!vo.isActive || !vo.isEnable) return;
            MoveItem item = new MoveItem();
            item.target = target;
            item.action = null;
            item.stopDistance = stopDistance;
            // A speed of 0 means vo.defaultSpeed; a stopDistance of 0 means reaching the exact
            // point.
            item.speed = speed != 0 ? speed : vo.defaultSpeed;
            item.moveEndCallback = moveEndCallback;
            if (listMove == null)
            {
                listMove = new List<MoveItem>();
                listMove.Add(item);
                return;
            }
            switch (queueType)
            {
                case QueueType.Order:
                    listMove.Add(item);
                    break;

                case QueueType.Insert:
                    listMove.Insert(0, item);
                    break;

                case QueueType.InsertAndDel:
                    listMove.Clear();
                    listMove.Add(item);
                    break;

                case QueueType.RightNow:
                    // RightNow ends the current move with isNormal false only when curTarget
                    // matches the head's target, then forces the new destination to be sent again.
                    if (listMove.Count > 0 && curTarget == listMove[0].target)
                    {
                        listMove[0].MoveEnd(_display, false);
                        curMoveAction = null;
                    }
                    listMove.Clear();
                    listMove.Add(item);
                    curTarget = item.target;
                    curMoveAction = item.action;
                    hasSetTarget = false;
                    break;
            }

        }


        /// <summary>
        /// 移动到目标并播放动作
        /// </summary>
        /// <param name="target"></param>
        /// <param name="speed"></param>
        public void MoveToAndPlay(Vector3 target, string aciton, float stopDistance = 0, float speed = 0, MoveEndCallback moveEndCallback = null, QueueType queueType = QueueType.RightNow)
        {
            if (!vo.isActive || !vo.isEnable) return;
            MoveItem item = new MoveItem();
            item.target = target;
            // This clip plays in place of the action queue for as long as the move runs.
            item.action = aciton;
            item.stopDistance = stopDistance;
            item.speed = speed != 0 ? speed : vo.defaultSpeed;
            item.moveEndCallback = moveEndCallback;
            if (listMove == null)
            {
                listMove = new List<MoveItem>();
                listMove.Add(item);
                return;
            }
            switch (queueType)
            {
                case QueueType.Order:
                    listMove.Add(item);
                    break;

                case QueueType.Insert:
                    listMove.Insert(0, item);
                    break;

                case QueueType.InsertAndDel:
                    listMove.Clear();
                    listMove.Add(item);
                    break;

                case QueueType.RightNow:
                    if (listMove.Count > 0 && curTarget == listMove[0].target)
                    {
                        listMove[0].MoveEnd(_display, false);
                        curMoveAction = null;
                    }
                    listMove.Clear();
                    listMove.Add(item);
                    curTarget = item.target;
                    curMoveAction = item.action;
                    hasSetTarget = false;
                    // RightNow also cancels the action queue and returns to the default state, so
                    // that no queued action resumes while the move clip plays.
                    if (listAction != null)
                    {
                        if (listAction.Count > 0 && curAction == listAction[0].action) listAction[0].PlayEnd(_display, false);
                        listAction.Clear();
                        curAction = vo.defaultState;
                    }
                    break;
            }
        }


        /// <summary>
        /// 停止移动3D坐标
        /// </summary>
        public void StopMove()
        {
            if (listMove != null && listMove.Count > 0 && curTarget == listMove[0].target)
            {
                listMove[0].MoveEnd(_display, false);
            }
            // The agent may have been turned off by setEnable, so it is only stopped while it is
            // enabled.
            if (nav != null && nav.enabled) nav.Stop();
            curTarget = Vector3.zero;
            hasTarget = false;
            curMoveAction = null;
            if (listMove != null) listMove.Clear();
            hasSetTarget = false;
        }
        #endregion
        #region 方向设置
        public void TurnTo(Vector3 dir, float turnSpeed = 0, TurnEndCallback turnEndCallback = null, QueueType queueType = QueueType.RightNow)
        {
            if (!vo.isActive || !vo.isEnable) return;
            TurnItem item = new TurnItem();
            item.dir = dir;
            // A turnSpeed of 0 means vo.defaultTurnSpeed.
            item.turnSpeed = turnSpeed != 0 ? turnSpeed : vo.defaultTurnSpeed;
            item.turnEndCallback = turnEndCallback;
            if (listDir == null)
            {
                listDir = new List<TurnItem>();
                listDir.Add(item);
                return;
            }
            switch (queueType)
            {
                case QueueType.Order:
                    listDir.Add(item);
                    break;

                case QueueType.Insert:
                    listDir.Insert(0, item);
                    break;

                case QueueType.InsertAndDel:
                    listDir.Clear();
                    listDir.Add(item);
                    break;

                case QueueType.RightNow:
                    if (listDir.Count > 0 && curDir == listDir[0].dir)
                    {
                        listDir[0].TurnEnd(_display, false);
                    }
                    listDir.Clear();
                    listDir.Add(item);
                    // Setting curDir directly lets TurnControler start turning on the next step.
                    curDir = dir;
                    break;
            }
        }

        /// <summary>
        /// 停止转向
        /// </summary>
        public void StopTurn()
        {
            // The callback is called without an isNormal flag; only the head that matches curDir
            // is notified.
            if (listDir != null && listDir.Count > 0 && curDir == listDir[0].dir)
            {
                listDir[0].TurnEnd(_display, false);
            }
            curDir = Vector3.zero;
            if (listDir != null) listDir.Clear();
        }
        #endregion
        /// <summary>
        /// 是否可操作
        /// </summary>
        public void setEnable(bool value)
        {
            // GetComponents<Behaviour> includes this controller, the NavMeshAgent and the model's
            // Animation, so disabling them also stops Unity from calling FixedUpdate here.
            Behaviour[] bs = GetComponents<Behaviour>();
            for (int i = 0; i < bs.Length; i++)
            {
                bs[i].enabled = value;
            }
            if (_display.goModel != null)
            {
                bs = _display.goModel.GetComponents<Behaviour>();
                for (int i = 0; i < bs.Length; i++)
                {
                    bs[i].enabled = value;
                }
            }
            // Collider is not a Behaviour, so it is switched separately.
            if (col != null) col.enabled = value;
        }

        #region 属性
        /// <summary>
        /// 获取高度
        /// </summary>
        public float getHeight()
        {
            if (col != null)
            {
                // The exact type is checked, so subclasses fall through to bounds; for example a
                // capsule of height 2 with vo.scale.y 1.5 returns 3.
                if (col.GetType() == typeof(BoxCollider))
                {
                    return (col as BoxCollider).size.y * vo.scale.y;
                }
                else if (col.GetType() == typeof(CapsuleCollider))
                {
                    return (col as CapsuleCollider).height * vo.scale.y;
                }
                else
                {
                    return col.bounds.size.y;
                }
            }
            // Without a collider, a height of 2 is assumed.
            return 2;
        }

        /// <summary>
        /// 获取宽度
        /// </summary>
        public float getWidth()
        {
            if (col != null)
            {
                if (col.GetType() == typeof(BoxCollider))
                {
                    // Takes the larger of the scaled x and z extents; for example size x 1, z 0.5
                    // with scale (2,_,2) returns 2.
                    return (col as BoxCollider).size.x * vo.scale.x > (col as BoxCollider).size.z * vo.scale.z ?
                        (col as BoxCollider).size.x * vo.scale.x : (col as BoxCollider).size.z * vo.scale.z;
                }
                else if (col.GetType() == typeof(CapsuleCollider))
                {
                    // Uses the diameter times the larger of scale x and z; for example radius 0.5
                    // with scale (1,1,3) returns 3.
                    return 2 * (col as CapsuleCollider).radius * (vo.scale.x > vo.scale.z ? vo.scale.x : vo.scale.z);
                }
                else
                {
                    // World-space bounds are already scaled, so vo.scale is not applied here.
                    return col.bounds.size.x > col.bounds.size.z ? col.bounds.size.x : col.bounds.size.z;
                }
            }
            // Without a collider, a width of 1 is assumed.
            return 1;
        }
        #endregion
    }
}
