/*
 * Holds one level's save state: stars, lock and pass flags, kill count, rank list and a card
 * reference kept as an id.
 */
using System;
using System.Collections.Generic;

namespace Scripts.Com.Game.Module.SelectLevelUI
{
    [Serializable]
    public class LevelData
    {
        public int chapter;
        public int level;
        public bool star0;
        public bool star1;
        public bool star2;
        public bool isLock;
        public bool isPass;
        public String levelName;

        public bool firstPassAnimation;
        public int killCount;
        /// <summary>
        /// Not serialized; the getter reloads it from staticCardVoID through BaseDataMgr on first
        /// access after loading.
        /// </summary>
        [NonSerialized]
        private global::Com.Game.StaticVo.StaticCardVo _staticCardVo;
        public global::Com.Game.StaticVo.StaticCardVo staticCardVo
        {
            get {
                if (_staticCardVo == null)
                {
                    _staticCardVo = global::Com.Game.StaticVo.Manager.BaseDataMgr.instance.GetCardVo(staticCardVoID);
                }
                return _staticCardVo;
            }
            set {
                // The id is stored as well so the card reference survives saving.
                staticCardVoID = value.id;
                _staticCardVo = value;
            }
        }
        public string staticCardVoID;
        public List<RankData> rankDataList ;//排名数组
        public bool hasGetTips;

        public LevelData()
        {
            // Starts empty so RankItemArray.UpdateUI can read its Count on a newly created level.
            rankDataList = new List<RankData>();
        }
    }
}
