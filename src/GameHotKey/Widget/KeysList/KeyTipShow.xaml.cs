/*
 * A short-lived tip label that shows a status message, coloured red for failure or a fixed blue
 * for success, and hides itself about three seconds after showTip. Each showTip discards any
 * earlier timer and starts a fresh System.Timers.Timer. The Elapsed handler runs on a thread-pool
 * thread, so it sends hideTip back to the UI thread through a scheduler captured when the control
 * is built.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

namespace EvlaZo.GameHotKey.Widget.KeysList
{
    /// <summary>
    /// KeyTipShow.xaml 的交互逻辑
    /// </summary>
    public partial class KeyTipShow : UserControl
    {
        private SolidColorBrush failedColor = new SolidColorBrush(Colors.Red);
        private SolidColorBrush successColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#6d7be3"));//蓝色

        /// <summary>
        /// FromCurrentSynchronizationContext throws when the creating thread has no synchronization
        /// context, so the control must be constructed on the UI thread.
        /// </summary>
        private readonly TaskScheduler _syncContextTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();

        private System.Timers.Timer hideTimer = null;
        /// <summary>
        /// Hide delay in milliseconds, used as the timer interval.
        /// </summary>
        private int timeNum = 3000;
        
        public KeyTipShow()
        {
            InitializeComponent();
        }

        public void setShowText(String text, bool isSuccess)
        {
            tipText.Content = text;
            if (isSuccess)
            {
                this.Foreground = successColor;
            }
            else
            {
                this.Foreground = failedColor;
            }
        }

        public void showTip()
        {
            this.Visibility = Visibility.Visible;
            initTimer();
        }

        public void hideTip()
        {
            this.Visibility = Visibility.Hidden;
        }

        private void initTimer()
        {
            // The previous timer is closed before a new one is made, so calling showTip again
            // restarts the countdown from the latest call.
            if (hideTimer != null)
            {
                hideTimer.Close();
                hideTimer = null;
            }

            hideTimer = new System.Timers.Timer();

            hideTimer.Enabled = true;
            hideTimer.Interval = timeNum;
            hideTimer.Elapsed += new System.Timers.ElapsedEventHandler(doHideTimerRun);
            hideTimer.Start();
        }

        private void doHideTimerRun(object source, ElapsedEventArgs e)
        {
            // The outer task keeps the blocking Wait off the timer thread, while the inner task
            // runs hideTip on the UI scheduler, because Visibility may only be set from the UI
            // thread.
            Task.Factory.StartNew(() =>
            {
                // 异步界面赋值
                Task.Factory.StartNew(() => hideTip(), new CancellationTokenSource().Token, TaskCreationOptions.None, _syncContextTaskScheduler).Wait();
            });
            hideTimer.Close();
        }
    }
}
