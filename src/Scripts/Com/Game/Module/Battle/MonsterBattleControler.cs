/*
 * Runs a monster's battle AI each physics step: on the first step it finds the display controller,
 * then either plays a random entrance animation at night or adds search and attack range circles
 * by day. After that the step picks one behaviour in order: attack the player if close, otherwise
 * chase, otherwise walk a patrol path in daytime. The flags canAttack and canPathMove pass between
 * these behaviours and their animation, movement and coroutine callbacks, so that one swing or one
 * patrol leg runs at a time.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityLoader.Com.Loader;
using UnityBase.Com.Base.Display;
using Scripts.Com.Game.Vo;
using UnityBase.Com.Base;
using UnityBase.Com.Base.Display.Item;
using UnityBase.Com.Base.Display.Character;
using Scripts.Com.Game.Utils;
using Scripts.Com.Game.Module.ResultUI;


namespace Scripts.Com.Game.Module.Battle
{
    public class MonsterBattleControler : MonoBehaviour
    {
        private MonsterVo myVo;
        private BaseDisplayControler myControler;
        private MonsterDisplay myDisplay;

        private bool hasInit = false;
        /// <summary>
        /// Index into myVo.pathInfoList of the patrol leg being walked or waited on; it wraps back
        /// to 0 after the last entry.
        /// </summary>
        private int pathIndex = 0;
        /// <summary>
        /// Stays false until the entrance is done; the AI block in FixedUpdate is skipped until
        /// then.
        /// </summary>
        private bool isAppear = false;
        

        /// <summary>
        /// False from the start of an attack animation until attackPlayEnd; chase and patrol do
        /// nothing while it is false, so the monster holds still during a swing.
        /// </summary>
        private bool canAttack = true; 
        /// <summary>
        /// False while a patrol leg or its wait is running, so the same leg is not issued again
        /// each step.
        /// </summary>
        private bool canPathMove = true; 

        private void FixedUpdate()
        {
            // Setup is lazy: if the BaseDisplayControler is not found, hasInit stays false and the
            // lookup is tried again on the next step.
            if (!hasInit)
            {
                myControler = this.GetComponent<BaseDisplayControler>();
                if (myControler != null)
                {
                    myVo = myControler.vo as MonsterVo;
                    myDisplay = myControler.display as MonsterDisplay;

                    // A monster with isBattle false still sets hasInit but never sets isAppear, so
                    // its AI never runs.
                    if (myVo.isBattle)
                    {
                        if (MeVo.instance.isNight)
                        {
                            // The int overload excludes the upper bound, so index is 0 to 5 and
                            // picks one of six entrance animations; AppearEnd sets isAppear when
                            // the animation ends.
                            int index = UnityEngine.Random.Range(0, 6);

                            if (index == 0)
                            {
                                myControler.PlayOn("burrowUp", 1, AppearEnd, QueueType.LAYER);

                                // Some entrances also change defaultMoveState, which chase and
                                // patrol later use as the move animation.
                                myVo.defaultMoveState = "shamble";
                            }
                            else if (index == 1)
                            {
                                myControler.PlayOn("standUpFromBack", 1, AppearEnd, QueueType.LAYER);
                            }
                            else if (index == 2)
                            {
                                myControler.PlayOn("standUpFromFace", 1, AppearEnd, QueueType.LAYER);
                            }
                            else if (index == 3)
                            {
                                myControler.PlayOn("dance", 1, AppearEnd, QueueType.LAYER);

                                myVo.defaultMoveState = "funnyWalk";
                            }
                            else if (index == 4)
                            {
                                myControler.PlayOn("fallDown", 1, AppearEnd, QueueType.LAYER);

                                myVo.defaultMoveState = "run";
                            }
                            else if (index == 5)
                            {
                                myControler.PlayOn("crouch_eat1", 1, AppearEnd, QueueType.LAYER);

                                myVo.defaultMoveState = "crouchMove";
                            }
                            else
                            {
                                isAppear = true;
                            }
                        }
                        else
                        {
                            // 进攻范围
                            if (myVo.searchRadius > 0)
                            {
                                // The circle is an effect parented to the monster's display, so it
                                // follows the monster.
                                BaseDisplayVo searchCircle = new BaseDisplayVo();
                                searchCircle.id = "SearchCircle";
                                searchCircle.name = "SearchCircle";
                                searchCircle.type = DisplayType.effect;
                                searchCircle.modelUrl = UrlUtils.ParticleUrl("SearchCircle");
                                BaseDisplay searchCircleDisplay = AppMap.instance.createEffect(searchCircle);
                                searchCircleDisplay.goBase.transform.parent = myDisplay.goBase.transform;
                                searchCircleDisplay.eulerAngles = Vector3.zero;
                                // Scale is 2.1 times the radius on x and z; for example
                                // searchRadius 4 gives a scale of 8.4.
                                searchCircleDisplay.scale = new Vector3(myVo.searchRadius * 2.1f, 1, myVo.searchRadius * 2.1f);
                                searchCircleDisplay.pos = Vector3.zero;
                            }

                            if (myVo.attackRadius > 0)
                            {
                                BaseDisplayVo attackCircle = new BaseDisplayVo();
                                attackCircle.id = "AttackCircle";
                                attackCircle.name = "AttackCircle";
                                attackCircle.type = DisplayType.effect;
                                attackCircle.modelUrl = UrlUtils.ParticleUrl("AttackCircle");
                                BaseDisplay attackCircleDisplay = AppMap.instance.createEffect(attackCircle);
                                attackCircleDisplay.goBase.transform.parent = myDisplay.goBase.transform;
                                attackCircleDisplay.eulerAngles = Vector3.zero;
                                // The attack circle uses a factor of 2.5 instead, so attackRadius
                                // 1 gives a scale of 2.5.
                                attackCircleDisplay.scale = new Vector3(myVo.attackRadius * 2.5f, 1, myVo.attackRadius * 2.5f);
                                attackCircleDisplay.pos = Vector3.zero;
                            }

                            // By day there is no entrance animation, so the AI may start on the
                            // next step.
                            isAppear = true;
                        }
                    }

                    hasInit = true;
                }
            }
            // The AI runs only after the entrance, while the monster is active, enabled and alive,
            // no plot is playing and it is not in an event.
            if (hasInit && isAppear && myVo.isActive && myVo.isEnable && !myVo.isGoingDeath  && !myVo.isDeath && !Module.Plot.PlotMgr.instance.isGo && !myVo.isInEvents)
            {
                // Each behaviour returns true when it took control of this step; the later ones
                // run only if the earlier ones return false.
                if (!aiAttackBehaviour())
                {
                    if (!aiSearchBehaviour())
                    {
                        // At night chase covers every case where the player can be attacked, so no
                        // patrol is needed.
                        if (!MeVo.instance.isNight)
                        {
                            aiMoveBehaviour();
                        }
                    }
                }
            }
        }

        private void AppearEnd(BaseDisplay display, bool value)
        {
            isAppear = true;
        }

        private bool aiAttackBehaviour()
        {
            if (!myVo.isBattle)
            {
                return false;
            }

            // If the player cannot be hit, is disabled, is dead or is marked unattackable, no
            // attack is made.
            if (!MeVo.instance.canBeAttack || !MeVo.instance.isEnable || MeVo.instance.isDeath || MeVo.instance.isUnAttack)
            {
                return false;
            }

            // The reach is attackRadius plus 0.3; with attackRadius 1 the monster attacks within
            // 1.3 units.
            if (Vector3.Distance(myDisplay.pos, AppMap.instance.me.pos) <= myVo.attackRadius + 0.3f)
            {
                if (canAttack)
                {
                    myControler.StopMove();

                    // y is cleared so the monster turns only on the ground plane and does not tilt
                    // toward the player.
                    Vector3 targetDir = AppMap.instance.me.pos - myDisplay.pos;
                    targetDir.y = 0;
                    myControler.transform.forward = targetDir;

                    myControler.PlayOn("attack", 1, attackPlayEnd, QueueType.LAYER);

                    // Damage is checked later by the coroutine, not when the attack starts.
                    StartCoroutine(CheckHurt());

                    canAttack = false;
                }

                // Set back to true so the interrupted patrol leg is sent again when patrol
                // resumes; this branch returns true even during a swing, which keeps chase and
                // patrol from running.
                canPathMove = true;
                return true;
            }

            return false;
        }

        IEnumerator CheckHurt()
        {
            yield return new WaitForSeconds(0.3f);

            // After 0.3 seconds the hit counts only if the player is still in front (positive dot
            // product with the monster's facing), still in reach and not already dead.
            if (Vector3.Dot(myDisplay.goBase.transform.forward, AppMap.instance.me.pos - myDisplay.pos) > 0 && Vector3.Distance(myDisplay.pos, AppMap.instance.me.pos) <= myVo.attackRadius + 0.3f && !MeVo.instance.isDeath)
            {
                Debug.Log(".............................CheckHurt");

                AppMap.instance.me.getControler().StopMove();
                AppMap.instance.me.getControler().PlayOn("death", 1, roleDeathCallBack, QueueType.LAYER);

                // Setting isDeath makes the player checks in both behaviours fail, so the monsters
                // stop attacking.
                MeVo.instance.isDeath = true;
            }
        }

        private void attackPlayEnd(BaseDisplay display, bool value)
        {
            canAttack = true;
        }

        private void roleDeathCallBack(BaseDisplay display, bool value)
        {
            Debug.Log(".............................roleDeathCallBack");

            // Runs when the player's death animation ends: the player is disabled, then the
            // failure screen opens.
            AppMap.instance.me.changeEnable(false);

            //显示失败界面
            AppFacde.instance.GetControler<ResultUIControler>().OpenFailedUI();
        }

        private bool aiSearchBehaviour()
        {
            // No chasing while an attack animation plays.
            if (!canAttack)
                return false;

            if (!myVo.isBattle)
            {
                return false;
            }

            if (!MeVo.instance.canBeAttack || !MeVo.instance.isEnable || MeVo.instance.isDeath || MeVo.instance.isUnAttack)
            {
                // Stop the chase as soon as the player cannot be attacked; patrol may then send
                // its leg again.
                myControler.StopMove();
                canPathMove = true;
                return false;
            }

            // At night the monster chases from any distance; by day only within searchRadius.
            if (MeVo.instance.isNight || Vector3.Distance(myDisplay.pos, AppMap.instance.me.pos) <= myVo.searchRadius)
            {
                // Movement stops at attackRadius from the player, which is inside the 0.3 margin
                // the attack check adds.
                myControler.MoveToAndPlay(AppMap.instance.me.pos, myVo.defaultMoveState, myVo.attackRadius, 0, null, QueueType.LAYER);
                canPathMove = true;

                return true;
            }

            return false;
        }

        private void aiMoveBehaviour()
        {
            if (!canAttack)
                return;

            // Without a path the monster walks back to its stored position myVo.pos and stops once
            // it is within 0.1 units.
            if (myVo.pathInfoList == null || myVo.pathInfoList.Count <= 0)
            {
                if (Vector3.Distance(myDisplay.pos, myVo.pos) >= 0.1f)
                {
                    myControler.MoveToAndPlay(myVo.pos, myVo.defaultMoveState, 0.1f, 0, null, QueueType.LAYER);
                }
                return;
            }

            if (!canPathMove)
                return;

            canPathMove = false;

            // Each entry reads "x,y,z|seconds"; for example "1.5,0,2|3" walks to (1.5, 0, 2) and
            // waits 3 seconds there. The numbers are parsed with the invariant culture, so '.' is
            // the decimal point on every locale.
            string[] arr = myVo.pathInfoList[pathIndex].Split('|');
            string[] item = arr[0].Split(',');
            myControler.MoveToAndPlay(new Vector3(float.Parse(item[0], CultureInfo.InvariantCulture), float.Parse(item[1], CultureInfo.InvariantCulture), float.Parse(item[2], CultureInfo.InvariantCulture)), myVo.defaultMoveState, 0.1f, 0, pathMoveEndCallback, QueueType.LAYER);
        }

        private void pathMoveEndCallback(BaseDisplay triggerDisplay, bool isArrive)
        {
            // If the leg ended without arriving, the same leg is sent again on a later step.
            if (!isArrive)
            {
                canPathMove = true;
                return;
            }

            StartCoroutine(pathMoveTimeOver());
        }

        IEnumerator pathMoveTimeOver()
        {
            // Reads the wait time of the leg just reached and remembers its index before waiting.
            string[] tempArray = myVo.pathInfoList[pathIndex].Split('|');
            int waitIndex = pathIndex;
            yield return new WaitForSeconds(float.Parse(tempArray[1], CultureInfo.InvariantCulture));

            // an attack during the wait lets the monster re-arrive here and wait again; only the first wait advances
            if (waitIndex != pathIndex)
                yield break;
            ++pathIndex;

            // After the last entry the path starts again from the first; with 3 entries the index
            // runs 0, 1, 2, 0.
            if (pathIndex >= myVo.pathInfoList.Count)
            {
                pathIndex = 0;
            }

            canPathMove = true;
        }

    }
}
