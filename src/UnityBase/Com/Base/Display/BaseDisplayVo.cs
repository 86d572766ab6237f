namespace UnityBase.Com.Base.Display {
    using UnityEngine;
    /// <summary>
    /// 显示对象数据体
    /// </summary>
    public class BaseDisplayVo {
        /// <summary>
        /// 显示对象ID
        /// </summary>
        public string id;
        /// <summary>
        /// 显示对象名称
        /// </summary>
        public string name;
        /// <summary>
        /// 显示对象类型
        /// </summary>
        public DisplayType type;
        /// <summary>
        /// 模型加载URL
        /// </summary>
        public string modelUrl;
        /// <summary>
        /// 模型贴图URL
        /// </summary>
        public string modelTextureUrl;
        /// <summary>
        /// 骑马模型加载URL
        /// </summary>
        public string horseUrl;
        /// <summary>
        /// 骑马模型贴图URL
        /// </summary>
        public string horseTextureUrl;
        /// <summary>
        /// 左手武器URL
        /// </summary>
        public string leftWeaponUrl;
        /// <summary>
        /// 左手武器贴图URL
        /// </summary>
        public string leftWeaponTextureUrl;
        /// <summary>
        /// 右手武器URL
        /// </summary>
        public string rightWeaponUrl;
        /// <summary>
        /// 右手武器贴图BUrl
        /// </summary>
        public string rightWeaponTextureUrl;
        /// <summary>
        /// 是否激活
        /// </summary>
        public bool isActive = true;
        /// <summary>
        /// 是否初始化
        /// </summary>
        public bool isEnable = true;
        /// <summary>
        /// 是否寻路
        /// </summary>
        public bool canPathfinding;
        /// <summary>
        /// 位置
        /// </summary>
        public Vector3 pos = Vector3.zero;
        /// <summary>
        /// 比例
        /// </summary>
        public Vector3 scale = Vector3.one;
        /// <summary>
        /// 角度
        /// </summary>
        public Vector3 angle = Vector3.zero;
        /// <summary>
        /// 左手武器位置
        /// </summary>
        public Vector3 posL = Vector3.zero;
        /// <summary>
        /// 左手武器比例
        /// </summary>
        public Vector3 scaleL = Vector3.one;
        /// <summary>
        /// 左手武器角度
        /// </summary>
        public Vector3 angleL = Vector3.zero;
        /// <summary>
        /// 右手武器位置
        /// </summary>
        public Vector3 posR = Vector3.zero;
        /// <summary>
        /// 右手武器比例
        /// </summary>
        public Vector3 scaleR = Vector3.one;
        /// <summary>
        /// 右手武器角度
        /// </summary>
        public Vector3 angleR = Vector3.zero;
        /// <summary>
        /// 默认拐弯速度
        /// </summary>
        public float defaultTurnSpeed = 10.0f;
        /// <summary>
        /// 默认移动速度
        /// </summary>
        public float defaultSpeed = 0.5f;
        /// <summary>
        /// 默认状态
        /// </summary>
        public string defaultState = "idle";
        /// <summary>
        /// 默认移动状态
        /// </summary>
        public string defaultMoveState = "walk";
    }
}
