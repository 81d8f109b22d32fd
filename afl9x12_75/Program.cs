/*
 * Hands the arguments to MainControl.Load, then runs MainControl.m_Form as the main window.
 */
using System;
using System.Windows.Forms;

namespace oblavia.afl9x12_75
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            MainControl.Load(args);
            Application.Run(MainControl.m_Form);
        }
    }
}
