/*
 * Shows up to three rank icons for a level and fills unused slots with a shared placeholder
 * texture.
 */
using System.Collections.Generic;
using System.Linq;
using UnityLoader.Com.Loader;
using UnityEngine;

namespace Scripts.Com.Game.Module.SelectLevelUI
{
    public class RankItemArray:UIParent
    {
        public RankItem[] itemArray;
        public static Texture rankNone;
        public RankItemArray(Transform parent)
            : base(parent)
        {
            // Expects child objects RankItem0 to RankItem2 under the parent.
            itemArray = new RankItem[3];
            for (int i = 0; i < 3;i++)
            {
                itemArray[i] = new RankItem(parent.FindChild("RankItem"+i));
            }
            // Static, so every RankItemArray shares the placeholder; each constructor loads it
            // again.
            rankNone = ResMgr.instance.LocalLoad("Textures/RankNone") as Texture;
        }

        /// <summary>
        /// Shows the first min(3, Count) entries and fills the rest with the placeholder, so one
        /// entry fills slot 0 and leaves slots 1 and 2 on the placeholder.
        /// </summary>
        public void UpdateUI(List<RankData> rankDataList)
        {
            int shownCount=rankDataList.Count;
            shownCount = Mathf.Min(3, shownCount);
            int i = 0;
            for (; i < shownCount; i++)
            {
                itemArray[i].Update(rankDataList[i]);
            }
            for (; i < 3; i++)
            {
                itemArray[i].SetRankNone();
            }
        }
    }

    public class RankItem:UIParent
    {
        public UITexture Icon;
        public UISprite RankSprite;

        public RankItem(Transform parent)
            : base(parent)
        {
           Icon= parent.FindChild("Icon").GetComponent<UITexture>();
           RankSprite = parent.FindChild("RankSprite").GetComponent<UISprite>();
        }

        public void Update(RankData rankData)
        {
            // The texture path ends with the rank number, so rank 2 loads Textures/Icon2.
            Icon.mainTexture = ResMgr.instance.LocalLoad("Textures/Icon"+rankData.rank) as Texture;
        }

        public void SetRankNone()
        {
            Icon.mainTexture = RankItemArray.rankNone;
        }
    }
}
