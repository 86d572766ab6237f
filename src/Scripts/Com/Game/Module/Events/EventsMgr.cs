/*
 * Runs queued scripted events one at a time. CheckOnClick matches a click, with or without the
 * selected item, to a display's triggers and hands comma-separated event ids to PushEvents.
 * PushEvents appends them to listEventIds and starts EventsExcute only if no chain is running.
 * EventsExcute reads the static data for the head id and applies each non-empty field to live
 * displays, or to stored map data when the display is not on the map, then calls NextEvent at once
 * or after the row's delay. NextEvent drops the head and continues until the queue is empty, and
 * then Over restores the camera saved when the chain began. Monster deaths feed DeathPlayEnd,
 * which ends the level once every monster is dead.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Com.Game.StaticVo.Manager;
using UnityLoader.Com.Loader;
using UnityBase.Com.Base.Display;
using Scripts.Com.Game.Module.Events.Vo;
using Scripts.Com.Game.Vo;
using Scripts.Com.Game.Module.Plot;
using Scripts.Com.Game.Module.HUD;

using Com.Game.StaticVo;
using Scripts.Com.Game.Module.MainUI;
using Scripts.Com.Game.Module.Target;
using Scripts.Com.Game.Module.ResultUI;
using Scripts.Com.Game.Utils;
using Scripts.Com.Game.Module.Guide;

namespace Scripts.Com.Game.Module.Events
{
    public class EventsMgr
    {
        /// <summary>
        /// Created once when the type initializes; the self-check reads the field's default null,
        /// so it always builds a new instance.
        /// </summary>
        public static EventsMgr instance = instance == null ? new EventsMgr() : instance;

        /// <summary>
        /// Id of the last display passed to CheckOnClick, set even when nothing fires; NextGuide
        /// reports it to the guide system.
        /// </summary>
        public string curEventsDisplayId;

        public EventsMgr()
        {
            listEventIds = new List<string>();
        }

        /// <summary>
        /// 触发点击事件
        /// </summary>
        public bool CheckOnClick(BaseDisplay display)
        {
            BaseDisplayVo vo = display.getVo();
            curEventsDisplayId = vo.id;

            bool isExcute = false;
            // Decides whether the selected item is consumed; it turns false when a fired event can
            // still fire again with the item.
            bool isNeedClose = true;
            // Matches GameDisplayVo and the vo types built on it (monsters, props, NPCs, effects);
            // other displays return false without triggering anything.
            if (vo is GameDisplayVo)
            {
                GameDisplayVo gameVo = vo as GameDisplayVo;
                // Item path, taken only while the inventory has a selected item.
                if (GetMainC().currentSelected != null)
                {
                    for (int i = 0; i < gameVo.listEvents.Count; i++)
                    {
                        //道具
                        if (gameVo.listEvents[i].type == EventHapendType.PropClick)
                        {
                            // Removes just the first matching need, so one click supplies one
                            // item. With needs [a, b], clicking with a leaves [b], marks the click
                            // handled and consumes a; clicking later with b empties the list and
                            // fires.
                            for (int j = 0; j < gameVo.listEvents[i].arrNeedProps.Count; j++)
                            {
                                if (GetMainC().currentSelected.id == gameVo.listEvents[i].arrNeedProps[j])
                                {
                                    gameVo.listEvents[i].arrNeedProps.RemoveAt(j);
                                    isExcute = true;
                                    break;
                                }
                            }

                            // Removals are permanent, so once the list is empty this trigger fires
                            // on any later item click, even without a match.
                            if (gameVo.listEvents[i].arrNeedProps.Count <= 0)
                            {
                                // excuteTimes 0 means no limit; the item is kept so it can be used
                                // again.
                                if (gameVo.listEvents[i].excuteTimes == 0)
                                {
                                    PushEvents(gameVo.listEvents[i].eventIds);
                                    isExcute = true;
                                    isNeedClose = false;
                                }
                                else if (gameVo.listEvents[i].curTimes < gameVo.listEvents[i].excuteTimes)
                                {
                                    // Limited trigger, counted before pushing. With excuteTimes 2,
                                    // the first fire sets curTimes to 1 and keeps the item; the
                                    // second sets 2, fires, and lets the item be consumed.
                                    gameVo.listEvents[i].curTimes++;
                                    PushEvents(gameVo.listEvents[i].eventIds);
                                    isExcute = true;
                                    if (gameVo.listEvents[i].curTimes < gameVo.listEvents[i].excuteTimes)
                                    {
                                        isNeedClose = false;
                                    }
                                }
                            }
                        }
                    }

                    if (isExcute && isNeedClose)
                    {
                        // Type 0 items are always consumed; other item types are kept when the
                        // target is a monster.
                        if (GetMainC().currentSelected.type == 0 || GetMainC().currentSelected.type != 0 && gameVo.type != DisplayType.Monster)
                        {
                            GetMainC().RemoveItem(); //删除道具
                        }
                    }
                }

                // Plain click triggers run only if no item trigger handled the click, so a
                // mismatched item falls back to them.
                if (!isExcute)
                {
                    for (int i = 0; i < gameVo.listEvents.Count; i++)
                    {
                        if (gameVo.listEvents[i].type == EventHapendType.NormalClick)
                        {
                            // Same limit rule as the item path: 0 is unlimited, otherwise curTimes
                            // counts up to excuteTimes.
                            if (gameVo.listEvents[i].excuteTimes == 0)
                            {
                                PushEvents(gameVo.listEvents[i].eventIds);
                                isExcute = true;
                            }
                            else if (gameVo.listEvents[i].curTimes < gameVo.listEvents[i].excuteTimes)
                            {
                                gameVo.listEvents[i].curTimes++;
                                PushEvents(gameVo.listEvents[i].eventIds);
                                isExcute = true;
                            }
                        }
                    }
                }
            }

            // True when any trigger fired or an item need was matched.
            return isExcute;
        }

        /// <summary>
        /// The main UI controller owns the inventory: its selected item, RemoveItem and AddProp.
        /// </summary>
        private MainUIControler GetMainC()
        {
            return AppFacde.instance.GetControler<MainUIControler>();
        }

        /// <summary>
        /// Callback for the death animation started in EventsExcute. Disables the display and
        /// removes its HP bar, then scans every monster on the map; any one still alive stops the
        /// level from ending.
        /// </summary>
        private void DeathPlayEnd(BaseDisplay display, bool value)
        {
            display.changeEnable(false);

            HUDView.instance.RemoveMonsterHp(display.getVo().id);

            bool isAllDeath = true;
            for (int i = 0; i < AppMap.instance.monsterList.Count; i++)
            {
                if ((AppMap.instance.monsterList[i].getVo() as MonsterVo).isDeath == false)
                {
                    isAllDeath = false;
                }
            }

            //一关结束
            if (isAllDeath && !MeVo.instance.star1)
            {
                // Clearing all monsters earns the first star; the level's closing plot, if it has
                // one, runs first and calls GameOver when it finishes. The star is set by the
                // first death to find all dead, so a later one does not end the level again.
                MeVo.instance.star1 = true;
                AppFacde.instance.GetControler<MainUIControler>().LightUpStar(1);

                if (!StringUtils.isEmpty(MeVo.instance.curCardVo.closePlot))
                {
                    PlotMgr.instance.Start(MeVo.instance.curCardVo.closePlot, GameOver);
                }
                else
                {
                    GameOver();
                }
            }
        }

        /// <summary>
        /// Reports the pass of this card and adds one to the pass count, then opens results with
        /// the three star flags kept in MeVo.
        /// </summary>
        private void GameOver()
        {
            TargetMgr.instance.Excute(TargetConditionType.Pass, MeVo.instance.curCardVo.id, null, 1);
            TargetMgr.instance.Excute(TargetConditionType.PassNum, null, null, 1);

            AppFacde.instance.GetControler<ResultUIControler>().OpenResultUI(MeVo.instance.star1, MeVo.instance.star2, MeVo.instance.star3);
        }

        //移动结束
        private void MoveEnd(BaseDisplay display, bool isNormal)
        {
            (display.getVo() as GameDisplayVo).isInEvents = false;
            // Move callback from EventsExcute: releases the display from isInEvents, then queues
            // the follow-up ids stored with the move once, clearing them so a later move does not
            // replay them.
            if (!StringUtils.isEmpty((display.getVo() as GameDisplayVo).moveEndEventsId))
            {
                PushEvents((display.getVo() as GameDisplayVo).moveEndEventsId);
                (display.getVo() as GameDisplayVo).moveEndEventsId = null;
            }
        }

        /// <summary>
        /// 追加事件
        /// </summary>
        public void PushEvents(string events)
        {
            // Empty input is ignored; otherwise "e1,e2" queues e1 then e2 behind anything already
            // waiting.
            if (StringUtils.isEmpty(events))
            {
                return;
            }

            string[] arr = events.Split(',');
            for (int i = 0; i < arr.Length; i++)
            {
                listEventIds.Add(arr[i]);
            }

            // isGo marks a running chain: calls made while it runs, including from inside
            // EventsExcute or MoveEnd, only append, and the running chain picks the ids up later.
            if (!isGo)
            {
                isGo = true;

                // The camera is saved only at the start of a chain and not in two-camera mode;
                // Over and the camera step in EventsExcute restore this pose.
                if (!CameraMgr.instance.isInTwoCamera)
                {
                    cameraPos = CameraMgr.instance.transform.position;
                    cameraAngle = CameraMgr.instance.transform.eulerAngles;
                }

                EventsExcute();
            }
        }

        /// <summary>
        /// 事件处理完
        /// </summary>
        public void Over()
        {
            // Runs when the queue empties: resets the chain flags so the next PushEvents starts a
            // new chain, and puts the camera back unless two-camera mode is on.
            isGo = false;
            hasSetCamera = false;

            if (!CameraMgr.instance.isInTwoCamera)
            {
                CameraMgr.instance.SetPos(cameraPos);
                CameraMgr.instance.SetAngle(cameraAngle);
            }
        }

        private bool isGo;
        /// <summary>
        /// True while a cameraPlot step has moved the camera, so the next event without camera
        /// fields restores cameraPos and cameraAngle.
        /// </summary>
        private bool hasSetCamera;
        private Vector3 cameraPos;
        private Vector3 cameraAngle;

        /// <summary>
        /// The head is the event running now; NextEvent removes it only after it finishes.
        /// </summary>
        private IList<string> listEventIds;//待执行的事件

        public void EventsExcute()
        {
            // Reads the head id without removing it; PushEvents and NextEvent call this only when
            // the queue is non-empty.
            StaticEventsVo vo = BaseDataMgr.instance.GetEventsVo(listEventIds[0]);
            if (vo == null)
            {
                NextEvent();
                return;
            }

            
            // dialog holds entries separated by ';'; each entry loses its first and last character
            // before display, so "[hi]" shows hi.
            if (!StringUtils.isEmpty(vo.dialog))
            {
                string[] arr0 = vo.dialog.Split(';');
                for (int i = 0; i < arr0.Length; i++)
                {
                    HUDView.instance.PlotText(arr0[i].Substring(1, arr0[i].Length - 2));
                }
            }

            // gets uses "id|count" per entry: "p1|2" adds p1 to the inventory twice.
            if (!StringUtils.isEmpty(vo.gets))
            {
                string[] arr0 = vo.gets.Split(';');
                for (int i = 0; i < arr0.Length; i++)
                {
                    string[] arr1 = arr0[i].Split('|');
                    string id = arr1[0];
                    int count = int.Parse(arr1[1]);
                    for (int j = 0; j < count; j++)
                    {
                        GetMainC().AddProp(id);
                    }
                }
            }

            // move entries are "id|x,y,z|number|text|events": the third field is parsed as a float
            // and the fourth passed as text to MoveToAndPlay, and the optional fifth holds ids to
            // queue when the move ends.
            if (!StringUtils.isEmpty(vo.move))
            {
                string[] arr0 = vo.move.Split(';');
                for (int i = 0; i < arr0.Length; i++)
                {
                    string[] arr1 = arr0[i].Split('|');
                    BaseDisplay display = AppMap.instance.getDisplay(arr1[0]);
                    if (display != null)
                    {
                            string[] arr = arr1[1].Split(',');
                            display.getControler().MoveToAndPlay(new Vector3(float.Parse(arr[0], CultureInfo.InvariantCulture), float.Parse(arr[1], CultureInfo.InvariantCulture), float.Parse(arr[2], CultureInfo.InvariantCulture)), arr1[3], 0.2f, float.Parse(arr1[2], CultureInfo.InvariantCulture), MoveEnd);
                            // Follow-up ids are stored on the vo so MoveEnd can queue them once
                            // the move finishes; the display stays flagged isInEvents until then.
                            if (arr1.Length >= 5 && !StringUtils.isEmpty(arr1[4]))
                            {
                                (display.getVo() as GameDisplayVo).moveEndEventsId = arr1[4];
                            }
 
                            (display.getVo() as GameDisplayVo).isInEvents = true;
                    }
                    else
                    {
                        // Display not on the map: only its stored position changes, and the
                        // follow-up ids are queued right away since no MoveEnd will come.
                        GameDisplayVo gameDisplayVo = MapDataMgr.instance.getVo(arr1[0]);
                        if (gameDisplayVo != null)
                        {
                                string[] arr = arr1[1].Split(',');
                                gameDisplayVo.pos = new Vector3(float.Parse(arr[0], CultureInfo.InvariantCulture), float.Parse(arr[1], CultureInfo.InvariantCulture), float.Parse(arr[2], CultureInfo.InvariantCulture));
                        }

                        if (arr1.Length >= 5 && !StringUtils.isEmpty(arr1[4]))
                        {
                            PushEvents(arr1[4]);
                        }
                    }
                }
            }

            // rotate entries are "id|x,y,z": live displays turn, others get their stored angle
            // changed.
            if (!StringUtils.isEmpty(vo.rotate))
            {
                string[] arr0 = vo.rotate.Split(';');
                for (int i = 0; i < arr0.Length; i++)
                {
                    string[] arr1 = arr0[i].Split('|');
                    BaseDisplay display = AppMap.instance.getDisplay(arr1[0]);
                    if (display != null)
                    {
                            string[] arr = arr1[1].Split(',');
                            display.getControler().TurnTo(new Vector3(float.Parse(arr[0], CultureInfo.InvariantCulture), float.Parse(arr[1], CultureInfo.InvariantCulture), float.Parse(arr[2], CultureInfo.InvariantCulture)), 0, null);
                    }
                    else
                    {
                        GameDisplayVo gameDisplayVo = MapDataMgr.instance.getVo(arr1[0]);
                        if (gameDisplayVo != null)
                        {
                                string[] arr = arr1[1].Split(',');
                                gameDisplayVo.angle = new Vector3(float.Parse(arr[0], CultureInfo.InvariantCulture), float.Parse(arr[1], CultureInfo.InvariantCulture), float.Parse(arr[2], CultureInfo.InvariantCulture));
                        }
                    }
                }
            }

            // action entries are "id|state|count": count 0 sets the default state, the only change
            // stored for displays not on the map; any other count stops movement and passes state
            // and count to PlayOn.
            if (!StringUtils.isEmpty(vo.action))
            {
                string[] arr0 = vo.action.Split(';');
                for (int i = 0; i < arr0.Length; i++)
                {
                    string[] arr1 = arr0[i].Split('|');
                    BaseDisplay display = AppMap.instance.getDisplay(arr1[0]);
                    if (display != null)
                    {
                            if (int.Parse(arr1[2]) == 0)
                            {
                                display.getControler().SetDefaultState(arr1[1]);
                            }
                            else
                            {
                                display.getControler().StopMove();
                                display.getControler().PlayOn(arr1[1], int.Parse(arr1[2]));
                            }
                    }
                    else
                    {
                        GameDisplayVo gameDisplayVo = MapDataMgr.instance.getVo(arr1[0]);
                        if (gameDisplayVo != null)
                        {
                            if (int.Parse(arr1[2]) == 0)
                            {
                                gameDisplayVo.defaultState = arr1[1];
                            }
                        }
                    }
                }
            }

            // active entries are "id|flag": "0" hides the display, any other value shows it.
            if (!StringUtils.isEmpty(vo.active))
            {
                string[] arr0 = vo.active.Split(';');
                for (int i = 0; i < arr0.Length; i++)
                {
                    string[] arr1 = arr0[i].Split('|');
                    BaseDisplay display = AppMap.instance.getDisplay(arr1[0]);
                    if (display != null)
                    {
                        display.changeActive(arr1[1] == "0" ? false : true);
                    }
                    else
                    {
                        GameDisplayVo gameDisplayVo = MapDataMgr.instance.getVo(arr1[0]);
                        if (gameDisplayVo != null)
                        {
                            gameDisplayVo.isActive = arr1[1] == "0" ? false : true;
                        }
                    }
                }
            }

            // Camera fields are exclusive and checked in this order. camera "x,y,z|x,y,z" enters
            // two-camera mode with both vectors.
            if (!StringUtils.isEmpty(vo.camera))
            {
                string[] arr0 = vo.camera.Split('|');
                string[] arr1 = arr0[0].Split(',');
                string[] arr2 = arr0[1].Split(',');

                CameraMgr.instance.EnterTwoCamera(new Vector3(float.Parse(arr1[0], CultureInfo.InvariantCulture), float.Parse(arr1[1], CultureInfo.InvariantCulture), float.Parse(arr1[2], CultureInfo.InvariantCulture)),
                    new Vector3(float.Parse(arr2[0], CultureInfo.InvariantCulture), float.Parse(arr2[1], CultureInfo.InvariantCulture), float.Parse(arr2[2], CultureInfo.InvariantCulture)));
            }
            else if (!StringUtils.isEmpty(vo.cameraPlot))
            {
                string[] arr0 = vo.cameraPlot.Split('|');
                // cameraPlot "1|pos|angle" sets position and angle; any other first field reads
                // "flag|pos|displayId" and looks at that display, setting hasSetCamera only if the
                // display is on the map.
                if (arr0[0] == "1")
                {
                    string[] arr1 = arr0[1].Split(',');
                    string[] arr2 = arr0[2].Split(',');
                    CameraMgr.instance.SetPos(new Vector3(float.Parse(arr1[0], CultureInfo.InvariantCulture), float.Parse(arr1[1], CultureInfo.InvariantCulture), float.Parse(arr1[2], CultureInfo.InvariantCulture)));
                    CameraMgr.instance.SetAngle(new Vector3(float.Parse(arr2[0], CultureInfo.InvariantCulture), float.Parse(arr2[1], CultureInfo.InvariantCulture), float.Parse(arr2[2], CultureInfo.InvariantCulture)));
                    hasSetCamera = true;
                }
                else
                {
                    string[] arr1 = arr0[1].Split(',');
                    CameraMgr.instance.SetPos(new Vector3(float.Parse(arr1[0], CultureInfo.InvariantCulture), float.Parse(arr1[1], CultureInfo.InvariantCulture), float.Parse(arr1[2], CultureInfo.InvariantCulture)));

                    BaseDisplay display = AppMap.instance.getDisplay(arr0[2]);
                    if (display != null)
                    {
                        CameraMgr.instance.SetLookAtTarget(display.goBase);
                        hasSetCamera = true;
                    }
                }
            }
            else
            {
                // No camera field: return to the pose saved at chain start if the previous event
                // moved the camera, so a camera shot lasts one event.
                if (!CameraMgr.instance.isInTwoCamera && hasSetCamera)
                {
                    CameraMgr.instance.SetPos(cameraPos);
                    CameraMgr.instance.SetAngle(cameraAngle);
                }
                hasSetCamera = false;
            }

            // hpCuts entries are "id|damage" and affect living monsters only. With curHp 5 and
            // damage 8, curHp drops to -3, is clamped to 0, the death animation plays and
            // DeathPlayEnd runs when it ends; a smaller hit plays the hit animation instead.
            if (!StringUtils.isEmpty(vo.hpCuts))
            {
                string[] arr0 = vo.hpCuts.Split(';');
                for (int i = 0; i < arr0.Length; i++)
                {
                    string[] arr1 = arr0[i].Split('|');
                    BaseDisplay display = AppMap.instance.getDisplay(arr1[0]);
                    if (display != null)
                    {
                        if (display.getVo().type == DisplayType.Monster && !(display.getVo() as MonsterVo).isDeath)
                        {
                            (display.getVo() as MonsterVo).curHp -= int.Parse(arr1[1]);
                            if ((display.getVo() as MonsterVo).curHp <= 0)
                            {
                                (display.getVo() as MonsterVo).curHp = 0;
                                display.getControler().PlayOn("death", 1, DeathPlayEnd);
                                (display.getVo() as MonsterVo).isDeath = true;
                            }
                            else
                            {
                                display.getControler().PlayOn("hit", 1);
                            }

                            HUDView.instance.MonsterHpHUD(arr1[0], "-" + arr1[1], Color.red);
                            // Cast to float before dividing so the bar gets a fraction: 3 of 10
                            // gives 0.3, not 0.
                            HUDView.instance.MonsterHpProcess(arr1[0], (float)(display.getVo() as MonsterVo).curHp / ((display.getVo() as MonsterVo).hp));
                            HUDView.instance.MonsterHp(arr1[0], (display.getVo() as MonsterVo).curHp + "/" + (display.getVo() as MonsterVo).hp);
                        }
                    }
                    else
                    {
                        // Monsters not on the map die without animation or DeathPlayEnd; they are
                        // only marked dead and inactive.
                        GameDisplayVo gameDisplayVo = MapDataMgr.instance.getVo(arr1[0]);
                        if (gameDisplayVo != null && gameDisplayVo.type == DisplayType.Monster)
                        {
                            (gameDisplayVo as MonsterVo).curHp -= int.Parse(arr1[1]);
                            if ((gameDisplayVo as MonsterVo).curHp <= 0)
                            {
                                (gameDisplayVo as MonsterVo).curHp = 0;
                                (gameDisplayVo as MonsterVo).isDeath = true;
                                gameDisplayVo.isActive = false;
                            }
                        }
                    }
                }
            }

            // battle entries "id|flag" set isBattle on monsters only; "0" is false, anything else
            // true.
            if (!StringUtils.isEmpty(vo.battle))
            {
                string[] arr0 = vo.battle.Split(';');
                for (int i = 0; i < arr0.Length; i++)
                {
                    string[] arr1 = arr0[i].Split('|');
                    BaseDisplay display = AppMap.instance.getDisplay(arr1[0]);
                    if (display != null)
                    {
                        if (display.getVo().type == DisplayType.Monster)
                        {
                            (display.getVo() as MonsterVo).isBattle = arr1[1] == "0" ? false : true;
                        }
                    }
                    else
                    {
                        GameDisplayVo gameDisplayVo = MapDataMgr.instance.getVo(arr1[0]);
                        if (gameDisplayVo != null && gameDisplayVo.type == DisplayType.Monster)
                        {
                            (gameDisplayVo as MonsterVo).isBattle = arr1[1] == "0" ? false : true;
                        }
                    }
                }
            }

            // effects entries "id|model" spawn the model as a child of the live display's goBase,
            // with local position, rotation and unit scale reset so it sits on the display;
            // displays not on the map get nothing.
            if (!StringUtils.isEmpty(vo.effects))
            {
                string[] arr0 = vo.effects.Split(';');
                for (int i = 0; i < arr0.Length; i++)
                {
                    string[] arr1 = arr0[i].Split('|');
                    BaseDisplay display = AppMap.instance.getDisplay(arr1[0]);
                    if (display != null)
                    {
                        //效果
                        GameObject effect = ResMgr.instance.LocalLoad(UrlUtils.ModelUrl(arr1[1])) as GameObject;
                        GameObject g = GameObject.Instantiate(effect) as GameObject;
                        g.name = "Buff";
                        g.transform.parent = display.goBase.transform;
                        g.transform.localScale = Vector3.one;
                        g.transform.localEulerAngles = Vector3.zero;
                        g.transform.localPosition = Vector3.zero;
                    }
                }
            }

            // sounds holds one "name|number" pair; only the first two fields are read.
            if (!StringUtils.isEmpty(vo.sounds))
            {
                string[] arr0 = vo.sounds.Split('|');
                SoundsMgr.instance.EventPlay(arr0[0], int.Parse(arr0[1]));
            }

            // Opening a view skips the guide step; otherwise NextGuide is scheduled with a delay
            // of 500.
            if (!StringUtils.isEmpty(vo.view))
            {
                AppFacde.instance.GetControler<MainUIControler>().OpenViewById(vo.view);
            }
            else
            {
                TimeMgr.instance.InvokeFunction(UIInvokeType.Initialize, 500, 0, NextGuide);
            }

            // time is scaled by 1000 and truncated: 1.5 becomes 1500. With no delay NextEvent runs
            // at once, so zero-time events chain through recursion inside this call.
            if (vo.time > 0)
            {
                TimeMgr.instance.InvokeFunction(UIInvokeType.Initialize, (int)(vo.time * 1000), 0, NextEvent);
            }
            else
            {
                NextEvent();
            }
        }

        private void NextEvent()
        {
            // The finished head is dropped only now, so ids pushed during the event stay queued
            // behind it.
            listEventIds.RemoveAt(0);
            if (listEventIds.Count > 0)
            {
                EventsExcute();
            }
            else
            {
                Over();
            }
        }

        private void NextGuide()
        {
            // Tells the guide system the last clicked display was clicked.
            GuideMgr.instance.Excute(GuideType.ClickDisplay, curEventsDisplayId);
        }
    }
}
