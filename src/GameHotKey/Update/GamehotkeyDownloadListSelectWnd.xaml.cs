/*
 * Dialog that lists several downloadable key macros as radio rows and downloads the chosen one.
 * The constructor fills a grid with one GamehotkeyDownloadListSelectRow per JSON entry and
 * preselects the first, and rows update SelectRadio when checked. The download button checks VIP
 * access for VIP rows. startUse then hides the dialog and, if the row has script text and the
 * connection is up, saves it through the request object. Closing instead hides the dialog and
 * shows the user help.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EvlaZo.Common;

namespace EvlaZo.GameHotKey.Update
{
    /// <summary>
    /// GamehotkeyDownloadListSelectWnd.xaml 的交互逻辑
    /// </summary>
    public partial class GamehotkeyDownloadListSelectWnd : Window
    {
        /// <summary>
        /// Passed through to saveHotkeyToFile. Only the Form_Control constructor sets it, so the
        /// drag dialog constructor leaves it false.
        /// </summary>
        private bool isShowUpdateDialog;
        /// <summary>
        /// The row the download acts on. It is set to the first built row and replaced whenever a
        /// row's radio is checked.
        /// </summary>
        private GamehotkeyDownloadListSelectRow selectRadio;
        public Form_Control MainForm { get { return mainForm; } set { mainForm = value; } }
        public GamehotkeyDownloadListSelectRow SelectRadio { get { return selectRadio; } set { selectRadio = value; } }

        private Form_Control mainForm = null;
        /// <summary>
        /// 多个按键宏选择对话框
        /// </summary>
        /// <param name="dragDlg"></param>
        public GamehotkeyDownloadListSelectWnd(GameHotKeyDragDlg dragDlg, JArray scripts, bool isShowUpdateDialog)
        {
            mainForm = dragDlg.getMainForm();
            InitializeComponent();
            this.ShowInTaskbar = false;
            this.Owner = dragDlg;
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            loadResult(scripts);
        }

        /// <summary>
        /// 多个按键宏选择对话框
        /// </summary>
        /// <param name="mainForm"></param>
        public GamehotkeyDownloadListSelectWnd(Form_Control mainForm, JArray scripts, bool isShowUpdateDialog)
        {
            MainForm = mainForm;
            this.isShowUpdateDialog = isShowUpdateDialog;
            InitializeComponent();
            this.ShowInTaskbar = false;
            this.Owner = mainForm.getGameHotKeyShowDlg();
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            loadResult(scripts);
        }
        private void loadResult(JArray scripts){
            // A null or empty array, or one with zero entries, leaves the grid as the XAML defines
            // it.
            if (!StringHelper.IsNullOrEmpty(scripts))
            {
                int len = scripts.Count;
                if (len > 0)
                {
                    this.showGrid.Children.Clear();
                    // Adds one 120-unit-high row per entry and a single auto-width column, so
                    // three scripts give rows starting at 0, 120 and 240.
                    InitRows(len, showGrid);
                    InitColumns(1, showGrid);

                    bool isSelected;
                    GamehotkeyDownloadListSelectRow uc;
                    JObject item;
                    for (int i = 0; i < len; i++)
                    {
                        try
                        {
                            // JObject.FromObject throws for an entry that is not an object. The
                            // catch logs it and moves on, and the entry keeps its index, so grid
                            // row i stays empty.
                            item = JObject.FromObject(scripts[i]);
                            if (item == null)
                            {
                                continue;
                            }
                            // Only entry 0 starts checked. If it fails to load, no row is
                            // preselected and SelectRadio stays null until the user checks one, so
                            // the download button does nothing until then.
                            if(i==0){
                                isSelected = true;
                            }else{
                                isSelected = false;
                            }
                            uc = new GamehotkeyDownloadListSelectRow(this, "keyRadio_" + i, item, isSelected);
                            if (isSelected)
                            {
                                SelectRadio = uc;
                            }
                            uc.SetValue(Grid.ColumnProperty, 0);
                            uc.SetValue(Grid.RowProperty, i);
                            this.showGrid.Children.Add(uc);
                            uc = null;
                        }
                        catch (Exception e)
                        {
                            Log.UserErr("Format thre data error. " + e.ToString());
                        }
                    }
                }

            }
        }

        private void InitRows(int rowCount, Grid g)
        {
            while (rowCount-- > 0)
            {
                RowDefinition row = new RowDefinition { Height = new GridLength(120) };
                g.RowDefinitions.Add(row);
            }
        }

        private void InitColumns(int colCount, Grid g)
        {
            while (colCount-- > 0)
            {
                ColumnDefinition col = new ColumnDefinition() { Width = System.Windows.GridLength.Auto };
                g.ColumnDefinitions.Add(col);
            }
        }

        /// <summary>
        /// 唤醒多个按键宏选择框
        /// </summary>
        /// <param name="isShowCloseBtn">是否显示叉叉</param>
        public void ShowWnd(bool isShowCloseBtn)
        {
            this.Show();
            mainForm.Focus();
        }


        //关闭多个按键宏选择框
        public void HideWnd()
        {
            this.Hide();
            mainForm.TroubleshootDisplayFocus();
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            HideWnd();
            // Help is shown only when a game control mode exists.
            if (MainForm.getGameControlMode() != null)
            {
                MainForm.getGameControlMode().showUserHelp();
            }
        }

        private void GamehotkeyDownloadListSelectWnd_Loaded(object sender, RoutedEventArgs e)
        {
            titleLabel.Content = PropertiesValue.getMessage("tg.downlod.Hotkey.mutil.dialog.tip");
            downloadBtn.Content = PropertiesValue.getMessage("tg.downlod.tipyes.btn");
        }

        private void DownloadBtn_Click(object sender, RoutedEventArgs e)
        {
            // Needs a selected row. A VIP row whose checkIsVip check fails stops here, and the
            // dialog stays open.
            if (mainForm != null && this.SelectRadio != null)
            {
                if (this.SelectRadio.IsVipUse)
                {
                    if (!AppCenterConstant.checkIsVip(this))
                    {
                        return;
                    }
                }
                startUse();
            }
        }




        private void startUse()
        {
            // HideWnd runs first, so the dialog closes even when the script is empty or the
            // connection is down and nothing is saved.
            HideWnd();
            string script = SelectRadio.BindData;
            if (!StringHelper.IsNullOrEmpty(script))
            {
                Log.UserInfo("Download the hotkey. script - { " + script + " }.");
                if (mainForm != null&&mainForm.getConnectionLogic().IsConnected())
                {
                    mainForm.getGameControlMode().getRequestNewVersionHotKey().saveHotkeyToFile(script,this.SelectRadio.Id,SelectRadio.ScriptExplain,this.SelectRadio.ScriptDescription,isShowUpdateDialog);
                }
            }
        }


        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The borderless window has no title bar, so a left-button press anywhere on it starts a
            // drag.
            if (e.ChangedButton == MouseButton.Left && e.LeftButton == MouseButtonState.Pressed)
            {
                // DragMove requires the left button to be held down, which the check above
                // ensures.
                this.DragMove();
            }
        }

    }
}
