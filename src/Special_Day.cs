using System;

namespace Schedule_in_PAC
{
    /// <summary>
    /// Up to MaxDateNum special dates, stored contiguously from slot 0; each applies the period
    /// setting m_iPS (0..4) of its season.
    /// </summary>
    public class Special_Day
    {
        private const int MaxDateNum = 50;

        public DateTime[] m_Date = new DateTime[MaxDateNum];
        public bool[] m_bDate_modified = new bool[MaxDateNum];
        public bool[] m_bCheck_Date = new bool[MaxDateNum];
        public int[] m_iPS = new int[MaxDateNum];

        public Special_Day()
        {
        }

        public static void copy(ref Special_Day to, Special_Day from)
        {
            to.m_Date = (DateTime[])from.m_Date.Clone();
            to.m_bDate_modified = (bool[])from.m_bDate_modified.Clone();
            to.m_bCheck_Date = (bool[])from.m_bCheck_Date.Clone();
            to.m_iPS = (int[])from.m_iPS.Clone();
        }
    }
}
