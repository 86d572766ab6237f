/*
 * Runtime monster state on top of GameDisplayVo: combat stats, death and anger flags, path points
 * and birth position, with curHp as the live value beside the full hp.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Scripts.Com.Game.Vo {
	public class MonsterVo : GameDisplayVo
	{
		//攻击力
        public int attack;
		
		//索敌范围
		public float searchRadius;
		
		//攻击范围
		public float attackRadius;

        //当前血量
        public int curHp;

        //整体血量
        public int hp;

        public int drop;

        public IList<string> pathInfoList;
		
		public bool isGoingDeath;

        public bool isDeath = false;

        public Vector3 bornPos = Vector3.zero;

        public bool isAngry;//是否激怒状态

		//是否可攻击
		public bool canBeAttack = true;

        //战斗
		public bool isBattle = true;
		
		public MonsterVo () {
			
		}
	}
}
