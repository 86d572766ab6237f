/*
 * Builds and manages one on-screen character. setVo creates an empty root object and loads the
 * model prefab under it. It can also attach weapon prefabs to hand points inside the model, then
 * applies textures, the transform and the active state from the value object, and adds a
 * controller component. The value object stays the record of current urls and settings. Each
 * change method compares against it, updates it, then rebuilds or retextures only the affected
 * part. dispose destroys the root, which takes the model and weapons with it.
 */
using System;
using UnityBase.Com.Base.Display.Item;
using UnityEngine;
using UnityLoader.Com.Loader;
namespace UnityBase.Com.Base.Display
{
	public class BaseDisplay
	{
		/// <summary>
		/// Transform path from the model root to the right-hand weapon attach point; the same path
		/// is written out as a literal wherever the right weapon is attached.
		/// </summary>
		private const string RIGHTWEAPON = "Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/WeaponR";

		/// <summary>
		/// Transform path from the model root to the left-hand weapon attach point, matching the
		/// literal used when the left weapon is attached.
		/// </summary>
		private const string LEFTWEAPON = "Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm/Bip001 L Hand/WeaponL";

		/// <summary>
		/// Root object that owns the model; pos, eulerAngles and scale act on it, and destroying it
		/// removes model and weapons too.
		/// </summary>
		public GameObject goBase;

		/// <summary>
		/// Instance of the model prefab, a child of goBase at local origin; replaced with an empty
		/// object if loading fails.
		/// </summary>
		public GameObject goModel;

		/// <summary>
		/// Right weapon instance parented under the WeaponR transform of goModel, or null when none
		/// has been attached.
		/// </summary>
		public GameObject goRightWeapon;

		public GameObject goLeftWeapon;

		protected BaseDisplayControler controler;

		protected BaseDisplayVo vo;

		protected BaseMap _map;

		/// <summary>
		/// Must run before any other member, since the transform properties and change methods all
		/// read goBase or vo. The root's name is type plus id, e.g. type Me with id 7 gives Me_7.
		/// </summary>
		public virtual void setVo(BaseDisplayVo vo)
		{
			this.vo = vo;
			this.goBase = new GameObject();
			this.goBase.name = this.vo.type.ToString() + "_" + this.vo.id;
			// Only the Me display is placed under the scene object named Driver, so its pos is
			// relative to that object; other displays stay at scene root.
			if (this.vo.type == DisplayType.Me)
			{
				this.goBase.transform.parent = GameObject.Find("Driver").transform;
			}
			// The model is created before the transform is set and its own local transform is
			// reset, so vo.scale, angle and pos take effect through goBase.
			this.createModel();
			this.scale = this.vo.scale;
			this.eulerAngles = this.vo.angle;
			this.pos = this.vo.pos;
			// goBase was just created, so addControler's existing-component check finds none and
			// controler is assigned before it is enabled here.
			this.addControler();
			this.controler.enabled = true;
			// Active state comes from vo; changeActive keeps vo and the object in step afterwards.
			this.goBase.SetActive(this.vo.isActive);
		}

		/// <summary>
		/// Returns without touching controler when goBase already has a controller, so a second
		/// call does not add another one. The controller gets its back reference to this display
		/// before init runs.
		/// </summary>
		protected virtual void addControler()
		{
			if (this.goBase.GetComponent<BaseDisplayControler>() != null)
			{
				return;
			}
			this.controler = this.goBase.AddComponent<BaseDisplayControler>();
			this.controler.display = this;
			this.controler.init();
		}

		public BaseDisplayVo getVo()
		{
			return this.vo;
		}

		public BaseDisplayControler getControler()
		{
			return this.controler;
		}

		/// <summary>
		/// Map this display belongs to; set from outside and cleared by dispose.
		/// </summary>
		public BaseMap map
		{
			get
			{
				return this._map;
			}
			set
			{
				this._map = value;
			}
		}

		/// <summary>
		/// Local, not world, position of goBase.
		/// </summary>
		public Vector3 pos
		{
			get
			{
				return this.goBase.transform.localPosition;
			}
			set
			{
				this.goBase.transform.localPosition = value;
			}
		}

		public Vector3 eulerAngles
		{
			get
			{
				return this.goBase.transform.localEulerAngles;
			}
			set
			{
				this.goBase.transform.localEulerAngles = value;
			}
		}

		public Vector3 scale
		{
			get
			{
				return this.goBase.transform.localScale;
			}
			set
			{
				this.goBase.transform.localScale = value;
			}
		}

		/// <summary>
		/// Loads the model, then the optional texture and weapons, each skipped when its url is
		/// null or empty. Any exception, including one from a weapon or texture load, lands in the
		/// catch. That block throws away the whole model and puts an empty placeholder in its
		/// place.
		/// </summary>
		protected void createModel()
		{
			try
			{
				GameObject prefab = (GameObject)ResMgr.instance.LocalLoad(this.vo.modelUrl);
				this.goModel = (UnityEngine.Object.Instantiate(prefab) as GameObject);
				this.goModel.transform.parent = this.goBase.transform;
				this.goModel.transform.localScale = Vector3.one;
				this.goModel.transform.localEulerAngles = Vector3.zero;
				this.goModel.transform.localPosition = Vector3.zero;
				prefab = null;
				if (this.vo.modelTextureUrl != null && this.vo.modelTextureUrl.Length > 0)
				{
					// Assigning through renderer.material gives each renderer its own material
					// instance, so the prefab's shared material is left unchanged.
					Renderer[] renderers = this.goModel.GetComponentsInChildren<Renderer>();
					Texture2D texture = (Texture2D)ResMgr.instance.LocalLoad(this.vo.modelTextureUrl);
					for (int i = 0; i < renderers.Length; i++)
					{
						Renderer renderer = renderers[i];
						renderer.material.mainTexture = texture;
					}
				}
				if (this.vo.rightWeaponUrl != null && this.vo.rightWeaponUrl.Length > 0)
				{
					prefab = (ResMgr.instance.LocalLoad(this.vo.rightWeaponUrl) as GameObject);
					this.goRightWeapon = (UnityEngine.Object.Instantiate(prefab) as GameObject);
					// The weapon hangs off the hand point; its local scale, angle and position
					// from vo are offsets from that point.
					this.goRightWeapon.transform.parent = this.goModel.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/WeaponR");
					this.goRightWeapon.transform.localScale = this.vo.scaleR;
					this.goRightWeapon.transform.localEulerAngles = this.vo.angleR;
					this.goRightWeapon.transform.localPosition = this.vo.posR;
					prefab = null;
					if (this.vo.rightWeaponTextureUrl != null && this.vo.rightWeaponTextureUrl.Length > 0)
					{
						Renderer[] renderers = this.goRightWeapon.GetComponentsInChildren<Renderer>();
						Texture2D texture = (Texture2D)ResMgr.instance.LocalLoad(this.vo.rightWeaponTextureUrl);
						for (int j = 0; j < renderers.Length; j++)
						{
							Renderer renderer = renderers[j];
							renderer.material.mainTexture = texture;
						}
					}
				}
				if (this.vo.leftWeaponUrl != null && this.vo.leftWeaponUrl.Length > 0)
				{
					prefab = (ResMgr.instance.LocalLoad(this.vo.leftWeaponUrl) as GameObject);
					this.goLeftWeapon = (UnityEngine.Object.Instantiate(prefab) as GameObject);
					this.goLeftWeapon.transform.parent = this.goModel.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm/Bip001 L Hand/WeaponL");
					this.goLeftWeapon.transform.localScale = this.vo.scaleL;
					this.goLeftWeapon.transform.localEulerAngles = this.vo.angleL;
					this.goLeftWeapon.transform.localPosition = this.vo.posL;
					prefab = null;
					if (this.vo.leftWeaponTextureUrl != null && this.vo.leftWeaponTextureUrl.Length > 0)
					{
						Renderer[] renderers = this.goLeftWeapon.GetComponentsInChildren<Renderer>();
						Texture2D texture = (Texture2D)ResMgr.instance.LocalLoad(this.vo.leftWeaponTextureUrl);
						for (int k = 0; k < renderers.Length; k++)
						{
							Renderer renderer = renderers[k];
							renderer.material.mainTexture = texture;
						}
					}
				}
			}
			catch (Exception ex)
			{
				// The placeholder keeps a non-null goModel under goBase, so the change methods'
				// goModel guards still pass after a failed load.
				UnityEngine.Object.Destroy(this.goModel);
				this.goModel = new GameObject();
				this.goModel.transform.parent = this.goBase.transform;
				this.goModel.transform.localPosition = Vector3.zero;
				Debug.LogError(".................加载模型出错:   url:" + this.vo.modelUrl + " [Error] " + ex.Message);
			}
		}

		/// <summary>
		/// Does nothing when vo is absent, the url equals the current one, or the url is null or
		/// empty. createModel rebuilds weapons and textures from vo. The old weapons go with the
		/// destroyed model because they are its children. Destroy takes effect at the end of the
		/// frame, so the old model briefly coexists with the new one.
		/// </summary>
		public void changeModel(string url)
		{
			if (this.vo == null)
			{
				return;
			}
			if (this.vo.modelUrl == url)
			{
				return;
			}
			if (url == null || url.Length <= 0)
			{
				return;
			}
			this.vo.modelUrl = url;
			UnityEngine.Object.Destroy(this.goModel);
			this.createModel();
		}

		/// <summary>
		/// A null or empty url clears the main texture on every renderer of the model instead of
		/// loading one. The url is stored in vo either way, so a later rebuild uses it.
		/// </summary>
		public void changeModelTexture(string url)
		{
			if (this.goModel == null)
			{
				return;
			}
			if (this.vo == null)
			{
				return;
			}
			if (this.vo.modelTextureUrl == url)
			{
				return;
			}
			this.vo.modelTextureUrl = url;
			if (url != null && url.Length > 0)
			{
				Renderer[] renderers = this.goModel.GetComponentsInChildren<Renderer>();
				Texture2D texture = (Texture2D)ResMgr.instance.LocalLoad(url);
				for (int i = 0; i < renderers.Length; i++)
				{
					Renderer renderer = renderers[i];
					renderer.material.mainTexture = texture;
				}
			}
			else
			{
				Renderer[] renderers = this.goModel.GetComponentsInChildren<Renderer>();
				for (int j = 0; j < renderers.Length; j++)
				{
					Renderer renderer = renderers[j];
					renderer.material.mainTexture = null;
				}
			}
		}

		/// <summary>
		/// Compares only the url: a call with the same url but new offsets returns early and the
		/// offsets are not applied. A null or empty url removes the current weapon. Unlike
		/// createModel, no texture is applied to the new weapon here.
		/// </summary>
		public void changeRightWeapon(string url, Vector3 posR, Vector3 angleR, Vector3 scaleR)
		{
			if (this.goModel == null)
			{
				return;
			}
			if (this.vo == null)
			{
				return;
			}
			if (this.vo.rightWeaponUrl == url)
			{
				return;
			}
			this.vo.rightWeaponUrl = url;
			this.vo.posR = posR;
			this.vo.angleR = angleR;
			this.vo.scaleR = scaleR;
			// The old weapon is removed before the new one is loaded, so with an empty url the
			// hand is left empty.
			if (this.goRightWeapon != null)
			{
				UnityEngine.Object.Destroy(this.goRightWeapon);
				this.goRightWeapon = null;
			}
			if (url != null && url.Length > 0)
			{
				GameObject prefab = (GameObject)ResMgr.instance.LocalLoad(url);
				this.goRightWeapon = (UnityEngine.Object.Instantiate(prefab) as GameObject);
				this.goRightWeapon.transform.parent = this.goModel.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/WeaponR");
				this.goRightWeapon.transform.localScale = scaleR;
				this.goRightWeapon.transform.localEulerAngles = angleR;
				this.goRightWeapon.transform.localPosition = posR;
				prefab = null;
			}
		}

		/// <summary>
		/// Same pattern as changeModelTexture, applied to the right weapon only; it returns early
		/// unless a right weapon exists.
		/// </summary>
		public void changeRightWeaponTexture(string url)
		{
			if (this.goRightWeapon == null)
			{
				return;
			}
			if (this.vo == null)
			{
				return;
			}
			if (this.vo.rightWeaponTextureUrl == url)
			{
				return;
			}
			this.vo.rightWeaponTextureUrl = url;
			if (url != null && url.Length > 0)
			{
				Renderer[] renderers = this.goRightWeapon.GetComponentsInChildren<Renderer>();
				Texture2D texture = (Texture2D)ResMgr.instance.LocalLoad(url);
				for (int i = 0; i < renderers.Length; i++)
				{
					Renderer renderer = renderers[i];
					renderer.material.mainTexture = texture;
				}
			}
			else
			{
				Renderer[] renderers = this.goRightWeapon.GetComponentsInChildren<Renderer>();
				for (int j = 0; j < renderers.Length; j++)
				{
					Renderer renderer = renderers[j];
					renderer.material.mainTexture = null;
				}
			}
		}

		/// <summary>
		/// Left-hand counterpart of changeRightWeapon, with the same url-only comparison and
		/// removal on an empty url.
		/// </summary>
		public void changeLeftWeapon(string url, Vector3 posL, Vector3 angleL, Vector3 scaleL)
		{
			if (this.goModel == null)
			{
				return;
			}
			if (this.vo == null)
			{
				return;
			}
			if (this.vo.leftWeaponUrl == url)
			{
				return;
			}
			this.vo.leftWeaponUrl = url;
			this.vo.posL = posL;
			this.vo.angleL = angleL;
			this.vo.scaleL = scaleL;
			if (this.goLeftWeapon != null)
			{
				UnityEngine.Object.Destroy(this.goLeftWeapon);
				this.goLeftWeapon = null;
			}
			if (url != null && url.Length > 0)
			{
				GameObject prefab = (GameObject)ResMgr.instance.LocalLoad(url);
				this.goLeftWeapon = (UnityEngine.Object.Instantiate(prefab) as GameObject);
				this.goLeftWeapon.transform.parent = this.goModel.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm/Bip001 L Hand/WeaponL");
				this.goLeftWeapon.transform.localScale = scaleL;
				this.goLeftWeapon.transform.localEulerAngles = angleL;
				this.goLeftWeapon.transform.localPosition = posL;
				prefab = null;
			}
		}

		/// <summary>
		/// Left-hand counterpart of changeRightWeaponTexture; it returns early unless a left weapon
		/// exists.
		/// </summary>
		public void changeLeftWeaponTexture(string url)
		{
			if (this.goLeftWeapon == null)
			{
				return;
			}
			if (this.vo == null)
			{
				return;
			}
			if (this.vo.leftWeaponTextureUrl == url)
			{
				return;
			}
			this.vo.leftWeaponTextureUrl = url;
			if (url != null && url.Length > 0)
			{
				Renderer[] renderers = this.goLeftWeapon.GetComponentsInChildren<Renderer>();
				Texture2D texture = (Texture2D)ResMgr.instance.LocalLoad(url);
				for (int i = 0; i < renderers.Length; i++)
				{
					Renderer renderer = renderers[i];
					renderer.material.mainTexture = texture;
				}
			}
			else
			{
				Renderer[] renderers = this.goLeftWeapon.GetComponentsInChildren<Renderer>();
				for (int j = 0; j < renderers.Length; j++)
				{
					Renderer renderer = renderers[j];
					renderer.material.mainTexture = null;
				}
			}
		}

		/// <summary>
		/// The guard on goBase makes repeat calls do nothing. Destroying goBase also destroys the
		/// model and weapons, as they are its descendants.
		/// </summary>
		public virtual void dispose()
		{
			if (this.goBase == null)
			{
				return;
			}
			UnityEngine.Object.Destroy(this.goBase);
			this.goBase = null;
			this.vo = null;
			this.controler = null;
			this._map = null;
		}

		/// <summary>
		/// Updates vo first so the stored state matches what the object shows.
		/// </summary>
		public void changeActive(bool value)
		{
			if (this.goBase == null)
			{
				return;
			}
			if (this.vo == null)
			{
				return;
			}
			this.vo.isActive = value;
			this.goBase.SetActive(value);
		}

		/// <summary>
		/// Stores the flag in vo and hands the change to the controller; the object's active state
		/// is left as it is.
		/// </summary>
		public void changeEnable(bool value)
		{
			if (this.goBase == null)
			{
				return;
			}
			if (this.vo == null)
			{
				return;
			}
			this.vo.isEnable = value;
			this.controler.setEnable(value);
		}

		/// <summary>
		/// Height and width come from the controller, so these need setVo to have run first.
		/// </summary>
		public float getHeight()
		{
			return this.controler.getHeight();
		}

		public float getWidth()
		{
			return this.controler.getWidth();
		}
	}
}
