/*
 * Edits a working copy of one Special_Day's list of up to 50 dates. Each date can be enabled and
 * assigned one of five period settings. The used slots in for_return's parallel arrays are kept as
 * a leading run. Each list row is tagged with its two-digit slot number, so GetNo can map a row
 * back to its slot under any sort order. Add, delete, enable toggles and period changes update the
 * slot arrays and the running counts Sch_Day_Num and En_Dis. List_Modify then rewrites every row
 * in the current sort mode, and SelectExistedDate reselects the affected slot.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace Schedule_in_PAC
{
	public class Holiday3 : System.Windows.Forms.Form
	{
        /// <summary>
        /// Season range shown in the header and used to bound the calendar; both default to today
        /// until the constructor replaces them.
        /// </summary>
        private DateTime From = System.DateTime.Today;
        private DateTime To = System.DateTime.Today;
        /// <summary>
        /// Slot capacity of the Special_Day arrays; List_text writes the slot number as two digits
        /// and GetNo reads two characters back, which only works while this stays below 100.
        /// </summary>
        private const int MaxDateNum = 50;
        /// <summary>
        /// Working copy that every handler edits; the constructor fills it from the passed
        /// Special_Day through Special_Day.copy.
        /// </summary>
        public Special_Day for_return;
        /// <summary>
        /// The inverse of the constructor's WithYear; it is passed as !Every_Year to
        /// Form1.Date_Proc, selects the _No_Year sort helpers, and makes the calendar range ignore
        /// the years of From and To.
        /// </summary>
        private bool Every_Year;
        /// <summary>
        /// Cleared while the selection handler loads a slot into the checkbox and combo box, so
        /// their change handlers do not treat that load as a user edit and miscount.
        /// </summary>
        private bool can_trigger = true;

        /// <summary>
        /// Row position of the current selection, which differs from the slot once the list is
        /// sorted.
        /// </summary>
        private int ListIndex;
        /// <summary>
        /// Slot index of the selected row, taken from the row's number rather than its position.
        /// </summary>
        private int DateIndex;
        /// <summary>
        /// Date picked by the calendar for Add; the default DateTime value means no date was
        /// picked.
        /// </summary>
        private DateTime Date_To_Add;
        /// <summary>
        /// Current sort mode; SortByDate reads this field directly, so List_Modify must be called
        /// with this same value.
        /// </summary>
        private SortMode g_sortmode;
        /// <summary>
        /// Number of used slots, recounted from the flags in List_Modify.
        /// </summary>
        private int DateCount;
        /// <summary>
        /// Per period-setting date and slot arrays built by SortByDate for Schedule_No mode, one
        /// array for each of the five settings.
        /// </summary>
        private DateTime[][] ddtemp = new DateTime[5][];
        private int[][] iitemp = new int[5][];
        /// <summary>
        /// Date and slot arrays for Date mode, or for the enabled dates in Enable mode; itemp ends
        /// up as the display order of slots.
        /// </summary>
        private DateTime[] dtemp;
        /// <summary>
        /// Date and slot arrays for the disabled dates in Enable mode.
        /// </summary>
        private DateTime[] dtemp2;
        private int[] itemp;
        private int[] itemp2;
        /// <summary>
        /// Count of used slots per period setting, indexed by m_iPS; SortByDate sizes its arrays
        /// from it.
        /// </summary>
        private int[] Sch_Day_Num;
        /// <summary>
        /// Count of enabled slots in [0] and disabled slots in [1]; they must add up to DateCount
        /// and match the m_bCheck_Date flags.
        /// </summary>
        private int[] En_Dis = new int[2];

        /// <summary>
        /// Copies of Form1's current schedule and season indexes, used to look up which period
        /// settings are in use.
        /// </summary>
        private int sch, sea, day;

        private System.ComponentModel.IContainer components = null;
        private Label Lab_Title;
        private Button Btn_Save;
        private Label label2;
        private Button Btn_Clear;
        private Button Btn_Exit;
        private Label Lab_Date_From;
        private Label Lab_Date_To;
        private Label label5;
        private ListBox List_DayList;
        private ComboBox comboBox1;
        private TextBox textBox1;
        private Label label4;
        private Button Btn_Delete;
        private Button Btn_ShowDate;
        private CheckBox checkBox1;
        private Button Btn_SortByDate;
        private Button Btn_SortBySchedule;
        private Button Btn_Add;
        private Panel panel1;
        private Button Btn_SortByNo;
        private Button Btn_SortByEnable;
        private Label label1;
        private Label label3;

		/// <summary>
		/// Only builds the controls; for_return stays null, so the handlers need the four-argument
		/// constructor.
		/// </summary>
		public Holiday3()
		{
            InitializeComponent();
		}

        /// <summary>
        /// Loads SD into for_return, fills the list in slot order and sets the counts. With
        /// WithYear false, From and To are treated as yearly dates.
        /// </summary>
        public Holiday3(bool WithYear, DateTime From, DateTime To, Special_Day SD)
        {
            InitializeComponent();
            this.AutoScroll = false;

            sch = Form1.Cur_Schedule;
            sea = Form1.Cur_Season;
            day = Form1.Cur_Day;

            panel1.BackColor = Color.FromArgb(120, 120, 120);

            // Wired here rather than in InitializeComponent, alongside the sort buttons below.
            List_DayList.SelectedIndexChanged += new EventHandler(List_DayList_SelectedIndexChanged);

            // Centres on Form1's area; the assignment further down replaces this position.
            this.Location = new Point(((Form1._Width - this.Width) / 2) + Form1._X, ((Form1._Height - this.Height) / 2) + Form1._Y);
            this.From = From;
            this.To = To;
            
            this.Every_Year = !WithYear;

            Lab_Title.Text = Form1.schedule[Form1.Cur_Schedule].name + " > "
                + Target.m_Season_name[Form1.Cur_Season] + " > " + Target.m_Day_name[3];
            Lab_Title.BackColor = Color.CadetBlue;
            Lab_Title.ForeColor = Color.White;
            Lab_Date_From.ForeColor = Lab_Date_To.ForeColor = label5.ForeColor = label1.ForeColor = Color.Red;
            this.Text = "Setting";

            // Season 0 has no date range, so the range labels are hidden and label5 is widened to
            // read "Always" across the full form width.
            if (Form1.Cur_Season != 0)
            {
                Lab_Date_From.Visible = true;
                Lab_Date_To.Visible = true;
                label5.Visible = true;
                Lab_Date_From.Text = Form1.Date_Proc(From, WithYear);
                Lab_Date_To.Text = Form1.Date_Proc(To, WithYear);
                label1.Visible = Every_Year;
            }
            else
            {
                Lab_Date_From.Visible = false;
                Lab_Date_To.Visible = false;
                label1.Visible = false;
                label5.Location = new Point(0, label5.Location.Y);
                label5.Size = new Size(503, label5.Size.Height);
                label5.Text = "Always";
                label5.ForeColor = Color.Red;
            }

            // Item i stands for period setting i, the same value stored in m_iPS and used as
            // comboBox1.SelectedIndex; " *" marks settings whose m_bUsed is set for this schedule
            // and season.
            for (int i = 0; i < 5; i++)
            {
                comboBox1.Items.Add(Target.m_PeriodSetting_name[i] + (Form1.schedule[sch].m_Season[sea].m_PS[i].m_bUsed ? " *" : ""));
            }

            for_return = new Special_Day();
            Special_Day.copy(ref for_return, SD);

            g_sortmode = SortMode.No;

            Sch_Day_Num = new int[5];

            // Used slots form a leading run, so the scan stops at the first unset m_bDate_modified
            // flag; each row's number is its slot index plus one.
            for (int i = 0; i < MaxDateNum; i++)
            {
                if (for_return.m_bDate_modified[i] == false) break;

                DateCount++;
                Sch_Day_Num[for_return.m_iPS[i]]++;

                List_DayList.Items.Add(List_text(i));

                if (for_return.m_bCheck_Date[i] == true) En_Dis[0]++;
            }

            // Every used slot that is not enabled counts as disabled.
            En_Dis[1] = DateCount - En_Dis[0];

            Date_To_Add = new DateTime();

            Btn_SortByNo.Click += new EventHandler(Btn_Sort_Click);
            Btn_SortByEnable.Click += new EventHandler(Btn_Sort_Click);
            Btn_SortByDate.Click += new EventHandler(Btn_Sort_Click);
            Btn_SortBySchedule.Click += new EventHandler(Btn_Sort_Click);

            // Recentres the form on the primary screen's working area, replacing the position set
            // from Form1 above.
            Rectangle InitialScreenBounds =
            System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
            this.Location = new Point((InitialScreenBounds.Width - this.Width) / 2,
                (InitialScreenBounds.Height - this.Height) / 2);

            // Nothing is selected after loading, so the edit controls start disabled until a row
            // is picked.
            if (List_DayList.SelectedItem == null)
            {
                Btn_Delete.Enabled = checkBox1.Enabled = comboBox1.Enabled = Btn_ShowDate.Enabled = false;
            }

            // Shifts the sort buttons to line up with the date column, whose width depends on
            // whether years are shown.
            if (Every_Year == false)
            {
                Btn_SortByDate.Location = new Point(Btn_SortByDate.Location.X + 13, Btn_SortByDate.Location.Y);
            }
            else
            {
                Btn_SortByDate.Size = new Size(Btn_SortByDate.Size.Width - 10, Btn_SortByDate.Size.Height);
                Btn_SortByDate.Location = new Point(Btn_SortByDate.Location.X + 5, Btn_SortByDate.Location.Y);
                Btn_SortBySchedule.Location = new Point(Btn_SortBySchedule.Location.X - 40, Btn_SortBySchedule.Location.Y);
            }

            // A monospaced font keeps the fixed-width columns from List_text lined up.
            List_DayList.Font = new Font(FontFamily.GenericMonospace, 10, FontStyle.Regular);
        }

        /// <summary>
        /// Loads the selected row's slot into the side panel, or disables the panel when nothing is
        /// selected.
        /// </summary>
        private void List_DayList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (List_DayList.SelectedItem == null)
            {
                Btn_Delete.Enabled = checkBox1.Enabled = comboBox1.Enabled = Btn_ShowDate.Enabled = false;
                return;
            }
            
            // Setting comboBox1 and checkBox1 below raises their change handlers; with can_trigger
            // false they return at once and leave the counts alone.
            can_trigger = false;
            Btn_Delete.Enabled = checkBox1.Enabled = comboBox1.Enabled = Btn_ShowDate.Enabled = true;

            int num = GetNo((String)List_DayList.SelectedItem);

            ListIndex = List_DayList.SelectedIndex;
            DateIndex = num - 1;

            // Btn_ShowDate_Click reads this slot number back to know which slot to edit.
            textBox1.Text = Convert.ToString(num);
            Btn_ShowDate.Text = Form1.Date_Proc(for_return.m_Date[DateIndex], !Every_Year);

            comboBox1.SelectedIndex = for_return.m_iPS[DateIndex];
            checkBox1.Checked = for_return.m_bCheck_Date[DateIndex];

            can_trigger = true;
        }

        /// <summary>
        /// Rewrites each existing row in place in the given order and never adds or removes rows,
        /// so the list must already hold DateCount rows. For example, in Enable mode with slots 0
        /// and 2 enabled and slot 1 disabled, the rows become slot 0 and slot 2 (each group in the
        /// order itemp leaves), then slot 1.
        /// </summary>
        private void List_Modify(SortMode mode)
        {
            // Counts flags over all 50 slots, so the count stays right after Add or Delete.
            DateCount = 0;
            for (int i = 0; i < MaxDateNum; i++)
            {
                if (for_return.m_bDate_modified[i] == true) DateCount++;
            }
         
            switch (mode)
            {
                case SortMode.No:
                    // Slot order: row i shows slot i.
                    for (int i = 0; i < DateCount; i++)
                    {
                        List_DayList.Items[i] = List_text(i);
                    }
                    break;

                case SortMode.Enable:
                    // Enabled slots first, then disabled ones, each group in the order SortByDate
                    // leaves in itemp and itemp2.
                    SortByDate();
                    int count = 0;

                    for (int i = 0; i < itemp.Length; i++, count++)
                    {
                        List_DayList.Items[count] = List_text(itemp[i]);
                    }

                    for (int i = 0; i < itemp2.Length; i++, count++)
                    {
                        List_DayList.Items[count] = List_text(itemp2[i]);
                    }
                    break;

                case SortMode.Date:
                    // All slots in the order SortByDate leaves in itemp.
                    SortByDate();
 
                    for (int i = 0; i < itemp.Length; i++)
                    {
                        List_DayList.Items[i] = List_text(itemp[i]);
                    }
                    break;
 
                case SortMode.Schedule_No:
                    // Grouped by period setting 0 to 4, each group in the order SortByDate leaves;
                    // total walks the rows across groups.
                    SortByDate();
                    int total = 0;

                    for (int i = 0; i < 5; i++)
                    {
                        for (int j = 0; j < iitemp[i].Length; j++, total++)
                        {
                            List_DayList.Items[total] = List_text(iitemp[i][j]);
                        }
                    }
                    break;
            }
        }


		/// <summary>
		/// Disposes the designer container when disposing is true, then the base form.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Sets DialogResult to Yes and closes only after the user confirms.
        /// </summary>
        private void Btn_Save_Click(object sender, EventArgs e)
        {
            String text = "Are you sure to save setting ?";
            String caption = "Save";
            DialogResult result;

            result = MessageBox.Show(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

            if (result == DialogResult.Yes)
            {
                DialogResult = DialogResult.Yes;
                this.Close();
            }
        }
        
        /// <summary>
        /// After confirmation, clears the flag and period of each used slot and empties the list
        /// and all counts. Dates and enable flags stay in the arrays, but no row shows them, and
        /// Add overwrites all four fields when it reuses a slot.
        /// </summary>
        private void Btn_Clear_Click(object sender, EventArgs e)
        {
            String text = "Are you sure to clear all dates ?";
            String caption = "Warning";
            DialogResult result;

            result = MessageBox.Show(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

            if (result == DialogResult.Yes)
            {
                for (int i = 0; i < MaxDateNum; i++)
                {
                    if (for_return.m_bDate_modified[i] == false) break;

                    for_return.m_bDate_modified[i] = false;
                    for_return.m_iPS[i] = 0;
                }

                Btn_Delete.Enabled = checkBox1.Enabled = comboBox1.Enabled = Btn_ShowDate.Enabled = false;

                List_DayList.Items.Clear();
                DateCount = 0;
                En_Dis[0] = En_Dis[1] = 0;

                for (int i = 0; i < 5; i++)
                {
                    Sch_Day_Num[i] = 0;
                }
            }
        }
        
        /// <summary>
        /// Sets DialogResult to No after confirmation; unlike Save, it does not call Close itself.
        /// </summary>
        private void Btn_Exit_Click(object sender, EventArgs e)
        {
            String text = "Are you sure to exit without save setting ?";
            String caption = "Exit";
            DialogResult result;

            result = MessageBox.Show(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

            if (result == DialogResult.Yes)
            {
                DialogResult = DialogResult.No;
            }
        }

        /// <summary>
        /// Opens a Calendar limited to the season range when there is one, preset to the slot's
        /// date if the slot is in use. On OK it either stores the edited date or hands the pick to
        /// Btn_Add_Click.
        /// </summary>
        private void Btn_ShowDate_Click(object sender, EventArgs e)
        {
            int i = 0;

            // This handler serves both Btn_ShowDate and Btn_Add, the latter through Btn_Add_Click.
            // For Add, i is the row count, which is the first free slot. Its flag is false, so the
            // calendar opens with no preset date.
            if (((Button)sender).Equals(Btn_ShowDate) == true)
            {
                i = Convert.ToInt32(textBox1.Text) - 1;  //Btn_ShowDate
            }
            else
            {
                i = List_DayList.Items.Count;  //Btn_Add
            }

            Calendar c = new Calendar();

            if (Form1.Cur_Season != 0)
            {
                if (for_return.m_bDate_modified[i] == false)
                {
                    if (Every_Year == true)
                    {
                        // The range is rebuilt in the earlier of the two years, so only month and
                        // day of From and To count.
                        int y = From.Year < To.Year ? From.Year : To.Year;

                        // When Date_Smaller(To, From, false) is true, the end is put in year y + 1
                        // so the range crosses the year end. For example, 1 Nov to 28 Feb in year
                        // y gives 1 Nov y to 28 Feb y+1.
                        if (Form1.Date_Smaller(To, From, false) == false)
                        {
                            c = new Calendar(new DateTime(y, From.Month, From.Day), new DateTime(y, To.Month, To.Day));
                        }
                        else
                        {
                            c = new Calendar(new DateTime(y, From.Month, From.Day), new DateTime(y + 1, To.Month, To.Day));
                        }
                    }
                    else
                    {
                        c = new Calendar(From, To);
                    }
                }
                else
                {
                    // Same range as above, with the calendar preset to the slot's stored date.
                    if (Every_Year == true)
                    {
                        int y = From.Year < To.Year ? From.Year : To.Year;

                        if (Form1.Date_Smaller(To, From, false) == false)
                        {
                            c = new Calendar(new DateTime(y, From.Month, From.Day), new DateTime(y, To.Month, To.Day), for_return.m_Date[i]);
                        }
                        else
                        {
                            c = new Calendar(new DateTime(y, From.Month, From.Day), new DateTime(y + 1, To.Month, To.Day), for_return.m_Date[i]);
                        }

                    }
                    else
                    {
                        c = new Calendar(From, To, for_return.m_Date[i]);
                    }
                }
            }
            else
            {
                // Season 0 has no range, so the calendar is unbounded and preset only when the
                // slot is in use.
                if (for_return.m_bDate_modified[i] == false)
                {
                    c = new Calendar();

                }
                else
                {
                    c = new Calendar(for_return.m_Date[i]);
                }
            }

            if (c.ShowDialog() == DialogResult.OK)
            {
                if (((Button)sender).Equals(Btn_ShowDate) == true)
                {  //Btn_ShowDate

                    // Rejects a date already held by any used slot, including the slot being
                    // edited, and moves the selection to that slot instead.
                    for (int j = 0; j < MaxDateNum; j++)
                    {
                        if ((for_return.m_Date[j] == c.for_return) && (for_return.m_bDate_modified[j] == true))
                        {
                            MessageBox.Show("The date [" + Form1.Date_Proc(c.for_return, !Every_Year) + "] has already existed.");
                            SelectExistedDate(j);
                            c.Close();
                            return;
                        }

                    }

                    // After storing the date, the rows are rewritten because the new date may
                    // change the sort position, and then the same slot is reselected.
                    for_return.m_Date[i] = c.for_return;
                    Btn_ShowDate.Text = Form1.Date_Proc(c.for_return, !Every_Year);
                    List_Modify(g_sortmode);
                    SelectExistedDate(i);
                }
                else   //Btn_Add click
                {
                    // Only recorded here; Btn_Add_Click checks it for duplicates and stores it in
                    // a slot.
                    Date_To_Add = c.for_return;
                }
            }

            c.Close();

        }//end func

        /// <summary>
        /// Removes the selected slot and closes the gap by moving later slots down one place, so
        /// the used slots stay a leading run.
        /// </summary>
        private void Btn_Delete_Click(object sender, EventArgs e)
        {
            if (List_DayList.Items.Count == 0)
            {
                MessageBox.Show("Already empty.");
                return;
            }
            if (List_DayList.SelectedItem == null)
            {
                MessageBox.Show("Please choose a date you want to delete.");
                return;
            }

            int list_index = List_DayList.SelectedIndex;
            // The slot comes from the row's number, because in a sorted view the row position is
            // not the slot.
            int delete_index = GetNo((string)List_DayList.Items[list_index]) - 1;

            String text = "Are you sure to delete the date [" +
                Form1.Date_Proc(for_return.m_Date[delete_index], !Every_Year) + "] ?";
            String caption = "Delete";
            DialogResult result;

            result = MessageBox.Show(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            if (result != DialogResult.Yes) return;

            // Counts are adjusted before the shift, while delete_index still holds the deleted
            // slot's data.
            Sch_Day_Num[for_return.m_iPS[delete_index]]--;
            if (for_return.m_bCheck_Date[delete_index] == true)
            {
                En_Dis[0]--;
            }
            else
            {
                En_Dis[1]--;
            }
            
            // Example: with slots 0 to 3 used, deleting slot 1 copies slot 2 to 1 and slot 3 to 2,
            // then clears slot 3's flag when i reaches the last row.
            if (delete_index != List_DayList.Items.Count - 1)
            {
                for (int i = delete_index + 1; i < List_DayList.Items.Count; i++)
                {
                    if (for_return.m_bDate_modified[i] == true)
                    {
                        for_return.m_bCheck_Date[i - 1] = for_return.m_bCheck_Date[i];
                        for_return.m_Date[i - 1] = for_return.m_Date[i];
                        for_return.m_iPS[i - 1] = for_return.m_iPS[i];

                        if (i == List_DayList.Items.Count - 1)
                        {
                            for_return.m_bDate_modified[i] = false;
                            break;
                        }
                    }
                    else
                    {
                        // An unused slot inside the row count ends the run early, so the last slot
                        // that was copied from is marked unused.
                        for_return.m_bDate_modified[i - 1] = false;

                        break;
                    }

                }
            }
            else
            {
                // Deleting the last slot needs no shift; only its flag is cleared.
                for_return.m_bDate_modified[delete_index] = false;
            }

            // Any row can go, since List_Modify rewrites all remaining rows; this only brings the
            // row count down to the new DateCount.
            List_DayList.Items.RemoveAt(List_DayList.Items.Count - 1);
            List_Modify(g_sortmode);

            // Keeps the same row position where possible, otherwise the last row; on an empty list
            // this sets -1.
            if (list_index < List_DayList.Items.Count - 1)
            {
                List_DayList.SelectedIndex = list_index;
            }
            else
            {
                List_DayList.SelectedIndex = List_DayList.Items.Count - 1;
            }
            // Called directly so the panel reloads even if the index did not change, and is
            // disabled when the list is now empty.
            List_DayList_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Moves one slot between the enabled and disabled counts, stores the flag and redraws;
        /// returns at once while the selection handler is loading.
        /// </summary>
        private void checkBox1_CheckStateChanged(object sender, EventArgs e)
        {
            if (can_trigger == false) return;

            if (checkBox1.Checked == true)
            {
                En_Dis[0]++;
                En_Dis[1]--;
            }
            else
            {
                En_Dis[0]--;
                En_Dis[1]++;
            }
        
            // Kept aside: rewriting the selected row raises the selection handler, which reloads
            // DateIndex from the date that now stands in that row.
            int index = DateIndex;
            for_return.m_bCheck_Date[index] = checkBox1.Checked;
            List_Modify(g_sortmode);
            SelectExistedDate(index);
        }
        
        /// <summary>
        /// Moves the slot from its old period count to the new one before m_iPS is overwritten,
        /// then stores the setting and redraws.
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (can_trigger == false) return;

            Sch_Day_Num[for_return.m_iPS[DateIndex]]--;
            Sch_Day_Num[comboBox1.SelectedIndex]++;
            int index = DateIndex;
            for_return.m_iPS[index] = comboBox1.SelectedIndex;
            List_Modify(g_sortmode);
            SelectExistedDate(index);
        }

        /// <summary>
        /// Appends a picked date to the next free slot, enabled and with period setting 0, unless
        /// the list is full or the date already exists.
        /// </summary>
        private void Btn_Add_Click(object sender, EventArgs e)
        {
            if (List_DayList.Items.Count == MaxDateNum)
            {
                String notice = string.Format("The number of special day has already reached {0},"
                    + "can't add a new date.\nYou could delete some dates unnecessary.", MaxDateNum);

                MessageBox.Show(notice);
                return;
            }

            // Passing Btn_Add as sender makes the shared handler only fill Date_To_Add; an
            // unchanged default value means the calendar was cancelled.
            Btn_ShowDate_Click(sender, e);
            if (Date_To_Add == new DateTime()) return;


            for (int i = 0; i < MaxDateNum; i++)
            {
                if ((for_return.m_Date[i] == Date_To_Add) && (for_return.m_bDate_modified[i] == true))
                {
                    MessageBox.Show("The date [" + Form1.Date_Proc(Date_To_Add, !Every_Year) + "] has already existed.");
                    SelectExistedDate(i);
                    Date_To_Add = new DateTime();
                    return;
                }
            }

            // The next free slot equals the row count because used slots form a leading run.
            int List_index = List_DayList.Items.Count;
            
            for_return.m_bCheck_Date[List_index] = true;
            for_return.m_Date[List_index] = Date_To_Add;
            for_return.m_iPS[List_index] = 0;
            for_return.m_bDate_modified[List_index] = true;

            // Placeholder row so the row count matches the new DateCount; List_Modify writes its
            // real text.
            List_DayList.Items.Add(" ");
            Sch_Day_Num[0]++;
            En_Dis[0]++;
            List_Modify(g_sortmode);
            SelectExistedDate(List_index);
            
            // Reset so a later cancelled calendar is not mistaken for this pick.
            Date_To_Add = new DateTime();
        }

        /// <summary>
        /// Switches the shared sort mode for whichever sort button was clicked and redraws, keeping
        /// the same slot selected; clicking the mode already in use, or sorting an empty list, does
        /// nothing.
        /// </summary>
        private void Btn_Sort_Click(object sender, EventArgs e)
        {
            if (List_DayList.Items.Count == 0) return;

            if (((Button)sender).Equals(Btn_SortByNo) == true)
            {
                if (g_sortmode == SortMode.No) return;
                g_sortmode = SortMode.No;
            }
            else if (((Button)sender).Equals(Btn_SortByEnable) == true)
            {
                if (g_sortmode == SortMode.Enable) return;
                g_sortmode = SortMode.Enable;
            }
            else if (((Button)sender).Equals(Btn_SortByDate) == true)
            {
                if (g_sortmode == SortMode.Date) return;
                g_sortmode = SortMode.Date;
            }
            else
            {
                if (g_sortmode == SortMode.Schedule_No) return;
                g_sortmode = SortMode.Schedule_No;
            }

            // The selected slot is remembered rather than the row, because the rows move.
            int SelectedIndexBefore = -1;

            if (List_DayList.SelectedItem != null)
            {
                SelectedIndexBefore = GetNo((string)List_DayList.Items[List_DayList.SelectedIndex]) - 1;
            }

            List_Modify(g_sortmode);

            if (SelectedIndexBefore != -1)
            {
                SelectExistedDate(SelectedIndexBefore);
            }
        }


        #region Utility Part

        /// <summary>
        /// Builds a row with fixed-width columns. For example, slot 4, enabled, period 2 gives "05.
        /// *     " then the date, six spaces and comboBox1.Items[2]. The leading two digits are
        /// what GetNo reads.
        /// </summary>
        private string List_text(int No)
        {
            int num = for_return.m_iPS[No];
            string text = ((No + 1).ToString("00")) + ".   " + (for_return.m_bCheck_Date[No] ? "*" : "-") + "     " +
                Form1.Date_Proc(for_return.m_Date[No], !Every_Year) + "      " + comboBox1.Items[num];
            return text;
        }

        /// <summary>
        /// Reads the first two characters as the one-based slot number; it relies on every row
        /// starting with List_text's two-digit number.
        /// </summary>
        private int GetNo(string text)
        {
            Char[] numtext = new Char[2] { text[0], text[1] };
            String c = new String(numtext);
            return Convert.ToInt32(c);
        }

        /// <summary>
        /// Fills the index arrays that List_Modify reads for the current g_sortmode. The Enable and
        /// Schedule_No branches size their arrays from En_Dis and Sch_Day_Num, so those counts must
        /// match the slot flags or the fill runs past an array end.
        /// </summary>
        private void SortByDate()
        {
            int size = DateCount;
            
            if (g_sortmode == SortMode.Enable || g_sortmode == SortMode.Schedule_No)
            {
                if (g_sortmode == SortMode.Enable)
                {
                    int index = 0, index2 = 0;

                    // Splits the used slots by enable flag, keeping each slot index beside its
                    // date so the order can be carried back to slots.
                    dtemp = new DateTime[En_Dis[0]];
                    itemp = new int[En_Dis[0]];

                    dtemp2 = new DateTime[En_Dis[1]];
                    itemp2 = new int[En_Dis[1]];

                    for (int i = 0; i < size; i++)
                    {
                        if (for_return.m_bCheck_Date[i] == true)
                        {
                            dtemp[index] = for_return.m_Date[i];
                            itemp[index++] = i;
                        }
                        else
                        {
                            dtemp2[index2] = for_return.m_Date[i];
                            itemp2[index2++] = i;
                        }
                    }

                    if (Every_Year == true)
                    {
                        Form1.Date_Selection_Sort_No_Year(dtemp, itemp, index);
                        Form1.Date_Selection_Sort_No_Year(dtemp2, itemp2, index2);
                    }
                    else
                    {
                        Form1.Date_Selection_Sort(dtemp, itemp, index);
                        Form1.Date_Selection_Sort(dtemp2, itemp2, index2);
                    }

                }
                else
                {
                    // One pair of arrays per period setting; index[p] is the next free place in
                    // setting p's arrays.
                    for (int i = 0; i < 5; i++)
                    {
                        ddtemp[i] = new DateTime[Sch_Day_Num[i]];
                        iitemp[i] = new int[Sch_Day_Num[i]];
                    }

                    int[] index = new int[5];

                    for (int i = 0; i < DateCount; i++)
                    {
                        ddtemp[for_return.m_iPS[i]][index[for_return.m_iPS[i]]] = for_return.m_Date[i];
                        iitemp[for_return.m_iPS[i]][index[for_return.m_iPS[i]]++] = i;
                    }

                    if (Every_Year == true)
                    {
                        for (int i = 0; i < 5; i++)
                        {
                            Form1.Date_Selection_Sort_No_Year(ddtemp[i], iitemp[i], Sch_Day_Num[i]);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < 5; i++)
                        {
                            Form1.Date_Selection_Sort(ddtemp[i], iitemp[i], Sch_Day_Num[i]);
                        }
                    }
                }

                return;
            }


            // Date mode and the remaining mode: all used slots, where slot i goes to place i
            // before sorting.
            dtemp = new DateTime[size];
            itemp = new int[size];
            

            for (int i = 0; i < size; i++)
            {
                if (for_return.m_bDate_modified[i] == true)
                {
                    dtemp[i] = for_return.m_Date[i];
                    itemp[i] = i;

                }
            }


            if (Every_Year == true)
            {
                Form1.Date_Selection_Sort_No_Year(dtemp, itemp, size);
            }
            else
            {
                Form1.Date_Selection_Sort(dtemp, itemp, size);
            }
        }

        /// <summary>
        /// Selects the row showing the given slot. When that row is already selected, it calls the
        /// selection handler itself so the panel still reloads. It does nothing if no row shows
        /// that slot.
        /// </summary>
        private void SelectExistedDate(int index)
        {
            for (int i = 0; i < List_DayList.Items.Count; i++)
            {
                if (index == GetNo((string)List_DayList.Items[i]) - 1)
                {
                    if (List_DayList.SelectedIndex == i)
                    {
                        List_DayList_SelectedIndexChanged(null, null);
                    }
                    else
                    {
                        List_DayList.SelectedIndex = i;
                    }

                    return;
                }
            }
        }

        #endregion

        #region Other_Windows_Component

        #region Windows_Form_Description

        /// <summary>
        /// Creates and lays out the controls. The sort buttons and the list's selection event get
        /// their handlers in the four-argument constructor, which also turns AutoScroll back off.
        /// </summary>
        private void InitializeComponent()
        {
            this.Lab_Title = new System.Windows.Forms.Label();
            this.Btn_Save = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.Btn_Clear = new System.Windows.Forms.Button();
            this.Btn_Exit = new System.Windows.Forms.Button();
            this.Lab_Date_From = new System.Windows.Forms.Label();
            this.Lab_Date_To = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.List_DayList = new System.Windows.Forms.ListBox();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.Btn_Delete = new System.Windows.Forms.Button();
            this.Btn_ShowDate = new System.Windows.Forms.Button();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.Btn_SortByDate = new System.Windows.Forms.Button();
            this.Btn_SortBySchedule = new System.Windows.Forms.Button();
            this.Btn_Add = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.Btn_SortByNo = new System.Windows.Forms.Button();
            this.Btn_SortByEnable = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // Lab_Title
            // 
            this.Lab_Title.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.Lab_Title.Location = new System.Drawing.Point(0, 0);
            this.Lab_Title.Name = "Lab_Title";
            this.Lab_Title.Size = new System.Drawing.Size(503, 24);
            this.Lab_Title.Text = "Holiday 3:";
            this.Lab_Title.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // Btn_Save
            // 
            this.Btn_Save.Location = new System.Drawing.Point(3, 348);
            this.Btn_Save.Name = "Btn_Save";
            this.Btn_Save.Size = new System.Drawing.Size(101, 34);
            this.Btn_Save.TabIndex = 33;
            this.Btn_Save.Text = "Save Setting";
            this.Btn_Save.Click += new System.EventHandler(this.Btn_Save_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(18, 14);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(61, 18);
            this.label2.Text = "Date No.";
            // 
            // Btn_Clear
            // 
            this.Btn_Clear.Location = new System.Drawing.Point(198, 348);
            this.Btn_Clear.Name = "Btn_Clear";
            this.Btn_Clear.Size = new System.Drawing.Size(101, 34);
            this.Btn_Clear.TabIndex = 41;
            this.Btn_Clear.Text = "Clear all";
            this.Btn_Clear.Click += new System.EventHandler(this.Btn_Clear_Click);
            // 
            // Btn_Exit
            // 
            this.Btn_Exit.Location = new System.Drawing.Point(399, 348);
            this.Btn_Exit.Name = "Btn_Exit";
            this.Btn_Exit.Size = new System.Drawing.Size(101, 34);
            this.Btn_Exit.TabIndex = 42;
            this.Btn_Exit.Text = "Exit";
            this.Btn_Exit.Click += new System.EventHandler(this.Btn_Exit_Click);
            // 
            // Lab_Date_From
            // 
            this.Lab_Date_From.Location = new System.Drawing.Point(151, 24);
            this.Lab_Date_From.Name = "Lab_Date_From";
            this.Lab_Date_From.Size = new System.Drawing.Size(85, 18);
            this.Lab_Date_From.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // Lab_Date_To
            // 
            this.Lab_Date_To.Location = new System.Drawing.Point(269, 24);
            this.Lab_Date_To.Name = "Lab_Date_To";
            this.Lab_Date_To.Size = new System.Drawing.Size(85, 18);
            this.Lab_Date_To.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(242, 24);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(21, 18);
            this.label5.Text = "~";
            this.label5.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // List_DayList
            // 
            this.List_DayList.Location = new System.Drawing.Point(0, 74);
            this.List_DayList.Name = "List_DayList";
            this.List_DayList.Size = new System.Drawing.Size(359, 226);
            this.List_DayList.TabIndex = 45;
            // 
            // comboBox1
            // 
            this.comboBox1.Location = new System.Drawing.Point(18, 149);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(109, 23);
            this.comboBox1.TabIndex = 46;
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // textBox1
            // 
            this.textBox1.Enabled = false;
            this.textBox1.Location = new System.Drawing.Point(85, 9);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(32, 23);
            this.textBox1.TabIndex = 47;
            this.textBox1.Text = "1";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(18, 128);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(99, 18);
            this.label4.Text = "Apply";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // Btn_Delete
            // 
            this.Btn_Delete.Location = new System.Drawing.Point(18, 195);
            this.Btn_Delete.Name = "Btn_Delete";
            this.Btn_Delete.Size = new System.Drawing.Size(109, 30);
            this.Btn_Delete.TabIndex = 51;
            this.Btn_Delete.Text = "Delete";
            this.Btn_Delete.Click += new System.EventHandler(this.Btn_Delete_Click);
            // 
            // Btn_ShowDate
            // 
            this.Btn_ShowDate.Location = new System.Drawing.Point(18, 80);
            this.Btn_ShowDate.Name = "Btn_ShowDate";
            this.Btn_ShowDate.Size = new System.Drawing.Size(109, 33);
            this.Btn_ShowDate.TabIndex = 52;
            this.Btn_ShowDate.Text = "Null";
            this.Btn_ShowDate.Click += new System.EventHandler(this.Btn_ShowDate_Click);
            // 
            // checkBox1
            // 
            this.checkBox1.Location = new System.Drawing.Point(18, 51);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(68, 23);
            this.checkBox1.TabIndex = 60;
            this.checkBox1.Text = "Enable";
            this.checkBox1.CheckStateChanged += new System.EventHandler(this.checkBox1_CheckStateChanged);
            // 
            // Btn_SortByDate
            // 
            this.Btn_SortByDate.Location = new System.Drawing.Point(89, 45);
            this.Btn_SortByDate.Name = "Btn_SortByDate";
            this.Btn_SortByDate.Size = new System.Drawing.Size(66, 26);
            this.Btn_SortByDate.TabIndex = 61;
            this.Btn_SortByDate.Text = "^";
            // 
            // Btn_SortBySchedule
            // 
            this.Btn_SortBySchedule.Location = new System.Drawing.Point(214, 45);
            this.Btn_SortBySchedule.Name = "Btn_SortBySchedule";
            this.Btn_SortBySchedule.Size = new System.Drawing.Size(71, 26);
            this.Btn_SortBySchedule.TabIndex = 62;
            this.Btn_SortBySchedule.Text = "^";
            // 
            // Btn_Add
            // 
            this.Btn_Add.Location = new System.Drawing.Point(108, 307);
            this.Btn_Add.Name = "Btn_Add";
            this.Btn_Add.Size = new System.Drawing.Size(153, 30);
            this.Btn_Add.TabIndex = 64;
            this.Btn_Add.Text = "Add a new date";
            this.Btn_Add.Click += new System.EventHandler(this.Btn_Add_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.textBox1);
            this.panel1.Controls.Add(this.comboBox1);
            this.panel1.Controls.Add(this.checkBox1);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.Btn_Delete);
            this.panel1.Controls.Add(this.Btn_ShowDate);
            this.panel1.Location = new System.Drawing.Point(361, 74);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(142, 226);
            // 
            // Btn_SortByNo
            // 
            this.Btn_SortByNo.Location = new System.Drawing.Point(0, 45);
            this.Btn_SortByNo.Name = "Btn_SortByNo";
            this.Btn_SortByNo.Size = new System.Drawing.Size(26, 26);
            this.Btn_SortByNo.TabIndex = 67;
            this.Btn_SortByNo.Text = "^";
            // 
            // Btn_SortByEnable
            // 
            this.Btn_SortByEnable.Location = new System.Drawing.Point(40, 45);
            this.Btn_SortByEnable.Name = "Btn_SortByEnable";
            this.Btn_SortByEnable.Size = new System.Drawing.Size(26, 26);
            this.Btn_SortByEnable.TabIndex = 68;
            this.Btn_SortByEnable.Text = "^";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(52, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 18);
            this.label1.Text = "Every year :";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(359, 49);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(144, 18);
            this.label3.Text = "Date info";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // Holiday3
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(503, 385);
            this.ControlBox = false;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Btn_Add);
            this.Controls.Add(this.Btn_SortByEnable);
            this.Controls.Add(this.Btn_SortByNo);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.Btn_SortBySchedule);
            this.Controls.Add(this.Btn_SortByDate);
            this.Controls.Add(this.List_DayList);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.Lab_Date_To);
            this.Controls.Add(this.Lab_Date_From);
            this.Controls.Add(this.Btn_Exit);
            this.Controls.Add(this.Btn_Clear);
            this.Controls.Add(this.Btn_Save);
            this.Controls.Add(this.Lab_Title);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Holiday3";
            this.Text = "Holiday3";
            this.panel1.ResumeLayout(false);

            this.ResumeLayout(false);

        }

        #endregion

        #endregion

    }


}
