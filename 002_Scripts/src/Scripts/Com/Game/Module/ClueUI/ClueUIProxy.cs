using UnityEngine;
using Scripts.Com.Game.Events.CommonEvent;
using Scripts.Com.Game.Events;
using Scripts.Com.Game.Config;
using Scripts.Com.Game.Vo.funLogVo;
using Scripts.Com.Game.Vo.staticData;
using UnityLoader.Com.Loader;

namespace Scripts.Com.Game.Module.ClueUI
{
    public class ClueUIProxy
    {
        public ClueUIProxy()
        {
        }
    }
}
