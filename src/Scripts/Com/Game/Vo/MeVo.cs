/*
 * Holds the player's state for the current level in one shared instance. Init resets per-level
 * flags and fills identity, model paths and start pose from the level's StaticCardVo and
 * StaticPlayerVo. At night it also hands the pack's selected weapon to the main UI as a prop.
 * Money, gold, power and the mode flags are left alone by Init and Clear.
 */
using System.Globalization;
using Com.Game.StaticVo;
using Com.Game.StaticVo.Manager;
using UnityEngine;
using UnityBase.Com.Base.Display;
using Scripts.Com.Game.Module.Battle;
using Scripts.Com.Game.Utils;
using Scripts.Com.Game.Module.MainUI;
using Scripts.Com.Game.Module.PackUI;

namespace Scripts.Com.Game.Vo {
	public class MeVo : BaseDisplayVo
	{
		public int money = 0;
		
		public int gold = 0;
		
		public int power = 0;
		
		public StaticCardVo curCardVo = null;
		
		public bool star1 = false;
		
		public bool star2 = false;
		
		public bool star3 = false;
		
		public bool isDeath = false;

        //剧情进行时不可攻击

        //无敌时间过去后才可攻击
        public bool canBeAttack = true;

        public bool isUnAttack = false;
		
		public bool isBattle = true;//是否为战斗模式
		
		public MeBattleControler battleControler;


        public StaticPropVo curWeaponVo = null;

        /// <summary>
        /// Init reads this to choose between nightPlayerInit and playerInit; neither Init nor Clear
        /// sets it, so set it before calling Init.
        /// </summary>
        public bool isNight;
		
		public MeVo () {
			
		}

		/// <summary>
		/// During static initialisation instance is still null, so this always creates one shared
		/// MeVo.
		/// </summary>
		public static MeVo instance = instance == null ? new MeVo() : instance;
		
		public void Init(StaticCardVo vo) {
			// Clear runs first, so stars, death and weapon do not carry over from the last level;
			// pos, angle and scale are not reset and stay as they were when the start data is
			// empty.
			Clear();
			
			curCardVo = vo;
			
			id = "0";
			name = "我";
			type = DisplayType.ME;
			canPathfinding = true;
			defaultSpeed = 3;
            defaultMoveState = "run";
			// vo.playerId must name a player row: an empty or unknown id returns null, and the
			// next line throws.
			StaticPlayerVo playerVo = BaseDataMgr.instance.GetPlayerVo(vo.playerId);
			
			modelUrl = UrlUtils.ModelUrl( playerVo.modelUrl );
			// The model name doubles as the texture folder: modelUrl "p1" and textureUrl "t1" give
			// "Models/p1/p1" and "Models/p1/Textures/t1".
			modelTextureUrl = UrlUtils.ModelTextureUrl( playerVo.modelUrl, playerVo.textureUrl );
            if (isNight)
            {
                if (!StringUtils.isEmpty(vo.nightPlayerInit))
                {
                    // Example: "1,0,2|0,90,0|1,1,1" gives pos (1,0,2), angle (0,90,0) and scale
                    // (1,1,1); fewer than three groups or three numbers throws.
                    string[] dataArr = vo.nightPlayerInit.Split('|');
                    string[] tempArr = dataArr[0].Split(',');
                    pos = new Vector3(float.Parse(tempArr[0], CultureInfo.InvariantCulture), float.Parse(tempArr[1], CultureInfo.InvariantCulture), float.Parse(tempArr[2], CultureInfo.InvariantCulture));
                    tempArr = dataArr[1].Split(',');
                    angle = new Vector3(float.Parse(tempArr[0], CultureInfo.InvariantCulture), float.Parse(tempArr[1], CultureInfo.InvariantCulture), float.Parse(tempArr[2], CultureInfo.InvariantCulture));
                    tempArr = dataArr[2].Split(',');
                    scale = new Vector3(float.Parse(tempArr[0], CultureInfo.InvariantCulture), float.Parse(tempArr[1], CultureInfo.InvariantCulture), float.Parse(tempArr[2], CultureInfo.InvariantCulture));

                }
                //设置背包默认武器
                StaticWeaponVo weaponVo = AppFacde.instance.GetControler<PackUIControler>().SeleceEquipData.baseAttribute as StaticWeaponVo;
                // The weapon is copied field by field into a prop with id "0" and type 1, with its
                // icon reused as descPic. It is then added to the main UI and selection is set to
                // index 0.
                StaticPropVo propVo = new StaticPropVo();//转换
                //对象
                propVo.id = "0";
                propVo.modelUrl = weaponVo.modelUrl;
                propVo.textureUrl = weaponVo.textureUrl;
                propVo.name = weaponVo.name;
                propVo.type = 1;
                propVo.icon = weaponVo.icon;
                propVo.descInfo = weaponVo.desc;
                propVo.descPic = weaponVo.icon;
                propVo.useTimes = weaponVo.useTimes;
                propVo.attack = weaponVo.attack;
                propVo.attackRadius = weaponVo.attackRadius;
                propVo.atackAction = weaponVo.atackAction;
                propVo.sounds = weaponVo.sounds;
                propVo.injuredEffect = weaponVo.injuredEffect;
                propVo.injuredRadius = weaponVo.injuredRadius;
                propVo.leftPutInfo = weaponVo.leftPutInfo;
                propVo.rightPutInfo = weaponVo.rightPutInfo;
                AppFacde.instance.GetControler<MainUIControler>().AddProp(propVo);
                AppFacde.instance.GetControler<MainUIControler>().selectIndex = 0;
            }
            else
            {
                // The day start adds no weapon.
                if (!StringUtils.isEmpty(vo.playerInit))
                {
                    string[] dataArr = vo.playerInit.Split('|');
                    string[] tempArr = dataArr[0].Split(',');
                    pos = new Vector3(float.Parse(tempArr[0], CultureInfo.InvariantCulture), float.Parse(tempArr[1], CultureInfo.InvariantCulture), float.Parse(tempArr[2], CultureInfo.InvariantCulture));
                    tempArr = dataArr[1].Split(',');
                    angle = new Vector3(float.Parse(tempArr[0], CultureInfo.InvariantCulture), float.Parse(tempArr[1], CultureInfo.InvariantCulture), float.Parse(tempArr[2], CultureInfo.InvariantCulture));
                    tempArr = dataArr[2].Split(',');
                    scale = new Vector3(float.Parse(tempArr[0], CultureInfo.InvariantCulture), float.Parse(tempArr[1], CultureInfo.InvariantCulture), float.Parse(tempArr[2], CultureInfo.InvariantCulture));
                }
            }
		}
		
		
		/// <summary>
		/// Resets per-level state only; isNight, money, gold, power, isBattle, isUnAttack and
		/// battleControler keep their values.
		/// </summary>
		public void Clear() {
			curCardVo = null;
			
			star1 = false;
		
			star2 = false;
			
			star3 = false;
			
			isDeath = false;

            isEnable = true;
            isActive = true;

            canBeAttack = true;

            curWeaponVo = null;

		}
		
	}
}
