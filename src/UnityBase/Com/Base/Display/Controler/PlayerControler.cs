/*
 * Declares a BaseDisplayControler subclass that adds no members and inherits all of its
 * queue-driven control.
 */
using UnityEngine;
using UnityBase.Com.Base.Display.Item;

namespace UnityBase.Com.Base.Display.Controler
{
    public class PlayerControler : BaseDisplayControler
    {
    }
}
