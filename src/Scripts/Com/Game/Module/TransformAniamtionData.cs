/*
 * Parses one keyframe from text: time as a float, and each of position, rotation and scale as an
 * optional Vector3, where null means the track has no key in this frame.
 */
using System.Globalization;
using UnityEngine;

namespace Scripts.Com.Game.Module
{
    /// <summary>
    /// 一个关键帧：时间（秒）与位置、旋转（欧拉角）、缩放，值为 "x,y,z"，空串表示该轨道在这一帧不设值
    /// </summary>
    public class TransformAniamtionData
    {
        public float time;
        public Vector3? position;
        public Vector3? rotation;
        public Vector3? scale;

        public TransformAniamtionData(string time, string position, string rotation, string scale)
        {
            // An empty time means 0 s; numbers use InvariantCulture, so "0.3" parses the same in
            // every locale.
            this.time = string.IsNullOrEmpty(time) ? 0f : float.Parse(time, CultureInfo.InvariantCulture);
            this.position = ParseVector(position);
            this.rotation = ParseVector(rotation);
            this.scale = ParseVector(scale);
        }

        private static Vector3? ParseVector(string text)
        {
            if (string.IsNullOrEmpty(text) || text.Trim().Length == 0)
            {
                return null;
            }
            // Splits "x,y,z" on commas, and each of the first three parts must parse as a float.
            string[] parts = text.Split(',');
            return new Vector3(float.Parse(parts[0], CultureInfo.InvariantCulture),
                float.Parse(parts[1], CultureInfo.InvariantCulture),
                float.Parse(parts[2], CultureInfo.InvariantCulture));
        }
    }
}
