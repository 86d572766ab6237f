// Stand-in plumbing for the SDK stand-ins: an SDK answers a call later, as the real services do, on a
// following frame of the engine loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SdkStandIns
{
    public class Later : MonoBehaviour
    {
        private static readonly Queue<Action> queue = new Queue<Action>();
        private static Later pump;

        public static void Post(Action action)
        {
            queue.Enqueue(action);
            if (pump == null) pump = new GameObject("SdkCallbacks").AddComponent<Later>();
        }

        void Update()
        {
            for (int n = queue.Count; n > 0; n--) queue.Dequeue()();
        }
    }
}
