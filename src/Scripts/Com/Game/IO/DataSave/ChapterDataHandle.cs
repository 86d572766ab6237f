/*
 * Builds and maintains the saved chapter and level progress from the static card table. Each card
 * whose `card` field equals a chapter number becomes one level of that chapter, and the highest
 * such number sets how many chapters exist. Initialize creates a fresh save in which only the
 * first level of each chapter is unlocked. UpdateData reconciles an already saved array with the
 * current table, keeping saved levels and appending newly added ones. Both paths build levels
 * through LoadChapterData, and both open a chapter when its first level's card has an empty
 * openConditions. OpenAllLevel only changes the data held in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SaveDataTools;
using UnityEngine;
using Scripts.Com.Game.Vo;
using Scripts.Com.Game.Consts;

using Com.Game.StaticVo.Manager;
using Com.Game.StaticVo;
using Scripts.Com.Game.Module.SelectChapterUI;
using Scripts.Com.Game.Module.SelectLevelUI;

namespace Scripts.Com.Game.IO.DataSave
{
    public class ChapterDataHandle : DataHandle<ChapterMessageData>
    {


        public override void Initialize()
        {
            baseMessageData = new ChapterMessageData();

            // Chapters are numbered 1..maxChapter, and array index i holds chapter i + 1.
            int maxChapter = GetMaxChapter();

            ChapterData[] chapterDataArray = new ChapterData[maxChapter];
            for (int i = 0; i < maxChapter; i++)
            {
                chapterDataArray[i] = new ChapterData();
                // The texture name is the zero-based index as text, so chapter 1 gets "0".
                chapterDataArray[i].textureName = i.ToString();
                chapterDataArray[i].levelDataArray = LoadChapterData(i+1);
                // A chapter is open from the start only when its first level has no open
                // condition; otherwise isOpen keeps its default.
                if (string.IsNullOrEmpty(chapterDataArray[i].levelDataArray[0].staticCardVo.openConditions))
                {
                    chapterDataArray[i].isOpen = true;
                }

            }
            baseMessageData.chapterDataArray = chapterDataArray;

            // The three id lists start empty rather than null.
            baseMessageData.invitedSuccessFBIdList = new List<string>();

            baseMessageData.invitefriendsIDList = new List<string>();

            baseMessageData.remainUseableFBIdList = new List<string>();
            // The base class is called only after baseMessageData is fully built.
            base.Initialize();
        }


        public override void UpdateData()
        {
            ChapterData[] chapterDataArray = baseMessageData.chapterDataArray;

            int maxChapter = GetMaxChapter();

            // The new array is sized to the current table, so if the table now has fewer chapters,
            // saved chapters past that count are dropped; for example, 5 saved and a maximum of 4
            // keeps the first 4.
            ChapterData[] newChapterDataArray = new ChapterData[maxChapter];

            for (int j = 0; j < maxChapter; j++)
            {
                if (j < baseMessageData.chapterDataArray.Length)
                {
                    // The saved ChapterData object is reused, so its isOpen and textureName carry
                    // over and only its level array is rebuilt.
                    newChapterDataArray[j] = chapterDataArray[j];
                    // UpdateChapter reads baseMessageData.chapterDataArray, which still holds the
                    // old array until the loop finishes and it is replaced.
                    newChapterDataArray[j].levelDataArray = UpdateChapter(j + 1);
                    if (string.IsNullOrEmpty(newChapterDataArray[j].levelDataArray[0].staticCardVo.openConditions))
                    {
                        newChapterDataArray[j].isOpen = true;
                    }
                }
                else
                {
                    // Chapters beyond the saved count are built the same way Initialize builds
                    // them.
                    newChapterDataArray[j] = new ChapterData();
                    newChapterDataArray[j].textureName = j.ToString();
                    newChapterDataArray[j].levelDataArray = LoadChapterData(j + 1);
                    if (string.IsNullOrEmpty(newChapterDataArray[j].levelDataArray[0].staticCardVo.openConditions))
                    {
                        newChapterDataArray[j].isOpen = true;
                    }
                }

            }
            baseMessageData.chapterDataArray = newChapterDataArray;
            base.UpdateData();
        }
        /// <summary>
        /// Merges a saved chapter's levels with freshly loaded ones by position only, not by card
        /// id.
        /// </summary>
        private LevelData[] UpdateChapter(int chapter)
        {
            LevelData[] cachedChapter = baseMessageData.chapterDataArray[chapter - 1].levelDataArray;
            
            LevelData[] newChapter = LoadChapterData(chapter);
            LevelData[] merge;
            LevelData cachedLevelData;
            // When the lengths differ, the result takes the new length: cached levels fill the
            // leading slots and new levels fill the rest. For example, 3 cached and 5 new gives
            // cached 0..2 plus new 3 and 4, both locked; 3 cached and 2 new keeps only cached 0
            // and 1.
            if (cachedChapter.Length != newChapter.Length)
            {
                int newLength = newChapter.Length;
                merge = new LevelData[newLength];
                for (int k = 0; k < newLength; k++)
                {
                    if (k < cachedChapter.Length)
                    {
                        //这里是缓存的
                        cachedLevelData = cachedChapter[k];

                        merge[k] = cachedLevelData;
                    }
                    else
                    {
                        merge[k] = newChapter[k];
                    }

                }
            }
            else
            {
                // With equal lengths the cached levels are returned as they are, including their
                // stored staticCardVo references, so table edits to existing levels are not picked
                // up.
                merge = cachedChapter;
            }
            return merge;
        }

        public LevelData[] LoadChapterData(int chapter)
        {
            // Levels follow the enumeration order of CardData(), not any sort by id.
            List<StaticCardVo> tmpList = new List<StaticCardVo>();

            foreach (KeyValuePair<string, object> data in BaseDataMgr.instance.CardData())
            {
                if (((StaticCardVo)(data.Value)).card == chapter)
                {
                    tmpList.Add((StaticCardVo)(data.Value));
                }
            }

            int levelCount = tmpList.Count;

            LevelData[] levelDataArray = new LevelData[levelCount];

            // i is the 1-based level number, so array slot i - 1 holds level i.
            for (int i = 1; i <= levelCount; ++i)
            {
                LevelData levelData = new LevelData();

                levelData.staticCardVo = tmpList[i - 1];

                levelData.chapter = chapter;

                levelData.level = i;
                // Without hideOpen the name is built as UIConst.At + number + UIConst.level (level
                // 3 uses "3"); hidden levels all get UIConst.HideLevel.
                if (string.IsNullOrEmpty(levelData.staticCardVo.hideOpen))
                {
                    levelData.levelName = UIConst.At + i.ToString() + UIConst.level;
                }
                else
                {
                    levelData.levelName = UIConst.HideLevel;
                }

                // On a fresh load only level 1 is unlocked.
                if (i != 1)
                {
                    levelData.isLock = true;
                }
                else
                {
                    levelData.isLock = false;
                }
                levelDataArray[i - 1] = levelData;
            }

            return levelDataArray;
        }

        public string GetChapterRoleId(int chapter)
        {
            // Rebuilds the whole level array on every call just to read the first card's playerId.
            return LoadChapterData(chapter)[0].staticCardVo.playerId;
        }


        public override void Load()
        {
            base.Load();
        }



        /// <summary>
        /// Unlocks every level and marks it passed in memory; chapter isOpen flags are left
        /// unchanged.
        /// </summary>
        public void OpenAllLevel()
        {
            int chapterCount = baseMessageData.chapterDataArray.Length;
            int levelCount = 0;
            for (int i = 0; i < chapterCount; ++i)
            {
                levelCount = baseMessageData.chapterDataArray[i].levelDataArray.Length;
                for (int j = 0; j < levelCount; ++j)
                {
                    baseMessageData.chapterDataArray[i].levelDataArray[j].isLock = false;
                    baseMessageData.chapterDataArray[i].levelDataArray[j].isPass = true;

                }
            }
        }
            

        public override bool Save()
        {
            return base.Save();
        }

        static public int GetMaxChapter()
        {
            // An empty card table gives 0, so Initialize creates an empty chapter array.
            int maxChapter = 0;
            foreach (KeyValuePair<string, object> data in BaseDataMgr.instance.CardData())
            {
                maxChapter = Mathf.Max(((StaticCardVo)(data.Value)).card, maxChapter);
            }
            return maxChapter;
        }


        //Find the level data according to the level id
        public LevelData GetLevelData(string id)
        {
            // Scans chapters in order and levels in order, returning the first level whose
            // staticCardVoID matches, or null if none does.
            ChapterData[] cps = baseMessageData.chapterDataArray;
            foreach (ChapterData cp in cps)
            {
                LevelData[] lvs = cp.levelDataArray;

                int count = lvs.Length;

                for (int i = 0; i < count; i++)
                {
                    if (lvs[i].staticCardVoID == id)
                    {
                        return lvs[i];
                    }
                }
            }
            return null;
        }

    }



    /// <summary>
    /// This is the serializable save payload that the handler builds and persists.
    /// </summary>
    [System.Serializable]
    public class ChapterMessageData : BaseMessageData
    {
        public ChapterData[] chapterDataArray;

        //邀請好友的List
        public List<string> invitefriendsIDList;

        //已經邀請成功的List
        public List<string> invitedSuccessFBIdList;

        public List<string> remainUseableFBIdList;

    }
}
