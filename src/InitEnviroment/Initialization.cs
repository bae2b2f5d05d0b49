/*
 * Starts the application's background work for Form_Control. StartInit subscribes to network
 * address changes, creates both listeners and then starts four background threads: the runnable
 * listener, the update check, the guide pack update and the TCP listener. The update thread copies
 * helper executables to application data, runs the update checker, stores its exit code in the
 * static versionState and tells the form through the UpdateUI delegate. Address changes rebuild
 * the host IP list and refresh all QR codes when it differs from the last one. ClearResource
 * aborts the threads that are still running.
 */
using System;
using System.Threading;
using EvlaZo.Http.Client;
using EvlaZo.Common;
using EvlaZo.Util;
using EvlaZo.Main.Help;
using System.Net;
using System.Threading.Tasks;
using System.Diagnostics;
using EvlaZo.BackgroundListener;
using System.Net.NetworkInformation;
using System.IO;
using EvlaZo.QRCoderControler;
using System.Text;

namespace EvlaZo.InitEnviroment
{
    class Initialization
    {
        /// <summary>
        /// Matches Form_Control.UpdateUI, so worker threads can hand calls to the form's UI thread
        /// through formControl.Invoke.
        /// </summary>
        private delegate void UpdateUI(int message, string info, int[] list);

        /// <summary>
        /// Static, so it is shared by every instance: -1 until the update check finishes, then the
        /// checker's exit code, or -2 if the check thread threw.
        /// </summary>
        private static int versionState = -1;
        /// <summary>
        /// The last IP list seen by AddressChangedCallback, null until the first change event; it
        /// is compared so that QR codes are not refreshed when nothing changed.
        /// </summary>
        private string ipAddress;

        private BackgroundRunnableListener backgroundRunnableListener;
		
        private BackgroundTCPListiener backgroundTCPListiener;

        private Thread threadUpdateCuideHtml;
		
        private Thread threadCheckVersionUpdate;
		
        private Thread threadBackgroudUDBListerer;
		
        private Thread threadBackgroundTCPListiener;

        private Form_Control formControl = null;

        private UpdateUI updateUI = null;
		
        public Initialization(Form_Control formControl)
        {
            this.formControl = formControl;
            updateUI = new UpdateUI(this.formControl.UpdateUI);
        }

        public int GetVersionState()
        {
            return versionState;
        }

        public void SetVersionState(int state)
        {
            versionState = state;
        }
        /// <summary>
        /// The listeners must exist before their threads start, because the thread bodies call them
        /// directly; the threads then run independently, so this order does not fix the order in
        /// which their work happens.
        /// </summary>
        public void StartInit()
        {
            ListenIpChange();
            backgroundRunnableListener = new BackgroundRunnableListener(formControl);
            backgroundTCPListiener = new BackgroundTCPListiener();
            RunThreadOfBackgroudUDBListerer();
            RunThreadOfCheckVersionUpdate();
            RunThreadOfUpdateCuideHtml();
            RunThreadOfBackgroundTCPListiener();
        }

        private void RunThreadOfBackgroundTCPListiener()
        {
            threadBackgroundTCPListiener = new Thread(new ThreadStart(delegate()
            {
                backgroundTCPListiener.Start();
            }));
            threadBackgroundTCPListiener.Name = "Backgroud_TCP_Listerer";
            // As a background thread it does not keep the process alive, so a listener that is
            // still waiting does not block exit.
            threadBackgroundTCPListiener.IsBackground = true;
            threadBackgroundTCPListiener.Start();
        }
        private void RunThreadOfBackgroudUDBListerer()
        {
            threadBackgroudUDBListerer = new Thread(new ThreadStart(delegate()
            {
                backgroundRunnableListener.StartListener();

            }));
            threadBackgroudUDBListerer.Name = "Backgroud_UDB_Listerer";
            threadBackgroudUDBListerer.IsBackground = true;
            threadBackgroudUDBListerer.Start();
        }

        private void RunThreadOfUpdateCuideHtml()
        {
            threadUpdateCuideHtml = new Thread(new ThreadStart(delegate()
            {
                // A help folder of the other edition is cleared first.
                UpdateConnGuidePack.CheckZipFileMatch();
                // Passes the form's proxy if one is set and connects directly otherwise;
                // PRODUCT_ID + "" turns the id into a string.
                if (Form_Control.proxySettings != null)
                {
                    UpdateConnGuidePack.Update(Constants.PRODUCT_ID + "", LanguageUtil.getCurrentLanguage(), VersionControl.GetTCGVersion(), Form_Control.proxySettings.proxyIP, Form_Control.proxySettings.proxyPort);
                }
                else
                {
                    UpdateConnGuidePack.Update(Constants.PRODUCT_ID + "", LanguageUtil.getCurrentLanguage(), VersionControl.GetTCGVersion(), null, 0);
                }
            }));
            threadUpdateCuideHtml.Name = "Update_Guide_HTML";
            threadUpdateCuideHtml.IsBackground = true;
            threadUpdateCuideHtml.Start();
        }

		#region Update Version
        private void RunThreadOfCheckVersionUpdate()
        {
            threadCheckVersionUpdate = new Thread(new ThreadStart(delegate()
            {
                try
                {
                    string installerDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\ValbeTec\\EvlaZo\\bin";
                    if (!Directory.Exists(installerDirectory))
                    {
                        Directory.CreateDirectory(installerDirectory);
                    }
                    // Paths are relative to the current directory, so it must be the folder
                    // holding bin; otherwise a copy or version read throws and versionState
                    // becomes -2.
                    string target = Environment.CurrentDirectory + "\\bin\\SigmaInstaller.exe";
                    string dest = installerDirectory + "\\SigmaInstaller.exe";
                    if (!File.Exists(dest))
                    {
                        File.Copy(target, dest, true);
                    }
                    else
                    {
                        //获取目标目录文件信息并比较
                        FileVersionInfo fielVersionInfoTarget = FileVersionInfo.GetVersionInfo(target);
                        string targetFileVersion = string.Format("{0}.{1}.{2}.{3}", fielVersionInfoTarget.FileMajorPart, fielVersionInfoTarget.FileMinorPart, fielVersionInfoTarget.FileBuildPart, fielVersionInfoTarget.FilePrivatePart);
                        FileVersionInfo fielVersionInfoDest = FileVersionInfo.GetVersionInfo(dest);
                        string destFileVersion = string.Format("{0}.{1}.{2}.{3}", fielVersionInfoDest.FileMajorPart, fielVersionInfoDest.FileMinorPart, fielVersionInfoDest.FileBuildPart, fielVersionInfoDest.FilePrivatePart);
                        Version targetFileVersionIns = new Version(targetFileVersion);
                        Version destFileVersionIns = new Version(destFileVersion);
                        if (targetFileVersionIns > destFileVersionIns)
                        {
                            File.Copy(target, dest, true);
                        }
                    }
                    target = Environment.CurrentDirectory + "\\bin\\SigmaCheckUpdate.exe";
                    dest = installerDirectory + "\\SigmaCheckUpdate.exe";
                    if (!File.Exists(dest))
                    {
                        File.Copy(target, dest, true);
                    }
                    else
                    {
                        //获取目标目录文件信息并比较
                        FileVersionInfo fielVersionInfoTarget = FileVersionInfo.GetVersionInfo(target);
                        string targetFileVersion = string.Format("{0}.{1}.{2}.{3}", fielVersionInfoTarget.FileMajorPart, fielVersionInfoTarget.FileMinorPart, fielVersionInfoTarget.FileBuildPart, fielVersionInfoTarget.FilePrivatePart);
                        FileVersionInfo fielVersionInfoDest = FileVersionInfo.GetVersionInfo(dest);
                        string destFileVersion = string.Format("{0}.{1}.{2}.{3}", fielVersionInfoDest.FileMajorPart, fielVersionInfoDest.FileMinorPart, fielVersionInfoDest.FileBuildPart, fielVersionInfoDest.FilePrivatePart);
                        Version targetFileVersionIns = new Version(targetFileVersion);
                        Version destFileVersionIns = new Version(destFileVersion);
                        if (targetFileVersionIns > destFileVersionIns)
                        {
                            File.Copy(target, dest, true);
                        }
                    }
                    // dest now names the SigmaCheckUpdate copy, so that copy is what runs. The
                    // call blocks this thread until the process exits, and both paths are quoted
                    // so spaces in them survive.
                    int returnValue = ProcessInfoReturnValue("\"" + dest + "\" -i resource\\product_info_tg.txt -p " + Constants.PRODUCT_ID + " -c -a \"" + System.Environment.CurrentDirectory + "\"");
                    SetVersionState(returnValue);
                    Log.UserInfo("From_Control execute process. retureVaule " + returnValue);
                    // Message 9 reports that the check finished. Invoke waits until the UI thread
                    // has run it, and only the success path notifies; the catch path just sets -2.
                    formControl.Invoke(updateUI, new object[] { 9, null, null });
                }
                catch (Exception e)
                {
                    Log.UserWarning("Run check update thread Exception:  " + e.ToString());
                    SetVersionState(-2);
                }
            }));
            threadCheckVersionUpdate.Name = "Check_Update";
            threadCheckVersionUpdate.IsBackground = true;
            threadCheckVersionUpdate.Start();
        }
		#endregion
		
		#region Listing IP and NetWork Change
        private void ListenIpChange()
        {
            // The handler is raised on a system thread for each address change, so it moves its
            // work onto a Task.
            NetworkChange.NetworkAddressChanged += new NetworkAddressChangedEventHandler(AddressChangedCallback);
            Log.UserErr("Start listening IP address changing.");
        }

        //NetworkChange.NetworkAddressChanged Handle
        void AddressChangedCallback(object sender, EventArgs e)
        {
            new Task(() => {
                Log.UserInfo("Computer IP address changed.");
                string nowIpAddress = GetAllIpAddress();
                // Refreshes QR codes only when the joined address string changes: "A" becoming
                // "A|B" triggers a refresh, while an event that leaves the list the same does not.
                if (ipAddress == null || !(ipAddress.Equals(nowIpAddress)))
                {
                    ipAddress = nowIpAddress;
                    string deviceId = AppCenterConstant.getDeviceId();
                    QRCoderEncoder.RefreshAllQRCoder(ipAddress);
                }       
            }).Start();
        }
        #endregion
        public static string GetAllIpAddress()
        {
            Log.UserInfo("Starting gets computer IP address.");
            StringBuilder ipAddrStr = new StringBuilder();
            try
            {
                string hostName = Dns.GetHostName();
                IPAddress[] addr = Dns.GetHostAddresses(hostName);
                foreach (IPAddress ip in addr)
                {
                    //ipv4格式[0-255].[0-255].[0-255].[0-255],以“.”分割字符串
                    string address = ip.ToString();
                    if (address.IndexOf(".") != -1 && !address.Contains("127.0.0.1"))
                    {
                        ipAddrStr.Append(address);
                        ipAddrStr.Append("|");
                    }
                }
                if (ipAddrStr.Length > 0)
                {
                    ipAddrStr.Remove(ipAddrStr.Length - 1, 1);
                }
            }
            catch (Exception e)
            {
                Log.UserErr("Exception when get all computer IP Address: " + e.Message);
            }
            Log.UserInfo("Getting computer IP address: " + ipAddrStr.ToString());
            return ipAddrStr.ToString();
        }

        /// <summary>
        /// exe holds the quoted program path followed by its arguments as one string, used as the
        /// start info's file name with shell execute off. The method waits for the process and
        /// returns its exit code, and a failure to start throws to the caller.
        /// </summary>
        public int ProcessInfoReturnValue(String exe)
        {
            Log.UserInfo("Execute process:  " + exe);
            ProcessStartInfo psi  = new ProcessStartInfo(exe);
	        psi.UseShellExecute = false;
	        psi.WindowStyle = ProcessWindowStyle.Hidden;
	        Process p = Process.Start(psi);
            if (!p.HasExited)
            {
                p.WaitForExit();
            }
	        return p.ExitCode;
        }
		
        /// <summary>
        /// Each thread is aborted only if it is still alive, and its field is cleared in either
        /// case. Exceptions are swallowed so that one failure does not stop the remaining steps.
        /// The TCP listener is asked to exit before its thread is aborted.
        /// </summary>
        public void ClearResource()
        {
            try
            {
                if (threadCheckVersionUpdate != null && threadCheckVersionUpdate.IsAlive)
                {
                    threadCheckVersionUpdate.Abort();
                }
            }
            catch (Exception) { }
            finally
            {
                threadCheckVersionUpdate = null;
            }
            try
            {
                if (threadUpdateCuideHtml != null && threadUpdateCuideHtml.IsAlive)
                {
                    threadUpdateCuideHtml.Abort();
                }
            }
            catch (Exception) { }
            finally
            {
                threadUpdateCuideHtml = null;
            }
            try
            {
                if (threadBackgroudUDBListerer != null && threadBackgroudUDBListerer.IsAlive)
                {
                    threadBackgroudUDBListerer.Abort();
                }
            }
            catch (Exception) { }
            finally
            {
                threadBackgroudUDBListerer = null;
            }

            try
            {
                if (threadBackgroundTCPListiener != null && threadBackgroundTCPListiener.IsAlive)
                {
                    backgroundTCPListiener.Exit();
                    threadBackgroundTCPListiener.Abort();
                }
            }
            catch (Exception) { }
            finally
            {
                threadBackgroundTCPListiener = null;
            }
        }
    }
}
