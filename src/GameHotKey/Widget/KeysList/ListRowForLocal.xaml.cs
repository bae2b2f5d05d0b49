using System;
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EvlaZo.Common;
using EvlaZo.GameHotKey.DragControl;
using Newtonsoft.Json.Linq;

namespace EvlaZo.GameHotKey.Widget.KeysList
{
    /// <summary>
    /// ListRowForLocal.xaml 的交互逻辑 - 本地（用户目录下）的按键方案
    /// </summary>
    public partial class ListRowForLocal : UserControl
    {
        private bool isNewScript = false;
        private bool isSelected = false;
        private String id = "";
        private String title = "";
        private String desc = "";
        private String fileName = "";
        private GameHotKeyDragTabitemKeys normalList;

        /// <summary>
        /// A row read from the user folder carries its file name in the JSON (fileName is null);
        /// a new empty scheme carries the package name with the new-scheme suffix.
        /// </summary>
        public ListRowForLocal(JObject json, String fileName, bool isNewScript,
            GameHotKeyDragTabitemKeys setNormalList)
        {
            InitializeComponent();
            NormalList = setNormalList;

            this.isNewScript = isNewScript;
            this.fileName = fileName;
            ParsingJsonResult(json);
            showLabel.Content = Title;
            listRowForLocal.ToolTip = Title;

            // The scheme in use is the file the editor opened: it is selected as the official and
            // private lists select theirs, so Save and Delete act on it with its name.
            if (!isNewScript && NormalList.DragWnd != null && StringHelper.EqualsIgnoreCase(FileName, NormalList.DragWnd.SavedFileName))
            {
                doClickToSelected(false);
            }
        }

        private void ParsingJsonResult(JObject json)
        {
            try
            {
                Id = ListRowForOfficial.getValueByKey(json, "id");
                Title = ListRowForOfficial.getValueByKey(json, "scriptDescription");
                Desc = ListRowForOfficial.getValueByKey(json, "scriptExplain");
                if (StringHelper.IsNullOrEmpty(Title))
                {
                    Title = GameHotkeyConstant.KEYCONFIG_LOCAL_DEFSTR;
                }
                if (StringHelper.IsNullOrEmpty(FileName))
                {
                    FileName = ListRowForOfficial.getValueByKey(json, "fileName");
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Cleared by the save of this scheme, which writes it under the name without the
        /// new-scheme suffix (doHandlerForSave), so the row then points at that file.
        /// </summary>
        public bool IsNewScript
        {
            get { return isNewScript; }
            set
            {
                if (isNewScript && !value && FileName != null)
                {
                    FileName = FileName.Replace(GameHotkeyConstant.SCRIPT_NEW_SUFFIX, "");
                }
                isNewScript = value;
            }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set { isSelected = value; }
        }

        public String Id
        {
            get { return id; }
            set { id = value; }
        }

        public String Title
        {
            get { return title; }
            set { title = value; }
        }

        public String Desc
        {
            get { return desc; }
            set { desc = value; }
        }

        public String FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public GameHotKeyDragTabitemKeys NormalList
        {
            get { return normalList; }
            set { normalList = value; }
        }

        /// <summary>
        /// 选择一行：把方案文件读入编辑器
        /// </summary>
        /// <param name="isNeedToSaveDefault">是否设为当前使用的方案</param>
        public void doClickToSelected(bool isNeedToSaveDefault)
        {
            if (IsSelected)
            {
                return;
            }

            setForSelected();
            NormalList.doUpdateForSelState();
            if (NormalList.DragWnd != null)
            {
                Log.UserInfo("doClickToSelected - select the fileName: " + FileName);
                NormalList.DragWnd.SavedFileName = FileName;
                NormalList.DragWnd.ScriptDescription = Title;
                NormalList.DragWnd.ScriptExplain = Desc;
                NormalList.DragWnd.ScriptId = Id;
                NormalList.DragWnd.OfficialKey = false;
                NormalList.DragWnd.PrivateKey = false;
                NormalList.DragWnd.VipUse = false;
                NormalList.DragWnd.NeedNew = IsNewScript;
                NormalList.DragWnd.NeedForceClose = false;

                if (IsNewScript)
                {
                    // A new scheme has no file yet: the editor starts empty.
                    NormalList.DragWnd.StorageFileHotkeys = new ConcurrentDictionary<string, object>();
                    NormalList.DragWnd.doStartReset(false, false);
                }
                else
                {
                    NormalList.DragWnd.doResetWork(false, false, false);
                    if (isNeedToSaveDefault)
                    {
                        // The chosen local scheme becomes the one in use: the official/private
                        // files in use are dropped and this file takes the in-use name.
                        NormalList.deleteInvalidKeyFile();
                        FileName = NormalList.DragWnd.doChangeFiletoUseState(this);
                        NormalList.DragWnd.reloadShowHotkeyDialog();
                    }
                }
            }
        }

        private void setForSelected()
        {
            IsSelected = true;
            NormalList.setCurSelRow(this);
            selectedStatus.Visibility = Visibility.Visible;
            if (!StringHelper.IsNullOrEmpty(Desc))
            {
                NormalList.showDescPanel(Title, Desc);
            }
            else
            {
                NormalList.hideDescPanel();
            }
            listRowForLocal.Background = GameHotKeyDragTabitemKeys.rowSelectedColor;
        }

        public void setForUnSelected()
        {
            IsSelected = false;
            selectedStatus.Visibility = Visibility.Hidden;
            listRowForLocal.Background = GameHotKeyDragTabitemKeys.rowUnselectedColor;
        }

        private void doClickToSelected_MouseDown(object sender, MouseButtonEventArgs e)
        {
            doClickToSelected(true);
        }
    }
}
