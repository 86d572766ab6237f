/*
 * A button view that also finds the UILabel at the child path "Animation/Label" under its parent.
 */
using UnityEngine;
namespace Scripts.Com.Game.Module
	{
		public class AnimatonButtonWithLabel:UIParent
		{
			public UILabel buttonLabel;

			public AnimatonButtonWithLabel(Transform parent):base(parent)
			{
				buttonLabel = parent.FindChild("Animation/Label").GetComponent<UILabel>();
			}
		}
	}
