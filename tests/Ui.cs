using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// Every test shares Form1's static schedules and one X display.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Schedule_in_PAC.Tests
{
    /// <summary>
    /// Reaches the forms' private controls and handlers, and answers the dialogs that a test's
    /// call opens, step by step from a Windows Forms timer on the test's own thread.
    /// </summary>
    static class Ui
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// Puts ten new schedules in memory and chooses the first schedule and season.
        /// </summary>
        public static void New_Schedules()
        {
            for (int i = 0; i < 10; i++)
            {
                Form1.schedule[i] = new Target();
                Form1.schedule[i].name = "Schedule " + (i + 1);
            }
            Form1.Cur_Schedule = Form1.Cur_Season = 0;
        }

        public static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, Any).GetValue(o);
        }

        public static object Call(object o, string name, params object[] args)
        {
            try
            {
                return o.GetType().GetMethod(name, Any).Invoke(o, args);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        /// <summary>
        /// Clicks the named button of a form as a user would, once the form is open. The click
        /// runs after the timer's tick, so a dialog it opens can be answered by the next step.
        /// </summary>
        public static bool Click(Form form, string button)
        {
            return Later(form, delegate { Get<Button>(form, button).PerformClick(); });
        }

        public static bool Later(Form form, MethodInvoker action)
        {
            if (form == null || !form.Visible)
                return false;
            form.BeginInvoke(action);
            return true;
        }

        /// <summary>
        /// A step that acts on the open form of type T, and waits while there is none.
        /// </summary>
        public static Func<bool> Do<T>(Action<T> action) where T : Form
        {
            return delegate
            {
                T form = Open<T>();
                if (form == null)
                    return false;
                action(form);
                return true;
            };
        }

        /// <summary>
        /// A step that waits until no form of type T is open.
        /// </summary>
        public static Func<bool> Gone<T>() where T : Form
        {
            return delegate { return Open<T>() == null; };
        }

        /// <summary>
        /// A step that picks the date in the open Calendar and answers OK.
        /// </summary>
        public static Func<bool> Pick(DateTime date)
        {
            return delegate
            {
                Calendar c = Open<Calendar>();
                if (c == null)
                    return false;
                Get<DateTimePicker>(c, "Dtp_Date").Value = date;
                return Click(c, "Btn_OK");
            };
        }

        public static T Open<T>() where T : Form
        {
            foreach (Form f in Application.OpenForms)
            {
                if (f is T && f.Visible)
                    return (T)f;
            }
            return null;
        }

        /// <summary>
        /// True while no message box is open.
        /// </summary>
        public static bool Idle()
        {
            foreach (Form f in Application.OpenForms)
            {
                if (f.GetType().GetField("msgbox_text", Any) != null)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Answers the open message box whose text holds part.
        /// </summary>
        public static bool Answer(string part, DialogResult result)
        {
            foreach (Form f in Application.OpenForms)
            {
                FieldInfo text = f.GetType().GetField("msgbox_text", Any);
                if (text != null && f.Visible && ((string)text.GetValue(f)).Contains(part))
                {
                    f.DialogResult = result;
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Runs its steps in order from a timer while the test's call is blocked in a dialog; a step
    /// returns false to be tried again on the next tick. A failing or stuck step closes every
    /// dialog and is thrown from Dispose.
    /// </summary>
    sealed class Driver : IDisposable
    {
        readonly Queue<Func<bool>> m_Steps;
        readonly Timer m_Timer = new Timer();
        Exception m_Error;
        DateTime m_Since = DateTime.Now;

        public Driver(params Func<bool>[] steps)
        {
            m_Steps = new Queue<Func<bool>>(steps);
            m_Timer.Interval = 50;
            m_Timer.Tick += Tick;
            m_Timer.Start();
        }

        void Tick(object sender, EventArgs e)
        {
            if (m_Error == null)
            {
                try
                {
                    while (m_Steps.Count > 0 && m_Steps.Peek()())
                    {
                        m_Steps.Dequeue();
                        m_Since = DateTime.Now;
                    }
                    if (m_Steps.Count == 0)
                        m_Timer.Stop();
                    else if (DateTime.Now - m_Since > TimeSpan.FromSeconds(15))
                        throw new TimeoutException("Step stuck with " + m_Steps.Count + " steps left");
                }
                catch (Exception ex)
                {
                    m_Error = ex;
                }
            }
            if (m_Error != null)
            {
                // Goes on closing whatever opens, until the test's call returns.
                List<Form> open = new List<Form>();
                foreach (Form f in Application.OpenForms)
                {
                    if (f.Modal)
                        open.Add(f);
                }
                for (int i = open.Count - 1; i >= 0; i--)
                    open[i].DialogResult = DialogResult.Cancel;
            }
        }

        public void Dispose()
        {
            m_Timer.Dispose();
            if (m_Error != null)
                throw new Exception("Driver step failed", m_Error);
            Assert.True(m_Steps.Count == 0, m_Steps.Count + " steps not run");
        }
    }
}
