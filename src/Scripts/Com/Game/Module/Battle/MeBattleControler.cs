/*
 * Handles the local player's clicks and item-based attacks in a Unity scene, and shows hint icons
 * over the player. FixedUpdate lazily binds the sibling BaseDisplayControler, refreshes the hint
 * every physics step and runs the attack cooldown. CheckClick turns a screen position into either
 * a move to the ground or an interaction with a display; the interaction runs at once if in range,
 * otherwise after ClickDisplayMoveEndBack fires at the end of the move. hitCallback starts an
 * attack whose damage CheckHurt applies 0.3 s later; death animations end in DeathPlayEnd, which
 * may light the first star and end the level. In night mode (myVo.isNight) clicks never move the
 * player, and kills earn gold instead of stars.
 */
using UnityEngine;
using System.Collections;
using UnityBase.Com.Base.Display;
using UnityBase.Com.Base.Display.Character;
using Scripts.Com.Game.Vo;
using Scripts.Com.Game.Module.Events;
using UnityBase.Com.Base.Display.Item;
using Scripts.Com.Game.Module.Target;
using Scripts.Com.Game.Utils;
using UnityLoader.Com.Loader;

/// <summary>
///　我的战斗
/// </summary>
namespace Scripts.Com.Game.Module.Battle {
    public class MeBattleControler : MonoBehaviour
    {
        //定义常量
        private const float DELAYTIME = 1;//延迟时间

        //引用
        private MeVo myVo;
        /// <summary>
        /// These three references stay null until FixedUpdate finds the controller; every public
        /// entry point checks hasInit before using them.
        /// </summary>
        private BaseDisplayControler myControler;
        private MeDisplay myDisplay;

        //状态
        private bool hasInit;
        private Vector3 curClickPoint;
        /// <summary>
        /// Display the player is walking to or has just clicked. ClickDisplayMoveEndBack reads it
        /// when the move ends, CheckClick ignores a second click on the same display while it is
        /// set, and hitCallback clears it.
        /// </summary>
        private BaseDisplay curClickDisplay;
        /// <summary>
        /// Cleared by hitCallback when an attack starts and set again once atttackTime reaches
        /// DELAYTIME.
        /// </summary>
        private bool canAttack = true;
        private float atttackTime;

        void FixedUpdate()
        {
            // Retried every step until the controller exists, so the component keeps working when
            // BaseDisplayControler is added after this one.
            if (!hasInit)
            {
                myControler = GetComponent<BaseDisplayControler>();
                if (myControler != null)
                {
                    myVo = myControler.vo as MeVo;
                    myDisplay = myControler.display as MeDisplay;
                    hasInit = true;
                }
            }

            // Runs every step, even before init; ShowTips returns early on its own in that case.
            ShowTips();

            if (!canAttack)
            {
                atttackTime += Time.fixedDeltaTime;
                if (atttackTime >= DELAYTIME)
                {
                    atttackTime = 0;
                    canAttack = true;
                }
            }
        }

        /// <summary>
        /// 显示提示
        /// </summary>
        private void ShowTips()
        {
            if (!hasInit)
            {
                return;
            }

            // An inactive, disabled or dead player gets no hint change, so the last hint shown
            // stays on screen.
            if (!myVo.isActive || !myVo.isEnable || myVo.isDeath)
            {
                return;
            }

            // Night mode skips hints and leaves any earlier hint as it was.
            if (myVo.isNight)
            {
                return;
            }

            // Two passes over the props: a pickable prop in reach wins with "!" before any event
            // prop is looked at. Reach is the sum of both half widths plus 0.5; for widths 1 and 2
            // that gives 0.5 + 1 + 0.5 = 2.0, measured on the ground plane by calDistance.
            PropVo tempVo;
            for (int i = 0; i < AppMap.instance.propList.Count; i++)
            {
                tempVo = AppMap.instance.propList[i].getVo() as PropVo;

                if (tempVo.isActive && tempVo.isEnable && calDistance(myDisplay.pos, AppMap.instance.propList[i].pos) <= myDisplay.getWidth() / 2 + AppMap.instance.propList[i].getWidth() / 2 + 0.5f && tempVo.isPick)
                {
                    HUD.HUDView.instance.ShowTips(myVo.id, "!");
                    return;
                }
            }

            for (int i = 0; i < AppMap.instance.propList.Count; i++)
            {
                tempVo = AppMap.instance.propList[i].getVo() as PropVo;

                // For the first prop in reach that has events, the icon of the first needed prop
                // that FindPropById returns with attributes is shown. If none is found, "?" is
                // shown.
                if (tempVo.isActive && tempVo.isEnable && calDistance(myDisplay.pos, AppMap.instance.propList[i].pos) <= myDisplay.getWidth() / 2 + AppMap.instance.propList[i].getWidth() / 2 + 0.5f && tempVo.listEvents.Count > 0)
                {
                    for (int j = 0; j < tempVo.listEvents.Count; j++)
                    {
                        //所需道具提示
                        for (int k = 0; k < tempVo.listEvents[j].arrNeedProps.Count; k++)
                        {
                            MainUI.PropData p = GetMainC().FindPropById(tempVo.listEvents[j].arrNeedProps[k]);
                            if (p != null && p.baseAttribute != null)
                            {
                                HUD.HUDView.instance.ShowTips(myVo.id, p.baseAttribute.icon);
                                return;
                            }
                        }
                    }

                    //问号提示
                    HUD.HUDView.instance.ShowTips(myVo.id, "?");
                    return;
                }
            }
            // Reached only when no prop is in reach, so the hint is removed.
            HUD.HUDView.instance.HideTips(myVo.id);
        }

        /// <summary>
        /// Horizontal distance only. Y is ignored, so height differences between the player and a
        /// prop do not affect reach; (0,5,0) to (3,0,4) gives 5.
        /// </summary>
        private float calDistance(Vector3 myPos, Vector3 target) {
            float x = target.x - myPos.x;
            float z = target.z - myPos.z;
            return Mathf.Sqrt(x*x+z*z);
        }

        /// <summary>
        /// 检查点击
        /// </summary>
        public void CheckClick(Vector2 position)
        {
            if (!hasInit)
            {
                return;
            }

            if (!myVo.isActive || !myVo.isEnable || myVo.isDeath)
            {
                return;
            }

            // The ray uses the main camera's culling mask and a length of 1000, so only layers the
            // camera renders can be clicked. The single Raycast only checks whether there is any
            // hit before all hits are collected.
            int layerMask = Camera.main.cullingMask;
            Ray ray = Camera.main.ScreenPointToRay(new Vector3(position.x, position.y, 0));
            RaycastHit hitInfo;
            if (Physics.Raycast(ray, out hitInfo, 1000, layerMask))
            {
                RaycastHit[] aHit = Physics.RaycastAll(ray, 1000, layerMask);
                // After sorting, index 0 is the farthest hit. The reverse loop below therefore
                // starts with the hit nearest the camera and stops at the first one that is not
                // the player's own base, model or weapon.
                aHit = sortRaycastHit(aHit, Camera.main.transform.position);

                for (int i = aHit.Length - 1; i >= 0; i--)
                {
                    if (myDisplay == null || aHit[i].collider.gameObject != myDisplay.goBase && aHit[i].collider.gameObject != myDisplay.goModel &&
                        aHit[i].collider.gameObject != myDisplay.goRightWeapon && aHit[i].collider.gameObject != myDisplay.goLeftWeapon)
                    {
                        // In night mode only a clicked display counts. The player stops, turns
                        // toward it and interacts without walking. A click on anything else does
                        // nothing, and curClickDisplay is never set on this path.
                        if(myVo.isNight) {
                            BaseDisplay display = AppMap.instance.getDisplayByCollider(aHit[i].collider.gameObject);
                            if(display != null) {
                                myControler.StopMove();
                                Vector3 dirr = display.pos - myDisplay.pos;
                                dirr.y = 0;
                                transform.forward = dirr;
                                hitCallback(display);
                            }
                            return;
                        }

                        float nowMinDis = 0;
                        // Terrain click: walk to the hit point with a stop distance of 0, and no
                        // click on terrain is allowed while in the two-camera view.
                        if (aHit[i].collider.gameObject.tag == "Terrain")
                        {
                            if(CameraMgr.instance.isInTwoCamera) {
                                return;
                            }
                            curClickPoint = aHit[i].point;
                            curClickDisplay = null;
                            // QueueType.CHANGE is passed to the move, the same as for every other
                            // move and animation here. ClickTerrainMoveEndBack only returns, so
                            // arriving on terrain triggers nothing.
                            myControler.MoveToAndPlay(aHit[i].point, myVo.defaultMoveState, nowMinDis, 0, new MoveEndCallback(ClickTerrainMoveEndBack), QueueType.CHANGE);
                        }
                        else
                        {
                            BaseDisplay display = AppMap.instance.getDisplayByCollider(aHit[i].collider.gameObject);
                            if (display != null)
                            {
                                //**********************************************引导完成前，只能点击引导怪********************************************
                                if (Scripts.Com.Game.Vo.MeVo.instance.curCardVo.id == "10001")
                                {
                                    if (AppMap.instance.goGuide.activeSelf && display.getVo().id != AppMap.instance.guideDisplayId)
                                    {
                                        return;
                                    }
                                }

                                // A repeated click on the display already being approached is
                                // ignored, so the move and its end callback are not restarted.
                                if (curClickDisplay == display)
                                {
                                    return;
                                }
                                curClickPoint = Vector3.zero;
                                curClickDisplay = display;

                                // In the two-camera view the interaction happens at once, with no
                                // range check and no move.
                                if (CameraMgr.instance.isInTwoCamera)
                                {
                                    hitCallback(display);
                                    return;
                                }
                                else
                                {
                                    if (display.getVo().type == DisplayType.MONSTER) {
                                        // Clicking a monster with no selected item, or with an
                                        // item whose attack is 0 or less, plays "no" and gives up
                                        // the target. The player never walks to a monster it
                                        // cannot hurt.
                                        if(GetMainC().currentSelected == null || ((GetMainC().currentSelected != null && GetMainC().currentSelected.attack <= 0))) {
                                            myControler.PlayOn("no", 1, null, QueueType.CHANGE);
                                            curClickDisplay = null;
                                            return;
                                        }
                                    }
                                    Vector3 point = display.pos;
                                    RaycastHit hi;
                                    // The approach target is the Terrain point below the display,
                                    // found by casting straight down from its position. If no
                                    // Terrain collider lies below, the display's own position is
                                    // used.
                                    if (Physics.Raycast(display.pos, new Vector3(0, -1, 0), out hi))
                                    {
                                        RaycastHit[] ab = Physics.RaycastAll(display.pos, new Vector3(0, -1, 0));
                                        for (int j = ab.Length - 1; j >= 0; j--)
                                        {
                                            if (ab[j].collider.gameObject.tag == "Terrain")
                                            {
                                                point = ab[j].point;
                                                break;
                                            }
                                        }
                                    }
                                    // Monsters are reached at weapon range, other displays at 0.5.
                                    // For example, with both widths 1 and a weapon attackRadius of
                                    // 2, nowMinDis = 0.5 + 0.5 + 2 = 3.
                                    if (display.getVo().type == DisplayType.MONSTER)
                                    {
                                        nowMinDis = display.getWidth() / 2 + myDisplay.getWidth() / 2 + (myVo.curWeaponVo == null ? 0.5f : myVo.curWeaponVo.attackRadius);
                                    }
                                    else {
                                        nowMinDis = display.getWidth() / 2 + myDisplay.getWidth() / 2 + 0.5f;
                                    }
                                    // This check uses full 3D distance to the ground point, unlike
                                    // calDistance. If the player is already within nowMinDis it
                                    // interacts on the spot; otherwise it walks up and stops
                                    // nowMinDis away, and ClickDisplayMoveEndBack finishes the
                                    // interaction.
                                    if (Vector3.Distance(myDisplay.pos, point) <= nowMinDis)
                                    {
                                        myControler.StopMove();
                                        Vector3 dirr = display.pos - myDisplay.pos;
                                        dirr.y = 0;
                                        transform.forward = dirr;
                                        hitCallback(display);
                                    }
                                    else
                                    {
                                        myControler.MoveToAndPlay(point, myVo.defaultMoveState, nowMinDis, 0, new MoveEndCallback(ClickDisplayMoveEndBack), QueueType.CHANGE);
                                    }
                                }
                            }
                            else
                            {
                                if(CameraMgr.instance.isInTwoCamera) {
                                    return;
                                }
                                // A non-terrain collider that belongs to no display: walk to the
                                // Terrain point beneath the click with a stop distance of 0.5. No
                                // callback is set, so nothing happens on arrival.
                                Vector3 point = aHit[i].point;
                                RaycastHit hi;
                                if (Physics.Raycast(point, new Vector3(0, -1, 0), out hi))
                                {
                                    RaycastHit[] ab = Physics.RaycastAll(point, new Vector3(0, -1, 0));
                                    for (int j = ab.Length - 1; j >= 0; j--)
                                    {
                                        if (ab[j].collider.gameObject.tag == "Terrain")
                                        {
                                            point = ab[j].point;
                                            break;
                                        }
                                    }
                                }
                                nowMinDis = 0.5f;
                                myControler.MoveToAndPlay(point, myVo.defaultMoveState, nowMinDis, 0, null, QueueType.CHANGE);
                            }
                        }

                        // Only the nearest usable hit is handled. Colliders behind it are not
                        // looked at.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Bubble sort in place by distance from the camera, with the farthest hit first. For hit
        /// distances [2, 5, 1] the result is [5, 2, 1]. The array passed in is reordered and also
        /// returned.
        /// </summary>
        private RaycastHit[] sortRaycastHit(RaycastHit[] value, Vector3 point)
        {
            if (value.Length == 1)
            {
                return value;
            }

            RaycastHit temp;
            for (int i = value.Length - 1; i >= 1; i--)
            {
                for (int j = value.Length - 1; j >= 1; j--)
                {
                    if (Vector3.Distance(value[j].point, point) > Vector3.Distance(value[j - 1].point, point))
                    {
                        temp = value[j - 1];
                        value[j - 1] = value[j];
                        value[j] = temp;
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// 点击地形移动结束回调
        /// </summary>
        private void ClickTerrainMoveEndBack(BaseDisplay display,bool isNormal) {
            if(!isNormal) {
                return;
            }
        }

        /// <summary>
        /// 点击对象移动结束回调
        /// </summary>
        private void ClickDisplayMoveEndBack(BaseDisplay display,bool isNormal)
        {
            // An interrupted move (isNormal false) drops the interaction, and curClickDisplay
            // stays set.
            if (!isNormal)
            {
                return;
            }
            // Faces the target on the ground plane before interacting, the same way the in-range
            // branch of CheckClick does.
            Vector3 dirr = curClickDisplay.pos - myDisplay.pos;
            dirr.y = 0;
            transform.forward = dirr;
            hitCallback(curClickDisplay);
        }

        /// <summary>
        /// 击中对象后的回调
        /// </summary>
        private void hitCallback(BaseDisplay target) {
            BaseDisplayVo targetVo = target.getVo();

            // Night rules: only monsters that are not dying or dead react, only when the cooldown
            // allows, and EventsMgr, props and guide steps are skipped.
            if (myVo.isNight)
            {
                if (targetVo.type == DisplayType.MONSTER)
                {
                    if (canAttack && !(targetVo as MonsterVo).isGoingDeath && !(targetVo as MonsterVo).isDeath)
                    {
                        if (GetMainC().currentSelected != null)
                        {
                            if (GetMainC().currentSelected.attack > 0)
                            {
                                // Starts the DELAYTIME cooldown. The sounds field is
                                // "name|number": the part before '|' is the event name and the
                                // part after it is parsed as an int.
                                canAttack = false;
                                //攻击声音
                                if (StringUtils.isEmpty(GetMainC().currentSelected.sounds) == false)
                                {
                                    string[] sArr = GetMainC().currentSelected.sounds.Split('|');
                                    SoundsMgr.instance.EventPlay(sArr[0], int.Parse(sArr[1]));
                                }

                                // The kill is decided now, although damage lands later. For curHp
                                // 5 and attack 5 the result is 0, so isGoingDeath is set and later
                                // clicks on this monster are refused before CheckHurt runs.
                                if ((targetVo as MonsterVo).curHp - GetMainC().currentSelected.attack <= 0)
                                {
                                    (targetVo as MonsterVo).isGoingDeath = true;
                                }

                                StartCoroutine(CheckHurt(target, GetMainC().currentSelected));

                                myControler.StopMove();
                                // Plays the item's attack action, or "attack" if the item has
                                // none. AttackPlayEnd uses up the item when the animation ends.
                                myControler.PlayOn((StringUtils.isEmpty(GetMainC().currentSelected.atackAction) ? "attack" : GetMainC().currentSelected.atackAction), 1, AttackPlayEnd, QueueType.CHANGE);
                            }
                            else {
                                myControler.PlayOn("no", 1, null, QueueType.CHANGE);
                            }
                        }
                        else
                        {
                            myControler.PlayOn("no", 1, null, QueueType.CHANGE);
                        }
                    }
                }

                return;
            }

            // Click events are checked before the type switch and for every type. If an event
            // fires, the "no" animation and the guide step below are both skipped.
            bool isEventTriggered = EventsMgr.instance.CheckOnClick(target);
            bool isHandled = false;
            switch (targetVo.type)
            {
                case DisplayType.MONSTER:
                    if (canAttack)
                    {
                        if (!(targetVo as MonsterVo).isGoingDeath && !(targetVo as MonsterVo).isDeath)
                        {
                            if (GetMainC().currentSelected != null)
                            {
                                if (GetMainC().currentSelected.attack > 0)
                                {
                                    // Same attack sequence as at night, but the player also faces
                                    // the target, and the prop list is disabled until
                                    // AttackPlayEnd turns it back on.
                                    canAttack = false;
                                    //攻击声音
                                    if (StringUtils.isEmpty(GetMainC().currentSelected.sounds) == false)
                                    {
                                        string[] sArr = GetMainC().currentSelected.sounds.Split('|');
                                        SoundsMgr.instance.EventPlay(sArr[0], int.Parse(sArr[1]));
                                    }

                                    if ((targetVo as MonsterVo).curHp - GetMainC().currentSelected.attack <= 0)
                                    {
                                        (targetVo as MonsterVo).isGoingDeath = true;
                                    }

                                    StartCoroutine(CheckHurt(target, GetMainC().currentSelected));
                                    myControler.StopMove();

                                    Vector3 dirr = target.pos - myDisplay.pos;
                                    dirr.y = 0;
                                    transform.forward = dirr;

                                    GetMainC().baseView.propList.enabled = false;
                                    myControler.PlayOn((StringUtils.isEmpty(GetMainC().currentSelected.atackAction) ? "attack" : GetMainC().currentSelected.atackAction), 1, AttackPlayEnd, QueueType.CHANGE);
                                    isHandled = true;
                                }
                                else
                                {
                                    myControler.PlayOn("no", 1, null, QueueType.CHANGE);
                                }
                            }
                            else
                            {
                                myControler.PlayOn("no", 1, null, QueueType.CHANGE);
                            }
                        }
                    }
                    else
                    {
                        // A click during the cooldown counts as handled, so it gives no "no"
                        // feedback and can still advance the guide.
                        isHandled = true;
                    }
                    break;
                case DisplayType.PROP:
                    // Picking up moves the prop's static data into the inventory, clears the guide
                    // if this prop was the guide target, and removes it from the map. A prop that
                    // cannot be picked is left unhandled.
                    if ((targetVo as PropVo).isPick)
                    {
                        GetMainC().AddProp((targetVo as PropVo).staticVo);
                        if(targetVo.id == AppMap.instance.guideDisplayId) {
                            AppMap.instance.ClearGuide();
                        }
                        AppMap.instance.removeDisplay(target);
                        isHandled = true;
                    }
                    break;
                case DisplayType.NPC:
                    break;
                default:
                    break;
            }
            // When no event fired: an unhandled click plays "no", and a handled one reports a
            // ClickDisplay step to the guide with the target's id.
            if(!isEventTriggered) {
                if (!isHandled) {
                    myControler.PlayOn("no", 1, null, QueueType.CHANGE);
                }
                else
                {
                    Guide.GuideMgr.instance.Excute(Guide.GuideType.ClickDisplay, targetVo.id);
                }
            }
            // Reset so the same display can be clicked again.
            curClickDisplay = null;
        }

        /// <summary>
        /// 攻击播放完成
        /// </summary>
        private void AttackPlayEnd(BaseDisplay display,bool value) {
            // A selectIndex of -1 means no item is selected, so there is no night-death check.
            int selectIndex = GetMainC().mainUIProxy.selectIndex;
            MainUI.PropData p = selectIndex == -1 ? null : GetMainC().mainUIProxy.propDataList[selectIndex];
            // A useTimes of 0 skips this check. Otherwise, at night, the use that leaves one or
            // fewer uses kills the player and opens the result UI with no stars; for example
            // useTimes 3 and curentUseTimes 2 gives 1. UseItem still runs after that.
            if(myVo.isNight && p != null && p.baseAttribute.useTimes != 0 && p.baseAttribute.useTimes - p.curentUseTimes <= 1) {
                myVo.isDeath = true;
                AppFacde.instance.GetControler<ResultUI.ResultUIControler>().OpenResultUI(false, false, false);
            }
            GetMainC().UseItem();
            if (GetMainC().baseView != null)
            {
                GetMainC().baseView.propList.enabled = true;
            }
        }
        
        /// <summary>
        /// 检查特定时间后收到伤害
        /// </summary>
        private IEnumerator CheckHurt(BaseDisplay target, global::Com.Game.StaticVo.StaticPropVo propVo)
        {
            // Damage lands 0.3 s after the attack starts, so both sides are checked again: nothing
            // happens if the player died or the monster was already dead in the meantime.
            yield return new WaitForSeconds(0.3f);
            BaseDisplayVo targetVo = target.getVo();
            // targetVo is cast to MonsterVo, so this coroutine is only started for MONSTER
            // displays.
            if (targetVo != null && !myVo.isDeath && !(targetVo as MonsterVo).isDeath)
            {
                BaseDisplayControler targetControler = target.getControler();
                targetControler.StopMove();
                (targetVo as MonsterVo).curHp -= propVo.attack;

                if ((targetVo as MonsterVo).curHp <= 0)
                {
                    // A night kill counts toward the kill number and starts the gold animation. It
                    // starts from the screen point at half the target's height and carries the
                    // monster's drop.
                    if (myVo.isNight) {
                        GetMainC().AddKillNum(1);
                        GetMainC().StartGetGoldAniamtion(Camera.main.WorldToScreenPoint(new Vector3(target.pos.x, target.pos.y + target.getHeight() / 2, target.pos.z)), (targetVo as MonsterVo).drop);
                    }
                    (targetVo as MonsterVo).curHp = 0;

                    // Health is clamped to 0 for the HUD. isDeath is set after the death animation
                    // is queued, and DeathPlayEnd runs when it finishes.
                    targetControler.PlayOn("death", 1, DeathPlayEnd, QueueType.CHANGE);
                    (targetVo as MonsterVo).isDeath = true;
                }
                else if((targetVo as MonsterVo).curHp <= (targetVo as MonsterVo).hp / 2f)  //怪的hp减半，发怒
                {
                    // Anger triggers once, the first time health falls to half or below without
                    // dying. For hp 10, a hit that leaves 5 triggers it. The monster then plays
                    // "fallToFace", switches its default move to "crawl" and doubles its speed.
                    // Later hits in this band play no animation.
                    if(!(targetVo as MonsterVo).isAngry) {
                        target.getControler().PlayOn("fallToFace", 1, null, QueueType.CHANGE);
                        (targetVo as MonsterVo).isAngry = true;
                        (targetVo as MonsterVo).defaultMoveState = "crawl";
                        (targetVo as MonsterVo).defaultSpeed *= 2;
                    }
                }
                else
                {
                    target.getControler().PlayOn("hit", 1, null, QueueType.CHANGE);
                }


                //***************************************挨打特效********************************************
                if (StringUtils.isEmpty(propVo.injuredEffect) == false)
                {
                    // The hit effect is loaded from the item's injuredEffect model path and placed
                    // under the target's goBase with a local transform of zero. It is named
                    // "Buff".
                    GameObject temp = (GameObject)ResMgr.instance.LocalLoad(UrlUtils.ModelUrl(propVo.injuredEffect));
                    GameObject goBuff = (GameObject)GameObject.Instantiate(temp);
                    goBuff.name = "Buff";
                    goBuff.transform.parent = target.goBase.transform;
                    goBuff.transform.localScale = Vector3.one;
                    goBuff.transform.localEulerAngles = Vector3.zero;
                    goBuff.transform.localPosition = Vector3.zero;
                }
                // The HUD shows the damage as red text, the health fraction (for example 3/10
                // gives 0.3) and the text "cur/max".
                HUD.HUDView.instance.MonsterHpHUD(targetVo.id, "-" + propVo.attack.ToString(), Color.red);
                HUD.HUDView.instance.MonsterHpProcess(targetVo.id, (float)(targetVo as MonsterVo).curHp / (float)(targetVo as MonsterVo).hp);
                HUD.HUDView.instance.MonsterHp(targetVo.id, (targetVo as MonsterVo).curHp.ToString() + "/" + (targetVo as MonsterVo).hp.ToString());
            }
        }

        /// <summary>
        /// 死亡播放完成
        /// </summary>
        private void DeathPlayEnd(BaseDisplay display, bool value) {
            // The dead monster is disabled and loses its HP HUD. Only at night is it also removed
            // from the map.
            display.changeEnable(false);
            HUD.HUDView.instance.RemoveMonsterHp(display.getVo().id);

            if(myVo.isNight) {
                AppMap.instance.removeDisplay(display);
            }
            else if (!MeVo.instance.star1) {
                // In day mode the first star needs every monster in monsterList dead. The monster
                // that just died is still in the list with isDeath set, so the last death passes
                // the loop.
                for (int i = 0; i < AppMap.instance.monsterList.Count; i++)
                {
                    if (!(AppMap.instance.monsterList[i].getVo() as MonsterVo).isDeath)
                    {
                        return;
                    }
                }
                MeVo.instance.star1 = true;
                AppFacde.instance.GetControler<MainUI.MainUIControler>().LightUpStar(1);

                // When the current card has a closing plot, it plays before GameOver; otherwise
                // GameOver runs at once. Because star1 is set before either path, this runs only
                // once per level.
                if (StringUtils.isEmpty(Scripts.Com.Game.Vo.MeVo.instance.curCardVo.closePlot) == false)
                {
                    Plot.PlotMgr.instance.Start(Scripts.Com.Game.Vo.MeVo.instance.curCardVo.closePlot, GameOver);
                }
                else
                {
                    GameOver();
                }
            }
        }

        /// <summary>
        /// 全部消灭完，游戏结束
        /// </summary>
        private void GameOver()
        {
            // Reports the level pass with the card id and adds one to the pass count. The result
            // UI then opens with the three star flags.
            TargetMgr.instance.Excute(TargetConditionType.Pass, Scripts.Com.Game.Vo.MeVo.instance.curCardVo.id, null, 1);
            TargetMgr.instance.Excute(TargetConditionType.PassNum, null, null, 1);
            AppFacde.instance.GetControler<ResultUI.ResultUIControler>().OpenResultUI(Scripts.Com.Game.Vo.MeVo.instance.star1, Scripts.Com.Game.Vo.MeVo.instance.star2, Scripts.Com.Game.Vo.MeVo.instance.star3);
        }

        /// <summary>
        /// Looks the main UI controller up again on every call, so nothing is cached here.
        /// </summary>
        private MainUI.MainUIControler GetMainC() {
            return AppFacde.instance.GetControler<MainUI.MainUIControler>();
        }

        /// <summary>
        /// 复活
        /// </summary>
        public void Revive() {
            // Revival clears death, enables the display and sets isUnAttack, which UnAttack clears
            // after 3 seconds.
            myVo.isDeath = false;
            myDisplay.changeEnable(true);
            myVo.isUnAttack = true;
            StartCoroutine(UnAttack());
        }

        private IEnumerator UnAttack() {
            yield return new WaitForSeconds(3);
            myVo.isUnAttack = false;
        }
    }
}
