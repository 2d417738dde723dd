using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Schedule_in_PAC.Tests
{
    public class Holiday3Tests
    {
        static Season New_Season(int schedule, int season, bool with_year, params DateTime[] dates)
        {
            Form1.schedule[schedule] = new Target();
            Form1.schedule[schedule].name = "Schedule " + (schedule + 1);
            Season sea = Form1.schedule[schedule].m_Season[season];
            sea.m_bWithYear = with_year;
            sea.m_From = new DateTime(2025, 1, 1);
            sea.m_To = new DateTime(2026, 12, 31);
            for (int i = 0; i < dates.Length; i++)
            {
                sea.m_SD.m_Date[i] = dates[i];
                sea.m_SD.m_bDate_modified[i] = true;
                sea.m_SD.m_bCheck_Date[i] = true;
            }
            return sea;
        }

        static Form1 Main_Window(int schedule, int season)
        {
            Form1 main = new Form1();
            Ui.Get<ListBox>(main, "List_Schedule").SelectedIndex = schedule;
            Ui.Get<ListBox>(main, "List_Season").SelectedIndex = season;
            return main;
        }

        static string[] Rows()
        {
            return Ui.Get<ListBox>(Ui.Open<Holiday3>(), "List_DayList").Items.Cast<string>().ToArray();
        }

        static string[] Numbers(string[] rows)
        {
            return rows.Select(r => r.Substring(0, 2)).ToArray();
        }

        [Theory]
        [InlineData(true, "03,02,01")]
        [InlineData(false, "01,03,02")]
        public void Sort_by_date_orders_rows_with_and_without_year(bool with_year, string order)
        {
            New_Season(0, 1, with_year, new DateTime(2026, 1, 5), new DateTime(2025, 12, 25), new DateTime(2025, 3, 10));
            Form1 main = Main_Window(0, 1);
            string[] rows = null;
            using (new Driver(
                () => Ui.Press(Ui.Open<Holiday3>(), "Btn_SortByDate"),
                () => (rows = Rows()) != null,
                () => Ui.Click(Ui.Open<Holiday3>(), "Btn_Exit"),
                () => Ui.Answer("exit without save", DialogResult.Yes)))
            {
                Ui.Call(main, "Btn_Holiday_Click", null, EventArgs.Empty);
            }
            Assert.Equal(order, string.Join(",", Numbers(rows)));
        }
    }
}
