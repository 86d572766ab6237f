/*
 * Moves and turns the scene camera. Awake registers the component as instance. While rotTarget is
 * set, Update slerps the rotation toward it, which overrides SetAngle or SetLookAtTarget every
 * frame. EnterTwoCamera and BackOneCamera save and restore one position and angle and toggle the
 * main UI's return sprite.
 */
using Scripts.Com.Game.Module.MainUI;
using UnityEngine;

namespace Scripts.Com.Game
{
    /// <summary>
    /// 主相机控制：位置角度、注视与转向目标、近景相机（双相机）切换、弹窗背景模糊
    /// </summary>
    public class CameraMgr : MonoBehaviour
    {
        public static CameraMgr instance;

        /// <summary>
        /// 是否处于近景相机
        /// </summary>
        public bool isInTwoCamera;

        public ObscureTexture obscureTexture;

        private Transform rotTarget;
        private Vector3 onePos;
        private Vector3 oneAngle;
        /// <summary>
        /// This is the Slerp factor per frame: at 60 fps, 5 × 0.0167 ≈ 0.083 of the remaining turn,
        /// so the rotation slows as it nears the target.
        /// </summary>
        private const float RotSpeed = 5f;

        void Awake()
        {
            instance = this;
            // Added disabled, so it does nothing until something enables it.
            obscureTexture = gameObject.AddComponent<ObscureTexture>();
            obscureTexture.enabled = false;
        }

        void Update()
        {
            if (rotTarget == null) return;
            Vector3 dir = rotTarget.position - transform.position;
            // Skipped because LookRotation has no direction when the target sits at the camera
            // position.
            if (dir == Vector3.zero) return;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir), RotSpeed * Time.deltaTime);
        }

        public void SetPos(Vector3 pos)
        {
            transform.position = pos;
        }

        public void SetAngle(Vector3 angle)
        {
            transform.eulerAngles = angle;
        }

        public void SetLookAtTarget(GameObject target)
        {
            transform.LookAt(target.transform);
        }

        /// <summary>
        /// 持续转向目标，null时停止
        /// </summary>
        public void SetRotToTarget(Transform target)
        {
            rotTarget = target;
        }

        /// <summary>
        /// 进入近景相机，记住原来的位置角度
        /// </summary>
        public void EnterTwoCamera(Vector3 pos, Vector3 angle)
        {
            // Only the first entry saves, so repeated calls still return to the view from before
            // the close camera.
            if (!isInTwoCamera)
            {
                onePos = transform.position;
                oneAngle = transform.eulerAngles;
            }
            isInTwoCamera = true;
            SetPos(pos);
            SetAngle(angle);
            AppFacde.instance.GetControler<MainUIControler>().SetReturnSprite(true);
        }

        /// <summary>
        /// 回到原来的相机
        /// </summary>
        public void BackOneCamera()
        {
            if (!isInTwoCamera) return;
            isInTwoCamera = false;
            SetPos(onePos);
            SetAngle(oneAngle);
            AppFacde.instance.GetControler<MainUIControler>().SetReturnSprite(false);
        }
    }
}
