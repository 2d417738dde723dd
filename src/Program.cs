using System; 
using System.Windows.Forms;

namespace Schedule_in_PAC
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            // Form1 holds the shared schedule data that Period_Setting reads.
            Application.Run(new Form1());
            
        }
    }
}
