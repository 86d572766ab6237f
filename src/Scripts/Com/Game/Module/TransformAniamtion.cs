/*
 * Plays keyframe animation on a Transform. Keyframes come from an array, or from a JSON TextAsset
 * through Parse. Each caller-driven Update advances elapsed time by deltaTime times speed, and
 * Sample then sets position, rotation and scale from the frames around that time. Evaluate walks
 * the frames in array order, so they must be sorted by time. Play resets elapsed and must be
 * called before Update does anything; reaching the largest keyframe time sets Completed and fires
 * onComplete. The four-argument constructor rewrites the parsed position keys in place so they
 * start and end at given points.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Scripts.Com.Game.Module
{
    /// <summary>
    /// 关键帧动画：按时间在关键帧之间线性插值 tweenTarget 的 localPosition、localEulerAngles、localScale，
    /// 没有任何关键帧设值的轨道不动。由调用者每帧调用 Update(dt) 驱动，到达最后一帧时回调 onComplete 一次。
    /// JSON 文本为关键帧数组，按时间排列，键与 TransformAniamtionData 的参数相同：
    /// [{"time":"0","position":"0,700,0","rotation":"","scale":""},{"time":"0.3","position":"0,0,0"}]
    /// </summary>
    public class TransformAniamtion : IAnimation
    {
        public AnimationCompleteDelegate onComplete;

        /// <summary>
        /// 播放速度倍率
        /// </summary>
        public float speed = 1f;

        public AnimState animState { get; set; }

        public Transform tweenTarget { get; set; }

        public TransformAniamtionData[] dataArray { get; set; }

        /// <summary>
        /// 为 true 时从最后一帧倒放到第一帧
        /// </summary>
        public bool hasReversed { get; private set; }

        /// <summary>
        /// Seconds played, scaled by speed; Play resets it, and Update compares it against the
        /// largest keyframe time.
        /// </summary>
        private float elapsed;

        public TransformAniamtion(Transform tweenTarget, TransformAniamtionData[] dataArray)
        {
            this.tweenTarget = tweenTarget;
            this.dataArray = dataArray;
            animState = AnimState.eReady;
        }

        public TransformAniamtion(TextAsset textAsset, Transform tweenTarget)
            : this(tweenTarget, Parse(textAsset))
        {
        }

        /// <summary>
        /// 位置轨道改为从 startPosition 到 targetPosition：第一个位置帧落在起点，最后一个落在终点，
        /// 中间帧按它在原路径上的进度放到新路径上，并保留偏离原路径的部分
        /// </summary>
        public TransformAniamtion(TextAsset textAsset, Transform tweenTarget, Vector3 startPosition, Vector3 targetPosition)
            : this(textAsset, tweenTarget)
        {
            // Only frames that set a position are remapped; rotation and scale keys are left as
            // parsed.
            List<TransformAniamtionData> keys = new List<TransformAniamtionData>();
            foreach (TransformAniamtionData data in dataArray)
            {
                if (data.position.HasValue)
                {
                    keys.Add(data);
                }
            }
            if (keys.Count == 0)
            {
                // With no position keys there is nothing to remap, and the position track stays
                // untouched.
                return;
            }
            TransformAniamtionData first = keys[0];
            TransformAniamtionData last = keys[keys.Count - 1];
            Vector3 from = first.position.Value;
            Vector3 path = last.position.Value - from;
            float span = last.time - first.time;
            foreach (TransformAniamtionData data in keys)
            {
                Vector3 moved = data.position.Value - from;
                // Progress is the projection of each key's offset onto the original first-to-last
                // path. Example: keys (0,700,0), (0,350,50) and (0,0,0) give path (0,-700,0); the
                // middle offset (0,-350,50) projects to 245000/490000 = 0.5, so that key lands at
                // the midpoint between start and target plus its sideways (0,0,50). If the first
                // and last positions coincide, the time fraction is used instead, and 1 when their
                // times also match.
                float progress = path.sqrMagnitude > 0f ? Vector3.Dot(moved, path) / path.sqrMagnitude
                    : span > 0f ? (data.time - first.time) / span : 1f;
                // These data objects are the ones held in dataArray, so this assignment changes
                // the frames the animation plays.
                data.position = startPosition + (targetPosition - startPosition) * progress + (moved - path * progress);
            }
        }

        public void Play()
        {
            elapsed = 0f;
            animState = AnimState.Playing;
        }

        public void Stop()
        {
            animState = AnimState.Stop;
        }

        /// <summary>
        /// Only flips the flag while elapsed keeps counting, so reversing at 0.1 s of a 0.3 s
        /// animation jumps the sample from 0.1 to 0.2.
        /// </summary>
        public void Reversed()
        {
            hasReversed = !hasReversed;
        }

        public virtual void Update(float deltaTime)
        {
            if (animState != AnimState.Playing)
            {
                return;
            }
            if (tweenTarget == null || dataArray == null || dataArray.Length == 0)
            {
                // A missing target or no frames ends the animation as Disposed without calling
                // onComplete.
                animState = AnimState.Disposed;
                return;
            }
            // Duration is the largest keyframe time, recomputed on every update, so edits to
            // dataArray take effect while playing.
            float duration = 0f;
            foreach (TransformAniamtionData data in dataArray)
            {
                duration = Mathf.Max(duration, data.time);
            }
            elapsed += deltaTime * speed;
            bool end = elapsed >= duration;
            // Clamping to duration makes the last update land exactly on the final frame, or on
            // the first when reversed, instead of past it.
            float time = end ? duration : elapsed;
            Sample(hasReversed ? duration - time : time);
            if (end)
            {
                // Leaving the Playing state makes later Update calls return early, so onComplete
                // fires once per Play.
                animState = AnimState.Completed;
                if (onComplete != null)
                {
                    onComplete(this);
                }
            }
        }

        private void Sample(float time)
        {
            Vector3 value;
            // Each track writes only if some frame sets it, so unset tracks keep the Transform's
            // current value.
            if (Evaluate(time, data => data.position, out value))
            {
                tweenTarget.localPosition = value;
            }
            if (Evaluate(time, data => data.rotation, out value))
            {
                tweenTarget.localEulerAngles = value;
            }
            if (Evaluate(time, data => data.scale, out value))
            {
                tweenTarget.localScale = value;
            }
        }

        /// <summary>
        /// 一条轨道在 time 时的值：两侧关键帧之间插值，第一帧之前取第一帧，最后一帧之后取最后一帧
        /// </summary>
        private bool Evaluate(float time, Func<TransformAniamtionData, Vector3?> track, out Vector3 value)
        {
            TransformAniamtionData before = null;
            foreach (TransformAniamtionData data in dataArray)
            {
                Vector3? key = track(data);
                if (!key.HasValue)
                {
                    continue;
                }
                // The first key at or after time ends the search, and between two keys the value
                // is lerped: position keys (0,700,0) at 0 s and (0,0,0) at 0.3 s give (0,350,0) at
                // 0.15 s.
                if (data.time >= time)
                {
                    value = before == null || data.time == time ? key.Value
                        : Vector3.Lerp(track(before).Value, key.Value, (time - before.time) / (data.time - before.time));
                    return true;
                }
                before = data;
            }
            // Past the last key, the last value holds; a track with no keys returns false with a
            // zero vector.
            value = before == null ? Vector3.zero : track(before).Value;
            return before != null;
        }

        private static TransformAniamtionData[] Parse(TextAsset textAsset)
        {
            List<object> list = MiniJSON.Json.Deserialize(textAsset.text) as List<object>;
            if (list == null)
            {
                // Malformed data throws a FormatException naming the asset instead of returning a
                // partial array.
                throw new FormatException(textAsset.name + ": 动画数据应为 JSON 数组");
            }
            TransformAniamtionData[] keys = new TransformAniamtionData[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                Dictionary<string, object> key = list[i] as Dictionary<string, object>;
                if (key == null)
                {
                    throw new FormatException(textAsset.name + ": 第 " + i + " 个关键帧应为 JSON 对象");
                }
                keys[i] = new TransformAniamtionData(Field(key, "time"), Field(key, "position"), Field(key, "rotation"), Field(key, "scale"));
            }
            return keys;
        }

        private static string Field(Dictionary<string, object> key, string name)
        {
            object value;
            // Missing or null fields become an empty string, which TransformAniamtionData reads as
            // time 0 or an unset track; InvariantCulture writes a JSON number back out with '.' as
            // its decimal point.
            return key.TryGetValue(name, out value) && value != null ? Convert.ToString(value, CultureInfo.InvariantCulture) : string.Empty;
        }
    }
}
