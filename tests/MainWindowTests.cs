/*
 * Checks the main window's file round trip and season controls. Saving writes each schedule to a
 * Schedules folder beside the test binaries, a new window loads them when shown, a file that is
 * not XML stops loading at that schedule with a message, and an unwritable folder is reported. The
 * constructor and Dispose remove that folder, or a file in its place, and the constructor also
 * resets the schedules in memory.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Schedule_in_PAC.Tests
{
    public class MainWindowTests : IDisposable
    {
        static readonly string Folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schedules");

        public MainWindowTests()
        {
            // Cleans up first as well, in case an earlier run stopped before Dispose.
            Dispose();
            Ui.New_Schedules();
        }

        public void Dispose()
        {
            if (Directory.Exists(Folder))
                Directory.Delete(Folder, true);
            if (File.Exists(Folder))
                File.Delete(Folder);
        }

        [Fact]
        public void Saved_schedules_are_loaded_at_the_next_start()
        {
            Form1 main = new Form1();
            Season sea = Form1.schedule[1].m_Season[2];
            sea.m_bTotalEnable = true;
            sea.m_From = new DateTime(2026, 3, 1);
            sea.m_To = new DateTime(2026, 5, 31);
            sea.m_PS[4].m_iInteger[7] = 42;
            sea.m_SD.m_Date[0] = new DateTime(2026, 4, 2);
            sea.m_SD.m_bDate_modified[0] = true;
            Form1.schedule[9].name = "Plant";
            Form1.schedule[9].m_Season[0].m_PS[0].m_dReal[14] = 2.5;
            Ui.Call(main, "Btn_Save_Click", null, EventArgs.Empty);

            // Memory is reset before the second window, so the asserted values can only come from
            // the saved files.
            Ui.New_Schedules();
            Form1 next = new Form1();
            next.Show();
            // Loading goes on after Show returns, so events are pumped until schedule 10's name
            // arrives, giving up after 100 rounds.
            for (int i = 0; i < 100 && Form1.schedule[9].name != "Plant"; i++)
                Application.DoEvents();

            sea = Form1.schedule[1].m_Season[2];
            Assert.True(sea.m_bTotalEnable);
            Assert.Equal(new DateTime(2026, 3, 1), sea.m_From);
            Assert.Equal(new DateTime(2026, 5, 31), sea.m_To);
            Assert.Equal(42, sea.m_PS[4].m_iInteger[7]);
            Assert.Equal(new DateTime(2026, 4, 2), sea.m_SD.m_Date[0]);
            Assert.True(sea.m_SD.m_bDate_modified[0]);
            Assert.Equal(2.5, Form1.schedule[9].m_Season[0].m_PS[0].m_dReal[14]);
            Assert.Equal("Plant", Ui.Get<ListBox>(next, "List_Schedule").Items[9]);
            // A finished load leaves Progress_Status at 0 and StageFinish unsignalled.
            Assert.Equal(0, Form1.Progress_Status);
            Assert.False(Form1.StageFinish.WaitOne(0, false));
            next.Close();
        }

        [Theory]
        [InlineData(1)]
        [InlineData(3)]
        public void Load_stops_at_a_file_that_is_not_xml_and_names_it(int bad)
        {
            Form1 main = new Form1();
            for (int i = 0; i < 10; i++)
                Form1.schedule[i].m_Season[1].m_PS[1].m_iInteger[0] = i + 1;
            Ui.Call(main, "Btn_Save_Click", null, EventArgs.Empty);
            File.WriteAllText(Path.Combine(Folder, "Schedule" + bad + ".xml"), "not xml");

            Ui.New_Schedules();
            using (new Driver(() => Ui.Answer("Schedule " + bad + " can't be loaded", DialogResult.OK)))
            {
                Ui.Call(main, "Form1_Shown", null, EventArgs.Empty);
            }

            // For bad = 3, Schedule3.xml is index 2: indexes 0 and 1 load markers 1 and 2, while
            // index 2 and every later one keep the reset value 0, so loading stops at the bad
            // file.
            for (int i = 0; i < 10; i++)
                Assert.Equal(i < bad - 1 ? i + 1 : 0, Form1.schedule[i].m_Season[1].m_PS[1].m_iInteger[0]);
            Assert.Equal(0, Form1.Progress_Status);
        }

        [Fact]
        public void Save_that_cannot_write_names_the_schedule()
        {
            // A file where the folder should be makes saving the first schedule fail.
            File.WriteAllText(Folder, "a file where the folder goes");
            using (new Driver(() => Ui.Answer("Schedule 1 can't be saved", DialogResult.OK)))
            {
                Ui.Call(new Form1(), "Btn_Save_Click", null, EventArgs.Empty);
            }
            Assert.Equal(0, Form1.Progress_Status);
        }

        [Fact]
        public void Season_controls_store_and_show_the_chosen_season()
        {
            Form1 main = new Form1();
            CheckBox enable = Ui.Get<CheckBox>(main, "Chk_Enable");
            CheckBox every_year = Ui.Get<CheckBox>(main, "Chk_EveryYear");
            DateTimePicker from = Ui.Get<DateTimePicker>(main, "Dtp_From");
            DateTimePicker to = Ui.Get<DateTimePicker>(main, "Dtp_To");
            ListBox season = Ui.Get<ListBox>(main, "List_Season");
            Ui.Get<ListBox>(main, "List_Schedule").SelectedIndex = 4;
            season.SelectedIndex = 3;
            enable.Checked = true;
            from.Value = new DateTime(2026, 12, 1);
            to.Value = new DateTime(2027, 2, 28);
            // Unticking every year is stored as m_bWithYear true, the opposite sense.
            every_year.Checked = false;

            Season sea = Form1.schedule[4].m_Season[3];
            Assert.Equal(4, Form1.Cur_Schedule);
            Assert.Equal(3, Form1.Cur_Season);
            Assert.True(sea.m_bTotalEnable);
            Assert.Equal(new DateTime(2026, 12, 1), sea.m_From);
            Assert.Equal(new DateTime(2027, 2, 28), sea.m_To);
            Assert.True(sea.m_bWithYear);

            // Always shows its own values and disables the date and every-year controls, whose
            // tick box reads checked.
            season.SelectedIndex = 0;
            Assert.False(enable.Checked);
            Assert.True(every_year.Checked);
            Assert.False(from.Enabled || to.Enabled || every_year.Enabled);
            Assert.False(Form1.schedule[4].m_Season[0].m_bTotalEnable);

            season.SelectedIndex = 3;
            Assert.True(enable.Checked && from.Enabled);
            Assert.False(every_year.Checked);
            Assert.Equal(new DateTime(2027, 2, 28), to.Value);
        }
    }
}
