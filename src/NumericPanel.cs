/*
 * Number pad dialog. The constructor builds the ten digit keys. These keys, "-" and the decimal
 * separator append text to the display label, and "<-" removes its last character. OK only tests
 * that the text converts as an Int32 or a Double in the current culture. On success it stores the
 * text itself, not a number, in for_return and closes with Yes; otherwise it shows a message and
 * stays open. Cancel closes with No.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Schedule_in_PAC
{
    /// <summary>
    /// Modal number pad for an integer or a real value; for_return is the entry once
    /// DialogResult is Yes, and it always converts with Convert.ToInt32 or Convert.ToDouble.
    /// </summary>
    public class NumericPanel : System.Windows.Forms.Form
    {
        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label Lab_Display;
        private System.Windows.Forms.Button Btn_Minus;
        private System.Windows.Forms.Button Btn_Dot;
        private System.Windows.Forms.Button Btn_Back;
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
            this.Lab_Display = new System.Windows.Forms.Label();
            this.Btn_Minus = new System.Windows.Forms.Button();
            this.Btn_Dot = new System.Windows.Forms.Button();
            this.Btn_Back = new System.Windows.Forms.Button();
            this.Btn_OK = new System.Windows.Forms.Button();
            this.Btn_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // Lab_Display
            // 
            this.Lab_Display.BackColor = System.Drawing.Color.White;
            this.Lab_Display.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Lab_Display.Location = new System.Drawing.Point(8, 8);
            this.Lab_Display.Name = "Lab_Display";
            this.Lab_Display.Size = new System.Drawing.Size(196, 24);
            this.Lab_Display.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Btn_Minus
            // 
            this.Btn_Minus.Location = new System.Drawing.Point(8, 178);
            this.Btn_Minus.Name = "Btn_Minus";
            this.Btn_Minus.Size = new System.Drawing.Size(60, 40);
            this.Btn_Minus.Text = "-";
            this.Btn_Minus.Click += new System.EventHandler(this.Btn_Key_Click);
            // 
            // Btn_Dot
            // 
            this.Btn_Dot.Location = new System.Drawing.Point(144, 178);
            this.Btn_Dot.Name = "Btn_Dot";
            this.Btn_Dot.Size = new System.Drawing.Size(60, 40);
            this.Btn_Dot.Text = ".";
            this.Btn_Dot.Click += new System.EventHandler(this.Btn_Key_Click);
            // 
            // Btn_Back
            // 
            this.Btn_Back.Location = new System.Drawing.Point(8, 224);
            this.Btn_Back.Name = "Btn_Back";
            this.Btn_Back.Size = new System.Drawing.Size(60, 40);
            this.Btn_Back.Text = "<-";
            this.Btn_Back.Click += new System.EventHandler(this.Btn_Back_Click);
            // 
            // Btn_OK
            // 
            this.Btn_OK.Location = new System.Drawing.Point(76, 224);
            this.Btn_OK.Name = "Btn_OK";
            this.Btn_OK.Size = new System.Drawing.Size(60, 40);
            this.Btn_OK.Text = "OK";
            this.Btn_OK.Click += new System.EventHandler(this.Btn_OK_Click);
            // 
            // Btn_Cancel
            // 
            this.Btn_Cancel.Location = new System.Drawing.Point(144, 224);
            this.Btn_Cancel.Name = "Btn_Cancel";
            this.Btn_Cancel.Size = new System.Drawing.Size(60, 40);
            this.Btn_Cancel.Text = "Cancel";
            this.Btn_Cancel.Click += new System.EventHandler(this.Btn_Cancel_Click);
            // 
            // NumericPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(212, 272);
            this.ControlBox = false;
            this.Controls.Add(this.Btn_Cancel);
            this.Controls.Add(this.Btn_OK);
            this.Controls.Add(this.Btn_Back);
            this.Controls.Add(this.Btn_Dot);
            this.Controls.Add(this.Btn_Minus);
            this.Controls.Add(this.Lab_Display);
            this.Name = "NumericPanel";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "NumericPanel";
            this.ResumeLayout(false);

        }
        #endregion

        #region Declare Variables
        Button[] Btn_Num;
        /// <summary>
        /// This flag chooses the conversion tested on OK and whether the separator key is shown.
        /// </summary>
        bool m_bIs_Int;

        /// <summary>
        /// The entry is kept as raw text and is null until OK succeeds.
        /// </summary>
        public string for_return;
        #endregion

        #region Construction
        public NumericPanel(bool is_int)
        {
            InitializeComponent();
            m_bIs_Int = is_int;
            this.Text = is_int ? "Integer" : "Real";
            // The separator that Convert.ToDouble reads in this culture.
            Btn_Dot.Text = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
            // The separator key is hidden for integers, but "-" can still be typed anywhere, so an
            // entry such as "5-" reaches OK and is rejected there.
            Btn_Dot.Visible = !is_int;

            // Keys 7 8 9 / 4 5 6 / 1 2 3 in rows, and 0 between "-" and ".".
            Btn_Num = new Button[10];
            for (int i = 0; i < 10; i++)
            {
                Btn_Num[i] = new Button();
                Btn_Num[i].Name = "Btn_Num_" + i;
                Btn_Num[i].Text = i.ToString();
                Btn_Num[i].Size = new Size(60, 40);
                // For i from 1 to 9, x = 8 + ((i - 1) % 3) * 68 and y = 132 - ((i - 1) / 3) * 46.
                // For example, 5 gives (76, 86) and 7 gives (8, 40). Key 0 sits at (76, 178),
                // between "-" at 8 and "." at 144.
                Btn_Num[i].Location = (i == 0) ? new Point(76, 178) : new Point(8 + ((i - 1) % 3) * 68, 132 - ((i - 1) / 3) * 46);
                Btn_Num[i].Click += new EventHandler(Btn_Key_Click);
                this.Controls.Add(Btn_Num[i]);
            }
        }
        #endregion

        #region Event Handler
        private void Btn_Key_Click(object sender, EventArgs e)
        {
            // Digit, "-" and separator keys all append their own caption, with no limit on length
            // or position.
            Lab_Display.Text += ((Button)sender).Text;
        }

        private void Btn_Back_Click(object sender, EventArgs e)
        {
            // The length check keeps Substring from failing on an empty display.
            if (Lab_Display.Text.Length > 0)
                Lab_Display.Text = Lab_Display.Text.Substring(0, Lab_Display.Text.Length - 1);
        }

        private void Btn_OK_Click(object sender, EventArgs e)
        {
            try
            {
                // The converted value is thrown away; the conversion serves only as a check. An
                // empty display raises FormatException here.
                if (m_bIs_Int)
                    Convert.ToInt32(Lab_Display.Text);
                else
                    Convert.ToDouble(Lab_Display.Text);
            }
            catch (FormatException)
            {
                MessageBox.Show((m_bIs_Int ? "Integer" : "Real") + " value format error,please enter again.");
                return;
            }
            catch (OverflowException)
            {
                // For example, "9999999999" in integer mode is larger than Int32 allows and lands
                // here.
                MessageBox.Show((m_bIs_Int ? "Integer" : "Real") + " value overflow, please enter again.");
                return;
            }
            for_return = Lab_Display.Text;
            // This dialog signals success with Yes, not OK, so callers must test for Yes.
            DialogResult = DialogResult.Yes;
            Close();
        }

        private void Btn_Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.No;
            Close();
        }
        #endregion
    }
}
