/*
 * Binds the child widgets of one level slot once in the constructor. Update then copies a
 * LevelData into them, so the same slot can show different levels as pages change.
 */
using System;
using UnityLoader.Com.Loader;
using UnityEngine;

namespace Scripts.Com.Game.Module.SelectLevelUI
{
    public class LevelItem:UIParent
    {
        public Stars stars;
        public RankItemArray rankItemArray;

        public UISprite Lock;
        UILabel LevelName;
        UISprite ForGround;
        public UISprite LevelIcon;
        public GameObject clickCollider;
        public GameObject SecretLevel;
        public LevelItem(Transform parent)
            : base(parent)
        {
            rankItemArray = new RankItemArray(parent.FindChild("RankArray"));
            stars = new Stars(parent.FindChild("Stars"));
            Lock = parent.FindChild("Lock").GetComponent<UISprite>();
            // Starts hidden until Update applies the level's lock state.
            Lock.enabled=false;
            LevelName = parent.FindChild("LevelName").GetComponent<UILabel>();
            clickCollider = parent.FindChild("Background").gameObject;
            ForGround = parent.FindChild("ForGround").GetComponent<UISprite>();
            LevelIcon=parent.FindChild("LevelIcon").GetComponent<UISprite>();
            SecretLevel = parent.FindChild("SecretLevel").gameObject;

        }

        public void Update(LevelData levelData)
        {
            LevelName.text = levelData.levelName;
            rankItemArray.UpdateUI(levelData.rankDataList);
            stars.SetStar(levelData.star0, levelData.star1, levelData.star2);
            Lock.enabled = levelData.isLock;
            // The foreground overlay follows the lock flag, so locked levels are both marked and
            // covered.
            ForGround.enabled = levelData.isLock;
            // The secret marker appears only for a passed level whose card has a non-empty
            // nightMonstersInfo; reading staticCardVo here loads the card on first use.
            SecretLevel.SetActive(levelData.isPass&&!String.IsNullOrEmpty(levelData.staticCardVo.nightMonstersInfo));
            LevelIcon.spriteName = levelData.staticCardVo.icon;
        }
    }
}
