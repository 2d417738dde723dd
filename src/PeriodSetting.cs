/*
 * Keeps one period setting as parallel arrays of PSNUM (15) entries, where index i is period i:
 * its tick, start and end hour and minute, and its ON/OFF, integer and real values, with m_bUsed
 * as one flag for the whole setting.
 */
using System;

namespace Schedule_in_PAC
{
    /// <summary>
    /// One day of up to PSNUM periods: start, end, ON/OFF, integer and real per period.
    /// </summary>
    public class PeriodSetting
    {
        private const int PSNUM = 15;

        public bool[] m_bCheck_Period = new bool[PSNUM];
        public int[] m_iHour_From = new int[PSNUM];
        public int[] m_iMinute_From = new int[PSNUM];
        public int[] m_iHour_To = new int[PSNUM];
        public int[] m_iMinute_To = new int[PSNUM];
        public bool[] m_bBoolean = new bool[PSNUM];
        public int[] m_iInteger = new int[PSNUM];
        public double[] m_dReal = new double[PSNUM];
        public bool m_bUsed;

        public PeriodSetting()
        {
        }

        /// <summary>
        /// Clones every array, so an editor can change the copy without touching from until the
        /// copy is stored.
        /// </summary>
        public PeriodSetting(PeriodSetting from)
        {
            m_bCheck_Period = (bool[])from.m_bCheck_Period.Clone();
            m_iHour_From = (int[])from.m_iHour_From.Clone();
            m_iMinute_From = (int[])from.m_iMinute_From.Clone();
            m_iHour_To = (int[])from.m_iHour_To.Clone();
            m_iMinute_To = (int[])from.m_iMinute_To.Clone();
            m_bBoolean = (bool[])from.m_bBoolean.Clone();
            m_iInteger = (int[])from.m_iInteger.Clone();
            m_dReal = (double[])from.m_dReal.Clone();
            m_bUsed = from.m_bUsed;
        }
    }
}
