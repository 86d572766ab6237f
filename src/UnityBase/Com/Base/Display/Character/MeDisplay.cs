using UnityEngine;
using UnityBase.Com.Base.Display.Item;
using UnityBase.Com.Base.Display.Controler;

namespace UnityBase.Com.Base.Display.Character
{
    /// <summary>
    /// 可移动的角色ADisplay
    /// </summary>
    public class MeDisplay : PlayerDisplay
    {
    }
}
