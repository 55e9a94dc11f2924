using System;
using System.Windows.Forms;

namespace EVVABEX
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // create and register the main display, then run it
            mainDisplay Form = new mainDisplay();
            Shared.setMainDisplay(Form);
            Application.Run(Form);
        }
    }
}
