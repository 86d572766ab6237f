/*
 * Wraps a transform as a UIParent with no behaviour of its own.
 */
using UnityEngine;

using Com.Game;

namespace Scripts.Com.Game.Module.SettingUI
{
    public class Publisher : UIParent
    {
        public Publisher(Transform parent)
            : base(parent)
        {
            
        }
    }
}
