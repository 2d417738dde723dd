/*
 * Drives the Period_Setting editor for one PeriodSetting of the current season, opened from the
 * main window's setting buttons, and checks rows, combo boxes, the number pad and copy-from
 * against what is stored. Each test resets the schedules; Edit clicks a Btn_PS button inside a
 * Driver whose steps use the editor's private controls. The editor works on for_return, and save
 * stores it after a confirmation while cancel leaves the stored object as it was.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace Schedule_in_PAC.Tests
{
    public class PeriodSettingTests
    {
        public PeriodSettingTests()
        {
            Ui.New_Schedules();
        }

        /// <summary>
        /// Opens the setting's editor from the main window, as its button does, and runs steps.
        /// </summary>
        static void Edit(int setting, params Func<bool>[] steps)
        {
            Form1 main = new Form1();
            using (new Driver(steps))
            {
                // The clicked button goes in as sender, so button index 3 edits m_PS[3].
                Ui.Call(main, "Btn_PS_Click", Ui.Get<Button[]>(main, "Btn_PS")[setting], EventArgs.Empty);
            }
        }

        static Func<bool> Do(Action<Period_Setting> action)
        {
            return Ui.Do(action);
        }

        static ComboBox Combo(Period_Setting ps, string name)
        {
            return Ui.Get<ComboBox>(ps, name);
        }

        static string Row(Period_Setting ps, int index)
        {
            return Ui.Get<LinkLabel[]>(ps, "PS_Setting")[index].Text;
        }

        static void Click_Row(Period_Setting ps, int index)
        {
            Ui.Call(ps, "LinkLabel_Click", Ui.Get<LinkLabel[]>(ps, "PS_Setting")[index], EventArgs.Empty);
        }

        static PeriodSetting Edited(Period_Setting ps)
        {
            return ps.for_return;
        }

        static readonly Func<bool> Save = Do(ps => Ui.Click(ps, "Btn_Save"));
        static readonly Func<bool> Yes = () => Ui.Answer("save and exit", DialogResult.Yes);
        static readonly Func<bool> Cancel = Do(ps => Ui.Click(ps, "Btn_Cancel"));

        [Fact]
        public void Edited_periods_are_stored_on_save_and_not_on_cancel()
        {
            // Schedule 0 stays current from the reset, so this edits
            // schedule[0].m_Season[2].m_PS[3].
            Form1.Cur_Season = 2;
            Edit(3,
                Do(ps => Click_Row(ps, 1)),
                Do(ps =>
                {
                    // Combo indexes equal the values: hour 8 and minute 30 give 08:30, end hour 17
                    // with minute left at 0 gives 17:00, and PS_Bool index 0 is ON, stored as
                    // true.
                    Combo(ps, "PS_Hour_From").SelectedIndex = 8;
                    Combo(ps, "PS_Minute_From").SelectedIndex = 30;
                    Combo(ps, "PS_Hour_To").SelectedIndex = 17;
                    Combo(ps, "PS_Bool").SelectedIndex = 0;
                    Assert.Contains("08:30", Row(ps, 1));
                    Assert.Contains("17:00", Row(ps, 1));
                    Assert.Contains("( ON , 0 , 0 )", Row(ps, 1));
                }),
                Do(ps => Combo(ps, "PS_Num").SelectedIndex = 4),
                Do(ps => Assert.Equal(4, Ui.Get<int>(ps, "Prev_SelectedIndex"))),
                Do(ps => Ui.Get<CheckBox[]>(ps, "PS_Enable")[6].CheckState = CheckState.Checked),
                Do(ps => Assert.Equal(6, Combo(ps, "PS_Num").SelectedIndex)),
                Save, Yes);

            // Ticking period 6 also selected it in PS_Num, and saving with a ticked period set
            // m_bUsed.
            PeriodSetting stored = Form1.schedule[0].m_Season[2].m_PS[3];
            Assert.Equal(new[] { 8, 30, 17, 0 }, new[] { stored.m_iHour_From[1], stored.m_iMinute_From[1], stored.m_iHour_To[1], stored.m_iMinute_To[1] });
            Assert.True(stored.m_bBoolean[1]);
            Assert.True(stored.m_bCheck_Period[6]);
            Assert.True(stored.m_bUsed);

            Edit(3, Do(ps => Combo(ps, "PS_Hour_From").SelectedIndex = 9), Cancel);
            Assert.Same(stored, Form1.schedule[0].m_Season[2].m_PS[3]);
            Assert.Equal(8, stored.m_iHour_From[1]);
        }

        [Fact]
        public void End_hour_24_leaves_only_minute_0_and_leaving_it_brings_the_minutes_back()
        {
            // Period 0 ends at 23:59 and period 1 at 24, to compare the minute lists each shows.
            PeriodSetting stored = Form1.schedule[0].m_Season[0].m_PS[0];
            stored.m_iHour_To[0] = 23;
            stored.m_iMinute_To[0] = 59;
            stored.m_iHour_To[1] = 24;
            Edit(0,
                Do(ps =>
                {
                    ComboBox minute = Combo(ps, "PS_Minute_To");
                    Click_Row(ps, 1);
                    // End hour 24 offers only minute 0; period 0's 23:59 brings back all 60 with
                    // 59 selected.
                    Assert.Equal(1, minute.Items.Count);
                    Click_Row(ps, 0);
                    Assert.Equal(60, minute.Items.Count);
                    Assert.Equal(59, minute.SelectedIndex);

                    // Choosing 24 forces the working copy's end minute to 0; moving back to 12
                    // restores 60 minutes so 45 can be chosen.
                    Combo(ps, "PS_Hour_To").SelectedIndex = 24;
                    Assert.Equal(1, minute.Items.Count);
                    Assert.Equal(24, Edited(ps).m_iHour_To[0]);
                    Assert.Equal(0, Edited(ps).m_iMinute_To[0]);
                    Combo(ps, "PS_Hour_To").SelectedIndex = 12;
                    Assert.Equal(60, minute.Items.Count);
                    minute.SelectedIndex = 45;
                    Assert.Equal(45, Edited(ps).m_iMinute_To[0]);
                    Assert.Contains("12:45", Row(ps, 0));
                }),
                Cancel);
        }

        [Fact]
        public void Bad_integer_and_real_give_their_messages_and_keep_the_stored_values()
        {
            PeriodSetting stored = Form1.schedule[0].m_Season[0].m_PS[0];
            stored.m_iInteger[0] = 7;
            stored.m_dReal[0] = 1.5;
            stored.m_iInteger[2] = 3;
            Edit(0,
                Do(ps =>
                {
                    // Neither text is refused until PS_Num changes; Later runs that change after
                    // this step, so the next steps can answer the integer message, cancel its pad,
                    // then answer the real message and cancel that pad.
                    Ui.Get<TextBox>(ps, "PS_Int").Text = "12x";
                    Ui.Get<TextBox>(ps, "PS_Real").Text = "1e999";
                    Ui.Later(ps, delegate { Combo(ps, "PS_Num").SelectedIndex = 2; });
                }),
                () => Ui.Answer("Integer value format error", DialogResult.OK),
                () => Ui.Click(Ui.Open<NumericPanel>(), "Btn_Cancel"),
                () => Ui.Answer("Real value overflow", DialogResult.OK),
                () => Ui.Click(Ui.Open<NumericPanel>(), "Btn_Cancel"),
                () => Ui.Idle() && Ui.Open<NumericPanel>() == null && Ui.Get<int>(Ui.Open<Period_Setting>(), "Prev_SelectedIndex") == 2,
                Do(ps =>
                {
                    // Period 0 kept 7 and 1.5, and period 2's stored 3 is shown.
                    Assert.Equal(7, Edited(ps).m_iInteger[0]);
                    Assert.Equal(1.5, Edited(ps).m_dReal[0]);
                    Assert.Equal("3", Ui.Get<TextBox>(ps, "PS_Int").Text);
                }),
                Cancel);
        }

        [Fact]
        public void Save_clears_m_bUsed_when_no_period_is_ticked()
        {
            PeriodSetting stored = Form1.schedule[0].m_Season[0].m_PS[1];
            stored.m_bUsed = true;
            stored.m_bCheck_Period[3] = true;
            // Unticking the only ticked period and saving clears m_bUsed.
            Edit(1, Do(ps => Ui.Get<CheckBox[]>(ps, "PS_Enable")[3].Checked = false), Save, Yes);
            Assert.False(Form1.schedule[0].m_Season[0].m_PS[1].m_bUsed);
            Assert.False(Form1.schedule[0].m_Season[0].m_PS[1].m_bCheck_Period[3]);
        }

        /// <summary>
        /// Presses the pad's keys ('<' is backspace); false, to be tried again, while a message
        /// box still keeps the pad from taking them.
        /// </summary>
        static bool Keys(NumericPanel pad, string keys, string shown)
        {
            // Null while the pad has not opened yet.
            if (pad == null)
                return false;
            foreach (char k in keys)
            {
                // '<' is Btn_Back and a digit indexes Btn_Num, '5' giving Btn_Num[5]; "12<5" shows
                // 1, 12, 1, 15.
                Button b = k == '<' ? Ui.Get<Button>(pad, "Btn_Back") : Ui.Get<Button[]>(pad, "Btn_Num")[k - '0'];
                b.PerformClick();
            }
            return Ui.Get<Label>(pad, "Lab_Display").Text == shown;
        }

        /// <summary>
        /// The mouse button going down on a control, as a tap on the screen sends it.
        /// </summary>
        static void Tap(Control c)
        {
            // Sent straight to the control's WndProc, so the TextBox's own handling of a press
            // runs without a real click.
            Message down = Message.Create(c.Handle, 0x0201, (IntPtr)1, IntPtr.Zero);
            Ui.Call(c, "WndProc", down);
        }

        [Fact]
        public void Number_pad_enters_the_integer_of_the_shown_period()
        {
            Edit(0,
                Do(ps => Ui.Later(ps, delegate { Tap(Ui.Get<TextBox>(ps, "PS_Int")); })),
                () => Keys(Ui.Open<NumericPanel>(), "12<5", "15"),
                () => Ui.Click(Ui.Open<NumericPanel>(), "Btn_OK"),
                Ui.Gone<NumericPanel>(),
                Do(ps =>
                {
                    // Closing the pad leaves the TextBox without mouse capture.
                    Assert.False(Ui.Get<TextBox>(ps, "PS_Int").Capture);
                    Assert.Equal("15", Ui.Get<TextBox>(ps, "PS_Int").Text);
                    Assert.Contains("( OFF , 15 , 0 )", Row(ps, 0));
                }),
                Save, Yes);
            Assert.Equal(15, Form1.schedule[0].m_Season[0].m_PS[0].m_iInteger[0]);
        }

        [Fact]
        public void Number_pad_refuses_an_empty_or_too_large_integer_and_stays_open()
        {
            // Shown directly: OK with nothing typed is a format error, ten nines exceed int's
            // maximum 2147483647, each keeps the pad open, and Cancel returns DialogResult.No with
            // for_return null.
            NumericPanel pad = new NumericPanel(true);
            using (new Driver(
                () => Ui.Click(Ui.Open<NumericPanel>(), "Btn_OK"),
                () => Ui.Answer("Integer value format error", DialogResult.OK),
                () => Ui.Idle() && Keys(Ui.Open<NumericPanel>(), "9999999999", "9999999999"),
                () => Ui.Click(Ui.Open<NumericPanel>(), "Btn_OK"),
                () => Ui.Answer("Integer value overflow", DialogResult.OK),
                () => Ui.Idle() && Ui.Click(Ui.Open<NumericPanel>(), "Btn_Cancel")))
            {
                Assert.Equal(DialogResult.No, pad.ShowDialog());
            }
            Assert.Null(pad.for_return);
        }

        [Fact]
        public void Copy_from_another_season_fills_the_editor_and_save_stores_it()
        {
            // Enabling season 2 and using its setting 4 star their radio buttons; a confirmation
            // naming source and target precedes the copy.
            Season source = Form1.schedule[0].m_Season[2];
            source.m_bTotalEnable = true;
            PeriodSetting copied = source.m_PS[3];
            copied.m_bUsed = true;
            copied.m_bCheck_Period[4] = true;
            copied.m_iHour_From[4] = 6;
            copied.m_iInteger[4] = 99;
            Edit(0,
                Do(ps => Ui.Click(ps, "Btn_CopyFrom")),
                Ui.Do<Day_List>(dl =>
                {
                    Assert.Equal("Season 2 *", Ui.Get<RadioButton>(dl, "RBS_2").Text);
                    Ui.Get<RadioButton>(dl, "RBS_2").Checked = true;
                    Assert.Equal("Setting 4 *", Ui.Get<RadioButton>(dl, "RBD_3").Text);
                    Ui.Get<RadioButton>(dl, "RBD_3").Checked = true;
                    Ui.Click(dl, "Btn_Yes");
                }),
                () => Ui.Answer("from [Season 2 > Setting 4] to [Always > Setting 1]", DialogResult.Yes),
                Ui.Gone<Day_List>(),
                Do(ps =>
                {
                    Assert.True(Ui.Get<CheckBox[]>(ps, "PS_Enable")[4].Checked);
                    Assert.Contains("06:00", Row(ps, 4));
                }),
                Save, Yes);

            PeriodSetting stored = Form1.schedule[0].m_Season[0].m_PS[0];
            // The stored setting is a distinct object holding the copied values.
            Assert.NotSame(copied, stored);
            Assert.Equal(99, stored.m_iInteger[4]);
            Assert.True(stored.m_bUsed && stored.m_bCheck_Period[4]);
        }
    }
}
