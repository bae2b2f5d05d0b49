/*
 * Fills and lays out the hotkey-scheme panel of a drag dialog with three lists: official schemes
 * fetched from a statistics endpoint, local schemes read from files, and private schemes fetched
 * for a logged-in VIP account. startHandler sets the package name and the names of the
 * active-scheme files, loads any active official or private scheme, shows loading tips and starts
 * three background threads that each run one request method on Constants.syncContextTaskScheduler.
 * Network replies are handled on that scheduler: addToPanel builds row controls, records them in
 * listRows and nameList, and reloadShowPanelSize restacks the sections from top to bottom. Row
 * controls receive this object in their constructors, and the selected row is kept in curSelRow.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Windows.Threading;
using System.Threading;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

using EvlaZo.GameHotKey.Model;
using EvlaZo.Common;
using EvlaZo.GameHotKey.Control;
using EvlaZo.GameHotKey.Widget.KeysList;
using EvlaZo.Statistics.Model;
using EvlaZo.Statistics;
using EvlaZo.Http.Client;

namespace EvlaZo.GameHotKey.DragControl
{
    /// <summary>
    /// Owns no window of its own: every visual it changes is a named element of the
    /// GameHotKeyDragDlg passed to the constructor. The public methods let that dialog and the row
    /// controls ask for selection changes, new names, deletions and relayout.
    /// </summary>
    public class GameHotKeyDragTabitemKeys
    {

        /// <summary>
        /// Static brushes parsed once from hex strings. Being static, they are the same brush
        /// objects for every instance and for any code that reads them, so changing a brush's
        /// colour at run time changes it everywhere it is used. noKeysFontColor paints the tip text
        /// that doRowTipsHandler shows.
        /// </summary>
        public static System.Windows.Media.SolidColorBrush rowUnselectedColor = new System.Windows.Media.SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#181930"));
        public static System.Windows.Media.SolidColorBrush rowSelectedColor = new System.Windows.Media.SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#3d4198"));
        public static System.Windows.Media.SolidColorBrush editorColor = new System.Windows.Media.SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#111232"));
        public static System.Windows.Media.SolidColorBrush noKeysFontColor = new System.Windows.Media.SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#393a64"));
        public static System.Windows.Media.SolidColorBrush FONT_BLUE_COLOR = new System.Windows.Media.SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#5063e6"));

        //window父类
        private GameHotKeyDragDlg dragWnd = null;
        public GameHotKeyDragDlg DragWnd
        {
            get { return dragWnd; }
            set { dragWnd = value; }
        }

        /// <summary>
        /// Created in startHandler for the current package. It is null until then, and the request
        /// methods and doDeleteForOfficial read it, so startHandler has to run before any of them.
        /// </summary>
        private GameHotkeyValue gameHotkeyValue;
        /// <summary>
        /// Stays empty until startHandler reads it from the dialog's current app object. An empty
        /// value sends the official and private requests straight to their no-data tips, and the
        /// local list shows its empty tip unless local files come back for an empty package.
        /// </summary>
        private string packName = "";
        public string PackName
        {
            get { return packName; }
            set { packName = value; }
        }
        /// <summary>
        /// Maps a script id to a string from readAllSimilarOfficialile. The string is split on
        /// SCRIPT_OFFICIAL_GROUP_SEPARATOR: part 0 is what doDeleteForOfficial hands to
        /// deleteSystemFile, and part 1, when present, is sent as the script version. Ids returned
        /// by the server are removed from it as rows are built, so after a load only ids the server
        /// no longer lists remain.
        /// </summary>
        private Dictionary<string, string> officialMap;


        /// <summary>
        /// Rows per list, keyed by the KEY_TYPE_ values. addToListRows inserts each row at index 0,
        /// so each list runs in reverse order of adding. Index 0 is therefore the row added last,
        /// and doSelectFirstLocal selects that row.
        /// </summary>
        private Dictionary<int, List<UserControl>> listRows;
        /// <summary>
        /// Titles per list, keyed the same way. checkNewName only tests membership, so the insert
        /// order used by addToListRows does not affect naming.
        /// </summary>
        private Dictionary<int, List<string>> nameList;

        //当前选中的按键
        private UserControl curSelRow;

        /// <summary>
        /// Field initializers run before the constructor body, so these texts are already loaded
        /// when the constructor calls UpdateUIForText. They are read once per instance and then
        /// kept for its lifetime.
        /// </summary>
        private string officialStr = PropertiesValue.getMessage("tg.hotkey.setting.download.official");
        private string officialDefStr = PropertiesValue.getMessage("tg.hotkey.setting.download.official.defname");
        private string officialNoKeysStr = PropertiesValue.getMessage("tg.hotkey.setting.download.official.nokeys");
        private string officialNoNetworkStr = PropertiesValue.getMessage("tg.hotkey.setting.download.official.nonetwork");
        private string localStr = PropertiesValue.getMessage("tg.hotkey.setting.download.local");
        private string localNoKeysStr = PropertiesValue.getMessage("tg.hotkey.setting.download.local.nokeys");
        private string privateStr = PropertiesValue.getMessage("tg.hotkey.setting.download.private");
        private string privateDefStr = PropertiesValue.getMessage("tg.hotkey.setting.download.private.defname");
        private string privateNoKeysStr = PropertiesValue.getMessage("tg.hotkey.setting.download.private.nokeys");
        private string privateNoLoginStr = PropertiesValue.getMessage("tg.hotkey.setting.download.private.nologin");
        private string privateNotVipStr = PropertiesValue.getMessage("tg.hotkey.setting.download.private.notvip");
        private string privateNoNetworkStr = PropertiesValue.getMessage("tg.hotkey.setting.download.private.nonetwork");
        private string loadingStr = PropertiesValue.getMessage("tg.hotkey.setting.download.loading");
        private string newHotkeyStr = PropertiesValue.getMessage("tg.hotkey.setting.hotkey.new");

        /// <summary>
        /// PackName plus GameHotkeyConstant.SCRIPT_OFFICIAL_ACTIVE, set in startHandler. It names
        /// the file holding the official scheme in use, which
        /// checkWhetherOfficialOrPrivateBeingUsed reads and deleteInvalidKeyFile removes.
        /// </summary>
        private string defOfficialName;
        public string getDefOfficialName() { return defOfficialName; }

        private string defPrivateName;
        public string getDefPrivateName() { return defPrivateName; }

        /// <summary>
        /// Read from the active official file, if one exists. addToPanel compares its id with the
        /// server's rows and appends it as a row when the server no longer lists it.
        /// officialNoDataSelectLocalRow clears it after switching the selection to a local row.
        /// </summary>
        private GamehotkeySetNormalBean defOfficialSelectedBean;
        public GamehotkeySetNormalBean getDefOfficialSelectedBean() { return defOfficialSelectedBean; }
        private GamehotkeySetNormalBean defPrivateSelectedBean;
        public GamehotkeySetNormalBean getDefPrivateSelectedBean() { return defPrivateSelectedBean; }
        //分为本地/官方/私有三种按键方案
        //对应的tab页
        private const int KEY_TYPE_OFFICIAL = 1;
        /// <summary>
        /// Each of these values is used three ways: as a switch case here, as a key in listRows and
        /// nameList, and as the type argument of checkNewName.
        /// </summary>
        private const int KEY_TYPE_LOCAL = 2;
        private const int KEY_TYPE_PRIVATE = 3;

        //提示类型
        private const int TIP_TYPE_NONETWORK = -99;
        /// <summary>
        /// Only TIP_TYPE_NONETWORK, and for the private list also TIP_TYPE_NOLOGIN and
        /// TIP_TYPE_NOTVIP, change anything in doRowTipsHandler: they fix the tip height at 60. The
        /// no-keys values are passed along without any effect of their own.
        /// </summary>
        private const int TIP_TYPE_NOLOGIN = 333;
        private const int TIP_TYPE_NOTVIP = 3333;
        private const int TIP_TYPE_OFFICIAL_NOKEYS = 11;
        private const int TIP_TYPE_LOCAL_NOKEYS = 22;
        private const int TIP_TYPE_PRIVATE_NOKEYS = 33;

        /// <summary>
        /// DragWnd has to be assigned before UpdateUIForText, which reads the dialog's elements.
        /// The dictionaries are created here, but no data is loaded until startHandler is called.
        /// </summary>
        public GameHotKeyDragTabitemKeys(GameHotKeyDragDlg dragWnd)
        {
            this.DragWnd = dragWnd;
            UpdateUIForText();

            listRows = new Dictionary<int, List<UserControl>>();
            nameList = new Dictionary<int, List<string>>();
        }

        /// <summary>
        /// 开始执行访问自定义按键方案规则
        /// </summary>
        public void startHandler()
        {
            // If the dialog has no current app object, or reading it throws, PackName keeps its
            // earlier value, which is empty on a new instance.
            try
            {
                if (DragWnd.CurrentAppObject != null)
                {
                    PackName = DragWnd.CurrentAppObject.getPackName();
                }
            }
            catch (Exception e)
            {
                Log.UserErr("Get the packName error.  " + e.ToString());
            }
            // Must exist before the request threads below start, since requestOfficialServer and
            // requestLocalServer read it as their first data step.
            gameHotkeyValue = new GameHotkeyValue(DragWnd.getMainForm(), PackName, false);
            // Both names depend on PackName, so they are built only after the package name has
            // been read. They must be ready before checkWhetherOfficialOrPrivateBeingUsed, which
            // uses them to find the files.
            defOfficialName = PackName + GameHotkeyConstant.SCRIPT_OFFICIAL_ACTIVE;
            defPrivateName = PackName + GameHotkeyConstant.SCRIPT_PRIVATE_ACTIVE;
            //检查是否有当前正在使用的官方或者私有方案
            checkWhetherOfficialOrPrivateBeingUsed();

            //已经打开了smartkey功能
            if(DragWnd.getMainForm().getGameControlMode() != null &&
                DragWnd.getMainForm().getWebUserHandler() != null ){
                    // The smart flags are shown only when the control mode reports the smart
                    // function open and the user is a VIP. If either handler is null, the flags
                    // keep whatever visibility they already had.
                    bool flag = DragWnd.getMainForm().getGameControlMode().IsOpenSmartFunc();
                    if (!DragWnd.getMainForm().getWebUserHandler().isVip()) { //不是VIP
                        flag = false;
                    }
                    if (flag)
                    {
                        showSmartFlag();
                    }
                    else
                    {
                        hideSmartFlag();
                    }

            }

            // All three lists show the loading tip before any request starts. Each one then stays
            // in that state until its own request method replaces the tip or hides it.
            showLoading(KEY_TYPE_OFFICIAL);
            showLoading(KEY_TYPE_LOCAL);
            showLoading(KEY_TYPE_PRIVATE);
            // A background thread waits 500 ms and then starts a pool task. That task queues
            // requestOfficialServer on Constants.syncContextTaskScheduler and waits for it.
            // Because that method sets WPF control properties, the scheduler has to run on the
            // dialog's dispatcher thread. IsBackground keeps this thread from holding the process
            // open.
            Thread thread1 = new Thread(() =>
            {
                System.Threading.Thread.Sleep(500);
                Task.Factory.StartNew(() =>
                {
                    Task.Factory.StartNew(() => requestOfficialServer(false), new System.Threading.CancellationTokenSource().Token, TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
                });
            });
            thread1.Name = "requestOfficialServer";
            thread1.IsBackground = true;
            thread1.Start();
            //获取本地文件列表
            Thread thread3 = new Thread(() =>
            {
                System.Threading.Thread.Sleep(500);
                Task.Factory.StartNew(() =>
                {
                    Task.Factory.StartNew(() => requestLocalServer(false), new System.Threading.CancellationTokenSource().Token, TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
                });
            });
            thread3.Name = "requestLocalServer";
            thread3.IsBackground = true;
            thread3.Start();
            Thread thread2 = new Thread(() =>
            {
                System.Threading.Thread.Sleep(500);
                Task.Factory.StartNew(() =>
                {
                    Task.Factory.StartNew(() => requestPrivateServer(false), new System.Threading.CancellationTokenSource().Token, TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
                });
            });
            thread2.Name = "requestPrivateServer";
            thread2.IsBackground = true;
            thread2.Start();
        }

        /// <summary>
        /// 更新显示文本
        /// </summary>
        public void UpdateUIForText()
        {
            //显示智能功能未开启的提示语
            DragWnd.smartScreenStopLabel.Visibility = Visibility.Collapsed;
            // All three banners that sit under the smart switch start collapsed. The show and hide
            // methods below later move allKeysGrid to fit whichever banner is showing.
            DragWnd.smartPluginFailedLabel.Visibility = Visibility.Collapsed;
            DragWnd.noNetworkLabel.Visibility = Visibility.Collapsed;
            DragWnd.smartScreenStopText.Text = PropertiesValue.getMessage("tg.game.setting.screen.stop.smartkey.use.tip");
            // The plugin-failed text is chosen by the Form_Control.is32Bit flag: one message key
            // for 32-bit, the other for everything else.
            if (Form_Control.is32Bit)
            { //32位系统
                DragWnd.smartPluginFailedText.Text = PropertiesValue.getMessage("tg.game.load.opencv.failed.32");
            }
            else
            { //其他
                DragWnd.smartPluginFailedText.Text = PropertiesValue.getMessage("tg.game.load.opencv.failed.64");
            }
            DragWnd.noNetworkText.Text = PropertiesValue.getMessage("tg.hotkey.setting.nonetwork");

            // A fixed starting offset of 40. It is replaced by a computed value as soon as any
            // banner is shown or hidden.
            DragWnd.allKeysGrid.Margin = new Thickness(0, 40, 0, 0);
            DragWnd.checkOfficial.Content = officialStr;
            DragWnd.checkLocal.Content = localStr;
            DragWnd.checkPrivate.Content = privateStr;

        }

        /// <summary>
        /// 检查官方或者私有是否正在被使用
        /// </summary>
        private void checkWhetherOfficialOrPrivateBeingUsed()
        {
            // The path is folder + separator + defOfficialName + suffix. When the file is missing,
            // defOfficialSelectedBean keeps whatever it held before, which is null on a new
            // instance.
            string officialFileName = GameHotkeyConstant.GAME_CUSTOM_HOTKEY_SAVED_FOLDER + System.IO.Path.DirectorySeparatorChar
                + getDefOfficialName() + GameHotkeyConstant.HOTKEY_FILE_SUFFIX;
            if (System.IO.File.Exists(officialFileName))
            {
                // A separate GameHotkeyValue keyed by the active-file name is used just to read
                // the file, then dropped. The instance field gameHotkeyValue, keyed by the
                // package, is left untouched.
                GameHotkeyValue ghValue = new GameHotkeyValue(DragWnd.getMainForm(), getDefOfficialName(), false);
                defOfficialSelectedBean = ghValue.readFileContent(officialFileName, false);
                ghValue = null;
            }
            string privateFileName = GameHotkeyConstant.GAME_CUSTOM_HOTKEY_SAVED_FOLDER + System.IO.Path.DirectorySeparatorChar
                + getDefPrivateName() + GameHotkeyConstant.HOTKEY_FILE_SUFFIX;
            if (System.IO.File.Exists(privateFileName))
            {
                GameHotkeyValue ghValue = new GameHotkeyValue(DragWnd.getMainForm(), getDefPrivateName(), false);
                defPrivateSelectedBean = ghValue.readFileContent(privateFileName, false);
                ghValue = null;
            }
        }

        /// <summary>
        /// Returns true only when the ping to the app-center URL succeeds. Any exception counts as
        /// offline. The ping runs synchronously on the calling thread; for the request methods that
        /// is the scheduler thread.
        /// </summary>
        private bool checkNetworkConnection()
        {
            try
            {
                if (NetHelper.IsConnectPing(DragWnd.getMainForm(), AppCenterConstant.getAppCenterUrl()))
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                Log.UserErr("checkNetworkConnection - url is not valid.  " + e.ToString());
            }
            return false;
        }

        //显示智能按键的标志语（新功能老功能不同的显示）
        public void showSmartFlag()
        {
            // Each checkbox moves to a left margin of 30 to make room for its smart flag.
            // hideSmartFlag puts them back at 10.
            DragWnd.smartflagOfficial.Visibility = Visibility.Visible;
            DragWnd.smartflagLocal.Visibility = Visibility.Visible;
            DragWnd.smartflagPrivate.Visibility = Visibility.Visible;

            DragWnd.checkOfficial.Margin = new Thickness(30, 0, 0, 0);
            DragWnd.checkLocal.Margin = new Thickness(30, 0, 0, 0);
            DragWnd.checkPrivate.Margin = new Thickness(30, 0, 0, 0);
        }

        //隐藏智能按键的标志语
        public void hideSmartFlag()
        {
            DragWnd.smartflagOfficial.Visibility = Visibility.Collapsed;
            DragWnd.smartflagLocal.Visibility = Visibility.Collapsed;
            DragWnd.smartflagPrivate.Visibility = Visibility.Collapsed;

            DragWnd.checkOfficial.Margin = new Thickness(10, 0, 0, 0);
            DragWnd.checkLocal.Margin = new Thickness(10, 0, 0, 0);
            DragWnd.checkPrivate.Margin = new Thickness(10, 0, 0, 0);
        }

        /// <summary>
        /// 显示系统空白提示
        /// </summary>
        /// <param name="showType"></param>
        private void showLoading(int showType)
        {
            // Shows the loading tip for one list. The indicator sits at a left margin of 10 and
            // the text at 40, so the text clears the indicator. doRowTipsHandler later resets the
            // text margin to 0 when a message replaces the loading text.
            switch (showType)
            {
                case KEY_TYPE_OFFICIAL:
                    DragWnd.officialTipText.Text = loadingStr;
                    DragWnd.officialTip.Margin = new Thickness(30, 0, 0, 0);
                    DragWnd.officialLoading.Margin = new Thickness(10, 0, 0, 0);
                    DragWnd.officialTipText.Margin = new Thickness(40, 0, 0, 0);
                    DragWnd.officialTip.Visibility = Visibility.Visible;
                    DragWnd.officialLoading.Visibility = Visibility.Visible;
                    DragWnd.officialTipText.Visibility = Visibility.Visible;
                    break;
                case KEY_TYPE_LOCAL:
                    DragWnd.localTipText.Text = loadingStr;
                    DragWnd.localTip.Margin = new Thickness(30, 0, 0, 0);
                    DragWnd.localLoading.Margin = new Thickness(10, 0, 0, 0);
                    DragWnd.localTipText.Margin = new Thickness(40, 0, 0, 0);
                    DragWnd.localTip.Visibility = Visibility.Visible;
                    DragWnd.localLoading.Visibility = Visibility.Visible;
                    DragWnd.localTipText.Visibility = Visibility.Visible;
                    break;
                case KEY_TYPE_PRIVATE:
                    DragWnd.privateTipText.Text = loadingStr;
                    DragWnd.privateTip.Margin = new Thickness(30, 0, 0, 0);
                    DragWnd.privateLoading.Margin = new Thickness(10, 0, 0, 0);
                    DragWnd.privateTipText.Margin = new Thickness(40, 0, 0, 0);
                    DragWnd.privateTip.Visibility = Visibility.Visible;
                    DragWnd.privateLoading.Visibility = Visibility.Visible;
                    DragWnd.privateTipText.Visibility = Visibility.Visible;
                    break;

            }
        }

        /// <summary>
        /// 隐藏系统空白提示
        /// </summary>
        /// <param name="showType"></param>
        private void hideLoading(int showType)
        {
            // Collapses the tip container, the indicator and the text together. doRowTipsHandler
            // calls this first and then re-shows only the container and the text. Any value other
            // than the three list types does nothing.
            switch (showType)
            {
                case KEY_TYPE_OFFICIAL:
                    DragWnd.officialTip.Visibility = Visibility.Collapsed;
                    DragWnd.officialLoading.Visibility = Visibility.Collapsed;
                    DragWnd.officialTipText.Visibility = Visibility.Collapsed;
                    break;
                case KEY_TYPE_LOCAL:
                    DragWnd.localTip.Visibility = Visibility.Collapsed;
                    DragWnd.localLoading.Visibility = Visibility.Collapsed;
                    DragWnd.localTipText.Visibility = Visibility.Collapsed;
                    break;
                case KEY_TYPE_PRIVATE:
                    DragWnd.privateTip.Visibility = Visibility.Collapsed;
                    DragWnd.privateLoading.Visibility = Visibility.Collapsed;
                    DragWnd.privateTipText.Visibility = Visibility.Collapsed;
                    break;

            }
        }

        /// <summary>
        /// 隐藏"无网络"提示
        /// </summary>
        public void hideNoNetworkLabel()
        {
            // Acts only while the label's IsVisible is true. In WPF that is false whenever the
            // element is not actually rendered, for example before the dialog is shown, so an
            // early call leaves the layout untouched.
            if (DragWnd.noNetworkLabel.IsVisible)
            {
                DragWnd.noNetworkLabel.Visibility = Visibility.Collapsed;
                //重新定位最下面的按键方案列表的位置
                if (DragWnd.smartSwitch.IsVisible)
                {
                    // allKeysGrid moves up to sit right under the switch, at the switch's top plus
                    // its height. For example, a switch at top 0 with height 40 puts the grid at
                    // top 40.
                    DragWnd.allKeysGrid.Margin = new Thickness(0, DragWnd.smartSwitch.Margin.Top + DragWnd.smartSwitch.Height, 0, 0);
                }
                else
                {
                    DragWnd.allKeysGrid.Margin = new Thickness(0, 0, 0, 0);
                }
            }
        }

        /// <summary>
        /// 显示"无网络"提示
        /// </summary> 
        public void showNoNetworkLabel()
        {
            //无网络要显示且智能开关打开且游戏截屏停止的话 就暂时不显示无网络，防止挡住游戏截屏停止的提示文字
            if (DragWnd.smartSwitch.IsVisible && (DragWnd.getMainForm().IsStoppedScreen() || Form_Control.IsLoadSmartPluginFailed()))
            {

            }
            else if (!DragWnd.noNetworkLabel.IsVisible)
            {
                // The three banners share the slot under the switch, so the other two are removed
                // first. Their hide methods reset allKeysGrid, and the lines below then set it
                // again.
                if (DragWnd.smartScreenStopLabel.IsVisible)
                {
                    hideSmartScreenStopLabel();
                }
                if (DragWnd.smartPluginFailedLabel.IsVisible)
                {
                    hideSmartPluginFailedLabel();
                }
                //重新定位最下面的按键方案列表的位置
                if (DragWnd.smartSwitch.IsVisible)
                {
                    // The label takes the slot under the switch when the switch is visible, or the
                    // very top otherwise.
                    DragWnd.noNetworkLabel.Margin = new Thickness(0, DragWnd.smartSwitch.Margin.Top + DragWnd.smartSwitch.Height, 0, 0);
                }
                else
                {
                    DragWnd.noNetworkLabel.Margin = new Thickness(0, 0, 0, 0);
                }
                // The grid goes below the label. For example, a switch at top 0 with height 40 and
                // a label of height 30 give a label top of 40 and a grid top of 70.
                DragWnd.allKeysGrid.Margin = new Thickness(0, DragWnd.noNetworkLabel.Margin.Top + DragWnd.noNetworkLabel.Height, 0, 0);
                DragWnd.noNetworkLabel.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 隐藏"游戏截屏停止"提示
        /// </summary>
        public void hideSmartScreenStopLabel()
        {
            // Acts only while the label is rendered visible, like hideNoNetworkLabel, and restores
            // allKeysGrid to the spot under the switch.
            if (DragWnd.smartScreenStopLabel.IsVisible)
            {
                DragWnd.smartScreenStopLabel.Visibility = Visibility.Collapsed;
                //重新定位最下面的按键方案列表的位置
                if (DragWnd.smartSwitch.IsVisible)
                { //页面top+页面实际高度
                    DragWnd.allKeysGrid.Margin = new Thickness(0, DragWnd.smartSwitch.Margin.Top + DragWnd.smartSwitch.Height, 0, 0);
                }
                else
                {
                    DragWnd.allKeysGrid.Margin = new Thickness(0, 0, 0, 0);
                }
            }
        }

        /// <summary>
        /// 显示"游戏截屏停止"提示
        /// </summary> 
        public void showSmartScreenStopLabel()
        {
            // 如果已经显示了这个提示 则先隐藏 重新进行定位
            if (DragWnd.smartScreenStopLabel.IsVisible)
            {
                // Hiding first makes the repositioning below start from the layout with no banner.
                // When the switch isn't visible the method ends after this hide, so the label
                // stays hidden.
                hideSmartScreenStopLabel();
            }

            if (DragWnd.smartSwitch.IsVisible)
            {
                if (DragWnd.noNetworkLabel.IsVisible)
                {
                    hideNoNetworkLabel();
                }
                //重新定位最下面的按键方案列表的位置
                DragWnd.smartScreenStopLabel.Margin = new Thickness(0, DragWnd.smartSwitch.Margin.Top + DragWnd.smartSwitch.Height, 0, 0);
                // Same stacking as the no-network label: the label top is the switch bottom, and
                // the grid top is the label bottom.
                DragWnd.allKeysGrid.Margin = new Thickness(0, DragWnd.smartScreenStopLabel.Margin.Top + DragWnd.smartScreenStopLabel.Height, 0, 0);
                DragWnd.smartScreenStopLabel.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 隐藏"无法启动智能功能插件"提示
        /// </summary>
        public void hideSmartPluginFailedLabel()
        {
            //添加判断保证时序 防止 添加关闭功能时出现问题
            if (DragWnd.smartPluginFailedLabel.IsVisible)
            {
                // The grid goes back to under the switch, or to the top when the switch is hidden.
                DragWnd.smartPluginFailedLabel.Visibility = Visibility.Collapsed;
                //重新定位最下面的按键方案列表的位置
                if (DragWnd.smartSwitch.IsVisible)
                {
                    DragWnd.allKeysGrid.Margin = new Thickness(0, DragWnd.smartSwitch.Margin.Top + DragWnd.smartSwitch.Height, 0, 0);
                }
                else
                {
                    DragWnd.allKeysGrid.Margin = new Thickness(0, 0, 0, 0);
                }
            }
        }

        /// <summary>
        /// 显示"无法启动智能功能插件"提示
        /// </summary>
        public void showSmartPluginFailedLabel()
        {
            //如果有截屏停止和无网络提示 都要删掉
            if (DragWnd.smartPluginFailedLabel.IsVisible)
            {
                // The plugin-failed label replaces both other banners. Unlike the other show
                // methods, it keeps its own existing Margin and places allKeysGrid from that
                // margin and the label's height.
                hideSmartPluginFailedLabel();
            }
            if (DragWnd.smartScreenStopLabel.IsVisible)
            {
                hideSmartScreenStopLabel();
            }
            //重新定位最下面的按键方案列表的位置
            if (DragWnd.smartSwitch.IsVisible)
            {
                if (DragWnd.noNetworkLabel.IsVisible)
                {
                    hideNoNetworkLabel();
                }
                //重新定位
                DragWnd.smartPluginFailedLabel.Visibility = Visibility.Visible;
                DragWnd.allKeysGrid.Margin = new Thickness(0, DragWnd.smartPluginFailedLabel.Margin.Top + DragWnd.smartPluginFailedLabel.Height, 0, 0);
            }
        }

        /// <summary>
        /// 从服务端获取官方按键方案数据
        /// </summary>
        private void requestOfficialServer(bool isNeedClear)
        {
            // With isNeedClear set, the official rows are removed from the grid before reloading.
            if (isNeedClear)
            {
                DragWnd.officialKeysGrid.Children.Clear();
            }
            // The map is rebuilt from local official files on every call. It has to be read before
            // addToPanel, which removes the ids the server returns.
            officialMap = gameHotkeyValue.readAllSimilarOfficialile();

            // The lambdas below capture this variable, so additions made inside the server
            // callback change this same variable.
            Int32 height = 0;//计算高度
            //检查是否有网络
            if (!checkNetworkConnection())
            {
                // Offline: doRowTipsHandler fixes the tip at height 60, the grid is set to that
                // height, the global no-network banner is shown, and the method returns. No
                // request is made and no files are deleted.
                doRowTipsHandler(KEY_TYPE_OFFICIAL, TIP_TYPE_NONETWORK, officialNoNetworkStr);
                height += (Int32)DragWnd.officialTip.Height;
                showNoNetworkLabel();
                dragWnd.officialKeysGrid.Height = height;
                reloadShowPanelSize();
                return;
            }
            if (!StringHelper.IsNullOrEmpty(packName))
            {
                hideNoNetworkLabel();
                GameControlMode gcmode = DragWnd.getMainForm().getGameControlMode();
                if (gcmode != null)
                {
                    // The message is reloaded before it is read. If none comes back, the method
                    // returns with the loading tip still showing, because nothing in this path
                    // hides it.
                    gcmode.reloadRequestHotkeyMsg();
                    Dictionary<string, object> hotkeyMap = new Dictionary<string, object>();
                    //通知运营产品 显示有几个按键信息
                    RequestHotkeyMsg msg = gcmode.getCurrentRequestHotkeyMsg();
                    if (msg == null)
                    {
                        return;
                    }
                    msg.appPackName = PackName;
                    // The body is {"historyInfo": msg, "scriptInfo": ...}. scriptInfo stays an
                    // empty object when there are no local official files, and becomes an array of
                    // id/version pairs otherwise.
                    hotkeyMap.Add("historyInfo", JObject.FromObject(msg));
                    JToken scriptInfo = new JObject();
                    if (getOfficialMap() != null && getOfficialMap().Count > 0)
                    {
                        List<LinkedHashMap<string, object>> array = new List<LinkedHashMap<string, object>>();
                        LinkedHashMap<string, object> element;
                        foreach (KeyValuePair<string, string> item in getOfficialMap())
                        {
                            string scriptid = item.Key;
                            // For example, an entry with key "12" whose value splits into ["abc",
                            // " 3 "] becomes {"scriptId":"12","scriptVersion":"3"}. A value
                            // without the separator keeps the default version.
                            string[] strarray = Regex.Split(item.Value, GameHotkeyConstant.SCRIPT_OFFICIAL_GROUP_SEPARATOR, RegexOptions.IgnoreCase);
                            String versionStr = String.Concat(GameHotkeyValue.INVALID_VERSION); //默认为无效值-1
                            try
                            {
                                if (strarray.Length > 1)
                                {
                                    versionStr = strarray[1].Trim();
                                }
                            }
                            catch (Exception)
                            {
                            }
                            element = new LinkedHashMap<string, object>();
                            element.Add("scriptId", scriptid);
                            element.Add("scriptVersion", versionStr);
                            array.Add(element);
                            element = null;
                        }
                        scriptInfo = JArray.FromObject(array);
                    }

                    hotkeyMap.Add("scriptInfo", scriptInfo);
                    string url = StatisticsConstant.STATISTICS_URL_REQUEST_HOTKEY;
                    string param = JsonConvert.SerializeObject(hotkeyMap);
                    Log.UserDebug("requestOfficialServer - Request the url is [ " + url + " ]");
                    Log.UserDebug("requestOfficialServer - Request the params is [ " + param + " ]");

                    // The blocking HTTP post runs on its own background thread, so the scheduler
                    // thread is free while waiting. Handling of the reply is then queued back to
                    // Constants.syncContextTaskScheduler, with a pool task waiting on it.
                    Thread thread = new Thread(() =>
                    {
                        String reslutStr = HttpClient.postHttpStr(url, param, Constants.TG_HTTP_GET_TIMEOUT, null, 0);
                        Task.Factory.StartNew(() =>
                        {
                            Task.Factory.StartNew(() =>
                            {
                                // A body that is the literal text "null" is treated the same as an
                                // empty reply.
                                if (!StringHelper.IsNullOrEmpty(reslutStr) && !"null".Equals(reslutStr))
                                {
                                    try
                                    {
                                        JObject jsonObj = (JObject)JsonConvert.DeserializeObject(reslutStr);
                                        if (jsonObj != null)
                                        {
                                            // Any status outside the accepted codes, a missing
                                            // result, or a parse failure yields null, which leads
                                            // to the no-data tip.
                                            JArray scripts = doHandlerOfficialResult(jsonObj);//获取到下发的数据
                                            if (!StringHelper.IsNullOrEmpty(scripts) && scripts.Count > 0)
                                            {
                                                hideLoading(KEY_TYPE_OFFICIAL);
                                                // Official rows get the file name PackName +
                                                // SCRIPT_OFFICIAL_SUFFIX. The accumulated height is
                                                // then set on the grid.
                                                height += addToPanel(scripts, KEY_TYPE_OFFICIAL, (PackName + GameHotkeyConstant.SCRIPT_OFFICIAL_SUFFIX));
                                                dragWnd.officialKeysGrid.Height = height;
                                                reloadShowPanelSize();
                                                // Must follow addToPanel. That call removes each
                                                // returned id from officialMap, so only local
                                                // official files the server no longer lists are
                                                // deleted. Calling it earlier would delete every
                                                // local official file.
                                                doDeleteForOfficial();
                                            }
                                            else
                                            {
                                                // height is still 0 on this path, so the grid ends
                                                // up exactly the tip's height.
                                                ShowNoDataForOfficial(height);
                                            }
                                        }
                                        else
                                        {
                                            Log.UserErr("requestOfficialServer - return json is null.");
                                            ShowNoDataForOfficial(height);
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        Log.UserErr("requestOfficialServer error.  " + e.ToString());
                                        ShowNoDataForOfficial(height);
                                    }
                                }
                                else
                                {
                                    // The reply was empty: the loading tip is hidden before
                                    // falling back to the no-keys tip.
                                    hideLoading(KEY_TYPE_OFFICIAL);
                                    Log.UserErr("requestOfficialServer - reslutStr is null.");
                                    ShowNoDataForOfficial(height);
                                }

                            }, new CancellationTokenSource().Token, TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
                        });
                    });
                    thread.Name = "Post_Official";
                    thread.IsBackground = true;
                    thread.Start();
                }
                else
                {
                    Log.UserErr("requestOfficialServer - controlMode is null.");
                    ShowNoDataForOfficial(height);
                }
            }
            else
            {
                ShowNoDataForOfficial(height);
            }
        }

        /// <summary>
        /// height is passed by value. For example, 0 plus a tip height of 60 gives a grid of 60. If
        /// an active official scheme was loaded, the selection moves to the first local row.
        /// </summary>
        private void ShowNoDataForOfficial(Int32 height)
        {
            doRowTipsHandler(KEY_TYPE_OFFICIAL, TIP_TYPE_OFFICIAL_NOKEYS, officialNoKeysStr);
            height += (Int32)DragWnd.officialTip.Height;
            officialNoDataSelectLocalRow();
            dragWnd.officialKeysGrid.Height = height;
            reloadShowPanelSize();
        }


        /// <summary>
        /// Every call starts by hiding the loading tip and then re-shows the tip container with the
        /// text alone. The height is forced to 60 only for the listed tip types; the others keep
        /// the tip's current height.
        /// </summary>
        private void doRowTipsHandler(int keyType ,int showType, string text)
        {
            hideLoading(keyType);
            switch (keyType)
            {
                case KEY_TYPE_OFFICIAL:
                    if (showType == TIP_TYPE_NONETWORK)
                    {
                        DragWnd.officialTip.Height = 60;
                        DragWnd.officialKeysGrid.Height = DragWnd.officialTip.Height;
                    }
                    DragWnd.officialTipText.Text = text;
                    DragWnd.officialTipText.Foreground = noKeysFontColor;
                    DragWnd.officialTipText.Margin = new Thickness(0, 0, 0, 0);
                    DragWnd.officialTipText.Visibility = Visibility.Visible;
                    DragWnd.officialTip.Visibility = Visibility.Visible;
                    break;
                case KEY_TYPE_LOCAL:
                    if (showType == TIP_TYPE_NONETWORK)
                    {
                        DragWnd.localTip.Height = 60;
                        DragWnd.localKeysGrid.Height = DragWnd.localTip.Height;
                    }
                    DragWnd.localTipText.Text = text;
                    DragWnd.localTipText.Foreground = noKeysFontColor;
                    DragWnd.localTipText.Margin = new Thickness(0, 0, 0, 0);
                    DragWnd.localTipText.Visibility = Visibility.Visible;
                    DragWnd.localTip.Visibility = Visibility.Visible;
                    break;
                case KEY_TYPE_PRIVATE:
                    if (showType == TIP_TYPE_NONETWORK || showType == TIP_TYPE_NOLOGIN || showType == TIP_TYPE_NOTVIP)
                    {
                        DragWnd.privateTip.Height = 60;
                        DragWnd.privateKeysGrid.Height = DragWnd.privateTip.Height;
                    }
                    DragWnd.privateTipText.Text = text;
                    DragWnd.privateTipText.Foreground = noKeysFontColor;
                    DragWnd.privateTipText.Margin = new Thickness(0, 0, 0, 0);
                    DragWnd.privateTipText.Visibility = Visibility.Visible;
                    DragWnd.privateTip.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Runs only when an active official scheme was loaded. It selects the first local row,
        /// asking to save it as the default, then clears the bean so this switch happens only once.
        /// </summary>
        private void officialNoDataSelectLocalRow()
        {
            if (getDefOfficialSelectedBean() != null)
            { //网上当前选中方案已经没了 选中本地列表中第一行
                doSelectFirstLocal(true);
                defOfficialSelectedBean = null;
            }
        }

        /// <summary>
        /// 加载本地的按键方案
        /// </summary>
        private void requestLocalServer(bool isNeedClear)
        {
            // No network check: local schemes come from files on the calling thread.
            if (isNeedClear)
            {
                DragWnd.localKeysGrid.Children.Clear();
            }
            JArray scripts = gameHotkeyValue.readAllSimilarLocalFile();//读取包名为gameHotkeyValue.getPackName()下的本地文件
            //显示列表
            if (!StringHelper.IsNullOrEmpty(packName) && !StringHelper.IsNullOrEmpty(scripts) && scripts.Count > 0)
            {
                hideLoading(KEY_TYPE_LOCAL);
                // The local grid's height is set by reloadShowPanelSize, which sums the row
                // heights because the tip is now hidden.
                int height = addToPanel(scripts, KEY_TYPE_LOCAL, null);
                reloadShowPanelSize();
            }
            else
            {
                showEmptyTipForLocal();
            }
        }

        /// <summary>
        /// 本地方案无内容时 清空键值设置
        /// </summary>
        private void showEmptyTipForLocal(){
            // Besides showing the tip, asks the dialog to clear its other parameters, clear its
            // work and set its state to unchanged, so the editor does not keep showing keys for a
            // list that is now empty.
            if (DragWnd.localKeysGrid != null) {
                doRowTipsHandler(KEY_TYPE_LOCAL, TIP_TYPE_LOCAL_NOKEYS, localNoKeysStr);
                dragWnd.localKeysGrid.Height = (Int32)DragWnd.localTip.Height;
                reloadShowPanelSize();
                DragWnd.clearOtherParams();
                DragWnd.doClearWork();
                DragWnd.setStateNoChanged();
            }
        }

        /// <summary>
        /// 从服务端获取用户私有按键方案列表
        /// </summary>
        public void requestPrivateServer(bool isNeedClear)
        {
            // Public so the private list can be reloaded later, with isNeedClear set to true to
            // drop the old rows first.
            if (isNeedClear)
            {
                DragWnd.privateKeysGrid.Children.Clear();
                // The tip lives in the rows grid; it goes back so the no-keys tip can show again.
                DragWnd.privateKeysGrid.Children.Add(DragWnd.privateTip);
            }

            Int32 height = 0;//计算高度
            //检查是否有网络
            if (!checkNetworkConnection())
            {
                // Offline: the same handling as the official list. The tip is fixed at 60, the
                // banner is shown, and the method returns without a request.
                doRowTipsHandler(KEY_TYPE_PRIVATE, TIP_TYPE_NONETWORK, privateNoNetworkStr);
                height += (Int32)DragWnd.privateTip.Height;
                showNoNetworkLabel();
                dragWnd.privateKeysGrid.Height = height;
                reloadShowPanelSize();
                return;
            }
            if (!StringHelper.IsNullOrEmpty(packName))
            {
                hideNoNetworkLabel();
                //检查当前用户有否登录 未登录 界面提示 无订制按键方案 需要登录
                if (StringHelper.IsNullOrEmpty(DragWnd.getMainForm().getWebUserHandler().getAccount()))
                {
                    // The checks run in order: network, package name, logged-in account, then VIP
                    // status. Each failure shows a tip of height 60 and returns, so only a
                    // logged-in VIP with a package name reaches the request.
                    doRowTipsHandler(KEY_TYPE_PRIVATE, TIP_TYPE_NOLOGIN, privateNoLoginStr);
                    height += (Int32)DragWnd.privateTip.Height;
                    dragWnd.privateKeysGrid.Height = height;
                    reloadShowPanelSize();
                    return;
                }
                //检查是否为VIP会员
                if (!DragWnd.getMainForm().getWebUserHandler().isVip())
                {
                    doRowTipsHandler(KEY_TYPE_PRIVATE, TIP_TYPE_NOTVIP, privateNotVipStr);
                    height += (Int32)DragWnd.privateTip.Height;
                    dragWnd.privateKeysGrid.Height = height;
                    reloadShowPanelSize();
                    return;
                }

                //开始访问服务器远程方案
                GameControlMode controlMode = DragWnd.getMainForm().getGameControlMode();
                if (controlMode != null)
                {
                    string url = AppCenterConstant.hotkeyUserScriptGetUrl;
                    string phoneNum = DragWnd.getMainForm().getWebUserHandler().getAccount();
                    // The JSON body is built by hand with four fields: user_phone, app_pack_name,
                    // version and deviceid.
                    string param = "{\"user_phone\":\"" + phoneNum + "\", \"app_pack_name\":\"" + PackName + "\", \"version\":\"" + AppCenterConstant.getTGVersion() + "\", \"deviceid\":\"" + AppCenterConstant.getDeviceId() + "\"}";
                    Log.UserDebug("requestPrivateServer - Request the url is [ " + url + " ]");
                    Log.UserDebug("requestPrivateServer - Request the params is [ " + param + " ]");
                    // Same threading as the official request: a blocking post on a background
                    // thread, with the reply handled on the scheduler.
                    Thread thread = new Thread(() =>
                    {
                        String reslutStr = HttpClient.postHttpStr(url, param, Constants.TG_HTTP_GET_TIMEOUT, null, 0);
                        Task.Factory.StartNew(() =>
                        {
                            Task.Factory.StartNew(() =>
                            {
                                if (!StringHelper.IsNullOrEmpty(reslutStr) && !"null".Equals(reslutStr))
                                {
                                    try
                                    {
                                        JObject jsonObj = (JObject)JsonConvert.DeserializeObject(reslutStr);
                                        if (jsonObj != null)
                                        {
                                            JArray scripts = doHandlerPrivateResult(jsonObj);//获取到下发的数据
                                            if (!StringHelper.IsNullOrEmpty(scripts) && scripts.Count > 0)
                                            {
                                                hideLoading(KEY_TYPE_PRIVATE);
                                                // Private rows get PackName alone as their file
                                                // name.
                                                height += addToPanel(scripts, KEY_TYPE_PRIVATE, (PackName));
                                                dragWnd.privateKeysGrid.Height = height;
                                                reloadShowPanelSize();
                                            }
                                            else
                                            {
                                                ShowNoDataForPrivate(height);
                                            }
                                        }
                                        else
                                        {
                                            Log.UserErr("requestPrivateServer - return json is null.");
                                            ShowNoDataForPrivate(height);
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        Log.UserErr("requestPrivateServer - Exception. " + e);
                                        ShowNoDataForPrivate(height);
                                    }

                                }
                                else
                                {
                                    hideLoading(KEY_TYPE_PRIVATE);
                                    Log.UserErr("requestPrivateServer - reslutStr is null.");
                                    ShowNoDataForPrivate(height);
                                }

                            }, new CancellationTokenSource().Token, TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
                        });
                    });
                    thread.Name = "Post_Private";
                    thread.IsBackground = true;
                    thread.Start();
                }
                else
                {
                    Log.UserErr("requestPrivateServer - controlMode is null.");
                    ShowNoDataForPrivate(height);
                }
            }
            else
            {
                ShowNoDataForPrivate(height);
            }
        }

        /// <summary>
        /// Mirrors ShowNoDataForOfficial: shows the no-keys tip, adds its height to the grid, and
        /// switches to the first local row if an active private scheme existed.
        /// </summary>
        private void ShowNoDataForPrivate(Int32 height)
        {
            doRowTipsHandler(KEY_TYPE_PRIVATE, TIP_TYPE_PRIVATE_NOKEYS, privateNoKeysStr);
            height += (Int32)DragWnd.privateTip.Height;
            privateNoDataSelectLocalRow();
            dragWnd.privateKeysGrid.Height = height;
            reloadShowPanelSize();
        }

        /// <summary>
        /// Success requires status 0. A result that is an array is returned as it is. If the result
        /// is an object, its "script" value is wrapped in one bean named privateDefStr with id "0"
        /// and isVip "-1". Every other case returns null.
        /// </summary>
        private JArray doHandlerPrivateResult(JObject json)
        {
            if (json != null && json.Count > 0)
            {
                try
                {
                    if (json.ContainsKey("status"))
                    {
                        //判断，如果状态码是0则表示成功
                        Int32 status = StringHelper.ParseInt(json.GetValue("status").ToString(), 0);
                        if (status == 0)
                        {
                            if (json.ContainsKey("result"))
                            {

                                //先按照多个按键数据进行解析
                                try {
                                    // JArray.FromObject throws when the result is an object rather
                                    // than an array, which sends the code to the single-scheme
                                    // branch.
                                    return JArray.FromObject(json.GetValue("result"));
                                }catch(Exception e){
                                    //如果包含了script的话 就按照完整的json格式解析  说明是单个按键数据
                                    try{
                                            Log.UserErr("doHandlerPrivateResult - No multi hotkeys.  " + e.ToString());
                                            JObject resultObj = JObject.FromObject(json.GetValue("result"));
                                            if (!StringHelper.IsNullOrEmpty(resultObj)){
                                                // GetValue returns null when "script" is missing, so
                                                // ToString throws. That exception is caught, and the
                                                // method returns null.
                                                object scriptObj = resultObj.GetValue("script");
                                                GamehotkeySetNormalBean bean = new GamehotkeySetNormalBean(privateDefStr, "", scriptObj.ToString(), "");
                                                bean.id = "0";
                                                bean.isVip = "-1";
                                                return new JArray(JObject.FromObject(bean));
                                            }
                                    }catch(Exception ef){
                                        Log.UserErr("doHandlerPrivateResult - No single hotkeys.  " + ef.ToString());
                                    }
                                }

                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.UserErr("doHandlerPrivateResult - Get hotkeys error.  " + e.ToString());
                }
            }
            return null;

        }


        /// <summary>
        /// Returns the summed height of the rows it added. For example, three rows of height 40
        /// give 120, or 160 when the active scheme is missing and appended. If an exception stops
        /// the loop, the rows already added stay, and the height counted so far is returned.
        /// </summary>
        private int addToPanel(JArray scripts, int showType, string fileName)
        {
            int height = 0;
            try
            {
                int dataSize = scripts.Count;
                if (dataSize > 0)
                {
                    bool hasDefIsIn = false;
                    for (int i = 0; i < dataSize; i++)
                    {
                        // An item that is not a JSON object throws here. The outer catch then ends
                        // the whole loop, so later items are not added.
                        JObject tmpJson = JObject.FromObject(scripts[i]);
                        if (tmpJson == null || tmpJson.Count == 0)
                        {
                            continue;
                        }
                        switch (showType)
                        {
                            case KEY_TYPE_OFFICIAL:
                                ListRowForOfficial rowOfficial = new ListRowForOfficial(tmpJson, fileName, false, this);
                                DragWnd.officialKeysGrid.Children.Add(rowOfficial);
                                addToListRows(showType, rowOfficial);
                                height += (Int32)rowOfficial.Height;
                                // Each official id the server returns is removed from officialMap,
                                // which keeps doDeleteForOfficial from deleting that id's file.
                                doHandlerForOfficial(rowOfficial);
                                // Ids are compared as strings. A match means the scheme in use
                                // still exists on the server, so it isn't appended again below.
                                if (getDefOfficialSelectedBean() != null && rowOfficial.Id.Equals(getDefOfficialSelectedBean().id))
                                {
                                    hasDefIsIn = true;
                                }
                                break;
                            case KEY_TYPE_LOCAL:
                                ListRowForLocal rowLocal = new ListRowForLocal(tmpJson, fileName, false, this);
                                DragWnd.localKeysGrid.Children.Add(rowLocal);
                                addToListRows(showType, rowLocal);
                                height += (Int32)rowLocal.Height;
                                break;
                            case KEY_TYPE_PRIVATE:
                                ListRowForPrivate rowPrivate = new ListRowForPrivate(tmpJson, fileName, false, this);
                                DragWnd.privateKeysGrid.Children.Add(rowPrivate);
                                addToListRows(showType, rowPrivate);
                                height += (Int32)rowPrivate.Height;
                                if (getDefPrivateSelectedBean() != null && rowPrivate.Id.Equals(getDefPrivateSelectedBean().id))
                                {
                                    hasDefIsIn = true;
                                }
                                rowPrivate = null;
                                break;
                        }

                    }
                    // If the active official or private scheme was not among the returned rows, a
                    // row is built from the saved bean so the scheme in use still appears. The
                    // local list has no case here and gets nothing extra.
                    if (!hasDefIsIn)
                    { //这种情况 当前选中的方案已经没了 比如网上的方案更新了 还得显示到界面中笔记才合理
                        switch (showType)
                        {
                            case KEY_TYPE_OFFICIAL:
                                if (getDefOfficialSelectedBean() != null)
                                {
                                    JObject jtmpJson = JObject.FromObject(getDefOfficialSelectedBean());
                                    ListRowForOfficial rowOfficial = new ListRowForOfficial(jtmpJson, fileName, false, this);
                                    DragWnd.officialKeysGrid.Children.Add(rowOfficial);
                                    addToListRows(showType, rowOfficial);
                                    height += (Int32)rowOfficial.Height;
                                }
                                break;
                            case KEY_TYPE_PRIVATE:
                                if (getDefPrivateSelectedBean() != null)
                                {
                                    JObject jtmpJson = JObject.FromObject(getDefPrivateSelectedBean());
                                    ListRowForPrivate rowPrivate = new ListRowForPrivate(jtmpJson, fileName, false, this);
                                    DragWnd.privateKeysGrid.Children.Add(rowPrivate);
                                    addToListRows(showType, rowPrivate);
                                    height += (Int32)rowPrivate.Height;
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.UserErr("resetMobilFormat thre data erroreClickState.  " + e.ToString());
            }
            
            return height;
        }


        /// <summary>
        /// getOfficialMap never returns null, so this is safe to call even when no local official
        /// files were read.
        /// </summary>
        private void doHandlerForOfficial(ListRowForOfficial row)
        {
            //从map中删除官方方案，剩余的map需要从服务器删除更新包和本地包
            if (!StringHelper.IsNullOrEmpty(row.Id) && getOfficialMap().ContainsKey(row.Id))
            {
                getOfficialMap().Remove(row.Id);
            }
        }

        /// <summary>
        /// Same as officialNoDataSelectLocalRow, for the private list's active scheme.
        /// </summary>
        private void privateNoDataSelectLocalRow(){
            if (getDefPrivateSelectedBean() != null)
            { //网上当前选中方案已经没了 选中本地列表中第一行
                doSelectFirstLocal(true);
                defPrivateSelectedBean = null;
            }
        }

        /// <summary>
        /// Accepts status 0, 1001, 1002 or 1003, and any other status returns null. The result must
        /// be an object with scriptText. An array in scriptText is returned as it is; any other
        /// value is wrapped in one bean named officialDefStr with id "0" and isVip "-1".
        /// </summary>
        private JArray doHandlerOfficialResult(JObject json)
        {
            if (json != null && json.Count > 0)
            {
                try
                {
                    if (json.ContainsKey("status"))
                    {
                        //判断，如果状态码是0则表示成功
                        Int32 status = StringHelper.ParseInt(json.GetValue("status").ToString(), 0);
                        if (status == 0 || status == 1001 || status == 1002 || status == 1003)
                        { 
                            if (json.ContainsKey("result"))
                            {
                                //扩展格式json解析  对应并不是作为值的  而是对象类型的
                                JObject resultObj = JObject.FromObject(json.GetValue("result"));
                                if (!StringHelper.IsNullOrEmpty(resultObj)){
                                    if (resultObj.ContainsKey("scriptText")){
                                        object scriptObj = resultObj.GetValue("scriptText");
                                        if (!StringHelper.IsNullOrEmpty(scriptObj))
                                        {
                                            try
                                            {
                                                return JArray.FromObject(scriptObj);
                                            }
                                            catch (Exception)
                                            {
                                                try
                                                {
                                                    Log.UserErr("doHandlerOfficialResult - No multi hotkeys.");
                                                    GamehotkeySetNormalBean bean = new GamehotkeySetNormalBean(officialDefStr, "", scriptObj.ToString(), "");
                                                    bean.id = "0";
                                                    bean.isVip = "-1";
                                                    return new JArray(JObject.FromObject(bean));
                                                }
                                                catch (Exception e)
                                                {
                                                    Log.UserErr("doHandlerOfficialResult - No single hotkey.  " + e.ToString());
                                                }
                                            }                                            
                                        }
                                    }

                                }

                            }
                        }
                        else
                        {
                            return null;
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.UserErr("doHandlerOfficialResult - Get hotkeys error.  " + e.ToString());
                }
            }
            return null;

        }
        /// <summary>
        /// Part 0 of each remaining map value is what gets deleted. Only ids left over after
        /// addToPanel are still in the map at this point.
        /// </summary>
        private void doDeleteForOfficial()
        {
            foreach (KeyValuePair<string, string> item in getOfficialMap())
            {
                gameHotkeyValue.deleteSystemFile(Regex.Split(item.Value, GameHotkeyConstant.SCRIPT_OFFICIAL_GROUP_SEPARATOR, RegexOptions.IgnoreCase)[0]);
            }
        }

        /// <summary>
        /// With no local rows, the selection is cleared and the empty tip is shown. Otherwise it
        /// clicks index 0 of the local list, which is the row added last (see listRows).
        /// isNeedToSaveDefault is passed on to that row.
        /// </summary>
        public void doSelectFirstLocal(bool isNeedToSaveDefault)
        {
            if (listRows == null || !listRows.ContainsKey(KEY_TYPE_LOCAL) || listRows[KEY_TYPE_LOCAL].Count == 0)
            {
                setCurSelRow(null);
                showEmptyTipForLocal();
                return;
            }

            (listRows[KEY_TYPE_LOCAL][0] as ListRowForLocal).doClickToSelected(isNeedToSaveDefault);
        }
        /// <summary>
        /// Stacks the three sections from the top: official first, then local below it, then
        /// private below that. Each step returns the grid whose bottom the next section starts
        /// from. For example, an official grid at top 30 with height 120 puts treeLocal at 150.
        /// </summary>
        public void reloadShowPanelSize()
        {
            reloadShowPanelPrivateSize(reloadShowPanelLocalSize(reloadShowPanelOfficialSize()));
        } 

        private Grid reloadShowPanelPrivateSize(Grid lastGrid)
        {
            // The private header starts at the previous section's bottom, which is that grid's top
            // plus its height.
            DragWnd.treePrivate.Margin = new Thickness(0, lastGrid.Margin.Top + lastGrid.Height, 0, 0);
            // A collapsed rows grid ends the section at its header. The header grid is returned,
            // so nothing below stacks under hidden rows.
            if (DragWnd.privateKeysGrid.IsVisible)
            {
                DragWnd.privateKeysGrid.Margin = new Thickness(0, DragWnd.treePrivate.Margin.Top + DragWnd.treePrivate.Height, 0, 0);
                //这里的判断是要能够区分当前rows是tip还是实际方案
                if (!DragWnd.privateTip.IsVisible)
                {
                    Int32 height = 0;
                    foreach (UIElement element in DragWnd.privateKeysGrid.Children)
                    {
                        if (element is ListRowForPrivate)
                        {
                            (element as ListRowForPrivate).Margin = new Thickness(0, height, 0, 0);
                            // For example, rows of height 40 and 50 land at tops 0 and 40, and the
                            // grid becomes 90 high.
                            height += (Int32)(element as ListRowForPrivate).Height;
                        }
                    }
                    DragWnd.privateKeysGrid.Height = height;
                }
                return DragWnd.privateKeysGrid;
            }
            return DragWnd.treePrivate;
        }
        /// <summary>
        /// The same stacking as the private section, starting from the official section's bottom.
        /// </summary>
        private Grid reloadShowPanelLocalSize(Grid lastGrid)
        {
            DragWnd.treeLocal.Margin = new Thickness(0, lastGrid.Margin.Top + lastGrid.Height, 0, 0);
            if (DragWnd.localKeysGrid.IsVisible)
            {
                DragWnd.localKeysGrid.Margin = new Thickness(0, DragWnd.treeLocal.Margin.Top + DragWnd.treeLocal.Height, 0, 0);
                if (!DragWnd.localTip.IsVisible)
                {
                    Int32 height = 0;
                    foreach (UIElement element in DragWnd.localKeysGrid.Children)
                    {
                        if (element is ListRowForLocal)
                        {
                            (element as ListRowForLocal).Margin = new Thickness(0, height, 0, 0);
                            height += (Int32)(element as ListRowForLocal).Height;
                        }
                    }

                    DragWnd.localKeysGrid.Height = height;
                }
                return DragWnd.localKeysGrid;
            }
            return DragWnd.treeLocal;
        }
        private Grid reloadShowPanelOfficialSize()
        {
            // The official header is pinned to the top. Its rows grid keeps whatever margin it
            // already has.
            DragWnd.treeOfficial.Margin = new Thickness(0, 0, 0, 0);
            if (DragWnd.officialKeysGrid.IsVisible)
            {
                if (!DragWnd.officialTip.IsVisible)
                {
                    Int32 height = 0;
                    foreach (UIElement element in DragWnd.officialKeysGrid.Children)
                    {
                        if (element is ListRowForOfficial)
                        {
                            (element as ListRowForOfficial).Margin = new Thickness(0, height, 0, 0);
                            height += (Int32)(element as ListRowForOfficial).Height;
                        }
                    }

                    DragWnd.officialKeysGrid.Height = height;
                }
                return DragWnd.officialKeysGrid;
            }
            return DragWnd.treeOfficial;
        }


        /// <summary>
        /// Creates each type's lists the first time that type is seen. Rows go to the front. Titles
        /// go to the front for official and private rows, but are appended for local rows.
        /// </summary>
        private void addToListRows(Int32 type, UserControl row)
        {
            if (!getListRows().ContainsKey(type))
            {
                getListRows().Add(type, new List<UserControl>());
            }
            getListRows()[type].Insert(0, row);
            if (!getNameList().ContainsKey(type))
            {
                getNameList().Add(type, new List<string>());
            }
            if (row is ListRowForOfficial)
            {
                getNameList()[type].Insert(0, (row as ListRowForOfficial).Title);
            }
            else if (row is ListRowForLocal)
            {
                getNameList()[type].Add((row as ListRowForLocal).Title);
            }
            else if (row is ListRowForPrivate)
            {
                getNameList()[type].Insert(0, (row as ListRowForPrivate).Title);
            }
        }
        /// <summary>
        /// Adds (1), (2) and so on to the original name until the result is not already in that
        /// type's list. For example, with "A" and "A(1)" taken, "A" becomes "A(2)". The suffix
        /// always goes on the original name, so no "A(1)(1)" is produced. If the type has no list
        /// yet, the name comes back unchanged.
        /// </summary>
        public string checkNewName(string nowName, Int32 type)
        {
            if (getNameList() != null && getNameList().ContainsKey(type))
            {
                int subInt = 1;
                string tmpName = nowName;
                while (getNameList()[type].Contains(nowName))
                {
                    nowName = tmpName + "(" + subInt + ")";
                    subInt++;
                }
            }
            return nowName;
        }


        /// <summary>
        /// 删除无效的按键信息文件
        /// </summary>
        public void deleteInvalidKeyFile()
        {
            try
            {
                // Nothing is deleted when no row is selected or when the selected row is a new
                // scheme that has not been saved. Otherwise both active-scheme files, official and
                // private, are removed if they exist.
                if (getCurSelRow() == null || 
                    (getCurSelRow() is ListRowForOfficial && (getCurSelRow() as ListRowForOfficial).IsNewScript) || 
                    (getCurSelRow() is ListRowForLocal && (getCurSelRow() as ListRowForLocal).IsNewScript) || 
                    (getCurSelRow() is ListRowForPrivate && (getCurSelRow() as ListRowForPrivate).IsNewScript))
                {
                    return;
                }
                string officialFileName = GameHotkeyConstant.GAME_CUSTOM_HOTKEY_SAVED_FOLDER + System.IO.Path.DirectorySeparatorChar
                + getDefOfficialName() + GameHotkeyConstant.HOTKEY_FILE_SUFFIX;
                string privateFileName = GameHotkeyConstant.GAME_CUSTOM_HOTKEY_SAVED_FOLDER + System.IO.Path.DirectorySeparatorChar
                + getDefPrivateName() + GameHotkeyConstant.HOTKEY_FILE_SUFFIX;
                if (System.IO.File.Exists(officialFileName))
                {
                    System.IO.File.Delete(officialFileName);
                }
                if (System.IO.File.Exists(privateFileName))
                {
                    System.IO.File.Delete(privateFileName);
                }
            }
            catch (Exception e)
            {
                Log.UserErr("deleteInvalidKeyFile - delete error.  " + e.ToString());
            }
        }

        /// <summary>
        /// 更新方案列表中的选中状态
        /// </summary>
        public void doUpdateForSelState()
        {
            // Only unselects rows: every row except curSelRow is reset. The current row's own
            // selected look is left to the row itself.
            foreach (List<UserControl> rows in listRows.Values)
            {
                if (rows == null)
                {
                    continue;
                }
                foreach (UserControl row in rows)
                {
                    if (row.Equals(getCurSelRow()))
                    {
                        continue;
                    }
                    else
                    {
                        if (row is ListRowForOfficial)
                        {
                            (row as ListRowForOfficial).setForUnSelected();
                        }
                        if (row is ListRowForLocal)
                        {
                            (row as ListRowForLocal).setForUnSelected();
                        }
                        if (row is ListRowForPrivate)
                        {
                            (row as ListRowForPrivate).setForUnSelected();
                        }
                    }
                }

            }
        }
        /// <summary>
        /// 检查官方更新状态
        /// </summary>
        public void checkOfficialHotkeysUpdateState()
        {
            bool isUpdate = false;
            if (getListRows().ContainsKey(KEY_TYPE_OFFICIAL))
            {
                // The foreach casts each entry to ListRowForOfficial. addToPanel stores only
                // official rows under this key.
                foreach (ListRowForOfficial row in getListRows()[KEY_TYPE_OFFICIAL])
                {
                    if (row != null)
                    {//只要检测到一个官方已经更新 就赋值yes
                        // Any single row with its update flag set turns the key-map icon red. With
                        // none set, the icon is reset.
                        isUpdate = isUpdate || row.IsShowUpdateFlag;
                    }
                }
            }
            if (isUpdate)
            {
                DragWnd.getMainForm().updateKeyMapRedIcon();
            }
            else
            {
                DragWnd.getMainForm().resetKeyMapIcon();
            }
        }
        /// <summary>
        /// 只更新list中的名称
        /// </summary>
        /// <param name="oldName"></param>
        /// <param name="newName"></param>
        public void updateLocalRowFileName(string oldName, string newName)
        {
            // Renames only the first local row whose FileName equals oldName, then stops. A
            // missing local list is logged and ignored.
            if (!listRows.ContainsKey(KEY_TYPE_LOCAL))
            {
                Log.UserInfo("updateLocalRowFileName - there is no local keys.");
                return;
            }
            List<UserControl> myLocalRowList = listRows[KEY_TYPE_LOCAL];
            if (myLocalRowList != null && myLocalRowList.Count > 0)
            {
                foreach (UserControl row in myLocalRowList)
                {
                    if (row is ListRowForOfficial)
                    {
                        ListRowForOfficial tmp = row as ListRowForOfficial;
                        if (oldName.Equals(tmp.FileName))
                        {
                            tmp.FileName = newName;
                            break;
                        }
                    }
                    else if (row is ListRowForLocal)
                    {
                        ListRowForLocal tmp = row as ListRowForLocal;
                        if (oldName.Equals(tmp.FileName))
                        {
                            tmp.FileName = newName;
                            break;
                        }
                    }
                    else if (row is ListRowForPrivate)
                    {
                        ListRowForPrivate tmp = row as ListRowForPrivate;
                        if (oldName.Equals(tmp.FileName))
                        {
                            tmp.FileName = newName;
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 检查本地按键方案列表 是VIP 或者本地为0 可以续写，非VIP且本地keys>0，需要访问购买页面
        /// </summary>
        /// <returns></returns>
        public bool checkLocalKeysForVipUser()
        {
            // Returns false only when local rows exist and the user is not a VIP. No list, an
            // empty list, or a VIP user returns true. An unsaved new row counts as a local row
            // here.
            if (listRows == null || !listRows.ContainsKey(KEY_TYPE_LOCAL)) //未初始化 表示没有按键
            {
                return true;
            }
            List<UserControl> myLocalRowList = listRows[KEY_TYPE_LOCAL];
            if (myLocalRowList != null && myLocalRowList.Count > 0)
            {//本地有自定义的按键方案
                if (DragWnd != null && AppCenterConstant.checkIsVip(DragWnd))
                {//VIP用户 可以新建按键
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }
        
        
        //新建一个系统指定为空的行
        public void createEmptyLocalHotkey()
        {
            // If a new unsaved local row already exists, no second one is made. That row is
            // selected only when the current selection is a saved row of any kind, and then the
            // method returns. With no current selection it returns without selecting anything.
            if (listRows != null && listRows.ContainsKey(KEY_TYPE_LOCAL) && listRows[KEY_TYPE_LOCAL].Count > 0)
            {
                List<UserControl> myLocalRowList = listRows[KEY_TYPE_LOCAL];
                foreach (UserControl row in myLocalRowList)
                {
                    ListRowForLocal tmp = row as ListRowForLocal;
                    if (tmp.IsNewScript)
                    {
                        if (getCurSelRow() is ListRowForOfficial)
                        {
                            if (getCurSelRow() != null && !(getCurSelRow() as ListRowForOfficial).IsNewScript)
                            {//当前选中不是空方案状态 则选中
                                tmp.doClickToSelected(false);
                            }
                        }
                        else if ((getCurSelRow() is ListRowForLocal))
                        {
                            if (getCurSelRow() != null && !(getCurSelRow() as ListRowForLocal).IsNewScript)
                            {//当前选中不是空方案状态 则选中
                                tmp.doClickToSelected(false);
                            }
                        }
                        else if ((getCurSelRow() is ListRowForPrivate))
                        {
                            if (getCurSelRow() != null && !(getCurSelRow() as ListRowForPrivate).IsNewScript)
                            {//当前选中不是空方案状态 则选中
                                tmp.doClickToSelected(false);
                            }
                        }
                        return;
                    }
                }
            }else{
                // With no local rows, the grid is reset to hold only the tip. The layout is
                // recomputed only when some row is currently selected.
                DragWnd.localKeysGrid.Children.Clear(); //清空之前的tip
                // The tip goes back hidden, so it can show again when the list is emptied.
                DragWnd.localKeysGrid.Children.Add(DragWnd.localTip);
                hideLoading(KEY_TYPE_LOCAL);
                if(getCurSelRow() != null){
                    reloadShowPanelSize();
                }             
            }
            //以包名+-+new的格式进行写入，完全是为了删除保证的唯一性
            string fileName = PackName + GameHotkeyConstant.SCRIPT_NEW_SUFFIX;
            //出现更多按键 人工自定义方案-1(2) //显示成  人工自定义方案-1(2)
            string name = checkNewName(GameHotkeyConstant.KEYCONFIG_LOCAL_DEFSTR, KEY_TYPE_LOCAL);
            // The bean has an empty script and the same id "0" and isVip "-1" used by the
            // single-scheme fallbacks. Its name is the first free variant of the default local
            // name.
            GamehotkeySetNormalBean bean = new GamehotkeySetNormalBean(name, "", "", fileName);
            bean.id = "0";
            bean.isVip = "-1";

            JObject json = JObject.FromObject(bean);
            // The third argument is true, unlike addToPanel, and no file name is passed.
            ListRowForLocal rowLocal = new ListRowForLocal(json, null, true, this);
            // Inserted at index 0 both in the grid and, through addToListRows, in the row list, so
            // the doSelectFirstLocal call below picks this row.
            DragWnd.localKeysGrid.Children.Insert(0, rowLocal);
            addToListRows(KEY_TYPE_LOCAL, rowLocal);

            reloadShowPanelSize();
            // The previous row is unselected before the new one is clicked, so only one row looks
            // selected.
            if (getCurSelRow() != null)
            {
                if (getCurSelRow() is ListRowForOfficial)
                {
                    (getCurSelRow() as ListRowForOfficial).setForUnSelected();
                }
                else if (getCurSelRow() is ListRowForLocal)
                {
                    (getCurSelRow() as ListRowForLocal).setForUnSelected();
                }
                else if (getCurSelRow() is ListRowForPrivate)
                {
                    (getCurSelRow() as ListRowForPrivate).setForUnSelected();
                }
            }
            // Passes false, so selecting the new row is not saved as the default.
            doSelectFirstLocal(false);
        }

        /// <summary>
        /// Removes the selected row from the local grid, from the local row list and from the local
        /// name list, then has the dialog's saved-file object delete the current file. After that
        /// it selects the first remaining local row, saving it as the default, and recomputes the
        /// layout.
        /// </summary>
        public void delCurRowAndSelectLocalFirst()
        {
            if (listRows != null && listRows.ContainsKey(KEY_TYPE_LOCAL) && listRows[KEY_TYPE_LOCAL].Count > 0)
            {
                List<UserControl> myLocalRowList = listRows[KEY_TYPE_LOCAL];
                DragWnd.localKeysGrid.Children.Remove(getCurSelRow());
                myLocalRowList.Remove(getCurSelRow());
                if (getNameList().ContainsKey(KEY_TYPE_LOCAL))
                {
                    // The title is read here, before setCurSelRow(null) below clears the reference
                    // it comes from.
                    if (getCurSelRow() is ListRowForOfficial)
                    {
                        getNameList()[KEY_TYPE_LOCAL].Remove((getCurSelRow() as ListRowForOfficial).Title);
                    }
                    else if (getCurSelRow() is ListRowForLocal)
                    {
                        getNameList()[KEY_TYPE_LOCAL].Remove((getCurSelRow() as ListRowForLocal).Title);
                    }
                    else if (getCurSelRow() is ListRowForPrivate)
                    {
                        getNameList()[KEY_TYPE_LOCAL].Remove((getCurSelRow() as ListRowForPrivate).Title);
                    }
                }
                setCurSelRow(null);
                // doSelectFirstLocal then shows the empty tip itself if this removal left no local
                // rows.
                if (DragWnd != null)
                {
                    DragWnd.SavedFileObject.deleteCurFile();
                }
                doSelectFirstLocal(true);
                reloadShowPanelSize();
            }
            else
            {
                showEmptyTipForLocal();
            }
        }

        /// <summary>
        /// key描述区域显示一段文本
        /// </summary>
        /// <param name="title"></param>
        /// <param name="desc"></param>
        public void showDescPanel(string title, string desc)
        {
            // Both panel calls are skipped while the dialog has no description panel.
            if (DragWnd.keyDescShow != null)
            {
                DragWnd.keyDescShow.ShowPanel(title, desc);
            }
        }
        /// <summary>
        /// key描述区域隐藏
        /// </summary>
        public void hideDescPanel()
        {
            if (DragWnd.keyDescShow != null)
            {
                DragWnd.keyDescShow.HidePanel();
            }
        }
        /// <summary>
        /// Shared selection state. Row controls and this class read and write it through these two
        /// methods, and it can be null.
        /// </summary>
        public UserControl getCurSelRow()
        {
            return curSelRow;
        }
        public void setCurSelRow(UserControl curSelRow)
        {
            this.curSelRow = curSelRow;
        }
        public Dictionary<int, List<string>> getNameList()
        {
            return nameList;
        }
        public Dictionary<int, List<UserControl>> getListRows()
        {
            return listRows;
        }
        /// <summary>
        /// Creates an empty map on first use or after readAllSimilarOfficialile returned null, so
        /// callers never get null from this method.
        /// </summary>
        public Dictionary<string, string> getOfficialMap()
        {
            if (officialMap == null)
            {
                officialMap = new Dictionary<string, string>();
            }
            return officialMap;
        }
        /// <summary>
        /// The default scheme names used by the single-scheme fallbacks, exposed for other callers.
        /// </summary>
        public string getPrivateDefStr()
        {
            return privateDefStr;
        }
        public string getOfficialDefStr()
        {
            return officialDefStr;
        }

    }
}
