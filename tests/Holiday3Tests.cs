/*
 * Checks the special-date editor Holiday3 as opened from the main window: row text, the four sort
 * buttons, date picking inside the season range, deletion, and what is or isn't written back to
 * Form1.schedule. Each test seeds a season with New_Season, and Edit then opens the editor while a
 * Driver plays steps that press buttons, answer message boxes by their text and wait for forms.
 * Rows begin with a two-digit slot number, so Numbers and Sorted reduce the list to an order such
 * as "03,02,01".
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Schedule_in_PAC.Tests
{
    public class Holiday3Tests
    {
        /// <summary>
        /// Replaces the schedule with a new Target so earlier tests leave nothing behind, fixes the
        /// range to 2025-01-01..2026-12-31, and fills slots 0 to dates.Length-1 contiguously, each
        /// modified and ticked.
        /// </summary>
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

        /// <summary>
        /// Opens the season's special dates from the main window, as its button does, and runs
        /// steps.
        /// </summary>
        static void Edit(int schedule, int season, params Func<bool>[] steps)
        {
            Form1 main = new Form1();
            Ui.Get<ListBox>(main, "List_Schedule").SelectedIndex = schedule;
            Ui.Get<ListBox>(main, "List_Season").SelectedIndex = season;
            // The Driver starts before the click because the handler blocks in the editor's modal
            // dialog; its timer runs the steps meanwhile, and leaving the using block throws if a
            // step failed, stuck or never ran.
            using (new Driver(steps))
            {
                Ui.Call(main, "Btn_Holiday_Click", null, EventArgs.Empty);
            }
        }

        static ListBox List(Holiday3 h)
        {
            return Ui.Get<ListBox>(h, "List_DayList");
        }

        static string[] Rows()
        {
            return List(Ui.Open<Holiday3>()).Items.Cast<string>().ToArray();
        }

        static string Numbers(Holiday3 h)
        {
            // A row such as "01.   *     2026/04/10      Setting 1" gives "01", so the result
            // lists 1-based slot numbers in display order.
            return string.Join(",", List(h).Items.Cast<string>().Select(r => r.Substring(0, 2)));
        }

        static string Sorted(Holiday3 h, string button)
        {
            Ui.Get<Button>(h, button).PerformClick();
            return Numbers(h);
        }

        static void Select_Slot(Holiday3 h, int slot)
        {
            // Finds the row by slot number, not position, because sorting moves rows; slot 1
            // selects the row starting "02" wherever it sits.
            List(h).SelectedIndex = List(h).Items.Cast<string>().ToList().FindIndex(r => r.StartsWith((slot + 1).ToString("00")));
        }

        static readonly Func<bool> Save = Ui.Do<Holiday3>(h => Ui.Click(h, "Btn_Save"));
        static readonly Func<bool> Yes = () => Ui.Answer("save setting", DialogResult.Yes);

        [Theory]
        [InlineData(true, "03,02,01")]
        [InlineData(false, "01,03,02")]
        public void Sort_by_date_orders_rows_with_and_without_year(bool with_year, string order)
        {
            // With year the full dates order as 2025-03-10 (slot 3), 2025-12-25 (slot 2),
            // 2026-01-05 (slot 1), giving "03,02,01"; without year only month and day count,
            // 01/05, 03/10, 12/25, giving "01,03,02".
            New_Season(0, 1, with_year, new DateTime(2026, 1, 5), new DateTime(2025, 12, 25), new DateTime(2025, 3, 10));
            string rows = null;
            Edit(0, 1,
                Ui.Do<Holiday3>(h => rows = Sorted(h, "Btn_SortByDate")),
                Ui.Do<Holiday3>(h => Ui.Click(h, "Btn_Exit")),
                () => Ui.Answer("exit without save", DialogResult.Yes));
            Assert.Equal(order, rows);
        }

        [Theory]
        [InlineData(true, "2026-03-01", "2026-05-31", "2026-03-01", "2026-05-31", "2026-04-10", "2026/04/10")]
        [InlineData(false, "2026-12-01", "2026-02-28", "2026-12-01", "2027-02-28", "2027-01-15", "01/15")]
        public void Add_a_new_date_picks_it_in_the_season_range_once(bool with_year, string from, string to, string min, string max, string pick, string shown)
        {
            // In the second case From is after To without year; the picker is expected to start at
            // 2026-12-01 and run to 2027-02-28, across the new year, and rows show only month and
            // day.
            Season sea = New_Season(0, 2, with_year);
            sea.m_From = DateTime.Parse(from);
            sea.m_To = DateTime.Parse(to);
            DateTime date = DateTime.Parse(pick);
            Edit(0, 2,
                Ui.Do<Holiday3>(h => Ui.Click(h, "Btn_Add")),
                Ui.Do<Calendar>(c =>
                {
                    DateTimePicker picker = Ui.Get<DateTimePicker>(c, "Dtp_Date");
                    Assert.Equal(DateTime.Parse(min), picker.Value.Date);
                    // One day past the maximum, so OK brings the range message answered by the
                    // next step and adds nothing.
                    picker.Value = DateTime.Parse(max).AddDays(1);
                    Ui.Click(c, "Btn_OK");
                }),
                () => Ui.Answer("Please choose a date between " + min.Replace('-', '/') + " and " + max.Replace('-', '/') + ".", DialogResult.OK),
                () => Ui.Idle(),
                Ui.Pick(date),
                Ui.Gone<Calendar>(),
                Ui.Do<Holiday3>(h => Ui.Click(h, "Btn_Add")),
                Ui.Pick(date),
                () => Ui.Answer("[" + shown + "] has already existed", DialogResult.OK),
                () => Ui.Idle(),
                Ui.Do<Holiday3>(h => Assert.Equal(new[] { "01.   *     " + shown + "      Setting 1" }, Rows())),
                Save, Yes);
            // Only slot 0 holds the date; adding it again was refused, so slot 1 stays unmodified.
            Assert.Equal(date, Form1.schedule[0].m_Season[2].m_SD.m_Date[0]);
            Assert.False(Form1.schedule[0].m_Season[2].m_SD.m_bDate_modified[1]);
        }

        [Fact]
        public void Calendar_of_a_season_with_from_after_to_opens_and_refuses_every_date()
        {
            Season sea = New_Season(0, 1, true);
            sea.m_From = new DateTime(2026, 10, 1);
            sea.m_To = new DateTime(2026, 3, 30);
            // From is after To here; the calendar still opens, OK is refused with a message
            // quoting both dates, and Cancel closes it with no row added.
            Edit(0, 1,
                Ui.Do<Holiday3>(h => Ui.Click(h, "Btn_Add")),
                Ui.Do<Calendar>(c => Ui.Click(c, "Btn_OK")),
                () => Ui.Answer("between 2026/10/01 and 2026/03/30", DialogResult.OK),
                () => Ui.Idle(),
                Ui.Do<Calendar>(c => Ui.Click(c, "Btn_Cancel")),
                Ui.Gone<Calendar>(),
                Ui.Do<Holiday3>(h =>
                {
                    Assert.Empty(Rows());
                    Ui.Click(h, "Btn_Exit");
                }),
                () => Ui.Answer("exit without save", DialogResult.Yes));
        }

        [Fact]
        public void Special_dates_are_edited_sorted_and_stored_on_save_but_not_on_exit()
        {
            // Seeds the Always season; m_bUsed on setting 3 makes rows using it end in "Setting 3
            // *", while an unused setting has no star.
            Season sea = New_Season(0, 0, false, new DateTime(2026, 7, 4), new DateTime(2026, 1, 1), new DateTime(2026, 3, 15));
            sea.m_PS[2].m_bUsed = true;
            Edit(0, 0,
                Ui.Do<Holiday3>(h =>
                {
                    Assert.Equal("Schedule 1 > Always > Holiday 3", Ui.Get<Label>(h, "Lab_Title").Text);
                    List(h).SelectedIndex = 0;
                    Ui.Click(h, "Btn_ShowDate");
                }),
                Ui.Pick(new DateTime(2026, 2, 2)),
                Ui.Gone<Calendar>(),
                Ui.Do<Holiday3>(h =>
                {
                    Assert.Equal("02/02", Ui.Get<Button>(h, "Btn_ShowDate").Text);
                    // The tick box and combo box act on the selected row: slot 0 becomes unticked,
                    // shown as "-" instead of "*", with setting index 2; slot 1 then gets setting
                    // index 1.
                    Ui.Get<CheckBox>(h, "checkBox1").CheckState = CheckState.Unchecked;
                    Ui.Get<ComboBox>(h, "comboBox1").SelectedIndex = 2;
                    Select_Slot(h, 1);
                    Ui.Get<ComboBox>(h, "comboBox1").SelectedIndex = 1;
                    Assert.Equal("01.   -     02/02      Setting 3 *", Rows()[0]);
                    // Slot 0 is 02/02 unticked setting 2, slot 1 is 01/01 ticked setting 1, slot 2
                    // is 03/15 ticked setting 0: ticked rows come first, date gives 01/01, 02/02,
                    // 03/15, setting index gives 0, 1, 2.
                    Assert.Equal("02,03,01", Sorted(h, "Btn_SortByEnable"));
                    Assert.Equal("02,01,03", Sorted(h, "Btn_SortByDate"));
                    Assert.Equal("03,02,01", Sorted(h, "Btn_SortBySchedule"));
                    Assert.Equal("01,02,03", Sorted(h, "Btn_SortByNo"));
                    Select_Slot(h, 1);
                    Ui.Click(h, "Btn_Delete");
                }),
                () => Ui.Answer("delete the date [01/01]", DialogResult.Yes),
                () => Rows().Length == 2,
                Save, Yes);

            // After deleting slot 1, slot 2 moved down into it and slot 2 was cleared, its tick
            // and setting moving along.
            Special_Day stored = Form1.schedule[0].m_Season[0].m_SD;
            Assert.Equal(new[] { new DateTime(2026, 2, 2), new DateTime(2026, 3, 15) }, stored.m_Date.Take(2));
            Assert.Equal(new[] { true, true, false }, stored.m_bDate_modified.Take(3));
            Assert.Equal(new[] { false, true }, stored.m_bCheck_Date.Take(2));
            Assert.Equal(new[] { 2, 0 }, stored.m_iPS.Take(2));

            Edit(0, 0,
                Ui.Do<Holiday3>(h => Ui.Click(h, "Btn_Clear")),
                () => Ui.Answer("clear all dates", DialogResult.Yes),
                () => Ui.Idle() && Rows().Length == 0,
                Ui.Do<Holiday3>(h => Ui.Click(h, "Btn_Exit")),
                () => Ui.Answer("exit without save", DialogResult.Yes));
            // Exiting keeps the same stored object, and its slot 1 is still modified, so the clear
            // never reached it.
            Assert.Same(stored, Form1.schedule[0].m_Season[0].m_SD);
            Assert.True(stored.m_bDate_modified[1]);
        }

        [Fact]
        public void Delete_in_a_sorted_list_keeps_the_stored_dates_contiguous()
        {
            // Slots hold 05-01, 02-01, 04-01, 03-01, so date order is slots 2, 4, 3, 1; slot 3
            // (04/01) is deleted while that order is shown.
            New_Season(0, 1, true, new DateTime(2026, 5, 1), new DateTime(2026, 2, 1), new DateTime(2026, 4, 1), new DateTime(2026, 3, 1));
            Special_Day edited = null;
            Edit(0, 1,
                Ui.Do<Holiday3>(h =>
                {
                    Assert.Equal("02,04,03,01", Sorted(h, "Btn_SortByDate"));
                    Select_Slot(h, 2);
                    Ui.Click(h, "Btn_Delete");
                }),
                () => Ui.Answer("delete the date [2026/04/01]", DialogResult.Yes),
                () => Rows().Length == 3,
                Ui.Do<Holiday3>(h =>
                {
                    edited = h.for_return;
                    // The order stays by date but the 03-01 row is renumbered from 04 to 03 as the
                    // stored dates closed the gap; with every setting at index 0, sorting by
                    // setting leaves this order.
                    Assert.Equal("02,03,01", Numbers(h));
                    Assert.Equal("02,03,01", Sorted(h, "Btn_SortBySchedule"));
                    Ui.Click(h, "Btn_Exit");
                }),
                () => Ui.Answer("exit without save", DialogResult.Yes));

            Assert.Equal(new[] { new DateTime(2026, 5, 1), new DateTime(2026, 2, 1), new DateTime(2026, 3, 1) }, edited.m_Date.Take(3));
            Assert.Equal(new[] { true, true, true, false }, edited.m_bDate_modified.Take(4));
        }

        [Fact]
        public void Enabled_sort_follows_each_toggle()
        {
            New_Season(0, 1, true, new DateTime(2026, 3, 1), new DateTime(2026, 1, 1), new DateTime(2026, 2, 1));
            Edit(0, 1,
                Ui.Do<Holiday3>(h =>
                {
                    CheckBox enable = Ui.Get<CheckBox>(h, "checkBox1");
                    // Ticked rows sort before unticked, each group by date: all ticked gives
                    // "02,03,01"; unticking slot 2 moves it last, "03,01,02", with the selection
                    // following to index 2; unticking slot 3 gives "01,02,03"; re-ticking slot 2
                    // gives "02,01,03".
                    Assert.Equal("02,03,01", Sorted(h, "Btn_SortByEnable"));
                    Select_Slot(h, 1);
                    enable.CheckState = CheckState.Unchecked;
                    Assert.Equal("03,01,02", Numbers(h));
                    Assert.Equal(2, List(h).SelectedIndex);
                    Select_Slot(h, 2);
                    enable.CheckState = CheckState.Unchecked;
                    Assert.Equal("01,02,03", Numbers(h));
                    Select_Slot(h, 1);
                    enable.CheckState = CheckState.Checked;
                    Assert.Equal("02,01,03", Numbers(h));
                    Ui.Click(h, "Btn_Exit");
                }),
                () => Ui.Answer("exit without save", DialogResult.Yes));
        }
    }
}
