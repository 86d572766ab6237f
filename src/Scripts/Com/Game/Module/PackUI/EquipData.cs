/*
 * Serializable inventory entry that keeps a weapon ID, looks up its weapon data only on first use,
 * and on level-up moves to the upgraded weapon when one is set.
 */
namespace Scripts.Com.Game.Module.PackUI {
	using global::Com.Game.StaticVo.Manager;
using System;

[Serializable]
	public class EquipData  {
		public bool isOpen;
		public string baseAttributeID;
		/// <summary>
		/// Not serialized, so only baseAttributeID persists and the getter reloads this cache after
		/// deserialization.
		/// </summary>
		[NonSerialized]
		private global::Com.Game.StaticVo.StaticWeaponVo _baseAttribute;
		public int GotPieceNum;
		public int level=1;
		public global::Com.Game.StaticVo.StaticWeaponVo baseAttribute {
			get {
				if (_baseAttribute == null) {
					_baseAttribute = BaseDataMgr.instance.GetWeaponVo(baseAttributeID);
				}
				return _baseAttribute;
			}
			// Keeps the saved ID in step with the cached weapon.
			set { this._baseAttribute = value; this.baseAttributeID=this._baseAttribute.weaponId; }
		}
		public void LevelUp() {
			level++;
			if(!string.IsNullOrEmpty(baseAttribute.upWeaponId)){
				// Goes through the setter, so baseAttributeID also becomes the upgraded weapon's
				// ID.
				baseAttribute=BaseDataMgr.instance.GetWeaponVo(baseAttribute.upWeaponId);
			}
		}
	}
}
