// Stand-in for Qarth, the studio's framework (outside code): only the members the game calls.
// The ad service is a plain stand-in: no-ads mode is off unless a test sets it, an interstitial
// is always ready, and Show prints and keeps what it showed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Qarth
{
    public class TSingleton<T> where T : TSingleton<T>, new()
    {
        static T s_Instance;
        public static T S => s_Instance ?? (s_Instance = new T());
    }

    /// <summary>S makes the object on first use, and again once it has been destroyed.</summary>
    public class TMonoSingleton<T> : MonoBehaviour where T : TMonoSingleton<T>, new()
    {
        static T s_Instance;
        public static T S
        {
            get
            {
                if (s_Instance == null)
                    s_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
                return s_Instance;
            }
        }
    }

    public interface IBaseHandler { }

    public static class DataClassHandler<T> where T : new()
    {
        public static T data = new T();
    }

    public static class Log
    {
        public static void e(object msg) { Console.Error.WriteLine(msg); }
    }

    public class EventSystem : TSingleton<EventSystem>
    {
        public void Send(Enum key, params object[] param) { Console.WriteLine("event " + key + " " + string.Join(", ", param)); }
    }

    public class UIMgr : TMonoSingleton<UIMgr>
    {
        public List<Enum> OpenedPanels = new List<Enum>();
        public void OpenTopPanel(Enum uiID, Action<object> listener)
        {
            OpenedPanels.Add(uiID);
            Console.WriteLine("panel " + uiID);
        }
    }

    public class DataAnalysisMgr : TMonoSingleton<DataAnalysisMgr>
    {
        public void CustomEvent(string eventID, string label) { Console.WriteLine("analytics " + eventID + " " + label); }
        public void CustomEventLifeCircleSingle(string eventID, string label) { Console.WriteLine("analytics once " + eventID + " " + label); }
    }

    public interface IAdInterface
    {
        bool isAdReady { get; }
    }

    public class AdsMgr : TSingleton<AdsMgr>, IAdInterface
    {
        public bool isNoAdsMode;
        public bool isAdReady => true;
        public IAdInterface GetAdInterface(string adID) => this;
    }

    public class AdDisplayer
    {
        public static List<string> Shown = new List<string>();
        Action<bool> m_Callback;
        string m_RewardID, m_PlacementID;
        public static AdDisplayer Builder() => new AdDisplayer();
        public AdDisplayer SetOnAdShowResultCallback(Action<bool> callback) { m_Callback = callback; return this; }
        public AdDisplayer SetRewardID(string rewardID) { m_RewardID = rewardID; return this; }
        public AdDisplayer SetPlacementID(string placementID) { m_PlacementID = placementID; return this; }
        public void Show(string tag)
        {
            Shown.Add(m_PlacementID);
            Console.WriteLine("ad " + m_RewardID + " at " + m_PlacementID + " (" + tag + ")");
            m_Callback?.Invoke(true);
        }
    }
}
