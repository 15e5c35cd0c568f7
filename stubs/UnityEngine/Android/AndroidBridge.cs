// Stands in for the native Android side: the billing, ad, share, rating, sign-in, report and notch
// services the game's Java activity offers, reached through AndroidJavaClass/AndroidJavaObject, and
// the UnitySendMessage callbacks they send back. Unity does not run here.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>The native side (not a Unity API): records calls and queues the callbacks it would send.</summary>
    public static class AndroidBridge
    {
        /// <summary>Each AndroidJavaObject.Call, as "method" or "method|arg1|arg2".</summary>
        public static readonly List<string> Calls = new List<string>();

        /// <summary>Whether purchases are paid; only a test sets it.</summary>
        public static bool PayPurchases;

        /// <summary>Whether the rating prompt is answered "Comment" rather than refused; only a test sets it.</summary>
        public static bool LeaveComment;

        static readonly List<string[]> queue = new List<string[]>();

        /// <summary>Queues a UnitySendMessage(obj, method, arg) for the start of the next frame.</summary>
        public static void SendMessage(string obj, string method, string arg)
        {
            queue.Add(new string[] { obj, method, arg });
        }

        /// <summary>Host.RunFrame calls this first: delivers the queued messages to the objects found by name.</summary>
        public static void DeliverQueued()
        {
            string[][] messages = queue.ToArray();
            queue.Clear();
            foreach (string[] m in messages)
            {
                GameObject target = GameObject.Find(m[0]);
                if (target != null)
                {
                    target.SendMessage(m[1], m[2]);
                }
            }
        }

        public static void Reset()
        {
            Calls.Clear();
            queue.Clear();
            PayPurchases = false;
            LeaveComment = false;
        }

        // Answers as the native side would.
        internal static void Call(string method, object[] args)
        {
            Calls.Add(args.Length == 0 ? method : method + "|" + string.Join("|", args));
            switch (method)
            {
                case "CheckVideoAds":
                    SendMessage("ADS_MANAGER", "VideoAdsReady", "");
                    break;
                case "ShowVideoAds":
                    SendMessage("ADS_MANAGER", "VideoAdsComplete", "");
                    break;
                case "AndroidPurchase":
                    if (PayPurchases)
                    {
                        SendMessage("PlatformShop", "AndroidBuyStuffSuccess", (string)args[0]);
                    }
                    else
                    {
                        SendMessage("PlatformShop", "IAPFailed", "unpaid");
                    }
                    break;
                case "ShowComment":
                    SendMessage("PlatformShop", "CommentOver", LeaveComment ? "Comment" : "Later");
                    break;
                case "FaceBookShare":
                    SendMessage((string)args[1], "OnShareSuccess", "");
                    break;
                // The sign-in answers the asked method on the asked object with this machine's user name.
                case "OnWeixinClick":
                case "OnFaceBookClick":
                    SendMessage((string)args[0], (string)args[1], System.Environment.UserName);
                    break;
                // The device cannot tell, so the game decides by the screen. The object is the one
                // CreateBGM makes from the CheckNotch prefab.
                case "CheckNotch":
                    SendMessage("CheckNotch(Clone)", "DontKnowHasNotchOrNot", "");
                    break;
                case "SendBroadCast":
                    SendMessage("History", "SaveScreenSuccess", "");
                    break;
            }
        }
    }

    /// <summary>A Java object; every call goes to AndroidBridge.</summary>
    public class AndroidJavaObject
    {
        internal AndroidJavaObject()
        {
        }

        public void Call(string methodName, params object[] args)
        {
            AndroidBridge.Call(methodName, args);
        }

        /// <summary>Any static object field answers a recorder, e.g. UnityPlayer.currentActivity.</summary>
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return typeof(FieldType) == typeof(AndroidJavaObject) ? (FieldType)(object)new AndroidJavaObject() : default(FieldType);
        }
    }

    /// <summary>A Java class, such as com.unity3d.player.UnityPlayer.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}
