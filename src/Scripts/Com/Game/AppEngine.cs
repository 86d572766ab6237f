/*
 * Init needs UI Root/Camera with a Mask child already in the scene; if either is missing, the
 * lookup fails with a null reference.
 */
using UnityEngine;

namespace Scripts.Com.Game
{
    /// <summary>
    /// 界面引擎：UI相机（所有界面的父对象）与全屏遮罩
    /// </summary>
    public class AppEngine
    {
        public static AppEngine instance = new AppEngine();

        public GameObject uiCamera;

        public GameObject mask;

        public void Init()
        {
            uiCamera = GameObject.Find("UI Root/Camera");
            mask = uiCamera.transform.Find("Mask").gameObject;
            mask.SetActive(false);
        }
    }
}
