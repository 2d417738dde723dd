/*
 * Two dialogs work against the shared static schedule data on Form1. Day_List lets the user pick a
 * source season and period setting from the current schedule, to be copied into the caller's slot.
 * On confirmation it stores the chosen PeriodSetting in for_return and closes with
 * DialogResult.Yes. Progress shows a bar while a worker thread polls Form1.Progress_Status and
 * Form1.StageFinish, posting bar updates and the final close back to the UI thread with
 * BeginInvoke. The worker waits on FirstInitial, which the constructor sets only after the window
 * handle exists.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

namespace Schedule_in_PAC
{
	/// <summary>
	/// Describes Day_List.
	/// </summary>
	public class Day_List : System.Windows.Forms.Form
	{

		#region Defination


		#region Windows Form Designer generated code

		/// <summary>
		/// Required for Windows Form Designer support.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.RadioButton RBS_0;
		private System.Windows.Forms.RadioButton RBS_1;
		private System.Windows.Forms.RadioButton RBS_2;
		private System.Windows.Forms.RadioButton RBS_3;
		private System.Windows.Forms.RadioButton RBS_4;
		private System.Windows.Forms.Button Btn_Yes;
		private System.Windows.Forms.Button Btn_No;
		private System.Windows.Forms.RadioButton RBD_0;
		private System.Windows.Forms.RadioButton RBD_1;
		private System.Windows.Forms.RadioButton RBD_2;
		private System.Windows.Forms.RadioButton RBD_3;
		private System.Windows.Forms.Label Lab_ExplainMsg;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.RadioButton RBD_4;
		private System.Windows.Forms.Label label1;

		/// <summary>
		/// Clean up any resources being used.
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
		
		private void InitializeComponent()
		{
			this.RBS_0 = new System.Windows.Forms.RadioButton();
			this.RBS_1 = new System.Windows.Forms.RadioButton();
			this.RBS_2 = new System.Windows.Forms.RadioButton();
			this.RBS_3 = new System.Windows.Forms.RadioButton();
			this.RBS_4 = new System.Windows.Forms.RadioButton();
			this.Btn_Yes = new System.Windows.Forms.Button();
			this.Btn_No = new System.Windows.Forms.Button();
			this.RBD_0 = new System.Windows.Forms.RadioButton();
			this.RBD_1 = new System.Windows.Forms.RadioButton();
			this.RBD_2 = new System.Windows.Forms.RadioButton();
			this.RBD_3 = new System.Windows.Forms.RadioButton();
			this.Lab_ExplainMsg = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.RBD_4 = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// RBS_0
			// 
			this.RBS_0.Location = new System.Drawing.Point(3, 12);
			this.RBS_0.Name = "RBS_0";
			this.RBS_0.Size = new System.Drawing.Size(158, 20);
			this.RBS_0.TabIndex = 0;
			this.RBS_0.Text = "radioButton1";
			// 
			// RBS_1
			// 
			this.RBS_1.Location = new System.Drawing.Point(3, 38);
			this.RBS_1.Name = "RBS_1";
			this.RBS_1.Size = new System.Drawing.Size(158, 20);
			this.RBS_1.TabIndex = 1;
			this.RBS_1.Text = "radioButton2";
			// 
			// RBS_2
			// 
			this.RBS_2.Location = new System.Drawing.Point(3, 64);
			this.RBS_2.Name = "RBS_2";
			this.RBS_2.Size = new System.Drawing.Size(158, 20);
			this.RBS_2.TabIndex = 2;
			this.RBS_2.Text = "radioButton3";
			// 
			// RBS_3
			// 
			this.RBS_3.Location = new System.Drawing.Point(3, 90);
			this.RBS_3.Name = "RBS_3";
			this.RBS_3.Size = new System.Drawing.Size(158, 20);
			this.RBS_3.TabIndex = 3;
			this.RBS_3.Text = "radioButton4";
			// 
			// RBS_4
			// 
			this.RBS_4.Location = new System.Drawing.Point(3, 116);
			this.RBS_4.Name = "RBS_4";
			this.RBS_4.Size = new System.Drawing.Size(158, 20);
			this.RBS_4.TabIndex = 4;
			this.RBS_4.Text = "radioButton5";
			// 
			// Btn_Yes
			// 
			this.Btn_Yes.Location = new System.Drawing.Point(55, 212);
			this.Btn_Yes.Name = "Btn_Yes";
			this.Btn_Yes.Size = new System.Drawing.Size(99, 31);
			this.Btn_Yes.TabIndex = 5;
			this.Btn_Yes.Text = "Confirm";
			this.Btn_Yes.Click += new System.EventHandler(this.Btn_Yes_Click);
			// 
			// Btn_No
			// 
			this.Btn_No.Location = new System.Drawing.Point(189, 212);
			this.Btn_No.Name = "Btn_No";
			this.Btn_No.Size = new System.Drawing.Size(99, 31);
			this.Btn_No.TabIndex = 6;
			this.Btn_No.Text = "Cancel";
			this.Btn_No.Click += new System.EventHandler(this.Btn_No_Click);
			// 
			// RBD_0
			// 
			this.RBD_0.Location = new System.Drawing.Point(3, 12);
			this.RBD_0.Name = "RBD_0";
			this.RBD_0.Size = new System.Drawing.Size(100, 20);
			this.RBD_0.TabIndex = 7;
			this.RBD_0.Text = "radioButton6";
			// 
			// RBD_1
			// 
			this.RBD_1.Location = new System.Drawing.Point(3, 38);
			this.RBD_1.Name = "RBD_1";
			this.RBD_1.Size = new System.Drawing.Size(100, 20);
			this.RBD_1.TabIndex = 8;
			this.RBD_1.Text = "radioButton7";
			// 
			// RBD_2
			// 
			this.RBD_2.Location = new System.Drawing.Point(3, 64);
			this.RBD_2.Name = "RBD_2";
			this.RBD_2.Size = new System.Drawing.Size(100, 20);
			this.RBD_2.TabIndex = 9;
			this.RBD_2.Text = "radioButton8";
			// 
			// RBD_3
			// 
			this.RBD_3.Location = new System.Drawing.Point(3, 90);
			this.RBD_3.Name = "RBD_3";
			this.RBD_3.Size = new System.Drawing.Size(100, 20);
			this.RBD_3.TabIndex = 10;
			this.RBD_3.Text = "radioButton9";
			// 
			// Lab_ExplainMsg
			// 
			this.Lab_ExplainMsg.Location = new System.Drawing.Point(0, 0);
			this.Lab_ExplainMsg.Name = "Lab_ExplainMsg";
			this.Lab_ExplainMsg.Size = new System.Drawing.Size(342, 18);
			this.Lab_ExplainMsg.Text = "Msg";
			this.Lab_ExplainMsg.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.RBS_0);
			this.panel1.Controls.Add(this.RBS_1);
			this.panel1.Controls.Add(this.RBS_2);
			this.panel1.Controls.Add(this.RBS_3);
			this.panel1.Controls.Add(this.RBS_4);
			this.panel1.Location = new System.Drawing.Point(3, 62);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(164, 144);
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.RBD_4);
			this.panel2.Controls.Add(this.RBD_0);
			this.panel2.Controls.Add(this.RBD_2);
			this.panel2.Controls.Add(this.RBD_1);
			this.panel2.Controls.Add(this.RBD_3);
			this.panel2.Location = new System.Drawing.Point(211, 62);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(116, 144);
			// 
			// RBD_4
			// 
			this.RBD_4.Location = new System.Drawing.Point(3, 116);
			this.RBD_4.Name = "RBD_4";
			this.RBD_4.Size = new System.Drawing.Size(100, 20);
			this.RBD_4.TabIndex = 11;
			this.RBD_4.Text = "radioButton1";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(342, 35);
			this.label1.Text = "label1";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// Day_List
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(342, 246);
			this.ControlBox = false;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.Lab_ExplainMsg);
			this.Controls.Add(this.Btn_No);
			this.Controls.Add(this.Btn_Yes);
			this.Name = "Day_List";
			this.Text = "List";
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Declare Variables
		/// <summary>
		/// Season buttons, indexed 0 to 4 in the same order as Target.m_Season_name.
		/// </summary>
		RadioButton[] RB_Sea;
		/// <summary>
		/// Period-setting buttons, indexed 0 to 4 like Target.m_PeriodSetting_name; the season
		/// handler rewrites their texts through this array.
		/// </summary>
		RadioButton[] RB_Sch;

		/// <summary>
		/// Field initializers run before the constructor body, so these copy Form1's current
		/// selection once, when the dialog is created.
		/// </summary>
		int Cur_Tar = Form1.Cur_Schedule,
			Cur_Sea = Form1.Cur_Season,
			Cur_Day = Form1.Cur_Day,
			Caller_index;
		/// <summary>
		/// Track the highlighted source while the user clicks; both start at 0 and are first
		/// updated when My_Initial checks RBS_0 and RBD_0.
		/// </summary>
		int Sea_Source_Index,
			Sch_Source_Index;

		/// <summary>
		/// Set only when the user confirms the copy; otherwise it stays null.
		/// </summary>
		public PeriodSetting for_return;

		#endregion

		#endregion



		#region Construction
		/// <summary>
		/// index is the destination period-setting slot, shown in every message as
		/// Target.m_PeriodSetting_name[index].
		/// </summary>
		public Day_List(int index)
		{

			InitializeComponent();

			Caller_index = index;
			// Must follow InitializeComponent, because it fills and wires the controls that call
			// creates.
			My_Initial();
			
			Rectangle rect_Screen = Screen.PrimaryScreen.WorkingArea;
			
			// Centers on the working area; e.g. an 800-wide area and a 350-wide form give x = (800
			// - 350) / 2 = 225.
			this.Location=new Point( (rect_Screen.Width - this.Width) / 2,
									 (rect_Screen.Height - this.Height) / 2);
		}
		
		private void My_Initial()
		{
		#region About Radio Button
			

			Lab_ExplainMsg.Text="Choose the schedule you want to copy from.";

			// A trailing " *" marks seasons whose m_bTotalEnable is true.
			RBS_0.Text = Target.m_Season_name[0] + (Form1.schedule[Cur_Tar].m_Season[0].m_bTotalEnable == true ? " *" : "");
			RBS_1.Text = Target.m_Season_name[1] + (Form1.schedule[Cur_Tar].m_Season[1].m_bTotalEnable == true ? " *" : "");
			RBS_2.Text = Target.m_Season_name[2] + (Form1.schedule[Cur_Tar].m_Season[2].m_bTotalEnable == true ? " *" : "");
			RBS_3.Text = Target.m_Season_name[3] + (Form1.schedule[Cur_Tar].m_Season[3].m_bTotalEnable == true ? " *" : "");
			RBS_4.Text = Target.m_Season_name[4] + (Form1.schedule[Cur_Tar].m_Season[4].m_bTotalEnable == true ? " *" : "");

			RBS_0.CheckedChanged += new EventHandler(RBS_SelectedIndexChanged);
			RBS_1.CheckedChanged += new EventHandler(RBS_SelectedIndexChanged);
			RBS_2.CheckedChanged += new EventHandler(RBS_SelectedIndexChanged);
			RBS_3.CheckedChanged += new EventHandler(RBS_SelectedIndexChanged);
			RBS_4.CheckedChanged += new EventHandler(RBS_SelectedIndexChanged);

			RB_Sea = new RadioButton[5] { RBS_0, RBS_1, RBS_2, RBS_3, RBS_4  };
		
			RBD_0.Text=Target.m_PeriodSetting_name[0];
			RBD_1.Text=Target.m_PeriodSetting_name[1];
			RBD_2.Text=Target.m_PeriodSetting_name[2];
			RBD_3.Text=Target.m_PeriodSetting_name[3];
			RBD_4.Text=Target.m_PeriodSetting_name[4];

			RBD_0.CheckedChanged += new EventHandler(RBD_SelectedIndexChanged);
			RBD_1.CheckedChanged += new EventHandler(RBD_SelectedIndexChanged);
			RBD_2.CheckedChanged += new EventHandler(RBD_SelectedIndexChanged);
			RBD_3.CheckedChanged += new EventHandler(RBD_SelectedIndexChanged);
			RBD_4.CheckedChanged += new EventHandler(RBD_SelectedIndexChanged);

			RB_Sch = new RadioButton[5] { RBD_0, RBD_1, RBD_2, RBD_3, RBD_4};
			

			// Checking these fires the CheckedChanged handlers, which fill label1 and the period
			// texts. This must come after RB_Sch is built, because the season handler writes
			// through that array.
			RBS_0.Checked = true;
			RBD_0.Checked = true;



		#endregion
		}

		
		#endregion


		#region Event Handler
		private void Btn_Yes_Click(object sender, EventArgs e)
		{
			//get select Schedule.
			Control.ControlCollection c = panel1.Controls;
			Control.ControlCollection v = panel2.Controls;

			int Sea_Res_Tmp=0;
			int Sch_Res_Tmp=0;

			foreach(object obj in c)
			{
				if(((RadioButton)obj).Checked == true)
				{
					// The index comes from the last character of the control name, e.g. 'RBS_3'
					// gives '3' - 48 = 3. This relies on every name ending in a single digit 0 to
					// 4; if none is checked, it stays 0.
					Sea_Res_Tmp=((RadioButton)obj).Name[((RadioButton)obj).Name.Length - 1 ]-48;
				}
			}

			foreach(object obj in v)
			{
				if(((RadioButton)obj).Checked == true)
				{
					// Same name-digit rule for the period panel; the order of buttons in panel2
					// does not matter because only the name is read.
					Sch_Res_Tmp=((RadioButton)obj).Name[((RadioButton)obj).Name.Length - 1]-48;
				}
			}

			string Str_msg;
            string cap = "Save";
            DialogResult result_save;

			// The source is the radio selection; the destination is the season captured at
			// creation plus the caller's slot.
			Str_msg="Are you sure to copy period setting from [" + Target.m_Season_name[Sea_Res_Tmp] + " > " + Target.m_PeriodSetting_name[Sch_Res_Tmp] + "]" +
					" to [" + Target.m_Season_name[Cur_Sea] + " > " + Target.m_PeriodSetting_name[Caller_index] + "]" + " ?";
		
            result_save = MessageBox.Show( Str_msg,
										   cap,
										   MessageBoxButtons.YesNo,
										   MessageBoxIcon.Question,
										   MessageBoxDefaultButton.Button1);
			
			// Answering No leaves the dialog open so the user can pick again.
			if(result_save == DialogResult.Yes)
			{
				for_return = Form1.schedule[Cur_Tar].m_Season[Sea_Res_Tmp].m_PS[Sch_Res_Tmp];

				// The caller is expected to read for_return only when the dialog reports Yes.
				DialogResult = DialogResult.Yes;
				this.Close();			
			}

		}

		private void Btn_No_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.No;	
			this.Close();
		}


		/// <summary>
		/// CheckedChanged fires on the button losing the check as well as the one gaining it; both
		/// calls rescan the panel and find the same checked button.
		/// </summary>
		private void RBS_SelectedIndexChanged(object sender, EventArgs e)
		{			
			Control.ControlCollection c = panel1.Controls;
			foreach(object obj in c)
			{
				if(((RadioButton)obj).Checked == true)
				{
					Sea_Source_Index = ((RadioButton)obj).Name[((RadioButton)obj).Name.Length - 1 ]-48;
				}	
			}

			for(int i=0;i<5;i++)
			{
                // " *" marks period settings whose m_bUsed is true within the newly chosen source
                // season.
                RB_Sch[i].Text = Target.m_PeriodSetting_name[i] + (Form1.schedule[Cur_Tar].m_Season[Sea_Source_Index].m_PS[i].m_bUsed == true ? " *" : "");
			}
			label1.Text="Copy from [" + Target.m_Season_name[Sea_Source_Index] + " > " + Target.m_PeriodSetting_name[Sch_Source_Index] + "]" +
						" to [" + Target.m_Season_name[Cur_Sea] + " > " + Target.m_PeriodSetting_name[Caller_index] + "].";
				
		}

		/// <summary>
		/// Only the period index changes here, so the button texts are left as the season handler
		/// set them.
		/// </summary>
		private void RBD_SelectedIndexChanged(object sender, EventArgs e)
		{
			Control.ControlCollection c = panel2.Controls;
			foreach(object obj in c)
			{
				if(((RadioButton)obj).Checked == true)
				{
					Sch_Source_Index = ((RadioButton)obj).Name[((RadioButton)obj).Name.Length - 1 ]-48;
				}	
			}

			label1.Text="Copy from [" + Target.m_Season_name[Sea_Source_Index] + " > " + Target.m_PeriodSetting_name[Sch_Source_Index] + "]" +
						" to [" + Target.m_Season_name[Cur_Sea] + " > " + Target.m_PeriodSetting_name[Caller_index] + "].";		
		}

		#endregion
	}

	/// <summary>
	/// Describes Progress.
	/// </summary>
	public class Progress : System.Windows.Forms.Form
	{
		#region Windows Form Designer generated code

		/// <summary>
		/// Required for Windows Form Designer support.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Delegate to MyClose, handed to Invoke by IsCloseRequest.
		/// </summary>
		ForClose g_Close;
		Thread t;
		/// <summary>
		/// Gate that keeps the worker from posting to the form before its handle exists.
		/// </summary>
		static AutoResetEvent FirstInitial;
		bool IsClose;
		/// <summary>
		/// Clean up any resources being used.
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

		
		private void InitializeComponent()
		{
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(96, 61);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(164, 20);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 23);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(360, 19);
			this.label1.Text = "Initializing...";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// Progress
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(360, 100);
			this.ControlBox = false;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.progressBar1);
			this.Name = "Progress";
			this.Text = "Schedule-Control Utility";
			this.ResumeLayout(false);

		}
		#endregion
		

		/// <summary>
		/// Setting true closes the form synchronously on the UI thread through Invoke; setting
		/// false does nothing.
		/// </summary>
		public bool IsCloseRequest
		{
			set
			{
				if(value==true && g_Close!=null)
					this.Invoke(g_Close);
			}
			get 
			{
				return IsClose;
			}
		}
		/// <summary>
		/// Builds the controls only; no worker thread is started.
		/// </summary>
		public Progress()
		{
			InitializeComponent();
		}

		public Progress(Progress_State state)
		{
			InitializeComponent();

			// Static, but recreated for each instance before its worker starts.
			FirstInitial = new AutoResetEvent(false);
			IsClose = false;
			g_Close = new ForClose(MyClose);


			progressBar1.Value=0;
			if(state==Progress_State.Load)
				t = new Thread(new ThreadStart(Thread_Load_Func));
			else
				t = new Thread(new ThreadStart(Thread_Save_Func));
			t.Priority = Thread.CurrentThread.Priority;
			// The thread starts before the handle exists and blocks in WaitOne until FirstInitial
			// is set below.
			t.Start();

			//Locate this form in the middle of Screen.
			Rectangle rect_Screen = Screen.PrimaryScreen.WorkingArea;
			
			this.Location=new Point( (rect_Screen.Width - this.Width) / 2,
										(rect_Screen.Height - this.Height) / 2);
			

			Closing += new CancelEventHandler(Progress_Closing);
			// The worker's first BeginInvoke needs the window handle.
			CreateHandle();
			// Releases the worker now that BeginInvoke has a handle to post to.
			FirstInitial.Set();
		}

		private void Progress_Closing(object sender, CancelEventArgs e)
		{
			// Runs for every close, including the worker's own posted close. Resetting
			// Progress_Status to 0 returns the shared status to its idle value.
			t.Abort();
			Form1.Progress_Status=0;

		}

		
		/// <summary>
		/// In phase one, while Progress_Status is 0, the bar creeps up by one every 100 ms. In
		/// phase two, the worker follows the real status until it reaches 100 or StageFinish is
		/// signaled.
		/// </summary>
		private void Thread_Load_Func()
		{	

			FirstInitial.WaitOne();

			Update_Component method=new Update_Component(Set_Progressbar_Value);
			ForClose close=new ForClose(MyClose);


			int last=0;
			int val=0;
			while(true)
			{
				if(Form1.Progress_Status!=0)
					break;
				// val is posted and then incremented, so the bar shows 0, 1, 2… Once val passes
				// 100, the constant 100 is posted; a null label leaves the text unchanged.
				this.BeginInvoke(method , new object[]{((val<=100)?val++:100), null });
				Thread.Sleep(100);
			}

			this.BeginInvoke(method , new object[]{100, null });
			Thread.Sleep(100);
			while(true)
			{
				Thread.Sleep(50);
				// A zero timeout tests the event without blocking, so the loop keeps polling every
				// 50 ms.
				if(Form1.StageFinish.WaitOne(0 , false) == true)
				{
					this.BeginInvoke(method , new object[]{100, null });
					Thread.Sleep(100);
					this.BeginInvoke(close);
					return;
				}

				if(last!=Form1.Progress_Status)
				{
					last=Form1.Progress_Status;
					// Posts only changed values, and each posted value also selects the schedule
					// name shown in the label.
					this.BeginInvoke(method , new object[] {last , "Loading " });
					
					if(last==100)
					{
						break;
					}
				}

			}
			this.BeginInvoke(close);
		
		}


		/// <summary>
		/// Same as phase two of the load worker, without the simulated ramp and with a "Saving "
		/// label.
		/// </summary>
		private void Thread_Save_Func()
		{	

			FirstInitial.WaitOne();

			Update_Component method=new Update_Component(Set_Progressbar_Value);
			ForClose close=new ForClose(MyClose);


			int last=0;
			while(true)
			{

				Thread.Sleep(50);
				if(Form1.StageFinish.WaitOne(0 , false) == true)
				{
					this.BeginInvoke(close);
					return;
				}

				if(last!=Form1.Progress_Status)
				{
					last=Form1.Progress_Status;
					this.BeginInvoke(method , new object[] {last , "Saving "});

					if(last==100)
					{
						break;
					}
				}

			}

            this.BeginInvoke(close);

		}
		// These methods are called on the thread that created the
		// form, using Control.Invoke.
		private void Set_Progressbar_Value(int val , string lab_text)
		{
			// val must lie in the bar's range, which defaults to 0 to 100.
			progressBar1.Value=val;
			if(lab_text!=null)
				this.label1.Text=lab_text + Form1.schedule[(val/10)-1].name + "...";
		}

		private void MyClose()
		{
			// Close raises Closing, so Progress_Closing runs next.
			this.Close();
		}
		
	}
}
