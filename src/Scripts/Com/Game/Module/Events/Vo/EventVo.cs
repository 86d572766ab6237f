/*
 * One display trigger: its kind, use limit and count, event ids to queue, and required items.
 */
using System.Collections.Generic;

namespace Scripts.Com.Game.Module.Events.Vo
{
    public class EventVo
    {
        public EventHapendType type;
        public int excuteTimes;
        public int curTimes;
        public string eventIds;
        public IList<string> arrNeedProps = new List<string>();//需要的道具
    }
}
