/*
 * Measures the elapsed time between a Start and a later Stop call, using the Windows
 * high-resolution performance counter when it is available and falling back to wall-clock DateTime
 * readings otherwise; Duration turns whichever pair was recorded into seconds.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Alronor
{
    public class AccurateTimer
    {
        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceCounter(out long lpPerformanceCount);
        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceFrequency(out long lpFrequency);
        /// <summary>
        /// Raw performance-counter ticks; they become seconds only after division by m_Frequency.
        /// </summary>
        private long m_StartTime;
        private long m_StopTime;
        private long m_Frequency;
        /// <summary>
        /// Decided once in the constructor, so Start, Stop and Duration all use the same clock
        /// source.
        /// </summary>
        private bool m_Valid = true;
        private DateTime m_StartTimeLow;
        private DateTime m_StopTimeLow;

        public AccurateTimer()
        {          
            m_StartTime = 0;
            m_StopTime = 0;

            if (QueryPerformanceFrequency(out m_Frequency) == false)
                m_Valid = false;
        }

        // Start the timer
        public void Start()
        {
            if (m_Valid)
                QueryPerformanceCounter(out m_StartTime);
            else   
                m_StartTimeLow = DateTime.Now;
        }
        // Stop the timer
        public void Stop()
        {      
            if (m_Valid)
                QueryPerformanceCounter(out m_StopTime);
            else
                m_StopTimeLow = DateTime.Now;
        }  

        // Returns the duration of the timer (in seconds)
        public double Duration
        {
            get
            {
                if (m_Valid)
                    return (double)(m_StopTime - m_StartTime) / (double)m_Frequency;
                return m_StopTimeLow.Subtract(m_StartTimeLow).TotalSeconds;
            }
        }
    }
}
