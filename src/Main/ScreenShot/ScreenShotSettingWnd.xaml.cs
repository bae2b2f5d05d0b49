/*
 * Edits the screenshot settings in SettingValue: the save target (file or clipboard), the image
 * format and the JPG quality, each written back the moment the user changes it. ShowWnd shows the
 * window, and initDatum checks the radio that matches the stored save type. The showFor* helpers
 * then hide or reveal the format and quality panels and shift the clipboard radio's top margin to
 * fit. Radio changes run through Radio_Checked on Constants.syncContextTaskScheduler, and slider
 * moves go through SliderValueChanged, which the constructor attaches.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using EvlaZo.Common;
using EvlaZo.PublicComponents;
using EvlaZo.Setting;
using System.Threading.Tasks;

namespace EvlaZo.Main.ScreenShot
{
    /// <summary>
    /// ScreenShotSettingWnd.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenShotSettingWnd : Window
    {
        private Form_Control mainForm = null;

        public ScreenShotSettingWnd(Form_Control mainForm)
        {
            this.mainForm = mainForm;
            this.ShowInTaskbar = false;
            InitializeComponent();
            // Owner falls back from the visible drag dialog, to the show dialog, to the main
            // form's native handle, so CenterOwner centers the window over whichever of these
            // exists.
            if (mainForm.getGameHotKeyDragDlg()!=null&& mainForm.getGameHotKeyDragDlg().IsVisible)
            {
                Owner = mainForm.getGameHotKeyDragDlg();
            }
            else if (mainForm.getGameHotKeyShowDlg() != null)
            {
                Owner = mainForm.getGameHotKeyShowDlg();
            }
            else
            {
                new System.Windows.Interop.WindowInteropHelper(this).Owner = mainForm.Handle;
            }
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            // The handler is attached once per window, here rather than in showForImageQualityJPG,
            // and every later Value change, including changes made in code, is saved.
            ImageQualitySlider.showSlider.ValueChanged += new RoutedPropertyChangedEventHandler<double>(SliderValueChanged);
        }

        public void ShowWnd()
        {
            this.Show();
            mainForm.Focus();

            // initDatum runs after Show and only sets IsChecked; in this class the showFor* layout
            // helpers are reached only through Radio_Checked.
            initDatum();
            ShowGrid.Visibility = Visibility.Visible;
        }

        private void initDatum()
        {
            String saveType = SettingValue.getInstance().getSettingValue(SettingConstant.SCREEN_SHOT_SAVE_TYPE);
            // A missing value is treated as file; a stored value that matches neither name leaves
            // both radios unchecked.
            if (StringHelper.IsNullOrEmpty(saveType))
            {
                saveType = SettingConstant.SCREEN_SHOT_OBJECT.SAVE_TYPE_FILE.ToString();
            }

            if (SettingConstant.SCREEN_SHOT_OBJECT.SAVE_TYPE_FILE.ToString().Equals(saveType))
            {
                SaveToFile.IsChecked = true;
            }
            else if (SettingConstant.SCREEN_SHOT_OBJECT.SAVE_TYPE_CLIPBOARD.ToString().Equals(saveType))
            {
                SaveToClipboard.IsChecked = true;
            }
        }

        private void showForSaveToFile()
        {
            PicTypeGrid.Visibility = Visibility.Visible;
            // Top margin of SaveToClipboard by case: 174 for file with JPG (room for the format
            // and quality panels), 111 for file with PNG or BMP, and 80 for clipboard, where both
            // panels are hidden. The 174 set here is overwritten by the PNG or BMP branch below.
            SaveToClipboard.Margin = new Thickness(60, 174, 0, 0);

            String pictureType = SettingValue.getInstance().getSettingValue(SettingConstant.SCREEN_SHOT_IMAGE_FORMAT);
            if (StringHelper.IsNullOrEmpty(pictureType))
            {
                pictureType = SettingConstant.SCREEN_SHOT_OBJECT.IMAGE_FORMAT_JPG.ToString();
            }

            // The format defaults to JPG. Each match both checks its radio and applies its layout
            // directly, so the panels are right even when the radio was already checked and no
            // Checked event follows.
            if (SettingConstant.SCREEN_SHOT_OBJECT.IMAGE_FORMAT_JPG.ToString().Equals(pictureType))
            {
                JPG.IsChecked = true;
                showForPicTypeJPG();
            }
            else if (SettingConstant.SCREEN_SHOT_OBJECT.IMAGE_FORMAT_PNG.ToString().Equals(pictureType))
            {
                PNG.IsChecked = true;
                showForPicTypePNG();
            }
            else if (SettingConstant.SCREEN_SHOT_OBJECT.IMAGE_FORMAT_BMP.ToString().Equals(pictureType))
            {
                BMP.IsChecked = true;
                showForPicTypeBMP();
            }
        }

        private void showForSaveToClipboard()
        {
            PicTypeGrid.Visibility = Visibility.Hidden;
            JPGImageSetGrid.Visibility = Visibility.Hidden;
            SaveToClipboard.Margin = new Thickness(60, 80, 0, 0);
        }

        private void showForPicTypeJPG()
        {
            JPGImageSetGrid.Visibility = Visibility.Visible;
            SaveToClipboard.Margin = new Thickness(60, 174, 0, 0);

            showForImageQualityJPG();
        }

        private void showForPicTypePNG()
        {
            JPGImageSetGrid.Visibility = Visibility.Hidden;
            SaveToClipboard.Margin = new Thickness(60, 111, 0, 0);
        }

        private void showForPicTypeBMP()
        {
            JPGImageSetGrid.Visibility = Visibility.Hidden;
            SaveToClipboard.Margin = new Thickness(60, 111, 0, 0);
        }

        private void showForImageQualityJPG()
        {
            String imageQuality = SettingValue.getInstance().getSettingValue(SettingConstant.SCREEN_SHOT_IMAGE_QUALITY);
            if (StringHelper.IsNullOrEmpty(imageQuality))
            {
                // A missing quality defaults to "100". Because the constructor attached
                // SliderValueChanged, assigning a different Value here also saves it back through
                // that handler, while the label shows the stored string as it is.
                imageQuality = "100";
            }

            ImageQualitySlider.showSlider.Value = StringHelper.ParseDouble(imageQuality);
            ShowImageQuality.Content = SettingConstant.DESC_COMPRESSION_QUALITY + imageQuality;
        }

        private void savePropertyToFile(String key, String value)
        {
            SettingValue.getInstance().saveSettingValue(key, value);
            Log.SystemInfo("Save to setting file: key=" + key + ", value=" + value);
        }

        public void CloseWnd()
        {
            Close();
            mainForm.TroubleshootDisplayFocus();
        }

        private void HideWnd_Click(object sender, RoutedEventArgs e)
        {
            CloseWnd();
        }

        private void DownLoadTipWnd_Loaded(object sender, RoutedEventArgs e)
        {
            titleLabel.Content = PropertiesValue.getMessage("tg.prompt");
            Label1.Content = SettingConstant.ITEM_SCREEN_SHOT_SAVE_TYPE;
            SaveToFile.Content = SettingConstant.ITEM_SCREEN_SHOT_SAVE_TO_FILE;
            SaveToClipboard.Content = SettingConstant.ITEM_SCREEN_SHOT_SAVE_TO_CLIPBOARD;
            JPG.Content = SettingConstant.ITEM_SCREEN_SHOT_SAVE_TO_FILE_IMAGE_JPG;
            PNG.Content = SettingConstant.ITEM_SCREEN_SHOT_SAVE_TO_FILE_IMAGE_PNG;
            BMP.Content = SettingConstant.ITEM_SCREEN_SHOT_SAVE_TO_FILE_IMAGE_BMP;
            // The quality label starts at 100; showForImageQualityJPG replaces it with the stored
            // value when JPG is selected.
            ShowImageQuality.Content = SettingConstant.DESC_COMPRESSION_QUALITY + "100";
        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                DragMove();
        }

        private void SliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The slider value is truncated, not rounded: 87.9 is shown and saved as 87. Each
            // change writes to settings, so a single drag saves many times.
            int maInt = (int)e.NewValue;

            ShowImageQuality.Content = SettingConstant.DESC_COMPRESSION_QUALITY + maInt;
            savePropertyToFile(SettingConstant.SCREEN_SHOT_IMAGE_QUALITY, "" + maInt);
        }

        private void Radio_Checked(object sender, RoutedEventArgs e)
        {
            // The pool task blocks on an inner task queued to Constants.syncContextTaskScheduler,
            // where the controls are touched; the handler itself returns without waiting.
            Task.Factory.StartNew(() =>
            {
                Task.Factory.StartNew(() =>
                {
                    if (sender is RadioButton)
                    {
                        RadioButton button = sender as RadioButton;

                        // Branches match on the RadioButton Name, so renaming a control in XAML
                        // stops its case from matching. Each branch updates the layout before
                        // saving the choice.
                        switch (button.Name)
                        {
                            case "SaveToFile":
                                showForSaveToFile();
                                savePropertyToFile(SettingConstant.SCREEN_SHOT_SAVE_TYPE, SettingConstant.SCREEN_SHOT_OBJECT.SAVE_TYPE_FILE.ToString());
                                break;
                            case "SaveToClipboard":
                                showForSaveToClipboard();
                                savePropertyToFile(SettingConstant.SCREEN_SHOT_SAVE_TYPE, SettingConstant.SCREEN_SHOT_OBJECT.SAVE_TYPE_CLIPBOARD.ToString());
                                break;
                            case "JPG":
                                showForPicTypeJPG();
                                savePropertyToFile(SettingConstant.SCREEN_SHOT_IMAGE_FORMAT, SettingConstant.SCREEN_SHOT_OBJECT.IMAGE_FORMAT_JPG.ToString());
                                break;
                            case "PNG":
                                showForPicTypePNG();
                                savePropertyToFile(SettingConstant.SCREEN_SHOT_IMAGE_FORMAT, SettingConstant.SCREEN_SHOT_OBJECT.IMAGE_FORMAT_PNG.ToString());
                                break;
                            case "BMP":
                                showForPicTypeBMP();
                                savePropertyToFile(SettingConstant.SCREEN_SHOT_IMAGE_FORMAT, SettingConstant.SCREEN_SHOT_OBJECT.IMAGE_FORMAT_BMP.ToString());
                                break;
                        }
                    }
                }, new System.Threading.CancellationTokenSource().Token, TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
            });
        }
    }
}
