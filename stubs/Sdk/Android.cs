// Stand-in for Unity's Java bridge and the Android billing plugin reached through it. The billing plugin
// never takes money: every payment request is answered with OnPayFailed, sent back to the game object the
// game named, on a later frame, as the plugin's UnitySendMessage would.
using System;
using System.Collections.Generic;
using SdkStandIns;

namespace UnityEngine
{
    public class AndroidJavaClass
    {
        /// <summary>The Java classes on this device, by name: each takes a static call's method name and arguments.</summary>
        public static readonly Dictionary<string, Action<string, object[]>> classes = new Dictionary<string, Action<string, object[]>>
        {
            { "mobi.shoumeng.tkwttgedou.MobilePayUtils", MobilePayUtils.Call }
        };

        private readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }

        public void CallStatic(string methodName, params object[] args)
        {
            if (classes.TryGetValue(className, out Action<string, object[]> call)) call(methodName, args);
            else Debug.LogError("AndroidJavaClass: no class " + className);
        }

        /// <summary>UnitySendMessage: the Java side calls a method on a named game object.</summary>
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            Later.Post(() =>
            {
                GameObject go = GameObject.Find(objectName);
                if (go != null) go.SendMessage(methodName, message);
            });
        }
    }

    internal static class MobilePayUtils
    {
        private static string target = "";

        internal static void Call(string method, object[] args)
        {
            if (method == "SetTargetGameObject") target = (string)args[0];
            else if (method == "CallPayMethod") AndroidJavaClass.UnitySendMessage(target, "OnPayFailed", "not paid");
        }
    }
}
