using System;
using Scripts.Com.Game.Module.SelectLevelUI;

namespace Scripts.Com.Game.Module.SelectChapterUI
{
    [Serializable]
    public class ChapterData
    {
        /// <summary>
        /// 章节图片名字
        /// </summary>
        public string textureName;

        /// <summary>
        /// 章节是否开放
        /// </summary>
        public bool isOpen = false;

        /// <summary>
        /// 每个章节下的关卡数据
        /// </summary>
        public  LevelData[] levelDataArray;

        /// <summary>
        /// 开启下一关需要的已完成关卡数
        /// </summary>
        public  int inviteNum;

    }

}
