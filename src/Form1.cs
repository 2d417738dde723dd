/*
 * Main window holding ten schedules in the static schedule array, which other forms reach through
 * the static Cur_Schedule, Cur_Season and Cur_Day fields and the saved window geometry. On Shown
 * and on Save, Run_Stage starts a worker thread while a modal Progress dialog is open; the worker
 * reads or writes one XML file per schedule. After the worker joins, Show_Schedule refreshes the
 * lists. Choosing a schedule or season copies that season into the controls through Show_Season
 * with can_trigger off. Editing a control copies all of them back through Season_Changed. Static
 * helpers format, compare and sort dates with or without the year.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Schedule_in_PAC
{
    /// <summary>
    /// The main window: holds the ten schedules that the editors work on, loads them at the start
    /// and saves them, one XML file a schedule in the folder Schedules beside the program.
    /// </summary>
    public class Form1 : System.Windows.Forms.Form
    {
        #region Shared Data
        public static Target[] schedule = new Target[10];
        /// <summary>
        /// These are the indexes of the selected schedule and season that every handler uses to
        /// find the season being edited. Both start at 0, which matches the first selection made by
        /// Show_Schedule.
        /// </summary>
        public static int Cur_Schedule, Cur_Season, Cur_Day;
        /// <summary>
        /// Set to (i + 1) * 10 once schedule i is loaded or saved; Progress shows each step and
        /// closes at 100, and its Closing handler sets it back to 0.
        /// </summary>
        public static volatile int Progress_Status;
        /// <summary>
        /// Set only when a load or save stops early; Progress then closes.
        /// </summary>
        public static AutoResetEvent StageFinish = new AutoResetEvent(false);
        /// <summary>
        /// The main window's size and position are copied here just before the holiday dialog
        /// opens, into public static fields other forms can read.
        /// </summary>
        public static int _Width, _Height, _X, _Y;

        /// <summary>
        /// The folder is built from the program's base directory, not the working directory, so the
        /// files do not depend on where the program is started.
        /// </summary>
        private static string m_Folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schedules");
        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label Lab_Schedule;
        private System.Windows.Forms.ListBox List_Schedule;
        private System.Windows.Forms.Label Lab_Season;
        private System.Windows.Forms.ListBox List_Season;
        private System.Windows.Forms.CheckBox Chk_Enable;
        private System.Windows.Forms.Label Lab_From;
        private System.Windows.Forms.DateTimePicker Dtp_From;
        private System.Windows.Forms.Label Lab_To;
        private System.Windows.Forms.DateTimePicker Dtp_To;
        private System.Windows.Forms.CheckBox Chk_EveryYear;
        private System.Windows.Forms.Button Btn_PS_0;
        private System.Windows.Forms.Button Btn_PS_1;
        private System.Windows.Forms.Button Btn_PS_2;
        private System.Windows.Forms.Button Btn_PS_3;
        private System.Windows.Forms.Button Btn_PS_4;
        private System.Windows.Forms.Button Btn_Holiday;
        private System.Windows.Forms.Button Btn_Save;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Lab_Schedule = new System.Windows.Forms.Label();
            this.List_Schedule = new System.Windows.Forms.ListBox();
            this.Lab_Season = new System.Windows.Forms.Label();
            this.List_Season = new System.Windows.Forms.ListBox();
            this.Chk_Enable = new System.Windows.Forms.CheckBox();
            this.Lab_From = new System.Windows.Forms.Label();
            this.Dtp_From = new System.Windows.Forms.DateTimePicker();
            this.Lab_To = new System.Windows.Forms.Label();
            this.Dtp_To = new System.Windows.Forms.DateTimePicker();
            this.Chk_EveryYear = new System.Windows.Forms.CheckBox();
            this.Btn_PS_0 = new System.Windows.Forms.Button();
            this.Btn_PS_1 = new System.Windows.Forms.Button();
            this.Btn_PS_2 = new System.Windows.Forms.Button();
            this.Btn_PS_3 = new System.Windows.Forms.Button();
            this.Btn_PS_4 = new System.Windows.Forms.Button();
            this.Btn_Holiday = new System.Windows.Forms.Button();
            this.Btn_Save = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // Lab_Schedule
            // 
            this.Lab_Schedule.Location = new System.Drawing.Point(8, 8);
            this.Lab_Schedule.Name = "Lab_Schedule";
            this.Lab_Schedule.Size = new System.Drawing.Size(130, 18);
            this.Lab_Schedule.Text = "Schedule";
            // 
            // List_Schedule
            // 
            this.List_Schedule.Location = new System.Drawing.Point(8, 28);
            this.List_Schedule.Name = "List_Schedule";
            this.List_Schedule.Size = new System.Drawing.Size(130, 186);
            this.List_Schedule.TabIndex = 0;
            this.List_Schedule.SelectedIndexChanged += new System.EventHandler(this.List_SelectedIndexChanged);
            // 
            // Lab_Season
            // 
            this.Lab_Season.Location = new System.Drawing.Point(148, 8);
            this.Lab_Season.Name = "Lab_Season";
            this.Lab_Season.Size = new System.Drawing.Size(150, 18);
            this.Lab_Season.Text = "Season";
            // 
            // List_Season
            // 
            this.List_Season.Location = new System.Drawing.Point(148, 28);
            this.List_Season.Name = "List_Season";
            this.List_Season.Size = new System.Drawing.Size(150, 82);
            this.List_Season.TabIndex = 1;
            this.List_Season.SelectedIndexChanged += new System.EventHandler(this.List_SelectedIndexChanged);
            // 
            // Chk_Enable
            // 
            this.Chk_Enable.Location = new System.Drawing.Point(148, 116);
            this.Chk_Enable.Name = "Chk_Enable";
            this.Chk_Enable.Size = new System.Drawing.Size(150, 20);
            this.Chk_Enable.TabIndex = 2;
            this.Chk_Enable.Text = "Enable";
            this.Chk_Enable.CheckedChanged += new System.EventHandler(this.Season_Changed);
            // 
            // Lab_From
            // 
            this.Lab_From.Location = new System.Drawing.Point(148, 145);
            this.Lab_From.Name = "Lab_From";
            this.Lab_From.Size = new System.Drawing.Size(40, 18);
            this.Lab_From.Text = "From";
            // 
            // Dtp_From
            // 
            this.Dtp_From.CustomFormat = "yyyy/MM/dd";
            this.Dtp_From.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.Dtp_From.Location = new System.Drawing.Point(190, 142);
            this.Dtp_From.Name = "Dtp_From";
            this.Dtp_From.Size = new System.Drawing.Size(108, 23);
            this.Dtp_From.TabIndex = 3;
            this.Dtp_From.ValueChanged += new System.EventHandler(this.Season_Changed);
            // 
            // Lab_To
            // 
            this.Lab_To.Location = new System.Drawing.Point(148, 174);
            this.Lab_To.Name = "Lab_To";
            this.Lab_To.Size = new System.Drawing.Size(40, 18);
            this.Lab_To.Text = "To";
            // 
            // Dtp_To
            // 
            this.Dtp_To.CustomFormat = "yyyy/MM/dd";
            this.Dtp_To.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.Dtp_To.Location = new System.Drawing.Point(190, 171);
            this.Dtp_To.Name = "Dtp_To";
            this.Dtp_To.Size = new System.Drawing.Size(108, 23);
            this.Dtp_To.TabIndex = 4;
            this.Dtp_To.ValueChanged += new System.EventHandler(this.Season_Changed);
            // 
            // Chk_EveryYear
            // 
            this.Chk_EveryYear.Location = new System.Drawing.Point(148, 200);
            this.Chk_EveryYear.Name = "Chk_EveryYear";
            this.Chk_EveryYear.Size = new System.Drawing.Size(150, 20);
            this.Chk_EveryYear.TabIndex = 5;
            this.Chk_EveryYear.Text = "Every year";
            this.Chk_EveryYear.CheckedChanged += new System.EventHandler(this.Season_Changed);
            // 
            // Btn_PS_0
            // 
            this.Btn_PS_0.Location = new System.Drawing.Point(310, 28);
            this.Btn_PS_0.Name = "Btn_PS_0";
            this.Btn_PS_0.Size = new System.Drawing.Size(102, 28);
            this.Btn_PS_0.TabIndex = 6;
            this.Btn_PS_0.Click += new System.EventHandler(this.Btn_PS_Click);
            // 
            // Btn_PS_1
            // 
            this.Btn_PS_1.Location = new System.Drawing.Point(310, 62);
            this.Btn_PS_1.Name = "Btn_PS_1";
            this.Btn_PS_1.Size = new System.Drawing.Size(102, 28);
            this.Btn_PS_1.TabIndex = 7;
            this.Btn_PS_1.Click += new System.EventHandler(this.Btn_PS_Click);
            // 
            // Btn_PS_2
            // 
            this.Btn_PS_2.Location = new System.Drawing.Point(310, 96);
            this.Btn_PS_2.Name = "Btn_PS_2";
            this.Btn_PS_2.Size = new System.Drawing.Size(102, 28);
            this.Btn_PS_2.TabIndex = 8;
            this.Btn_PS_2.Click += new System.EventHandler(this.Btn_PS_Click);
            // 
            // Btn_PS_3
            // 
            this.Btn_PS_3.Location = new System.Drawing.Point(310, 130);
            this.Btn_PS_3.Name = "Btn_PS_3";
            this.Btn_PS_3.Size = new System.Drawing.Size(102, 28);
            this.Btn_PS_3.TabIndex = 9;
            this.Btn_PS_3.Click += new System.EventHandler(this.Btn_PS_Click);
            // 
            // Btn_PS_4
            // 
            this.Btn_PS_4.Location = new System.Drawing.Point(310, 164);
            this.Btn_PS_4.Name = "Btn_PS_4";
            this.Btn_PS_4.Size = new System.Drawing.Size(102, 28);
            this.Btn_PS_4.TabIndex = 10;
            this.Btn_PS_4.Click += new System.EventHandler(this.Btn_PS_Click);
            // 
            // Btn_Holiday
            // 
            this.Btn_Holiday.Location = new System.Drawing.Point(310, 198);
            this.Btn_Holiday.Name = "Btn_Holiday";
            this.Btn_Holiday.Size = new System.Drawing.Size(102, 28);
            this.Btn_Holiday.TabIndex = 11;
            this.Btn_Holiday.Click += new System.EventHandler(this.Btn_Holiday_Click);
            // 
            // Btn_Save
            // 
            this.Btn_Save.Location = new System.Drawing.Point(8, 232);
            this.Btn_Save.Name = "Btn_Save";
            this.Btn_Save.Size = new System.Drawing.Size(102, 31);
            this.Btn_Save.TabIndex = 12;
            this.Btn_Save.Text = "Save";
            this.Btn_Save.Click += new System.EventHandler(this.Btn_Save_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(420, 270);
            this.Controls.Add(this.Btn_Save);
            this.Controls.Add(this.Btn_Holiday);
            this.Controls.Add(this.Btn_PS_4);
            this.Controls.Add(this.Btn_PS_3);
            this.Controls.Add(this.Btn_PS_2);
            this.Controls.Add(this.Btn_PS_1);
            this.Controls.Add(this.Btn_PS_0);
            this.Controls.Add(this.Chk_EveryYear);
            this.Controls.Add(this.Dtp_To);
            this.Controls.Add(this.Lab_To);
            this.Controls.Add(this.Dtp_From);
            this.Controls.Add(this.Lab_From);
            this.Controls.Add(this.Chk_Enable);
            this.Controls.Add(this.List_Season);
            this.Controls.Add(this.Lab_Season);
            this.Controls.Add(this.List_Schedule);
            this.Controls.Add(this.Lab_Schedule);
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "Schedule-Control Utility";
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.ResumeLayout(false);

        }
        #endregion

        #region Declare Variables
        /// <summary>
        /// The position of a button in this array is the m_PS slot that its dialog result is
        /// written to.
        /// </summary>
        Button[] Btn_PS;
        /// <summary>
        /// Mutes Season_Changed while the controls are loaded from a season.
        /// </summary>
        bool can_trigger;
        /// <summary>
        /// Set by a load or save worker that stops early, for the message shown afterwards.
        /// </summary>
        string m_sError;
        #endregion

        #region Construction
        /// <summary>
        /// Every slot gets a default named schedule before any load, so the array never holds null,
        /// and a schedule with no file keeps these defaults.
        /// </summary>
        static Form1()
        {
            for (int i = 0; i < 10; i++)
            {
                schedule[i] = New_Schedule(i);
            }
        }

        public Form1()
        {
            InitializeComponent();

            // The array order matches the control names, so Btn_PS_2 maps to index 2 in
            // Btn_PS_Click.
            Btn_PS = new Button[5] { Btn_PS_0, Btn_PS_1, Btn_PS_2, Btn_PS_3, Btn_PS_4 };
            for (int i = 0; i < 5; i++)
            {
                Btn_PS[i].Text = Target.m_PeriodSetting_name[i];
                List_Season.Items.Add(Target.m_Season_name[i]);
            }
            // Index 3 is the same value that Btn_Holiday_Click stores in Cur_Day.
            Btn_Holiday.Text = Target.m_Day_name[3];
            for (int i = 0; i < 10; i++)
            {
                List_Schedule.Items.Add(schedule[i].name);
            }
            // can_trigger is still false here, so the lists can be filled and selected without
            // Season_Changed writing anything. The defaults are shown until the load on Shown
            // replaces them.
            Show_Schedule();
        }

        private static Target New_Schedule(int index)
        {
            Target tar = new Target();
            // Indexes 0 to 9 give "Schedule 1" to "Schedule 10".
            tar.name = "Schedule " + (index + 1);
            return tar;
        }
        #endregion

        #region Event Handler
        private void Form1_Shown(object sender, EventArgs e)
        {
            // The load starts once the window is shown, so the Progress dialog opens over a
            // visible main window.
            Run_Stage(Progress_State.Load);
        }

        private void Btn_Save_Click(object sender, EventArgs e)
        {
            Run_Stage(Progress_State.Save);
        }

        private void List_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The handler ignores changes while Show_Schedule sets the lists, and while either
            // list has no selection (-1).
            if (!can_trigger || List_Schedule.SelectedIndex < 0 || List_Season.SelectedIndex < 0)
                return;
            Cur_Schedule = List_Schedule.SelectedIndex;
            Cur_Season = List_Season.SelectedIndex;
            Show_Season();
        }

        private void Season_Changed(object sender, EventArgs e)
        {
            if (!can_trigger)
                return;
            // Every control is written back on any single change, so all the controls must already
            // show this season, which Show_Season ensures.
            Season sea = schedule[Cur_Schedule].m_Season[Cur_Season];
            sea.m_bTotalEnable = Chk_Enable.Checked;
            sea.m_From = Dtp_From.Value.Date;
            sea.m_To = Dtp_To.Value.Date;
            // The flag is inverted: "Every year" checked means the season's dates are stored
            // without the year.
            sea.m_bWithYear = !Chk_EveryYear.Checked;
        }

        private void Btn_PS_Click(object sender, EventArgs e)
        {
            // Both handlers share this method, and the sender's position (0 to 4) picks both the
            // dialog's setting and the slot.
            int index = Array.IndexOf(Btn_PS, sender);
            Period_Setting ps = new Period_Setting(index);
            // Only Yes stores the result; any other result leaves the slot as it was.
            if (ps.ShowDialog() == DialogResult.Yes)
            {
                schedule[Cur_Schedule].m_Season[Cur_Season].m_PS[index] = ps.for_return;
            }
            // A form shown with ShowDialog is not disposed when it closes, hence the explicit
            // Dispose.
            ps.Dispose();
        }

        private void Btn_Holiday_Click(object sender, EventArgs e)
        {
            Season sea = schedule[Cur_Schedule].m_Season[Cur_Season];
            Cur_Day = 3;
            _Width = this.Width;
            _Height = this.Height;
            _X = this.Location.X;
            _Y = this.Location.Y;
            // The dialog gets the season's year flag, range and current m_SD, and m_SD is replaced
            // only when it returns Yes.
            Holiday3 hol = new Holiday3(sea.m_bWithYear, sea.m_From, sea.m_To, sea.m_SD);
            if (hol.ShowDialog() == DialogResult.Yes)
            {
                sea.m_SD = hol.for_return;
            }
            hol.Dispose();
        }
        #endregion

        #region Load and Save
        /// <summary>
        /// Runs the load or save worker while the Progress dialog shows its steps.
        /// </summary>
        private void Run_Stage(Progress_State state)
        {
            // The error is cleared so that a message appears only for a failure in this run.
            m_sError = null;
            // The worker writes the schedule array, Progress_Status and StageFinish while the UI
            // thread is blocked in ShowDialog below.
            Thread worker = new Thread(state == Progress_State.Load ? new ThreadStart(Thread_Load_Func) : new ThreadStart(Thread_Save_Func));
            worker.Start();
            Progress pro = new Progress(state);
            pro.ShowDialog();
            pro.Dispose();
            // Join makes sure the worker has returned before m_sError and the schedules are read
            // on this thread.
            worker.Join();
            if (m_sError != null)
            {
                MessageBox.Show(m_sError, this.Text);
            }
            // Refreshes the list names and season controls after either stage; after a failed
            // load, the schedules read so far are shown.
            Show_Schedule();
        }

        private static string Schedule_File(int index)
        {
            // For example, index 0 gives Schedules\Schedule1.xml in the base directory.
            return Path.Combine(m_Folder, "Schedule" + (index + 1) + ".xml");
        }

        private void Thread_Load_Func()
        {
            // One serializer is built for Target and reused for all ten files.
            XmlSerializer xs = new XmlSerializer(typeof(Target));
            for (int i = 0; i < 10; i++)
            {
                try
                {
                    // A missing file is not an error: that slot is reset to its default schedule.
                    if (File.Exists(Schedule_File(i)))
                    {
                        using (FileStream fs = File.OpenRead(Schedule_File(i)))
                        {
                            schedule[i] = (Target)xs.Deserialize(fs);
                        }
                    }
                    else
                    {
                        schedule[i] = New_Schedule(i);
                    }
                }
                catch (Exception ex)
                {
                    // The loop stops at the first failure. Earlier slots keep what was just
                    // loaded, and this and later slots keep their previous contents.
                    m_sError = "Schedule " + (i + 1) + " can't be loaded from " + Schedule_File(i) + ": " + ex.Message;
                    StageFinish.Set();
                    // The Load dialog polls StageFinish only once a first step is reported.
                    if (Progress_Status == 0)
                        Progress_Status = 1;
                    return;
                }
                // For example, after the third schedule (i = 2) the value is 30, and after the
                // tenth it is 100.
                Progress_Status = (i + 1) * 10;
            }
        }

        private void Thread_Save_Func()
        {
            XmlSerializer xs = new XmlSerializer(typeof(Target));
            for (int i = 0; i < 10; i++)
            {
                try
                {
                    // CreateDirectory does nothing when the folder exists, so calling it on every
                    // pass is harmless.
                    Directory.CreateDirectory(m_Folder);
                    // File.Create overwrites an existing file with the new XML.
                    using (FileStream fs = File.Create(Schedule_File(i)))
                    {
                        xs.Serialize(fs, schedule[i]);
                    }
                }
                catch (Exception ex)
                {
                    // Files before this one have already been written; this file and later ones
                    // are skipped.
                    m_sError = "Schedule " + (i + 1) + " can't be saved to " + Schedule_File(i) + ": " + ex.Message;
                    StageFinish.Set();
                    return;
                }
                Progress_Status = (i + 1) * 10;
            }
        }
        #endregion

        #region Show
        private void Show_Schedule()
        {
            // Setting SelectedIndex below raises List_SelectedIndexChanged, which must not run
            // Show_Season while only one list has been updated.
            can_trigger = false;
            for (int i = 0; i < 10; i++)
            {
                // Items are replaced in place, which relies on the ten entries added in the
                // constructor.
                List_Schedule.Items[i] = schedule[i].name;
            }
            List_Schedule.SelectedIndex = Cur_Schedule;
            List_Season.SelectedIndex = Cur_Season;
            can_trigger = true;
            // Show_Season is called once, after both lists hold the current indexes.
            Show_Season();
        }

        private void Show_Season()
        {
            Season sea = schedule[Cur_Schedule].m_Season[Cur_Season];
            can_trigger = false;
            Chk_Enable.Checked = sea.m_bTotalEnable;
            // Setting these raises ValueChanged. Without can_trigger off, Season_Changed would
            // copy the other controls, still showing the previous season, into this one.
            Dtp_From.Value = sea.m_From;
            Dtp_To.Value = sea.m_To;
            Chk_EveryYear.Checked = !sea.m_bWithYear;
            // Season 0 has no editable dates or year option; only Enable can change there.
            Dtp_From.Enabled = Dtp_To.Enabled = Chk_EveryYear.Enabled = (Cur_Season != 0);
            can_trigger = true;
        }
        #endregion

        #region Date Utility
        public static string Date_Proc(DateTime date, bool WithYear)
        {
            // The invariant culture keeps "/" as the separator whatever the user's date settings
            // are.
            return date.ToString(WithYear ? "yyyy/MM/dd" : "MM/dd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// True when a comes before b; without the year only month and day count.
        /// </summary>
        public static bool Date_Smaller(DateTime a, DateTime b, bool WithYear)
        {
            // When WithYear is true, the time of day is ignored by comparing .Date.
            if (WithYear)
                return a.Date < b.Date;
            // Without the year, a December day is never smaller than a January day even if the
            // January day is in a later year, because only month and then day are compared.
            return a.Month < b.Month || (a.Month == b.Month && a.Day < b.Day);
        }

        /// <summary>
        /// Selection sort of the first n dates, earliest first; each slot in index moves with its
        /// date.
        /// </summary>
        public static void Date_Selection_Sort(DateTime[] date, int[] index, int n)
        {
            Selection_Sort(date, index, n, true);
        }

        public static void Date_Selection_Sort_No_Year(DateTime[] date, int[] index, int n)
        {
            Selection_Sort(date, index, n, false);
        }

        private static void Selection_Sort(DateTime[] date, int[] index, int n, bool WithYear)
        {
            // The loop makes n - 1 passes, so n of 0 or 1 leaves both arrays unchanged. Only the
            // first n entries are sorted, and both arrays need at least n entries.
            for (int i = 0; i < n - 1; i++)
            {
                int min = i;
                for (int j = i + 1; j < n; j++)
                {
                    // A strict comparison means the first of several equal minimums is chosen.
                    if (Date_Smaller(date[j], date[min], WithYear))
                        min = j;
                }
                // The swap also runs when min equals i, which leaves the entries in place.
                DateTime d = date[i];
                date[i] = date[min];
                date[min] = d;
                // If index starts as 0 to n - 1, index[k] afterwards holds the original position
                // of date[k].
                int k = index[i];
                index[i] = index[min];
                index[min] = k;
            }
        }
        #endregion
    }
}
