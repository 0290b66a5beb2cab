/*
 * Starts the desktop application. An argument beginning with "/u=", in any case, runs the system
 * folder's msiexec with "/x" and the value after the "=", then returns without showing any form.
 * Otherwise the registration form runs first when not registered, followed by the main template
 * form.
 */
using System;
using System.Windows.Forms;

namespace XSpider
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            string[] args = Environment.GetCommandLineArgs();
            foreach (string arg in args)
            {
                if (arg.ToLower().StartsWith("/u="))
                {
                    // Only the text between the first and second "=" is kept. For example,
                    // "/U={ABC}" gives "{ABC}", and "/u=" alone gives an empty code.
                    string productCode = arg.Split('=')[1];

                    string sFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.System);
                    System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo(sFolder + @"\msiexec.exe", "/x " + productCode);
                    System.Diagnostics.Process.Start(info);

                    Application.Exit();
                    return;
                }
            }

            // These calls must come before any form is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Application.Run blocks until the registration form closes. The main form then opens
            // without IsRegistered being checked again.
            if (!AppContext.Registration.IsRegistered)
            {
                frmRegister frmRegister = new frmRegister();
                Application.Run(frmRegister);
            }

            Application.Run(new frmBuiltTemplate());
        }
    }
}
