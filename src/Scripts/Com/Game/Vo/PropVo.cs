/*
 * A prop in the scene, linking its template through staticId and staticVo, with a pickup flag.
 */
using Com.Game.StaticVo;

namespace Scripts.Com.Game.Vo {
	public class PropVo : GameDisplayVo
	{
        public string staticId;
        public StaticPropVo staticVo;

        public bool isPick;

		public PropVo () {
		}
	}
}
