/*
 * Declares a BaseDisplay subclass that adds no members of its own.
 */
using UnityEngine;
using UnityBase.Com.Base.Display.Item;
using UnityBase.Com.Base.Display.Controler;

namespace UnityBase.Com.Base.Display.Character
{
    public class TeleportDisplay : BaseDisplay
    {
    }
}
