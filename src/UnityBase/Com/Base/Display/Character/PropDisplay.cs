using UnityEngine;
using UnityBase.Com.Base.Display.Item;
using UnityBase.Com.Base.Display.Controler;

namespace UnityBase.Com.Base.Display.Character
{
    /// <summary>
    /// 道具、墙壁
    /// </summary>
    public class PropDisplay : BaseDisplay
    {
    }
}
