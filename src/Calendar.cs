/*
 * Modal dialog that returns one chosen day. The constructors set the picker's opening value and,
 * for the range forms, store a day range and show it in the label using Form1.Date_Proc. OK checks
 * the picked day against that range. When it passes, OK stores the day in for_return and closes
 * with OK; otherwise the dialog stays open. Cancel closes with Cancel.
 */
using System;
using System.Windows.Forms;

namespace Schedule_in_PAC
{
    /// <summary>
    /// Modal date picker; when a range is given only dates in it can be chosen. for_return is the
    /// chosen day once DialogResult is OK.
    /// </summary>
    public class Calendar : System.Windows.Forms.Form
    {
        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label Lab_Range;
        private System.Windows.Forms.DateTimePicker Dtp_Date;
        private System.Windows.Forms.Button Btn_OK;
        private System.Windows.Forms.Button Btn_Cancel;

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
            this.Lab_Range = new System.Windows.Forms.Label();
            this.Dtp_Date = new System.Windows.Forms.DateTimePicker();
            this.Btn_OK = new System.Windows.Forms.Button();
            this.Btn_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // Lab_Range
            // 
            this.Lab_Range.Location = new System.Drawing.Point(0, 10);
            this.Lab_Range.Name = "Lab_Range";
            this.Lab_Range.Size = new System.Drawing.Size(240, 18);
            this.Lab_Range.Text = "Choose a date.";
            this.Lab_Range.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // Dtp_Date
            // 
            this.Dtp_Date.CustomFormat = "yyyy/MM/dd";
            this.Dtp_Date.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.Dtp_Date.Location = new System.Drawing.Point(60, 36);
            this.Dtp_Date.Name = "Dtp_Date";
            this.Dtp_Date.Size = new System.Drawing.Size(120, 23);
            this.Dtp_Date.TabIndex = 0;
            // 
            // Btn_OK
            // 
            this.Btn_OK.Location = new System.Drawing.Point(20, 72);
            this.Btn_OK.Name = "Btn_OK";
            this.Btn_OK.Size = new System.Drawing.Size(90, 31);
            this.Btn_OK.TabIndex = 1;
            this.Btn_OK.Text = "OK";
            this.Btn_OK.Click += new System.EventHandler(this.Btn_OK_Click);
            // 
            // Btn_Cancel
            // 
            this.Btn_Cancel.Location = new System.Drawing.Point(130, 72);
            this.Btn_Cancel.Name = "Btn_Cancel";
            this.Btn_Cancel.Size = new System.Drawing.Size(90, 31);
            this.Btn_Cancel.TabIndex = 2;
            this.Btn_Cancel.Text = "Cancel";
            this.Btn_Cancel.Click += new System.EventHandler(this.Btn_Cancel_Click);
            // 
            // Calendar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 112);
            this.ControlBox = false;
            this.Controls.Add(this.Btn_Cancel);
            this.Controls.Add(this.Btn_OK);
            this.Controls.Add(this.Dtp_Date);
            this.Controls.Add(this.Lab_Range);
            this.Name = "Calendar";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Calendar";
            this.ResumeLayout(false);

        }
        #endregion

        public DateTime for_return;
        /// <summary>
        /// The range ends are compared in Btn_OK_Click. The defaults, MinValue and MaxValue, let
        /// any day pass when no range is given.
        /// </summary>
        private DateTime m_From = DateTime.MinValue;
        private DateTime m_To = DateTime.MaxValue;

        #region Construction
        public Calendar()
        {
            InitializeComponent();
            Dtp_Date.Value = DateTime.Today;
        }

        public Calendar(DateTime selected)
        {
            InitializeComponent();
            Dtp_Date.Value = selected;
        }

        /// <summary>
        /// With no chosen day given, the dialog opens on the first day of the range.
        /// </summary>
        public Calendar(DateTime from, DateTime to) : this(from, to, from)
        {
        }

        public Calendar(DateTime from, DateTime to, DateTime selected)
        {
            InitializeComponent();
            // Only the day part is kept, so a "to" value with a time of day still allows that
            // whole day, because OK compares .Date values.
            m_From = from.Date;
            m_To = to.Date;
            // A stored date that lies outside the range opens on the start of the range.
            Dtp_Date.Value = (selected < from.Date || selected > to.Date) ? from.Date : selected;
            // Both ends are shown with the year, replacing the default prompt.
            Lab_Range.Text = Form1.Date_Proc(from, true) + " ~ " + Form1.Date_Proc(to, true);
        }
        #endregion

        #region Event Handler
        private void Btn_OK_Click(object sender, EventArgs e)
        {
            // The check is by day only. On failure the message names the range, and for_return and
            // DialogResult are left unchanged.
            if (Dtp_Date.Value.Date < m_From || Dtp_Date.Value.Date > m_To)
            {
                MessageBox.Show("Please choose a date between " + Form1.Date_Proc(m_From, true) + " and " + Form1.Date_Proc(m_To, true) + ".");
                return;
            }
            // The time part is dropped, so callers always get midnight of the chosen day.
            for_return = Dtp_Date.Value.Date;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void Btn_Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        #endregion
    }
}
