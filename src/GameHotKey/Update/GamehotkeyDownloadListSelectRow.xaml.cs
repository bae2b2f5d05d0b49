/*
 * One selectable row of the multi-macro dialog, built from a script's JSON object. The constructor
 * reads the text fields through getValueByKey and labels the row's single radio button. It keeps
 * the id, explanation, description and script text for the dialog to use on download, and flags
 * the row as VIP when the isVip check passes. Checking the radio button makes this row the owning
 * window's SelectRadio.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using EvlaZo.Common;

namespace EvlaZo.GameHotKey.Update
{
    /// <summary>
    /// GamehotkeyDownloadListSelectRow.xaml 的交互逻辑
    /// </summary>
    public partial class GamehotkeyDownloadListSelectRow : UserControl
    {
        //下载时需要传的参数
        private string bindData;
        private GamehotkeyDownloadListSelectWnd selectWnd = null;
        /// <summary>
        /// Radio label used when the script has no description.
        /// </summary>
        private readonly string defLabel = PropertiesValue.getMessage("tg.downlod.Hotkey.mutil.default.label");
        /// <summary>
        /// Stays "-1" only if reading the JSON throws before the id is set. A missing id becomes an
        /// empty string instead.
        /// </summary>
        private object id = "-1";
        private object scriptDescription = "";
        private object scriptExplain = "";
        private bool isVipUse = false;

        public GamehotkeyDownloadListSelectRow()
        {
            InitializeComponent();
        }

        public GamehotkeyDownloadListSelectRow(GamehotkeyDownloadListSelectWnd selectWnd, string radioName, JObject script, bool isSelected)
        {
            this.selectWnd = selectWnd;
            InitializeComponent();
            string desContent = getValueByKey(script, "scriptDescription");
            if (StringHelper.IsNullOrEmpty(desContent))
            {
                desContent = defLabel;
            }

            String scriptExplain = getValueByKey(script, "scriptExplain");
            if (!StringHelper.IsNullOrEmpty(scriptExplain))
            {
                showDesc.Text = scriptExplain;
                showDesc.ToolTip = scriptExplain;
            }

            // The radio button is found by walking showGrid's visual tree. Its name, label and
            // check state are set only when exactly one is found.
            List<RadioButton> keyRadio = GetChildObjects<RadioButton>(showGrid, typeof(RadioButton));
            if (keyRadio != null && keyRadio.Count == 1)
            {
                keyRadio[0].Name = radioName;
                keyRadio[0].Content = desContent;
                keyRadio[0].IsChecked = isSelected;
            }

            try
            {
                this.Id = getValueByKey(script, "id");
                this.ScriptExplain = getValueByKey(script, "scriptExplain");
                this.ScriptDescription= getValueByKey(script, "scriptDescription");
                if (script.ContainsKey("script"))
                {
                    // Without a script key, BindData stays null, and the dialog's startUse then
                    // has nothing to save.
                    BindData = getValueByKey(script, "script");
                }
            }
            catch (Exception e)
            {
            }
            if (script.ContainsKey("isVip"))
            {
                try
                {
                    // isVip is parsed as an int, with 0 when it is not a number, and passed to
                    // checkV. Only a true result flags the row as VIP and shows its label, and any
                    // exception here is swallowed.
                    if (selectWnd.MainForm.getWebUserHandler().checkV(StringHelper.ParseInt(script.GetValue("isVip").ToString(), 0), false))
                    {
                        IsVipUse = true;
                        vipLabel.Content = "【VIP】";
                        vipLabel.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        vipLabel.Visibility = Visibility.Hidden;
                    }
                }
                catch (Exception e)
                {
                }
            }
        }

        /// <summary>
        /// Depth-first, pre-order search of the visual tree. A child is kept only when its runtime
        /// type equals typename exactly, so subclasses of T are skipped, and every child is
        /// searched whatever its type.
        /// </summary>
        public List<T> GetChildObjects<T>(DependencyObject obj, Type typename) where T : FrameworkElement
        {
            DependencyObject child = null;
            List<T> childList = new List<T>();

            for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                child = VisualTreeHelper.GetChild(obj, i);

                if (child is T && child.GetType() == typename)
                {
                    childList.Add((T)child);
                }
                childList.AddRange(GetChildObjects<T>(child, typename));
            }
            return childList;
        }


        /// <summary>
        /// Returns the value's string form, or "" when the key is missing or
        /// StringHelper.IsNullOrEmpty judges the value empty, so callers never get null.
        /// </summary>
        public static string getValueByKey(JObject json,string key){
            if (json.ContainsKey(key))
            {
                if (!StringHelper.IsNullOrEmpty(json.GetValue(key)))
                {
                    return json.GetValue(key).ToString();
                }
            }
            return "";
        }

        public object Id
        {
            get { return id; }
            set { id = value; }
        }

        public object ScriptDescription
        {
            get { return scriptDescription; }
            set { scriptDescription = value; }
        }

        public object ScriptExplain
        {
            get { return scriptExplain; }
            set { scriptExplain = value; }
        }

        public string BindData
        {
            get { return bindData; }
            set { bindData = value; }
        }

        public bool IsVipUse
        {
            get { return isVipUse; }
            set { isVipUse = value; }
        }

        private void GamehotkeyDownloadListSelectRow_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Records this row as the dialog's SelectRadio, which DownloadBtn_Click then acts on. This
        /// needs a row built with the constructor that takes the dialog.
        /// </summary>
        private void KeyRadio_Checked(object sender, RoutedEventArgs e)
        {
            //处理vip,设置checkedwin.selectRadio
            selectWnd.SelectRadio = this;
            if (isVipUse)
            {
                if (!AppCenterConstant.checkIsVip(selectWnd))
                {

                }
            }
        }

        private void KeyRadio_Click(object sender, RoutedEventArgs e)
        {

        }

    }
}
