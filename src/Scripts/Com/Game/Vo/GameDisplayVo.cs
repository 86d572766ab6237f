/*
 * Adds per-object event state to BaseDisplayVo: a separate list of related events for each
 * instance, an isInEvents flag and moveEndEventsId.
 */
using System.Collections.Generic;
using Scripts.Com.Game.Module.Events.Vo;
using UnityBase.Com.Base.Display;

namespace Scripts.Com.Game.Vo {
	public class GameDisplayVo : BaseDisplayVo
	{
		public string moveEndEventsId;
		
		public bool isInEvents;
		
		//处理和该显示对象相关的事件，比如碰撞，玩家相遇等
		public IList<EventVo> listEvents = new List<EventVo>();
		
		public GameDisplayVo () {
		}
	}
}
