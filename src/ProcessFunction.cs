using Qarth;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// A timer that runs onDone after a delay, or a tween that after the delay hands onValue the
    /// value from 'from' to 'to' by the time passed, gives 'to' last and then runs onDone. It ticks
    /// every frame whatever GameCtrl's flags say; StopUpdatef stops it without onDone.
    /// </summary>
    public class ProcessFunction
    {
        float m_Delay, m_From, m_To, m_Duration, m_Time;
        Action<float> m_OnValue;
        Action m_OnDone;
        bool m_Stopped;
        public ProcessFunction(float delay, Action onDone) : this(delay, 0, 0, 0, null, onDone) { }
        public ProcessFunction(float delay, float from, float to, float duration, Action<float> onValue, Action onDone)
        {
            m_Delay = delay;
            m_From = from;
            m_To = to;
            m_Duration = duration;
            m_OnValue = onValue;
            m_OnDone = onDone;
            TMonoSingleton<Ticker>.S.All.Add(this);
        }
        public void StopUpdatef()
        {
            m_Stopped = true;
            TMonoSingleton<Ticker>.S.All.Remove(this);
        }
        void Tick()
        {
            m_Time += Time.deltaTime;
            if (m_Time < m_Delay)
                return;
            float t = m_Duration > 0 ? (m_Time - m_Delay) / m_Duration : 1;
            if (m_OnValue != null)
                m_OnValue(t >= 1 ? m_To : Mathf.Lerp(m_From, m_To, t));
            if (t < 1)
                return;
            StopUpdatef();
            if (m_OnDone != null)
                m_OnDone();
        }
        class Ticker : TMonoSingleton<Ticker>
        {
            public List<ProcessFunction> All = new List<ProcessFunction>();
            void Update()
            {
                foreach (ProcessFunction pf in All.ToArray())
                    if (!pf.m_Stopped)
                        pf.Tick();
            }
        }
    }
}
