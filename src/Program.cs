/*
 * Starts the application in one of two ways: it either sends uninstall statistics and exits, or
 * runs the main form as the only instance under a named mutex. A second launch looks for the first
 * process and hands control to it, or shows a warning when none is found. Any exception raised
 * while setting up or running the form is shown in a message box.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace EvlaZo
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Uninstall mode needs the keyword plus a second argument, which is sent as the
            // feedback text. With the keyword alone, the normal start path is taken.
            if (args.Count() > 1 && args[0].Equals("UNSTALL_FEEDBACK"))
            {
                // Statistics are sent only when getSoftwareNature returns false.
                if (!Common.SettingValue.getInstance().getSoftwareNature())
                {
                    //发送统计代码
                    Statistics.StatisticsOperation.sendTGUninstall(new Statistics.Model.TGUninstallBean());
                    Statistics.StatisticsOperation.sendTGUninstallFeedback(args[1]);
                }
                // No message loop is running yet, so the return is what ends this run.
                Application.Exit();
                return;
            }

            try
            {
                bool createdNew;
                // The process owns the mutex at once if it creates it. createdNew is false when a
                // mutex with that name already exists.
                Mutex m = new Mutex(true, "OnlyRunOneInstance", out createdNew);
                if (createdNew)
                {
                    EvlaZo.Main.ExceptionTools.ExceptionControl.ExceptionControlFun();
                    Application.EnableVisualStyles();
                    // This must be called before any window is created, or Windows Forms throws.
                    Application.SetCompatibleTextRenderingDefault(false);
                    Application.Run(NewMainForm());
                    // Reached only after the main form closes. It gives up ownership so a later
                    // launch can become the first instance.
                    m.ReleaseMutex();
                }
                else
                {
                    System.Diagnostics.Process originalInstance = Common.WindowHook.RunningInstance();
                    if (originalInstance != null)
                    {
                        //引用同一个原始进程的主窗口的窗口句柄。
                        Common.WindowHook.HandleRunningInstance(originalInstance);
                    }
                    else
                    {
                        MessageBox.Show(EvlaZo.Common.PropertiesValue.getMessage("app_runing_not_again"), EvlaZo.Common.PropertiesValue.getMessage("ap.prompt.titlewarn"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        Application.Exit();

                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Form_Control holds WPF-typed fields. Where WPF is missing (Mono) the method that creates
        /// it cannot be compiled, so it is created here and Main's catch shows the TypeLoadException.
        /// </summary>
        static Form NewMainForm()
        {
            return new Form_Control();
        }
    }
}
