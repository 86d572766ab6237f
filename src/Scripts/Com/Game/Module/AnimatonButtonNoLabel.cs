/*
 * A button view with no extra fields, built on UIParent around the given transform.
 */
using UnityEngine;
namespace Scripts.Com.Game.Module
	{
		public class AnimatonButtonNoLabel:UIParent
		{
			public AnimatonButtonNoLabel(Transform parent):base(parent)
			{
			}
		}
	}
