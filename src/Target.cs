/*
 * Builds a schedule as a fixed tree: each Target creates five Seasons, and each Season creates
 * five PeriodSettings and one Special_Day, so no slot of these arrays is null after construction.
 * The static name arrays give display text by index, with season 0 named Always.
 */
using System;

namespace Schedule_in_PAC
{
    /// <summary>
    /// One schedule of the controller: five seasons, each with five period settings and a list
    /// of special dates. Season 0 has no date range ("Always").
    /// </summary>
    public class Target
    {
        public static string[] m_Season_name = new string[5] { "Always", "Season 1", "Season 2", "Season 3", "Season 4" };
        public static string[] m_PeriodSetting_name = new string[5] { "Setting 1", "Setting 2", "Setting 3", "Setting 4", "Setting 5" };
        public static string[] m_Day_name = new string[4] { "Weekday", "Holiday 1", "Holiday 2", "Holiday 3" };

        public string name;
        /// <summary>
        /// Index 0 is the Always season, matching m_Season_name[0].
        /// </summary>
        public Season[] m_Season = new Season[5];

        public Target()
        {
            for (int i = 0; i < 5; i++)
            {
                m_Season[i] = new Season();
            }
        }
    }

    public class Season
    {
        public bool m_bTotalEnable;
        public PeriodSetting[] m_PS = new PeriodSetting[5];
        public bool m_bWithYear;
        /// <summary>
        /// Each new Season defaults to the whole current year, 1 January to 31 December of
        /// DateTime.Today.
        /// </summary>
        public DateTime m_From = new DateTime(DateTime.Today.Year, 1, 1);
        public DateTime m_To = new DateTime(DateTime.Today.Year, 12, 31);
        public Special_Day m_SD = new Special_Day();

        public Season()
        {
            for (int i = 0; i < 5; i++)
            {
                m_PS[i] = new PeriodSetting();
            }
        }
    }

    public enum Chk_mode
    {
        Clear,
        SetText
    }

    public enum SortMode
    {
        No,
        Enable,
        Date,
        Schedule_No
    }

    public enum Progress_State
    {
        Load,
        Save
    }

    public delegate void ForClose();

    public delegate void Update_Component(int val, string lab_text);
}
