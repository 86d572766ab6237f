/*
 * Keeps every display object on one map: an optional local "me" object plus typed lists for
 * players, monsters, NPCs, props, teleports and effects, with every created object also held in
 * the shared displayList. Each create method stamps the vo's type, builds the display, links it to
 * this map, calls setVo and registers it in its typed list and in displayList; "me" goes only into
 * displayList. Lookups scan displayList by vo id or by GameObject name. Removal paths must keep
 * displayList and the typed lists in step, and only dispose and disposeMe also ask ResMgr to
 * unload model and weapon resources by URL.
 */
namespace UnityBase.Com.Base {
    using System.Collections.Generic;
    using UnityBase.Com.Base.Display;
    using UnityBase.Com.Base.Display.Character;
    using UnityEngine;
    /// <summary>
    /// 地图基类
    /// </summary>
    public class BaseMap {
        /// <summary>
        /// 地图解析器
        /// </summary>
        private MapParser _mapParser;
        /// <summary>
        /// 地图寻路模式
        /// </summary>
        private PathfindingType _pathfindingType;
        /// <summary>
        /// 自己的对象
        /// </summary>
        private MeDisplay _me;
        /// <summary>
        /// 显示对象列表
        /// </summary>
        private IList<BaseDisplay> _displayList;
        /// <summary>
        /// 玩家列表
        /// </summary>
        private IList<PlayerDisplay> _playerList;
        /// <summary>
        /// 怪物列表
        /// </summary>
        private IList<MonsterDisplay> _monsterList;
        /// <summary>
        /// Npc列表
        /// </summary>
        private IList<NpcDisplay> _npcList;
        /// <summary>
        /// 道具列表
        /// </summary>
        private IList<PropDisplay> _propList;
        /// <summary>
        /// 传送门列表
        /// </summary>
        private IList<TeleportDisplay> _teleportList;
        /// <summary>
        /// 特效列表
        /// </summary>
        private IList<EffectDisplay> _effectList;
        /// <summary>
        /// 地图基类
        /// </summary>
        public BaseMap() {
            //地图解析器
            _mapParser = new MapParser(this);
            //显示对象列表
            _displayList = new List<BaseDisplay>();
            //玩家列表
            _playerList = new List<PlayerDisplay>();
            //怪物列表
            _monsterList = new List<MonsterDisplay>();
            //Npc列表
            _npcList = new List<NpcDisplay>();
            //道具列表
            _propList = new List<PropDisplay>();
            //传送门列表
            _teleportList = new List<TeleportDisplay>();
            //特效列表
            _effectList = new List<EffectDisplay>();
        }
        /// <summary>
        /// 地图解析器
        /// </summary>
        public MapParser mapParser {
            // Created once in the constructor with this map as its owner and never replaced, so
            // there is no setter.
            get { return _mapParser; }
        }
        /// <summary>
        /// 地图寻路模式
        /// </summary>
        public PathfindingType pathfindingType {
            get { return _pathfindingType; }
            // Only stores the value; nothing in this class reads it or reacts to a change.
            set { _pathfindingType = value; }
        }
        public void scan() {
        }
        /// <summary>
        /// 自己的对象
        /// </summary>
        public MeDisplay me {
            // Null until createMe succeeds, and null again after removeMe or disposeMe.
            get { return _me; }
        }
        /// <summary>
        /// 玩家列表
        /// </summary>
        public IList<PlayerDisplay> playerList {
            // Returns the live list, not a copy, so items added or removed through it are not
            // mirrored into displayList and removeDisplay will not see them.
            get { return _playerList; }
        }
        /// <summary>
        /// Npc列表
        /// </summary>
        public IList<NpcDisplay> npcList {
            get { return _npcList; }
        }
        /// <summary>
        /// 怪物列表
        /// </summary>
        public IList<MonsterDisplay> monsterList {
            get { return _monsterList; }
        }
        /// <summary>
        /// 道具列表
        /// </summary>
        public IList<PropDisplay> propList {
            get { return _propList; }
        }
        /// <summary>
        /// 传送门列表
        /// </summary>
        public IList<TeleportDisplay> teleportList {
            get { return _teleportList; }
        }
        /// <summary>
        /// 特效列表
        /// </summary>
        public IList<EffectDisplay> effectList {
            get { return _effectList; }
        }
        /// <summary>
        /// 显示对象列表
        /// </summary>
        public IList<BaseDisplay> displayList {
            get { return _displayList; }
        }
        /// <summary>
        /// 创建自己
        /// </summary>
        public MeDisplay createMe(BaseDisplayVo vo) {
            if (vo == null) {
                return null;
            }

            // Only one "me" exists: a second call returns the existing object and ignores the new
            // vo, leaving that vo's type untouched.
            if (_me != null) {
                return _me;
            }

            // The type is forced before setVo, so whatever type the caller put in the vo is
            // overwritten with Me.
            vo.type = DisplayType.Me;
            _me = new MeDisplay();
            // The map link is set before setVo runs, so setVo already sees the owning map.
            _me.map = this;
            _me.setVo(vo);

            // "me" is not added to any typed list; removeAll and dispose tell it apart by
            // reference and leave it in displayList.
            _displayList.Add(_me);
            return _me;
        }
        /// <summary>
        /// 创建玩家
        /// </summary>
        public PlayerDisplay createPlayer(BaseDisplayVo vo) {
            if (vo == null) {
                return null;
            }

            // There is no duplicate check: passing the same vo twice creates two displays sharing
            // that vo, and getDisplay will then return the first one added.
            vo.type = DisplayType.Player;
            PlayerDisplay display = new PlayerDisplay();
            display.map = this;
            display.setVo(vo);

            // Registered in both lists; removeDisplay undoes both, while removeAll and dispose
            // clear the typed list wholesale.
            _playerList.Add(display);
            _displayList.Add(display);

            return display;
        }
        /// <summary>
        /// 创建怪物
        /// </summary>
        public MonsterDisplay createMonster(BaseDisplayVo vo) {
            if (vo == null) {
                return null;
            }

            vo.type = DisplayType.Monster;
            MonsterDisplay display = new MonsterDisplay();
            display.map = this;
            display.setVo(vo);

            _monsterList.Add(display);
            _displayList.Add(display);

            return display;
        }
        /// <summary>
        /// 创建Npc
        /// </summary>
        public NpcDisplay createNpc(BaseDisplayVo vo) {
            if (vo == null) {
                return null;
            }

            vo.type = DisplayType.Npc;
            NpcDisplay display = new NpcDisplay();
            display.map = this;
            display.setVo(vo);

            _npcList.Add(display);
            _displayList.Add(display);

            return display;
        }
        /// <summary>
        /// 创建道具
        /// </summary>
        public PropDisplay createProp(BaseDisplayVo vo) {
            if (vo == null) {
                return null;
            }

            vo.type = DisplayType.Prop;
            PropDisplay display = new PropDisplay();
            display.map = this;
            display.setVo(vo);

            _propList.Add(display);
            _displayList.Add(display);

            return display;
        }
        /// <summary>
        /// 创建传送门
        /// </summary>
        public TeleportDisplay createTeleport(BaseDisplayVo vo) {
            if (vo == null) {
                return null;
            }

            vo.type = DisplayType.Teleport;
            TeleportDisplay display = new TeleportDisplay();
            display.map = this;
            display.setVo(vo);

            _teleportList.Add(display);
            _displayList.Add(display);

            return display;
        }
        /// <summary>
        /// 创建特效
        /// </summary>
        public EffectDisplay createEffect(BaseDisplayVo vo) {
            if (vo == null) {
                return null;
            }

            vo.type = DisplayType.Effect;
            EffectDisplay display = new EffectDisplay();
            display.map = this;
            display.setVo(vo);

            _effectList.Add(display);
            _displayList.Add(display);

            return display;
        }
        /// <summary>
        /// 根据id获取显示对象
        /// </summary>
        public BaseDisplay getDisplay(string id) {
            // A null or empty id returns null without scanning the list.
            if (id == null || id.Length <= 0) {
                return null;
            }

            foreach (BaseDisplay display in _displayList) {
                // Matches on the vo id and returns the first hit in creation order, so "me" is
                // found too when it was created earlier.
                if (display.getVo().id.Equals(id)) {
                    return display;
                }
            }
            return null;
        }
        /// <summary>
        /// 根据UI对象名取得显示对象
        /// </summary>
        public BaseDisplay getDisplayByName(string name) {
            if (name == null || name.Length <= 0)
                return null;
            foreach (BaseDisplay display in _displayList)
            {
                // Compares the Unity GameObject name of each display's goBase; the first display
                // whose name matches wins.
                if (display.goBase.name.Equals(name))
                {
                    return display;
                }
            }
            return null;
        }
        /// <summary>
        /// 根据碰撞器取得显示对象
        /// </summary>
        public BaseDisplay getDisplayByCollider(GameObject go) {
            // Tries the collider's own GameObject name first, then its direct parent's name, so a
            // collider on a child object still resolves to the display whose root holds the
            // display's name; each successful check searches the list a second time to return the
            // result.
            if (getDisplayByName(go.name) != null) {
                return getDisplayByName(go.name);
            }

            // Only one parent level is checked; a collider two levels below the named object
            // returns null.
            if (go.transform.parent != null && getDisplayByName(go.transform.parent.name) != null) {
                return getDisplayByName(go.transform.parent.name);
            }

            return null;
        }
        /// <summary>
        /// 根据对象移除显示对象，这个一般是回收利用时调用
        /// </summary>
        public void removeDisplay(BaseDisplay display) {
            // Disposes first, then removes the object from displayList and from every typed list
            // its runtime type matches through the is checks; resources are not unloaded here.
            display.dispose();
            _displayList.Remove(display);

            if (display is PlayerDisplay) {
                _playerList.Remove(display as PlayerDisplay);
            }
            if (display is NpcDisplay) {
                _npcList.Remove(display as NpcDisplay);
            }
            if (display is MonsterDisplay) {
                _monsterList.Remove(display as MonsterDisplay);
            }
            if (display is PropDisplay) {
                _propList.Remove(display as PropDisplay);
            }
            if (display is TeleportDisplay) {
                _teleportList.Remove(display as TeleportDisplay);
            }
            if (display is EffectDisplay) {
                _effectList.Remove(display as EffectDisplay);
            }
            display = null;
        }

        /// <summary>
        /// 移除自己
        /// </summary>
        public void removeMe() {
            // Unlike disposeMe, this drops "me" without unloading its model or weapon resources.
            _me.dispose();
            _displayList.Remove(_me);
            _me = null;
        }
        /// <summary>
        /// 释放自己
        /// </summary>
        public void disposeMe() {
            // Safe to call repeatedly: once "me" is gone the method returns at once.
            if (_me == null) {
                return;
            }

            // Only the model and the two weapon URLs are unloaded; texture and horse URLs in the
            // vo are left to the resource manager.
            UnityLoader.Com.Loader.ResMgr.instance.UnloadObject(_me.getVo().modelUrl);
            UnityLoader.Com.Loader.ResMgr.instance.UnloadObject(_me.getVo().leftWeaponUrl);
            UnityLoader.Com.Loader.ResMgr.instance.UnloadObject(_me.getVo().rightWeaponUrl);

            _me.dispose();
            _displayList.Remove(_me);
            _me = null;
        }
        /// <summary>
        /// 除自己之外的清除
        /// </summary>
        public void removeAll() {
            // Nothing is done on an empty list, so the typed lists are cleared only when
            // displayList had entries.
            if (_displayList != null && _displayList.Count > 0) {
                for (int i = 0; i < _displayList.Count; i++) {
                    if (_displayList[i] != _me) {
                        _displayList[i].dispose();
                        _displayList[i] = null;
                        _displayList.RemoveAt(i);
                        // Stepping i back keeps the element that shifted into slot i from being
                        // skipped: with [me, A, B], i=0 keeps me, i=1 removes A leaving [me, B], i
                        // drops to 0 and then rises to 1, where B is removed.
                        i--;
                    }
                }

                // Every non-"me" display was just removed and "me" is never in a typed list, so
                // clearing them all loses nothing still on the map.
                _playerList.Clear();
                _npcList.Clear();
                _monsterList.Clear();
                _propList.Clear();
                _teleportList.Clear();
                _effectList.Clear();
            }
        }
        /// <summary>
        /// 地图释放
        /// </summary>
        public void dispose() {
            // Same backward-step removal as removeAll, but each removed object first has its model
            // and weapon URLs unloaded; "me" stays in displayList and _me keeps its value.
            for (int i = 0; i < _displayList.Count; i++) {
                if (_displayList[i] != _me) {
                    UnityLoader.Com.Loader.ResMgr.instance.UnloadObject(_displayList[i].getVo().modelUrl);
                    UnityLoader.Com.Loader.ResMgr.instance.UnloadObject(_displayList[i].getVo().leftWeaponUrl);
                    UnityLoader.Com.Loader.ResMgr.instance.UnloadObject(_displayList[i].getVo().rightWeaponUrl);

                    _displayList[i].dispose();
                    _displayList[i] = null;
                    _displayList.RemoveAt(i);
                    i--;
                }
            }

            // Cleared unconditionally, unlike removeAll, so these lists are empty even when
            // displayList was already empty.
            _playerList.Clear();
            _npcList.Clear();
            _monsterList.Clear();
            _propList.Clear();
            _teleportList.Clear();
            _effectList.Clear();
        }
        /// <summary>
        /// 停止渲染优化：目的是为了滑动列表的时候，让UI更平顺
        /// </summary>
        public void stopRender() {
            for (int i = 0; i < _displayList.Count; i++) {
                // Disables the controller of every display, "me" included; nothing in this class
                // turns them back on.
                _displayList[i].getControler().setEnable(false);
            }
        }
    }
}
