using System;
using System.IO;
using System.Windows.Forms;

namespace TweakerIDE
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application. A first start in an empty folder gets the
        /// smallest Controls.xml, because Form1_Load reads the Form record before anything else.
        /// </summary>
        [STAThread]
        static void Main()
        {
            if (!File.Exists("Controls.xml"))
            {
                SavetoXML SaveXML = new SavetoXML();
                SaveXML.CreateTemplate();
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
