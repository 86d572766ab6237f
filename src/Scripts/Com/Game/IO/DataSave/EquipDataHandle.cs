/*
 * Keeps the saved list of equipment entries, one per weapon line. A line starts at a weapon with
 * lev 1 and continues through successive upWeaponId links. Initialize creates one entry per
 * level-1 weapon and marks each free one (no needPrice and no needPieces) as open and selected.
 * UpdateData regroups the current weapon table into lines with SplitWeaponByType, keeps saved
 * entries whose weapon still belongs to an unclaimed line, drops the rest, and appends entries for
 * lines not yet saved. selectIndex is shifted along with the surviving entries, and newly added
 * free weapons take it over. WholeOneTypeWeaponData is only the temporary grouping used during
 * this reconciliation.
 */
using System;
using System.Collections.Generic;
using SaveDataTools;
using Com.Game.StaticVo;
using Com.Game.StaticVo.Manager;

using Scripts.Com.Game.Module.PackUI;


namespace Scripts.Com.Game.IO.DataSave
{
    public class EquipDataHandle : DataHandle<EquipMessageData>
    {
        public EquipDataHandle():base()
        {

        }


        /// <summary>
        /// 将装备按照类型组合
        /// </summary>
        /// <param name="weaponArray"></param>
        /// <returns></returns>
        private List<WholeOneTypeWeaponData> SplitWeaponByType(object[] weaponArray)
        {
            int count = weaponArray.Length;
            // This mutable copy is consumed as weapons are assigned to groups.
            List<StaticWeaponVo> weaponList = new List<StaticWeaponVo>();
            for (int i = 0; i < count; i++)
            {
                weaponList.Add((StaticWeaponVo)weaponArray[i]);
            }

            StaticWeaponVo staticWeaponVo;
            List<WholeOneTypeWeaponData> wholeOneTypeWeaponDataList = new List<WholeOneTypeWeaponData>();
            WholeOneTypeWeaponData temp;
            for (int i = 0; i < count; i++)
            {
                staticWeaponVo = weaponList[i];

                //lev == 1 意味着是该类装备的最初形态，这样可以省去很多麻烦
                if (staticWeaponVo.lev == 1)
                {
                    temp = new WholeOneTypeWeaponData();
                    wholeOneTypeWeaponDataList.Add(temp);
                    temp.weaponVoList.Add(staticWeaponVo);
                    // Removing the start weapon keeps it from being matched again after the scan
                    // restarts.
                    RemoveWeaponInWeaponList(staticWeaponVo, weaponList);

                    //因为每种武器可以有进化形态，所以这里要把这些形态都找出来
                    AddLevelUpWeapon(temp, weaponList);
                    // The list has shrunk, so the scan restarts at index 0 (-1 plus the loop
                    // increment) with the new count. For example, [A lev1, B = A's upgrade, C
                    // lev1] gives group {A, B}, then the list becomes [C] and gives group {C}.
                    // Weapons not reachable from any level-1 weapon end up in no group.
                    i = -1;
                    count = weaponList.Count;
                }
            }
            return wholeOneTypeWeaponDataList;
        }

        private void AddLevelUpWeapon(WholeOneTypeWeaponData weaponDataBeingAdded, List<StaticWeaponVo> weaponList)
        {
            // Follows the upWeaponId of the last weapon added to the group.
            StaticWeaponVo staticWeaponVo = FindByIdInWeaponList(weaponDataBeingAdded.weaponVoList[weaponDataBeingAdded.weaponVoList.Count - 1].upWeaponId, weaponList);
            if (staticWeaponVo != null)
            {
                weaponDataBeingAdded.weaponVoList.Add(staticWeaponVo);
                RemoveWeaponInWeaponList(staticWeaponVo, weaponList);
                // Recurses until the next id is not found among the remaining weapons. Found
                // weapons are removed, so a link back to one already grouped ends the chain.
                AddLevelUpWeapon(weaponDataBeingAdded, weaponList);

            }
        }


        /// <summary>
        /// 在weaponList中寻找指定的weapon
        /// </summary>
        /// <param name="id"></param>
        /// <param name="weaponList"></param>
        /// <returns></returns>
        private StaticWeaponVo FindByIdInWeaponList(string id, List<StaticWeaponVo> weaponList)
        {
            // Returns the first weapon with a matching weaponId, or null.
            int count = weaponList.Count;
            for (int i = 0; i < count; i++)
            {
                if (weaponList[i].weaponId == id)
                {
                    return weaponList[i];
                }
            }
            return null;
        }


        private void RemoveWeaponInWeaponList(StaticWeaponVo weaponToBeRemoved, List<StaticWeaponVo> weaponList)
        {
            // List.Remove drops the first matching occurrence and does nothing when the weapon is
            // absent.
            weaponList.Remove(weaponToBeRemoved);
        }

        public override void Initialize()
        {
            baseMessageData = new EquipMessageData();
            baseMessageData.equipDataList = new List<EquipData>();
            baseMessageData.pieceIdList = new List<string>();

            Dictionary<string, object> weaponsDictionary = BaseDataMgr.instance.WeaponData();
            int count = weaponsDictionary.Count;

            // Copying the values into an array allows indexing; the order is the dictionary's
            // enumeration order.
            object[] values = new object[count];
            weaponsDictionary.Values.CopyTo(values, 0);
            StaticWeaponVo staticWeaponVo;
            EquipData equipData;
            for (int i = 0; i < count; i++)
            {
                staticWeaponVo = (StaticWeaponVo)values[i];
                if (staticWeaponVo.lev == 1)
                {
                    equipData = new EquipData();
                    equipData.baseAttribute = staticWeaponVo;
                    if (string.IsNullOrEmpty(staticWeaponVo.needPrice) && string.IsNullOrEmpty(staticWeaponVo.needPieces))
                    {
                        equipData.isOpen = true;
                        // selectIndex becomes the index of the entry about to be added, so with
                        // several free weapons the last one wins. It stays -1 if none is free.
                        baseMessageData.selectIndex = baseMessageData.equipDataList.Count;
                    }
                    baseMessageData.equipDataList.Add(equipData);
                }
            }
            
            base.Initialize();
        }
        public override void UpdateData()
        {
            Dictionary<string, object> weaponsDictionary = BaseDataMgr.instance.WeaponData();
            int count = weaponsDictionary.Count;

            object[] values = new object[count];
            weaponsDictionary.Values.CopyTo(values, 0);

            List<WholeOneTypeWeaponData> wholeOneTypeWeaponDataList = SplitWeaponByType(values);

            List<EquipData> equipDataList = new List<EquipData>();

            //将比现有数据中的武器少的，从数据表中去出来
            StaticWeaponVo staticWeaponVo;
            EquipData equipData;
            int equipCount = 0;
            count = baseMessageData.equipDataList.Count;
            for (int i = 0; i < count; i++)
            {
                // The match is by weaponId against every weapon in a line, so a saved entry at any
                // stage of that line still counts.
                WholeOneTypeWeaponData wholeOneTypeWeaponData = FindWeaponInDataList(baseMessageData.equipDataList[i].baseAttribute, wholeOneTypeWeaponDataList);
                if (wholeOneTypeWeaponData != null)
                {
                    // equipCount never exceeds i, so the remapped index cannot be hit again later
                    // in this loop.
                    if (i == baseMessageData.selectIndex)
                        baseMessageData.selectIndex = equipCount;
                    equipDataList.Add(baseMessageData.equipDataList[i]);
                    // The matched group is removed so it is not re-added as new. A second saved
                    // entry from the same line then finds nothing and is dropped.
                    wholeOneTypeWeaponDataList.Remove(wholeOneTypeWeaponData);
                    equipCount += 1;
                }
            }



            //将新增武器添加到List中
            count = wholeOneTypeWeaponDataList.Count;
            for (int i = 0; i < count; i++)
            {

                if (wholeOneTypeWeaponDataList[i].weaponVoList.Count > 0)
                {
                    // The first weapon in each group is its level-1 form.
                    staticWeaponVo = wholeOneTypeWeaponDataList[i].weaponVoList[0];
                    equipData = new EquipData();
                    equipData.baseAttribute = staticWeaponVo;
                    if (string.IsNullOrEmpty(staticWeaponVo.needPrice) && string.IsNullOrEmpty(staticWeaponVo.needPieces))
                    {
                        equipData.isOpen = true;
                        // A newly added free weapon overrides whatever selection survived from the
                        // saved data.
                        baseMessageData.selectIndex = equipCount;
                    }
                    equipDataList.Add(equipData);
                    equipCount += 1;
                }
            }

            baseMessageData.equipDataList = equipDataList;



            base.UpdateData();
        }

        private WholeOneTypeWeaponData FindWeaponInDataList(StaticWeaponVo staticWeaponVo, List<WholeOneTypeWeaponData> wholeOneTypeWeaponDataList)
        {
            int count = wholeOneTypeWeaponDataList.Count;
            for (int i = 0; i < count; i++)
            {
                if (wholeOneTypeWeaponDataList[i].IsAPartOfWeapon(staticWeaponVo))
                {
                    return wholeOneTypeWeaponDataList[i];
                }
            }
            return null;
        }



        public EquipData ContiansId(string id)
        {
            // Matches on baseAttributeID and returns the first hit, or null.
            int count = baseMessageData.equipDataList.Count;
            for (int i = 0; i < count; i++)
            {
                if (baseMessageData.equipDataList[i].baseAttributeID == id)
                {
                    return baseMessageData.equipDataList[i];
                }
            }
            return null;
        }

        public override void Load()
        {
            base.Load();
        }


    }


    /// <summary>
    /// Holds one line in order: the level-1 weapon first, then each upgrade.
    /// </summary>
    internal class WholeOneTypeWeaponData
    {
        public List<StaticWeaponVo> weaponVoList = new List<StaticWeaponVo>();

        /// <summary>
        /// Membership is tested by weaponId, not by object identity.
        /// </summary>
        public bool IsAPartOfWeapon(StaticWeaponVo testWeaponVo)
        {
            int count = weaponVoList.Count;
            for (int i = 0; i < count; i++)
            {
                if (weaponVoList[i].weaponId == testWeaponVo.weaponId)
                {
                    return true;
                }
            }
            return false;
        }

    }


    [System.Serializable]
    public class EquipMessageData : BaseMessageData
    {
        public List<EquipData> equipDataList;

        /// <summary>
        /// -1 means no entry is selected.
        /// </summary>
        public int selectIndex =-1;

        public List<string> pieceIdList;
    }

    
}
