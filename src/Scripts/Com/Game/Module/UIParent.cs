/*
 * Base wrapper around one GameObject, taken from the Transform passed in. It exposes local
 * position for reading and writing, world position for reading only, a virtual SetActive that
 * toggles the object, and an empty virtual Update for subclasses to override.
 */
using UnityEngine;

namespace Scripts.Com.Game.Module
{
    /// <summary>
    /// 界面元素包装的基类，parent为所包装的GameObject
    /// </summary>
    public class UIParent
    {
        public GameObject parent;

        public UIParent(Transform parent)
        {
            this.parent = parent.gameObject;
        }

        public Vector3 localPosition
        {
            get { return parent.transform.localPosition; }
            set { parent.transform.localPosition = value; }
        }

        public Vector3 position
        {
            get { return parent.transform.position; }
        }

        public virtual void SetActive(bool active)
        {
            parent.SetActive(active);
        }

        public virtual void Update()
        {
        }
    }
}
