/*
 * Holds the pack screen's equipment list and owned-piece list, both taken from the
 * EquipMessageData loaded through SaveDataTools, along with the selected index stored in that same
 * object. On construction and on every AddPiece, RefleshPieceNum counts each weapon's owned
 * pieces, unlocks weapons whose pieces are all owned, consumes those pieces and saves. EquipList
 * and EquipItem reach this data through PackUIControler.packProxy.
 */
using System;
using System.Collections.Generic;
using Scripts.Com.Game.IO.DataSave;
using Scripts.Com.Game.Vo;
using UnityEngine;

namespace Scripts.Com.Game.Module.PackUI
{
    /// <summary>
    /// 背包UI数据处理类，核心类
    /// </summary>
    public class PackProxy
    {
        /// <summary>
        /// 武器集合
        /// </summary>
        public List<EquipData> equipDataList;
        /// <summary>
        /// 碎片集合
        /// </summary>
        public List<string> pieceIdList;

        /// <summary>
        /// 武器管理器
        /// </summary>
        private PackUIControler packUIControler;

        private EquipMessageData equipMessageData;

        public PackProxy(PackUIControler packUIControler)
        {
            this.packUIControler = packUIControler;
            // equipDataList and pieceIdList below refer to the lists inside this object, not
            // copies of them.
            equipMessageData = SaveDataTools.GameData.GetDataMessage<EquipMessageData, EquipDataHandle>();
            equipDataList = equipMessageData.equipDataList;
            pieceIdList = equipMessageData.pieceIdList;
            RefleshPieceNum();
        }

        /// <summary>
        /// 武器下标
        /// </summary>
        public int selectIndex
        {
            // A value of -1 means no weapon is selected; SeleceEquipData then logs an error and
            // returns null.
            get
            {
                return equipMessageData.selectIndex;
            }
            set
            {
                equipMessageData.selectIndex = value;
            }
        }



        /// <summary>
        /// 当前选中武器EquipData
        /// </summary>
        public EquipData SeleceEquipData
        {
            get
            {
                if (selectIndex != -1)
                {
                    return equipDataList[selectIndex];
                }
                Debug.LogError("还没有武器！");
                return null;
            }
        }



        /// <summary>
        /// 刷新碎片
        /// </summary>
        private void RefleshPieceNum()
        {
            int equipCount = equipDataList.Count;
            // Works on a copy of the owned pieces so each owned id counts toward only one needed
            // slot. Example: needPieces "p1|p2|p1" with owned [p1, p2] matches p1 and p2 but finds
            // no second p1, so GotPieceNum is 2 of 3 and the weapon stays locked.
            string[] arr = new string[pieceIdList.Count];
            pieceIdList.CopyTo(arr);
            List<string> list = new List<string>(arr);
            for (int i = 0; i < equipCount; i++)
            {
                string[] pieces = equipDataList[i].baseAttribute.needPieces.Split('|');

                equipDataList[i].GotPieceNum = 0;
                int count = pieces.Length;
                for (int j = 0; j < count; j++)
                {
                    if (list.Contains(pieces[j]))
                    {
                        equipDataList[i].GotPieceNum++;
                        list.Remove(pieces[j]);
                    }
                    //标记为可购买
                    if (equipDataList[i].GotPieceNum == count)
                    {
                        // When every piece matches, the weapon unlocks and becomes selected if
                        // nothing was. One occurrence of each of its piece ids is then removed
                        // from the real pieceIdList. isOpen is only ever set to true here, never
                        // back to false.
                        equipDataList[i].isOpen = true;
                        //默认选中第一个
                        if (selectIndex == -1)
                        {
                            selectIndex = i;
                        }
                        //碎片合成后就没有必要保存了
                        for (int z = 0; z < count; z++)
                        {
                            pieceIdList.Remove(pieces[z]);
                        }
                    }
                }
            }
            SaveDataTools.GameData.Save<EquipDataHandle>();
        }

        /// <summary>
        /// 获得新武器
        /// </summary>
        public void AddEquip(EquipData equipData)
        {
            // EquipList builds its cells up to a count taken in its Initialize, so the new weapon
            // shows only after that runs again.
            equipDataList.Add(equipData);
            SaveDataTools.GameData.Save<EquipDataHandle>();

        }

        /// <summary>
        /// 获得碎片
        /// </summary>
        public void AddPiece(string id)
        {
            pieceIdList.Add(id);
            RefleshPieceNum();
            AppFacde.instance.GetControler<PackUIControler>().UpdateUI();
            SaveDataTools.GameData.Save<EquipDataHandle>();


        }


    }


}
