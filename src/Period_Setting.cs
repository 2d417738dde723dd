/*
 * Edits the fifteen time periods of one period setting in a dialog. The constructor builds
 * for_return with new PeriodSetting from the schedule entry at the given index, lays out one check
 * box and one link label per row, and selects row 0. Clicking a row, ticking its box or picking
 * its number in PS_Num all go through LinkLabel_Click, which stores the panel's values into the
 * row shown before loading the new one. Combo boxes and the numeric pad write into for_return as
 * soon as they change, and each write redraws that row's link text. The shared can_trigger flag is
 * cleared while code fills controls, so their change events neither write back nor switch rows.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Schedule_in_PAC
{
    public class Period_Setting : Form
    {
        /// <summary>
        /// Number of period rows; it sizes every per-row array and loop, and PS_Num labels indexes
        /// 0 to 14 as 01 to 15.
        /// </summary>
        private const int PSNUM = 15;
        #region 物品宣告
        private IContainer components;
        private Panel Pan;
        private LinkLabel[] PS_Setting;
        private CheckBox[] PS_Enable;
        private ComboBox PS_Num, PS_Hour_From, PS_Minute_From, PS_Hour_To, PS_Minute_To, PS_Bool;
        private TextBox PS_Int, PS_Real;
        private Button Btn_Save, Btn_Cancel, Btn_CopyFrom;
        #endregion

        /// <summary>
        /// Numeric pad opened from TextBox_GotFocus; it stays non-null until the posted callback
        /// there resets it, and any GotFocus in the meantime returns at once.
        /// </summary>
        private NumericPanel NP;
        /// <summary>
        /// True while PS_Minute_To holds only the item 0 because PS_Hour_To shows 24;
        /// ComboBox_Hour_To_SelectedIndexChanged rebuilds the list only when this flips.
        /// </summary>
        private Boolean Prev_Hr_Is24;
        /// <summary>
        /// Working copy edited by the dialog; Copy From replaces it wholesale, and its
        /// m_bCheck_Period and m_bUsed are filled only on Save.
        /// </summary>
        public PeriodSetting for_return;
        /// <summary>
        /// Row currently highlighted and loaded into the panel; it is -1 until the first
        /// LinkLabel_Click, which is why restoring the old highlight is skipped then.
        /// </summary>
        private Int32 Prev_SelectedIndex = -1;
        /// <summary>
        /// can_trigger is false while code sets control values; it starts false, so the
        /// constructor's setup raises no row changes. Cbo_trigger is true only inside
        /// Cbo_PS_Num_SelectedIndexChanged, so that Btn_Add_Click saves to the row shown before
        /// PS_Num moved.
        /// </summary>
        private Boolean can_trigger, Cbo_trigger;
        /// <summary>
        /// Schedule index given to the constructor and handed on to the Day_List dialog for Copy
        /// From.
        /// </summary>
        private Int32 Sch_Index;

        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region 產生元件
        private void InitializeComponent()
        {
            this.Btn_Save = new Button();
            this.Btn_Cancel = new Button();

            this.SuspendLayout();
            // 
            // Btn_Save
            // 
            this.Btn_Save.Location = new Point(3, 381);
            this.Btn_Save.Name = "Btn_Save";
            this.Btn_Save.Size = new Size(102, 31);
            this.Btn_Save.TabIndex = 0;
            this.Btn_Save.Text = "Save and exit";
            this.Btn_Save.Click += new EventHandler(this.Btn_Save_Click);
            // 
            // Btn_Cancel
            // 
            this.Btn_Cancel.Location = new Point(513, 381);
            this.Btn_Cancel.Name = "Btn_Cancel";
            this.Btn_Cancel.Size = new Size(102, 31);
            this.Btn_Cancel.TabIndex = 1;
            this.Btn_Cancel.Text = "Cancel";
            this.Btn_Cancel.Click += new System.EventHandler(this.Btn_Cancel_Click);
            // 
            // Period_Setting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(618, 415);
            this.ControlBox = false;
            this.Controls.Add(this.Btn_Cancel);
            this.Controls.Add(this.Btn_Save);
            this.Name = "Period_Setting";
            this.Text = "Period_Setting";
            this.ResumeLayout(false);
        } 
        #endregion

        public Period_Setting(Int32 index)
        {
            InitializeComponent();
            Sch_Index = index; 
            // The row data comes from the current schedule and season in Form1, at the index this
            // dialog was opened for.
            for_return = new PeriodSetting(Form1.schedule[Form1.Cur_Schedule].m_Season[Form1.Cur_Season].m_PS[index]);
            this.Text = Target.m_PeriodSetting_name[index];
            My_Initial();
            // can_trigger still holds its default false here, so ticking boxes does not call
            // LinkLabel_Click for each ticked row.
            for (Int32 i = 0; i < PSNUM; i++)
            {
                Set_LinkLabel_Text(i, Chk_mode.SetText);
                PS_Enable[i].Checked = for_return.m_bCheck_Period[i];
            }
            // Selects row 0 with null event args, so there is no previous row to save and the
            // panel is filled from for_return; LinkLabel_Click also sets can_trigger to true.
            LinkLabel_Click(PS_Setting[0], null);

            // 以系統使用螢幕中間為起始位置
            Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;
            this.Location = new Point((workingArea.Width - this.Width) / 2, (workingArea.Height - this.Height) / 2);
            
            // From here on, user changes to the combos, check boxes and PS_Num write into
            // for_return.
            can_trigger = true;
        }

        #region 初始化物品
        /// <summary>
        /// Builds the runtime controls: the top panel with the editing combos and text boxes, and
        /// below it a column of rows, each a check box at x 5 and a link label at x 55 on the same
        /// y.
        /// </summary>
        private void My_Initial()
        {
            Size small = new Size(50, 20);
            Size big = new Size(55, 20);
            Size special = new Size(72, 20);
            Size Lbl_Band = new Size(563, 16);
            Size MinBand = new Size(50, 16);
            Font Lbl_Font = new Label().Font;
  
            //設定畫面
            Pan = new Panel();
            Pan.Size = new Size(618, 78);
            Pan.Location = new Point(0, 0);
            Pan.BackColor = Color.BurlyWood;

            PS_Enable = new CheckBox[PSNUM];
            for (Int32 i = 0; i < PSNUM; i++)
            {
                PS_Enable[i] = new CheckBox();
                PS_Enable[i].Size = MinBand;
                // Rows start just under the 78-pixel panel, 20 pixels apart: row 14 sits at y 360
                // and, being 16 high, ends at 376, above the buttons at 381.
                PS_Enable[i].Location = new Point(5, 80 + i * 20);
                PS_Enable[i].Text = (i + 1).ToString("00") + ":";

                // Only a box turning checked switches rows; see CheckBox_CheckStateChanged.
                PS_Enable[i].CheckStateChanged += new EventHandler(CheckBox_CheckStateChanged);
                this.Controls.Add(PS_Enable[i]);
            }

            PS_Setting = new LinkLabel[PSNUM];
            for (int i = 0; i < PSNUM; i++)
            {
                PS_Setting[i] = new LinkLabel();
                PS_Setting[i].Size = Lbl_Band;
                PS_Setting[i].Location = new Point(55, 80 + i * 20);
                PS_Setting[i].ForeColor = Color.Black;
                PS_Setting[i].Font = Lbl_Font;
                // A click on a link label selects that row, after the panel is saved into the
                // previous row.
                PS_Setting[i].Click += new EventHandler(LinkLabel_Click);
                this.Controls.Add(PS_Setting[i]);
            }

            PS_Num = new ComboBox();
            PS_Num.Size = small;
            PS_Num.Location = new Point(5, 25);
            // Choosing a number here switches rows like a link label click, whereas the other
            // combos only edit the row shown.
            PS_Num.SelectedIndexChanged += new EventHandler(Cbo_PS_Num_SelectedIndexChanged);
            Pan.Controls.Add(PS_Num);
            PS_Hour_From = new ComboBox();
            PS_Hour_From.Size = small;
            PS_Hour_From.Location = new Point(75, 25);
            PS_Hour_From.SelectedIndexChanged += new EventHandler(Cbo_SelectedIndexChanged);
            Pan.Controls.Add(PS_Hour_From);
            PS_Minute_From = new ComboBox();
            PS_Minute_From.Size = small;
            PS_Minute_From.Location = new Point(135, 25);
            PS_Minute_From.SelectedIndexChanged += new EventHandler(Cbo_SelectedIndexChanged);
            Pan.Controls.Add(PS_Minute_From);
            PS_Hour_To = new ComboBox();
            PS_Hour_To.Size = small;
            PS_Hour_To.Location = new Point(205, 25);
            // The end hour has its own handler because choosing 24 must shrink the end-minute
            // list.
            PS_Hour_To.SelectedIndexChanged += new EventHandler(ComboBox_Hour_To_SelectedIndexChanged);
            Pan.Controls.Add(PS_Hour_To);
            PS_Minute_To = new ComboBox();
            PS_Minute_To.Size = small;
            PS_Minute_To.Location = new Point(265, 25);
            PS_Minute_To.SelectedIndexChanged += new EventHandler(Cbo_SelectedIndexChanged);
            Pan.Controls.Add(PS_Minute_To);
            PS_Bool = new ComboBox();
            PS_Bool.Size = small;
            PS_Bool.Location = new Point(345, 25);
            PS_Bool.SelectedIndexChanged += new EventHandler(Cbo_SelectedIndexChanged);
            Pan.Controls.Add(PS_Bool);
            PS_Int = new TextBox();
            PS_Int.Size = big;
            PS_Int.Location = new Point(410, 25);
            // Both text boxes open the numeric pad when focused; TextBox_GotFocus tells them apart
            // by comparing the sender with PS_Int.
            PS_Int.GotFocus += new EventHandler(TextBox_GotFocus);
            Pan.Controls.Add(PS_Int);
            PS_Real = new TextBox();
            PS_Real.Size = special;
            PS_Real.Location = new Point(475, 25);
            PS_Real.GotFocus += new EventHandler(TextBox_GotFocus);
            Pan.Controls.Add(PS_Real);
            Label Label_Period = new Label();
            Label_Period.Text = "Period No.";
            Label_Period.Size = new Size(72, 15);
            Label_Period.Location = new Point(1, 3);
            Pan.Controls.Add(Label_Period);
            Label Label_StartHr = new Label();
            Label_StartHr.Text = "Hour";
            Label_StartHr.Size = new Size(48, 16);
            Label_StartHr.Location = new Point(87, 3);
            Pan.Controls.Add(Label_StartHr);
            Label Label_StartMin = new Label();
            Label_StartMin.Text = "Minute";
            Label_StartMin.Size = new Size(48, 16);
            Label_StartMin.Location = new Point(138, 3);
            Pan.Controls.Add(Label_StartMin);
            Label tile = new Label();
            tile.Text = "~";
            tile.Size = new Size(18, 20);
            tile.Location = new Point(190, 3);
            Pan.Controls.Add(tile);
            Label Label_EndHr = new Label();
            Label_EndHr.Text = "Hour";
            Label_EndHr.Size = new Size(48, 16);
            Label_EndHr.Location = new Point(212, 3);
            Pan.Controls.Add(Label_EndHr);
            Label Label_EndMin = new Label();
            Label_EndMin.Text = "Minute";
            Label_EndMin.Size = new Size(48, 16);
            Label_EndMin.Location = new Point(268, 3);
            Pan.Controls.Add(Label_EndMin);
            Label Label_Boolean = new Label();
            Label_Boolean.Text = "Boolean";
            Label_Boolean.Size = new Size(55, 16);
            Label_Boolean.Location = new Point(345, 3);
            Pan.Controls.Add(Label_Boolean);
            Label Label_Int = new Label();
            Label_Int.Text = "Integer";
            Label_Int.Size = new Size(54, 16);
            Label_Int.Location = new Point(415, 3);
            Pan.Controls.Add(Label_Int);
            Label Label_Real = new Label();
            Label_Real.Text = "Real";
            Label_Real.Size = new Size(39, 16);
            Label_Real.Location = new Point(495, 3);
            Pan.Controls.Add(Label_Real);

            // These captions lie inside the panel's area but belong to the form; being added
            // before Pan puts them above it in z-order, and they take its colour to blend in.
            Label Lbl_Start = new Label();
            Lbl_Start.Text = "Start";
            Lbl_Start.Size = new Size(50, 16);
            Lbl_Start.Location = new Point(129, 62);
            Lbl_Start.BackColor = Pan.BackColor;
            this.Controls.Add(Lbl_Start);
            Label Lbl_End = new Label();
            Lbl_End.Text = "End";
            Lbl_End.Size = new Size(50, 16);
            Lbl_End.Location = new Point(260, 62);
            Lbl_End.BackColor = Pan.BackColor;
            this.Controls.Add(Lbl_End);
            Label Lbl_Data = new Label();
            Lbl_Data.Text = "( Boolean , Integer , Real )";
            Lbl_Data.Size = new Size(160, 16);
            Lbl_Data.Location = new Point(390, 62);
            Lbl_Data.BackColor = Pan.BackColor;
            this.Controls.Add(Lbl_Data);

            Btn_CopyFrom = new Button();
            Btn_CopyFrom.Text = "Copy From";
            Btn_CopyFrom.Size = new Size(75, 24);
            Btn_CopyFrom.Location = new Point(5, 52);
            Btn_CopyFrom.Click += new EventHandler(Btn_CopyFrom_Click);
            Pan.Controls.Add(Btn_CopyFrom);
    
            //初始物品
            Initial_Component_Item();
            this.Controls.Add(Pan);
        }
        /// <summary>
        /// Fills the combos so that an item's index equals its value, e.g. hour index 13 is 13 and
        /// minute index 45 is 45, which lets the handlers store SelectedIndex directly as the hour
        /// or minute.
        /// </summary>
        private void Initial_Component_Item()
        {
            for (int i = 0; i < PSNUM; i++)
                PS_Num.Items.Add((i + 1).ToString("00"));

            for (int i = 0; i < 24; i++)
            {
                PS_Hour_From.Items.Add(i.ToString());
                PS_Hour_To.Items.Add(i.ToString());
            }
            // Only the end hour can be 24, at index 24; its minute list is then reduced to 0.
            PS_Hour_To.Items.Add("24");

            for (int i = 0; i < 60; i++)
            {
                PS_Minute_From.Items.Add(i.ToString());
                PS_Minute_To.Items.Add(i.ToString());
            }
            // ON at index 0 and OFF at 1; the code reads the text rather than the index, so only
            // the spelling ON counts as true.
            PS_Bool.Items.Add("ON");
            PS_Bool.Items.Add("OFF");
        }
        #endregion

        /// <summary>
        /// Clear empties the row; any other mode writes the row's values separated by fixed runs of
        /// spaces to place them under the Start, End and data captions. For 8:05 to 17:30 with ON,
        /// 3, 2.5, the visible parts are 08:05, ~, 17:30 and ( ON , 3 , 2.5 ).
        /// </summary>
        private void Set_LinkLabel_Text(Int32 index, Chk_mode mode)
        {
            if (mode == Chk_mode.Clear)
            {
                PS_Setting[index].Text = "";
            }
            else
            {
                String Blank1 = "                  ";
                String Blank2 = "          ";
                String Blank3 = "          ";
                String Blank4 = "                              ";

                String Time_From = (for_return.m_iHour_From[index].ToString("00")) + ":" + (for_return.m_iMinute_From[index].ToString("00"));
                String Tile = " ~ ";
                String Time_To = (for_return.m_iHour_To[index].ToString("00")) + ":" + (for_return.m_iMinute_To[index].ToString("00"));
                // The real uses the default ToString of the current culture, so its decimal
                // separator follows that culture.
                String Data_Info = " ( "
                    + Bool_To_ONOFF(for_return.m_bBoolean[index]) + " , "
                    + for_return.m_iInteger[index].ToString() + " , "
                    + for_return.m_dReal[index].ToString() + " )";

                PS_Setting[index].Text = Blank1;

                PS_Setting[index].Text += Time_From;
                PS_Setting[index].Text += Blank2;
                PS_Setting[index].Text += Tile;
                PS_Setting[index].Text += Blank3;
                PS_Setting[index].Text += Time_To;
                PS_Setting[index].Text += Blank4;
                PS_Setting[index].Text += Data_Info;
            }
        }
        private String Bool_To_ONOFF(Boolean val)
        {
            return val ? "ON" : "OFF";
        }

        #region TextBox_GotFocus
        /// <summary>
        /// Opens the numeric pad for the text box that got focus. On Yes it writes the result to
        /// the box and to for_return at the row PS_Num shows, then refreshes that row's text.
        /// </summary>
        private void TextBox_GotFocus(object sender, EventArgs e)
        {
            // Returns while a pad is already open or while code is filling controls.
            if (NP != null || !can_trigger)
                return;

            Boolean is_int = ((TextBox)sender).Equals(PS_Int);
            NP = new NumericPanel(is_int);
            if (NP.ShowDialog() == DialogResult.Yes)
            {
                // PS_Num.SelectedIndex matches the highlighted row, since LinkLabel_Click sets it
                // whenever it moves the highlight.
                Int32 index = PS_Num.SelectedIndex;
                if (is_int)
                {
                    PS_Int.Text = NP.for_return;
                    for_return.m_iInteger[index] = Convert.ToInt32(PS_Int.Text);
                }
                else
                {
                    PS_Real.Text = NP.for_return;
                    for_return.m_dReal[index] = Convert.ToDouble(PS_Real.Text);
                }
                Set_LinkLabel_Text(index, Chk_mode.SetText);
            }
            NP.Dispose();
            // Focus is moved off the box so the next tap on it raises GotFocus again and reopens
            // the pad. Posted, because the tap that opened the pad focuses the box once more and
            // captures the mouse after this handler returns: NP must still block the first, and
            // the capture would send the next click anywhere on the form to the box.
            BeginInvoke(new MethodInvoker(delegate
            {
                ((TextBox)sender).Capture = false;
                NP = null;
                Btn_CopyFrom.Focus();
            }));
        }
        #endregion

        #region 事件定義
        /// <summary>
        /// Stores every panel field into one row of for_return; LinkLabel_Click calls it with null
        /// arguments before switching away from a row. When the switch comes through PS_Num, that
        /// combo already shows the new row, so Cbo_trigger selects Prev_SelectedIndex instead.
        /// Example: with index 2 shown, the user picks 07, which makes SelectedIndex 6, yet the
        /// values are saved to index 2.
        /// </summary>
        private void Btn_Add_Click(Object o, EventArgs e)
        {
            Int32 index = Cbo_trigger ? Prev_SelectedIndex : PS_Num.SelectedIndex;

            // Hour and minute indexes equal their values, so they are stored unchanged; the
            // boolean is read from the text.
            for_return.m_iHour_From[index] = PS_Hour_From.SelectedIndex;
            for_return.m_iMinute_From[index] = PS_Minute_From.SelectedIndex;
            for_return.m_iHour_To[index] = PS_Hour_To.SelectedIndex;
            for_return.m_iMinute_To[index] = PS_Minute_To.SelectedIndex;
            
            for_return.m_bBoolean[index] = (PS_Bool.Text == "ON");

            try
            {
                // If the text does not parse or does not fit, the row keeps its previous integer,
                // the user is told, and the box is reset to 0; the real is still parsed
                // afterwards.
                for_return.m_iInteger[index] = Convert.ToInt32(PS_Int.Text);
            }
            catch (FormatException)
            {
                String msg = "Integer value format error,please enter again.";
                MessageBox.Show(msg);
                PS_Int.Focus();
                PS_Int.Text = "0";
            }
            catch (OverflowException)
            {
                String msg = String.Format("Integer value overflow, please enter a value between {0} and {1}.",
                                          Int32.MinValue, Int32.MaxValue);
                MessageBox.Show(msg);
                PS_Int.Focus();
                PS_Int.Text = "0";
            }
            try
            {
                // Parsed on its own, so a bad integer does not stop the real from being saved.
                for_return.m_dReal[index] = Convert.ToDouble(PS_Real.Text);
            }
            catch (FormatException)
            {
                String msg = "Real value format error,please enter again.";
                MessageBox.Show(msg);
                PS_Real.Focus();
                PS_Real.Text = "0";
            }
            catch (OverflowException)
            {
                String msg = String.Format("Real value overflow, please enter a value between {0} and {1}.",
                                          Double.MinValue, Double.MaxValue);
                MessageBox.Show(msg);
                PS_Real.Focus();
                PS_Real.Text = "0";
            }
            // The row text is redrawn even after a failed parse, showing the values still held in
            // for_return.
            Set_LinkLabel_Text(index, Chk_mode.SetText);
        }
        /// <summary>
        /// Rebuilds the end-minute list when the end hour moves to or away from 24, then records
        /// the new hour through Cbo_SelectedIndexChanged.
        /// </summary>
        private void ComboBox_Hour_To_SelectedIndexChanged(Object o, EventArgs e)
        {
            if (!Prev_Hr_Is24 && PS_Hour_To.Text == "24")
            {
                // At 24 the only end minute offered is 0, so 24:00 is the latest end time.
                PS_Minute_To.Items.Clear();
                PS_Minute_To.Items.Add("0");
                PS_Minute_To.Text = "0";
                Prev_Hr_Is24 = true;
            }
            else if (Prev_Hr_Is24 && PS_Hour_To.Text != "24")
            {
                // Leaving 24 keeps the single item 0 and appends 1 to 59, so index again equals
                // value.
                for (Int32 i = 1; i < 60; i++)
                {
                    PS_Minute_To.Items.Add(i.ToString());
                }
                Prev_Hr_Is24 = false;
            }
            // Passing PS_Hour_To as the sender stores the end hour. While LinkLabel_Click loads a
            // row, can_trigger is false and nothing is stored, but the list is still rebuilt
            // above.
            Cbo_SelectedIndexChanged(o, null);
        }
        /// <summary>
        /// Ticking a row's box also selects that row; unticking changes nothing until Save, which
        /// reads every box.
        /// </summary>
        private void CheckBox_CheckStateChanged(Object sender, EventArgs e)
        {
            if (!can_trigger)
                return;

            CheckBox chk = (CheckBox)sender;
            if (!chk.Checked)
                return;
            Int32 index = 0;
            for (index = 0; index < PSNUM; index++)
            {
                if (chk.Equals(PS_Enable[index]))
                    break;
            }
            // The check box's own event args go on to LinkLabel_Click, so when they are non-null
            // the row shown is saved before the switch, and ticking the row already shown does
            // nothing further.
            LinkLabel_Click(PS_Setting[index], e);
        }
        /// <summary>
        /// Replaces the working data with a setting chosen in Day_List. Row texts and check states
        /// are refreshed with can_trigger off, so ticking boxes does not switch rows.
        /// LinkLabel_Click(null, null) then reloads the highlighted row from the new data without
        /// first saving the panel, whose old values would overwrite the copied row.
        /// </summary>
        private void Btn_CopyFrom_Click(object sender, EventArgs e)
        {
            Day_List dl_Pan = new Day_List(Sch_Index);
            if (dl_Pan.ShowDialog() == DialogResult.Yes)
            {
                can_trigger = false;
                for_return = new PeriodSetting(dl_Pan.for_return);
                for (Int32 i = 0; i < PSNUM; i++)
                {
                    Set_LinkLabel_Text(i, Chk_mode.SetText);
                    PS_Enable[i].Checked = for_return.m_bCheck_Period[i];
                }
                can_trigger = true;
                LinkLabel_Click(null, null);
            }
            dl_Pan.Dispose();
        }

        /// <summary>
        /// 選取時段用的事件
        /// 若sender無值且e無值，以目前反白的LinkLabel為準
        /// 若e有值，先儲存前一個時段的設定再切換
        /// </summary>
        private void LinkLabel_Click(Object sender, EventArgs e)
        {
            Int32 index;

            // 不靠LinkLabel使用此事件
            if (sender == null && e == null)
            {
                for (index = 0; index < PSNUM; index++) // 找到所選的Index點
                {
                    // The highlight colours double as the record of which row is selected, and
                    // both must match.
                    if (PS_Setting[index].BackColor == Color.CadetBlue &&
                        PS_Setting[index].ForeColor == Color.White)
                        break;
                }
            }// 由LinkLabel使用此事件
            else
            {
                for (index = 0; index < PSNUM; index++) // 找到所選的Index點
                {
                    if (((LinkLabel)sender).Equals(PS_Setting[index]))
                        break;
                }
                if (e != null)  // e有值代表是由LinkLabel使用此事件
                {
                    // Without this, clicking the row already shown would save it and reload it for
                    // nothing.
                    if (index == Prev_SelectedIndex)    // 作用在同個LinkLabel上
                        return;                         // 不作動
                     // Saves the panel into the row still shown; PS_Num has not moved yet unless
                     // the call came from PS_Num, which Cbo_trigger handles.
                     Btn_Add_Click(null, null);
                }
            }
            // 核心功能區 
            can_trigger = false;
            // can_trigger was just cleared, so this and the loads below neither write back into
            // for_return nor cause a recursive row change.
            PS_Num.SelectedIndex = index;
            // 復原前一個LinkLabel
            if (Prev_SelectedIndex != -1)
            {
                // A fresh Label supplies the default back and fore colours for restoring the old
                // row.
                Label la = new Label();
                PS_Setting[Prev_SelectedIndex].BackColor = la.BackColor;
                PS_Setting[Prev_SelectedIndex].ForeColor = la.ForeColor;
            }
            // 變更現在這個LinkLabel
            PS_Setting[index].BackColor = Color.CadetBlue;
            PS_Setting[index].ForeColor = Color.White;

            // The end hour is set before the end minute so that the end-minute list already
            // matches it; for 24 the list holds only 0.
            PS_Hour_From.SelectedIndex = for_return.m_iHour_From[index];
            PS_Minute_From.SelectedIndex = for_return.m_iMinute_From[index];
            PS_Hour_To.SelectedIndex = for_return.m_iHour_To[index];
            PS_Minute_To.SelectedIndex = for_return.m_iMinute_To[index];
            PS_Bool.Text = for_return.m_bBoolean[index] ? "ON" : "OFF";
            PS_Int.Text = Convert.ToString(for_return.m_iInteger[index]);
            PS_Real.Text = Convert.ToString(for_return.m_dReal[index]);

            can_trigger = true;
            // Recorded last, after loading, so that Btn_Add_Click and the same-row check see the
            // row now shown.
            Prev_SelectedIndex = index;
        }
        /// <summary>
        /// Combo and pad edits were already written to for_return as they happened, so saving only
        /// needs the check states.
        /// </summary>
        private void Btn_Save_Click(Object sender, EventArgs e)
        {
            String title = "Save";
            String text = "Are you sure to save and exit?";
            DialogResult dr = MessageBox.Show(text, title, 
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            if (dr == DialogResult.Yes)
            {
                Boolean tmp = false;
                for (int i = 0; i < PSNUM; i++)
                {
                    // The assignment's value is the box state, so tmp ends true if any box is
                    // ticked: with only row 5 ticked m_bUsed is true, and with none ticked it is
                    // false.
                    tmp |= (for_return.m_bCheck_Period[i] = PS_Enable[i].Checked);
                }
                for_return.m_bUsed = tmp;
                // ShowDialog returns Yes to the code that opened this form.
                DialogResult = DialogResult.Yes;
                Close();
            }
        }
        private void Btn_Cancel_Click(object sender, EventArgs e)
        {
            // 不儲存離開編輯區
            DialogResult = DialogResult.No;
            Close();
        }
        /// <summary>
        /// Writes the changed combo's value straight into the row shown and redraws it, so the link
        /// text follows each edit.
        /// </summary>
        private void Cbo_SelectedIndexChanged(Object sender, EventArgs e)
        {
            if (!can_trigger)
                return;

            ComboBox cbo = (ComboBox)sender;
            Int32 index = PS_Num.SelectedIndex;
            if (cbo.Equals(PS_Hour_From))
            {
                for_return.m_iHour_From[index] = cbo.SelectedIndex;
            }
            else if (cbo.Equals(PS_Minute_From))
            {
                for_return.m_iMinute_From[index] = cbo.SelectedIndex;
            }
            else if (cbo.Equals(PS_Hour_To))
            {
                for_return.m_iHour_To[index] = cbo.SelectedIndex;
            }
            else if (cbo.Equals(PS_Minute_To))
            {
                for_return.m_iMinute_To[index] = cbo.SelectedIndex;
            }
            else if (cbo.Equals(PS_Bool))
            {
                for_return.m_bBoolean[index] = (cbo.Text == "ON");
            }
            Set_LinkLabel_Text(index, Chk_mode.SetText);
        }
        /// <summary>
        /// Switches to the picked row; Cbo_trigger is raised only around the call, so Btn_Add_Click
        /// saves to the previous row.
        /// </summary>
        private void Cbo_PS_Num_SelectedIndexChanged(Object sender, EventArgs e)
        {
            if (!can_trigger)
                return;
            Cbo_trigger = true;
            LinkLabel_Click(PS_Setting[PS_Num.SelectedIndex], e);
            Cbo_trigger = false;
        } 
        #endregion

    }
}
