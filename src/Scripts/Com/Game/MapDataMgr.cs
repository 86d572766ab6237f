/*
 * Keeps a queue of display records (monsters, props, NPCs, effects) for the current level and
 * turns them into scene objects, at most one per DELAY seconds. Init clears all state, then fills
 * the queue. At night it reads the level's night-monster spec and remembers each spawn area; by
 * day it reads the layout rows whose cardId matches the level. Once StartAdd sets the running
 * flag, each Update may add a random wave of night monsters to the queue, then calls addDisplay.
 * addDisplay pops the head record and builds it through AppMap and HUDView. StopAdd pauses both
 * and resets the throttle.
 */
using System.Collections.Generic;
using Com.Game.StaticVo;
using Com.Game.StaticVo.Manager;
using Scripts.Com.Game.Module.Battle;
using Scripts.Com.Game.Module.Events.Vo;
using Scripts.Com.Game.Module.HUD;
using Scripts.Com.Game.Utils;
using Scripts.Com.Game.Vo;
using UnityBase.Com.Base.Display;
using UnityBase.Com.Base.Display.Character;
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Globalization;
/// <summary>
/// 地图数据管理器
/// </summary>
namespace Scripts.Com.Game
{
	/// <summary>
	/// The queue is displayVoList. countId numbers records added without an id. count counts night
	/// monsters added since the last Clear and shortens the wave interval. beginTime holds the time
	/// of the last display created.
	/// </summary>
	public class MapDataMgr : MonoBehaviour
	{

		/// <summary>
		/// 添加间隔
		/// </summary>
		private const float DELAY = 0.05f;

		/// <summary>
		/// 地图数据管理器
		/// </summary>
		public static MapDataMgr instance;

		/// <summary>
		/// 是否处于运行状态
		/// </summary>
		private bool isRuning;

		
		/// <summary>
		/// 显示对象的列表
		/// </summary>
		public IList<GameDisplayVo> displayVoList;
		
		/// <summary>
		/// 显示对象Id计数
		/// </summary>
		private int countId;

		/// <summary>
		/// 夜晚生成怪物数量计时
		/// </summary>
		private float nightCountTime;
		/// <summary>
		/// 夜晚生成怪物区域数据
		/// </summary>
		private IDictionary<Vector3,string[]> dicNight;
		/// <summary>
		/// 夜晚生成怪物计数
		/// </summary>
		private int count=0;

		void Awake()
		{
			// Whichever copy ran Awake last is the one every other caller reaches through
			// instance.
			instance = this;
			// The collections are created here, so addVo or Init must not run before Awake.
			displayVoList = new List<GameDisplayVo>();
			dicNight = new Dictionary<Vector3, string[]>();
		}

		/// <summary>
		/// 夜晚生成怪物规则
		/// </summary>
		void Update()
		{
			// Until StartAdd runs, nothing is spawned and nothing queued is displayed; StopAdd
			// pauses both again.
			if (!isRuning) {
				return;
			}
			if (MeVo.instance.isNight) { //夜晚开始生成怪物
				//夜晚怪物数量不能大于最大数量15
				if (AppMap.instance.monsterList.Count>=15 || MeVo.instance.isUnAttack || MeVo.instance.isDeath) {
					// This also skips addDisplay at the end. At night, with 15 or more monsters,
					// or while the player is unattackable or dead, queued records are not
					// displayed.
					return;
				}
				// The timer only advances while spawning is allowed, so time spent blocked does
				// not count toward the next wave.
				nightCountTime += Time.deltaTime;
				// The interval is 3 - 0.05 * count with a floor of 1 second. Example: count 0
				// gives 3s, count 20 gives 2s, count 40 or more gives 1s. dicNight only has
				// entries after a night Init with a non-empty spec.
				if (dicNight.Count > 0 && nightCountTime>=3f-DELAY*count && nightCountTime>=1.0f) {
					// The timer resets only when a wave fires.
					nightCountTime = 0f;
					//随机取生成区域怪物信息
					int index = Random.Range(0,dicNight.Count);
					// Random.Range with int arguments excludes the upper bound, so every stored
					// area can be picked with equal chance.
					Vector3 key = dicNight.ElementAt(index).Key;
					string[] arr = dicNight.ElementAt (index).Value;
					//从生成区域里随机取怪物数量，取多少生成多少
					int rand = Random.Range(1,arr.Length+1);
					// rand is between 1 and arr.Length, and the loop takes the first rand names in
					// order. Example: with three names and rand 2, arr[0] and arr[1] spawn, so the
					// first name appears in every wave.
					for (int i = 0; i < rand; i++) {
						// Unknown monster ids are skipped and do not raise count.
						StaticMonsterVo staticMonsterVo = BaseDataMgr.instance.GetMonsterVo (arr[i]);
						if (staticMonsterVo == null) {
							continue;
						}
						MonsterVo monsterVo = new MonsterVo ();
						monsterVo.name = staticMonsterVo.name;
						monsterVo.type = DisplayType.Mons;
						// A speed of 0 in the static data keeps MonsterVo's own default speed.
						if (staticMonsterVo.speed!=0) {
							monsterVo.defaultSpeed = staticMonsterVo.speed;
						}
						// bornPos stays the area centre, while pos is scattered by up to ±1 on x
						// and z with y unchanged.
						monsterVo.bornPos = key;
						monsterVo.modelUrl = UrlUtils.ModelUrl (staticMonsterVo.modelUrl);
						monsterVo.modelTextureUrl = UrlUtils.ModelTextureUrl (staticMonsterVo.modelUrl, staticMonsterVo.textureUrl);
						monsterVo.pos = new Vector3 (key.x+Random.Range(-1f,1f),key.y,key.z+Random.Range(-1f,1f));
						// The facing is random on all three axes.
						monsterVo.angle = new Vector3 (Random.Range(0f,360f),Random.Range(0f,360f),Random.Range(0f,360f));
						monsterVo.canPathfinding = true;

						monsterVo.searchRadius = staticMonsterVo.searchRadius;
						monsterVo.attackRadius = staticMonsterVo.attackRadius;
						monsterVo.hp = staticMonsterVo.hp;
						// Monsters start at full health.
						monsterVo.curHp = monsterVo.hp;
						monsterVo.drop = staticMonsterVo.drop;

						// With no id, addVo assigns the next numeric id. The record is only queued
						// here; addDisplay creates the object on a later frame.
						addVo (monsterVo);
						// Each monster actually queued shortens the next wave interval by 0.05s,
						// down to the 1s floor.
						count++;
					}
				}
			}
			// This runs on every running frame, by day as well as at night, draining the queue one
			// record at a time.
			addDisplay ();
		}
		/// <summary>
		/// 初始化地图数据
		/// </summary>
		/// <param name="curCardVo">当前关VO</param>
		public void Init(global::Com.Game.StaticVo.StaticCardVo curCardVo)
		{
			// Clear empties the queue and the spawn areas and resets the counters. It leaves
			// isRuning and beginTime as they are.
			Clear ();
			if (MeVo.instance.isNight) { //夜晚初始化怪物信息

				// The spec holds areas separated by ';', each written as "names|x,y,z" with
				// comma-separated names. Example: "a,b|1,0,2;c|5,0,5" gives two areas. All numbers
				// are parsed with the invariant culture, so '.' is the decimal mark.
				if (!curCardVo.nightMonstersInfo.isEmpty ()) {
					string[] list = curCardVo.nightMonstersInfo.Split (';');
					for (int i = 0; i < list.Length; i++) {
						string[] infos = list [i].Split ('|');
						string[] monsters = infos [0].Split (',');
						string[] temp = infos [1].Split (',');
						Vector3 key = new Vector3 (float.Parse(temp[0], CultureInfo.InvariantCulture),float.Parse(temp[1], CultureInfo.InvariantCulture),float.Parse(temp[2], CultureInfo.InvariantCulture));
						// Two areas with the same coordinates make Dictionary.Add throw, which
						// aborts the rest of Init.
						dicNight.Add (key, monsters);
						// Every listed monster is placed once at load, on top of the later random
						// waves. These do not raise count, so they do not shorten the interval.
						for (int j = 0; j < monsters.Length; j++) {
							StaticMonsterVo staticMonsterVo = BaseDataMgr.instance.GetMonsterVo (monsters [j]);
							if (staticMonsterVo == null) {
								continue;
							}
							MonsterVo monsterVo = new MonsterVo ();
							monsterVo.name = staticMonsterVo.name;
							monsterVo.type = DisplayType.Mons;
							if (staticMonsterVo.speed!=0) {
								monsterVo.defaultSpeed = staticMonsterVo.speed;
							}
							monsterVo.bornPos = key;
							monsterVo.modelUrl = UrlUtils.ModelUrl (staticMonsterVo.modelUrl);
							monsterVo.modelTextureUrl = UrlUtils.ModelTextureUrl (staticMonsterVo.modelUrl, staticMonsterVo.textureUrl);
							monsterVo.pos = new Vector3 (key.x+Random.Range(-1f,1f),key.y,key.z+Random.Range(-1f,1f));
							monsterVo.angle = new Vector3 (Random.Range(0f,360f),Random.Range(0f,360f),Random.Range(0f,360f));
							monsterVo.canPathfinding = true;

							monsterVo.searchRadius = staticMonsterVo.searchRadius;
							monsterVo.attackRadius = staticMonsterVo.attackRadius;
							monsterVo.hp = staticMonsterVo.hp;
							monsterVo.curHp = monsterVo.hp;
							monsterVo.drop = staticMonsterVo.drop;

							addVo (monsterVo);
						}
					}
				}
			} else {
				// Every layout row is scanned, and only rows for this level are used. Type 2 is a
				// monster, 3 a prop, 4 an NPC, 5 an effect; other types are ignored.
				foreach (StaticLayoutVo staticLayoutVo in BaseDataMgr.instance.LayoutData().Values) {
					if (staticLayoutVo.cardId == curCardVo.id) {
						switch (staticLayoutVo.type) {
						case 2: //怪物
							StaticMonsterVo staticMonsterVo = BaseDataMgr.instance.GetMonsterVo (staticLayoutVo.staticId);
							if (staticMonsterVo==null) {
								// continue inside the switch moves the foreach on to the next
								// layout row.
								continue;
							}
							MonsterVo monsterVo = new MonsterVo ();
							// The layout id is kept as the record id. addVo only generates an id
							// when this is null.
							monsterVo.id = staticLayoutVo.id;
							monsterVo.name = staticLayoutVo.name;
							monsterVo.type = DisplayType.Mons;
							if (staticMonsterVo.speed!=0) {
								monsterVo.defaultSpeed = staticMonsterVo.speed;
							}
							monsterVo.modelUrl = UrlUtils.ModelUrl (staticMonsterVo.modelUrl);
							monsterVo.modelTextureUrl = UrlUtils.ModelTextureUrl (staticMonsterVo.modelUrl, staticMonsterVo.textureUrl);
							// pos and angle must be written as "x,y,z". scale is optional and only
							// set when present.
							monsterVo.pos = new Vector3(float.Parse(staticLayoutVo.pos.Split(',')[0], CultureInfo.InvariantCulture),float.Parse(staticLayoutVo.pos.Split(',')[1], CultureInfo.InvariantCulture),float.Parse(staticLayoutVo.pos.Split(',')[2], CultureInfo.InvariantCulture));
							monsterVo.angle = new Vector3(float.Parse(staticLayoutVo.angle.Split(',')[0], CultureInfo.InvariantCulture),float.Parse(staticLayoutVo.angle.Split(',')[1], CultureInfo.InvariantCulture),float.Parse(staticLayoutVo.angle.Split(',')[2], CultureInfo.InvariantCulture));
							if (!staticLayoutVo.scale.isEmpty()) {
								monsterVo.scale = new Vector3(float.Parse(staticLayoutVo.scale.Split(',')[0], CultureInfo.InvariantCulture),float.Parse(staticLayoutVo.scale.Split(',')[1], CultureInfo.InvariantCulture),float.Parse(staticLayoutVo.scale.Split(',')[2], CultureInfo.InvariantCulture));
							}
							monsterVo.isActive = staticLayoutVo.isActive;
							if (!staticLayoutVo.action.isEmpty()) {
								// defaultState is replaced only when the row names an action.
								monsterVo.defaultState = staticLayoutVo.action;
							}

							monsterVo.canPathfinding = true;

							// normalClick holds entries separated by ';', each "eventIds|times".
							// Example: "e1|1;e2|3" gives two NormalClick events. eventIds is kept
							// as the raw string.
							if (!staticLayoutVo.normalClick.isEmpty()) {
								//读取触发事件
								string[] arrEvent = staticLayoutVo.normalClick.Split(';');
								for (int i = 0; i < arrEvent.Length; i++) {
									string[] stateStarAndEvent = arrEvent[i].Split('|');
									EventVo vo = new EventVo ();
									vo.type = EventHapendType.NormalClick;
									vo.eventIds = stateStarAndEvent[0];
									vo.excuteTimes = int.Parse(stateStarAndEvent[1]);
									monsterVo.listEvents.Add (vo);
								}
							}

							// propClick entries are "prop1,prop2|eventIds|times". The first part
							// becomes the list of props the event requires.
							if (!staticLayoutVo.propClick.isEmpty ()) {
								string[] arrEvent = staticLayoutVo.propClick.Split(';');
								for (int i = 0; i < arrEvent.Length; i++) {
									string[] stateStarAndEvent = arrEvent[i].Split('|');
									EventVo vo = new EventVo ();
									vo.type = EventHapendType.PropClick;
									vo.arrNeedProps = stateStarAndEvent [0].Split (',').ToList();
									vo.eventIds = stateStarAndEvent[1];
									vo.excuteTimes = int.Parse(stateStarAndEvent[2]);
									monsterVo.listEvents.Add (vo);
								}
							}

							monsterVo.searchRadius = staticMonsterVo.searchRadius;
							monsterVo.attackRadius = staticMonsterVo.attackRadius;
							monsterVo.hp = staticMonsterVo.hp;
							monsterVo.curHp = monsterVo.hp;
							if (!staticLayoutVo.pathInfo.isEmpty ()) {
								// Path entries separated by ';' are stored as raw strings for
								// later use.
								monsterVo.pathInfoList = staticLayoutVo.pathInfo.Split (';');
							}
							monsterVo.isBattle = staticLayoutVo.isBattle;
							addVo(monsterVo,monsterVo.id);
							break;
						case 3: //道具
							StaticPropVo staticPropVo = BaseDataMgr.instance.GetPropVo (staticLayoutVo.staticId);
							if (staticPropVo==null) {
								continue;
							}
							PropVo propVo = new PropVo ();
							propVo.id = staticLayoutVo.id;
							propVo.name = staticLayoutVo.name;
							propVo.type = DisplayType.Prop;
							propVo.modelUrl = UrlUtils.ModelUrl (staticPropVo.modelUrl);
							propVo.modelTextureUrl = UrlUtils.ModelTextureUrl (staticPropVo.modelUrl, staticPropVo.textureUrl);
							propVo.pos = new Vector3(float.Parse(staticLayoutVo.pos.Split(',')[0], CultureInfo.InvariantCulture),float.Parse(staticLayoutVo.pos.Split(',')[1], CultureInfo.InvariantCulture),float.Parse(staticLayoutVo.pos.Split(',')[2], CultureInfo.InvariantCulture));
							propVo.angle = new Vector3(float.Parse(staticLayoutVo.angle.Split(',')[0], CultureInfo.InvariantCulture),float.Parse(staticLayoutVo.angle.Split(',')[1], CultureInfo.InvariantCulture),float.Parse(staticLayoutVo.angle.Split(',')[2], CultureInfo.InvariantCulture));
							if (!staticLayoutVo.scale.isEmpty()) {
								propVo.scale = new Vector3(float.Parse(staticLayoutVo.scale.Split(',')[0], CultureInfo.InvariantCulture),float.Parse(staticLayoutVo.scale.Split(',')[1], CultureInfo.InvariantCulture),float.Parse(staticLayoutVo.scale.Split(',')[2], CultureInfo.InvariantCulture));
							}
							propVo.isActive = staticLayoutVo.isActive;
							if (!staticLayoutVo.action.isEmpty()) {
								propVo.defaultState = staticLayoutVo.action;
							}


							if (!staticLayoutVo.normalClick.isEmpty()) {
								//读取触发事件
								string[] arrEvent = staticLayoutVo.normalClick.Split(';');
								for (int i = 0; i < arrEvent.Length; i++) {
									string[] stateStarAndEvent = arrEvent[i].Split('|');
									EventVo vo = new EventVo ();
									vo.type = EventHapendType.NormalClick;
									vo.eventIds = stateStarAndEvent[0];
									vo.excuteTimes = int.Parse(stateStarAndEvent[1]);
									propVo.listEvents.Add (vo);
								}
							}

							if (!staticLayoutVo.propClick.isEmpty ()) {
								string[] arrEvent = staticLayoutVo.propClick.Split(';');
								for (int i = 0; i < arrEvent.Length; i++) {
									string[] stateStarAndEvent = arrEvent[i].Split('|');
									EventVo vo = new EventVo ();
									vo.type = EventHapendType.PropClick;
									vo.arrNeedProps = stateStarAndEvent [0].Split (',').ToList();
									vo.eventIds = stateStarAndEvent[1];
									vo.excuteTimes = int.Parse(stateStarAndEvent[2]);
									propVo.listEvents.Add (vo);
								}
							}

							propVo.staticId = staticLayoutVo.staticId;
							// The prop keeps its static id and static record along with the
							// display data.
							propVo.staticVo = staticPropVo;
							propVo.isPick = staticLayoutVo.isPick;
							addVo(propVo,propVo.id);
							break;
						case 4: //NPC
							StaticNpcVo staticNpcVo = BaseDataMgr.instance.GetNPCVo (staticLayoutVo.staticId);
							if (staticNpcVo==null) {
								continue;
							}
							// NPCs and effects use the plain GameDisplayVo type. Their type value
							// alone decides which AppMap creator addDisplay calls.
							GameDisplayVo npcVo = new GameDisplayVo ();
							npcVo.id = staticLayoutVo.id;
							npcVo.name = staticLayoutVo.name;
							npcVo.type = DisplayType.Npc;
							npcVo.modelUrl = UrlUtils.ModelUrl (staticNpcVo.modelUrl);
							npcVo.modelTextureUrl = UrlUtils.ModelTextureUrl (staticNpcVo.modelUrl, staticNpcVo.textureUrl);
							npcVo.pos = new Vector3(float.Parse(staticLayoutVo.pos.Split(',')[0], CultureInfo.InvariantCulture),float.Parse(staticLayoutVo.pos.Split(',')[1], CultureInfo.InvariantCulture),float.Parse(staticLayoutVo.pos.Split(',')[2], CultureInfo.InvariantCulture));
							npcVo.angle = new Vector3(float.Parse(staticLayoutVo.angle.Split(',')[0], CultureInfo.InvariantCulture),float.Parse(staticLayoutVo.angle.Split(',')[1], CultureInfo.InvariantCulture),float.Parse(staticLayoutVo.angle.Split(',')[2], CultureInfo.InvariantCulture));
							if (!staticLayoutVo.scale.isEmpty()) {
								npcVo.scale = new Vector3(float.Parse(staticLayoutVo.scale.Split(',')[0], CultureInfo.InvariantCulture),float.Parse(staticLayoutVo.scale.Split(',')[1], CultureInfo.InvariantCulture),float.Parse(staticLayoutVo.scale.Split(',')[2], CultureInfo.InvariantCulture));
							}
							npcVo.isActive = staticLayoutVo.isActive;
							if (!staticLayoutVo.action.isEmpty()) {
								npcVo.defaultState = staticLayoutVo.action;
							}

							if (!staticLayoutVo.normalClick.isEmpty()) {
								//读取触发事件
								string[] arrEvent = staticLayoutVo.normalClick.Split(';');
								for (int i = 0; i < arrEvent.Length; i++) {
									string[] stateStarAndEvent = arrEvent[i].Split('|');
									EventVo vo = new EventVo ();
									vo.type = EventHapendType.NormalClick;
									vo.eventIds = stateStarAndEvent[0];
									vo.excuteTimes = int.Parse(stateStarAndEvent[1]);
									npcVo.listEvents.Add (vo);
								}
							}
							if (!staticLayoutVo.propClick.isEmpty ()) {
								string[] arrEvent = staticLayoutVo.propClick.Split(';');
								for (int i = 0; i < arrEvent.Length; i++) {
									string[] stateStarAndEvent = arrEvent[i].Split('|');
									EventVo vo = new EventVo ();
									vo.type = EventHapendType.PropClick;
									vo.arrNeedProps = stateStarAndEvent [0].Split (',').ToList();
									vo.eventIds = stateStarAndEvent[1];
									vo.excuteTimes = int.Parse(stateStarAndEvent[2]);
									npcVo.listEvents.Add (vo);
								}
							}
							addVo(npcVo,npcVo.id);
							break;
						case 5: //特效
							StaticEffectVo staticEffectVo = BaseDataMgr.instance.GetEffectVo (staticLayoutVo.staticId);
							if (staticEffectVo==null) {
								continue;
							}
							GameDisplayVo effectVo = new GameDisplayVo ();
							effectVo.id = staticLayoutVo.id;
							effectVo.name = staticLayoutVo.name;
							// Gdye is the type addDisplay sends to createEffect.
							effectVo.type = DisplayType.Gdye;
							effectVo.modelUrl = UrlUtils.ModelUrl (staticEffectVo.modelUrl);
							effectVo.modelTextureUrl = UrlUtils.ModelTextureUrl (staticEffectVo.modelUrl, staticEffectVo.textureUrl);
							effectVo.pos = new Vector3(float.Parse(staticLayoutVo.pos.Split(',')[0], CultureInfo.InvariantCulture),float.Parse(staticLayoutVo.pos.Split(',')[1], CultureInfo.InvariantCulture),float.Parse(staticLayoutVo.pos.Split(',')[2], CultureInfo.InvariantCulture));
							effectVo.angle = new Vector3(float.Parse(staticLayoutVo.angle.Split(',')[0], CultureInfo.InvariantCulture),float.Parse(staticLayoutVo.angle.Split(',')[1], CultureInfo.InvariantCulture),float.Parse(staticLayoutVo.angle.Split(',')[2], CultureInfo.InvariantCulture));
							if (!staticLayoutVo.scale.isEmpty()) {
								effectVo.scale = new Vector3(float.Parse(staticLayoutVo.scale.Split(',')[0], CultureInfo.InvariantCulture),float.Parse(staticLayoutVo.scale.Split(',')[1], CultureInfo.InvariantCulture),float.Parse(staticLayoutVo.scale.Split(',')[2], CultureInfo.InvariantCulture));
							}
							effectVo.isActive = staticLayoutVo.isActive;
							if (!staticLayoutVo.action.isEmpty()) {
								effectVo.defaultState = staticLayoutVo.action;
							}
							if (!staticLayoutVo.normalClick.isEmpty()) {
								//读取触发事件
								string[] arrEvent = staticLayoutVo.normalClick.Split(';');
								for (int i = 0; i < arrEvent.Length; i++) {
									string[] stateStarAndEvent = arrEvent[i].Split('|');
									EventVo vo = new EventVo ();
									vo.type = EventHapendType.NormalClick;
									vo.eventIds = stateStarAndEvent[0];
									vo.excuteTimes = int.Parse(stateStarAndEvent[1]);
									effectVo.listEvents.Add (vo);
								}
							}
							if (!staticLayoutVo.propClick.isEmpty ()) {
								string[] arrEvent = staticLayoutVo.propClick.Split(';');
								for (int i = 0; i < arrEvent.Length; i++) {
									string[] stateStarAndEvent = arrEvent[i].Split('|');
									EventVo vo = new EventVo ();
									vo.type = EventHapendType.PropClick;
									vo.arrNeedProps = stateStarAndEvent [0].Split (',').ToList();
									vo.eventIds = stateStarAndEvent[1];
									vo.excuteTimes = int.Parse(stateStarAndEvent[2]);
									effectVo.listEvents.Add (vo);
								}
							}
							addVo(effectVo,effectVo.id);
							break;
						default:
							break;
						}
					}

				}
			}

		}


		/// <summary>
		/// 开始创建
		/// </summary>
		public void StartAdd()
		{
			// Calling StartAdd again while running changes nothing.
			if (isRuning) {
				return;
			}
			isRuning = true;

		}

		/// <summary>
		/// 停止创建
		/// </summary>
		public void StopAdd()
		{
			isRuning = false;
			// Resetting beginTime lets the first record after a restart be created without waiting
			// for DELAY.
			beginTime = 0;
		}

		/// <summary>
		/// 获得显示数据
		/// </summary>
		/// <returns>The vo.</returns>
		/// <param name="id">Identifier.</param>
		public GameDisplayVo getVo(string id)
		{
			// A null or empty id returns null without searching.
			if (id == null || id.Length <= 0) {
				return null;
			}
			// This is a linear search that returns the first match. It only finds records still
			// queued, because addDisplay removes each record it takes.
			for (int i = 0; i < this.displayVoList.Count(); i++) {
				if (displayVoList [i].id == id) {
					return this.displayVoList [i];
				}
			}
			return null;
		}


		/// <summary>
		/// 添加显示数据
		/// </summary>
		/// <param name="vo">显示数据</param>
		/// <param name="id">唯一ID</param>
		public void addVo(GameDisplayVo vo,string id=null)
		{
			// An id passed in is kept unchecked. Without one the counter yields "1", "2" and so
			// on, starting again after each Clear.
			if (id == null) {
				this.countId++;
				vo.id = countId.ToString ();
			}
			displayVoList.Add (vo);
		}

		/// <summary>
		/// 删除显示数据
		/// </summary>
		/// <param name="id">显示数据Id</param>
		public void removeVo(string id)
		{
			// Only the first record with a matching id is removed.
			for (int i = 0; i < this.displayVoList.Count(); i++) {
				if (displayVoList [i].id == id) {
					displayVoList.RemoveAt (i);
					break;
				}
			}
		}

		/// <summary>
		/// 清空数据
		/// </summary>
		public void Clear()
		{
			if (displayVoList != null) {
				displayVoList.Clear ();
			}
			if (dicNight != null) {
				dicNight.Clear ();
			}

			// Resetting the counter makes generated ids start again at "1".
			countId = 0;
			nightCountTime = 0f;
			count = 0;
		}

		private float beginTime;
		private void addDisplay()
		{

			// An empty queue returns before the throttle is checked or updated.
			if (displayVoList == null || displayVoList.Count <= 0) {
				return;
			}
			float nowTime = Time.time;
			// beginTime of 0 means nothing has been created since StopAdd. Otherwise a record
			// waits until DELAY has passed: one created at 10.00s lets the next come at 10.05s or
			// later.
			if (beginTime != 0 && nowTime - beginTime < DELAY) {
				return;
			}

			try {
				GameDisplayVo vo = displayVoList [0];
				// The head is removed before it is checked, so a null record, or one whose id is
				// already on the map, is dropped and never retried.
				displayVoList.Remove (vo);
				if (vo == null) {
					return;
				}
				// In that case beginTime is not updated, so the next record can be tried on the
				// very next frame.
				if (AppMap.instance.getDisplay (vo.id) != null) {
					return;
				}
				// The timestamp is set before creation, so the throttle applies even if creation
				// throws.
				beginTime = nowTime;
				BaseDisplay display = null;
				switch (vo.type) {
				case DisplayType.Mons:
					display = AppMap.instance.createMonster (vo);
					// Monsters get a battle controller plus HUD plot, tips and health bar. Props
					// get tips only, NPCs get plot and tips, and effects get no HUD.
					display.goBase.AddComponent<MonsterBattleControler> ();
					HUDView.instance.AddPlot (display);
					HUDView.instance.AddTips (display);
					HUDView.instance.AddMonsterHp (display as MonsterDisplay);
					break;
				case DisplayType.Prop:
					display = AppMap.instance.createProp (vo);
					HUDView.instance.AddTips (display);
					break;
				case DisplayType.Npc:
					display = AppMap.instance.createNpc (vo);
					HUDView.instance.AddPlot (display);
					HUDView.instance.AddTips (display);
					break;
				case DisplayType.Gdye:
					display = AppMap.instance.createEffect (vo);
					break;
				default:
					break;
				}

				// 设置引导对象
				if (display != null && AppMap.instance.guideDisplayId == vo.id) {
					// The new display becomes the guide target when its id is the one AppMap is
					// waiting for.
					AppMap.instance.SetGuide (display);
				}

			} catch (System.Exception e) {
				// The record was already removed from the queue, so a failed creation is logged
				// and not retried.
				Debug.LogError ("添加显示对象出错:" + e.StackTrace);
			}
		}
	}

}
