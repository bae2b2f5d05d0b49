/*
 * Installs process-wide handlers so that unhandled exceptions from the WinForms UI thread and from
 * other threads are shown in a message box. Both handlers build their text through
 * GetExceptionMsg, which yields just the message for plain Exception objects and a timestamped
 * report for any other type.
 */
using System;
using System.Text;
using System.Threading;

namespace EvlaZo.Main.ExceptionTools
{
    /// <summary>
    /// 异常处理
    /// </summary>
    public static class ExceptionControl
    {
        /// <summary>
        /// 异常处理的方法
        /// </summary>
        public static void ExceptionControlFun()
        {

            // This call must run before the first form or control is created, otherwise WinForms
            // throws. CatchException sends UI-thread exceptions to the ThreadException event below
            // instead of the default dialog.
            System.Windows.Forms.Application.SetUnhandledExceptionMode(System.Windows.Forms.UnhandledExceptionMode.CatchException);
                //处理UI线程异常   
                   System.Windows.Forms.Application.ThreadException += new ThreadExceptionEventHandler((object sender, System.Threading.ThreadExceptionEventArgs e) =>
                {
                  string msg = GetExceptionMsg(e.Exception, e.ToString());
                    System.Windows.Forms.MessageBox.Show(msg);
                });

              //处理非UI线程异常     
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler((object sender, UnhandledExceptionEventArgs e) =>             
                 {        
                        // ExceptionObject may not be an Exception, in which case the cast yields
                        // null and the text of the event args is shown instead. Showing the box
                        // does not stop the runtime from ending the process after a non-UI
                        // exception.
                        string msg = GetExceptionMsg(e.ExceptionObject as Exception, e.ToString());
                       System.Windows.Forms.MessageBox.Show(msg);          

                   });

        }
        /// <summary>
        /// 生成自定义异常消息 
        /// </summary>
        /// <param name="ex">异常对象</param>
        /// <param name="backStr">备用异常消息：当ex为null时有效</param>
        /// <returns>异常字符串</returns>
        private static string GetExceptionMsg(Exception ex, string backStr)
        {
            StringBuilder sb = new StringBuilder();
            // Without an Exception object, only the fallback text is used.
            if (ex == null)
            {
                sb.AppendLine("【errmsg】：" + backStr);
               
            }
            else
            {
                //如果异常为程序主动throw,则直接显示抛出信息
                if (ex.GetType().Name.ToLower() == "exception")
                {
                    return ex.Message;
                }
                //固定输出          
                sb.AppendLine("【MsgTime】：" + DateTime.Now);              
                sb.AppendLine("【MsgType】：" + ex.GetType().Name);              
                sb.AppendLine("【CallStack】：" + ex.Message);               
                sb.AppendLine("【Untreated】：" + ex.StackTrace);
            }


            return sb.ToString();
        }


    }
}
