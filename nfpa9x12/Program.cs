/*
 * Hands the arguments to MainControl.Load, then runs MainControl.m_Form until it closes.
 */
using System;
using System.Windows.Forms;

namespace oblavia.nfpa9x12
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
