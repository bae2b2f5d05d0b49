/*
 * Connects the power-saving section of the settings form to stored settings and to the connected
 * phone. The constructor subscribes to both checkboxes' change events, and LoadPowerSavingText
 * fills in the localized texts and sets each checkbox from the saved value. When a checkbox
 * changes, its handler saves the new state and then forwards it to the connection API, but only
 * while a connection logic object exists.
 */
using System;
using EvlaZo.Common;
using EvlaZo.PublicComponents;

namespace EvlaZo.Setting
{
    public class SettingForPowerSaving
    {
        private Form_Setting formSetting;

        /// <summary>
        /// LoadEvents runs from here, so formSetting and both of its checkboxes must already exist
        /// when this is constructed.
        /// </summary>
        public SettingForPowerSaving(Form_Setting formSetting)
        {
            this.formSetting = formSetting;

            LoadEvents();
        }

        public void LoadPowerSavingText(){
            formSetting.PowerSetLabel.Text = PropertiesValue.getMessage("tg.device.setting.main.dialog.power");

            formSetting.MobileSleeepCheckbox.TextValue = PropertiesValue.getMessage("tg.setting.dialog.item.mobile.sleep.set");
            formSetting.MobileSleeepDesc.Text = PropertiesValue.getMessage("tg.device.setting.sleep.notice");

            formSetting.AutoSetScreenCheckbox.TextValue = PropertiesValue.getMessage("tg.power.saving.mode.zh");
            formSetting.AutoSetScreenDesc.Text = PropertiesValue.getMessage("tg.save.power.desc");

            //设置默认选项
            if (this.formSetting.MobileSleeepCheckbox != null)
            {
                // Checkbox states come from the SettingValue singleton, the same store the change
                // handlers write to.
                formSetting.MobileSleeepCheckbox.Checked = SettingValue.getInstance().getMobilePhoneAutoSleep();
            }

            if (this.formSetting.AutoSetScreenCheckbox != null)
            {
                formSetting.AutoSetScreenCheckbox.Checked = SettingValue.getInstance().getMobileBrightness();
            }

        }


        private void LoadEvents()
        {
            formSetting.MobileSleeepCheckbox.CheckedChangeEvent += new EventHandler(MobileSleeepCheckbox_CheckedChanged);
            formSetting.AutoSetScreenCheckbox.CheckedChangeEvent += new EventHandler(AutoSetScreenCheckbox_CheckedChanged);

        }

        
        /// <summary>
        /// Senders that are not UCCheckBox are ignored. The value is saved before it is sent, so it
        /// is kept even when no phone is connected.
        /// </summary>
        private void MobileSleeepCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            if (sender is UCCheckBox)
            {
                UCCheckBox checkbox = sender as UCCheckBox;
                SettingValue.getInstance().saveMobilePhoneAutoSleep(checkbox.Checked);
                changeAutoSleep(checkbox.Checked);
            }
        }

        /// <summary>
        /// A null connection logic means the call is skipped and nothing is logged. The saved
        /// setting still stands.
        /// </summary>
        private void changeAutoSleep(bool flag)
        {
            if (formSetting.MainForm.getConnectionLogic()!=null)
            {
                formSetting.MainForm.getConnectionLogic().ConnectApiPtr.ctr_auto_sleep(flag);
                Log.SystemInfo("changeAutoSleep - " + flag);
            }
        }

        private void AutoSetScreenCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            if (sender is UCCheckBox)
            {
                UCCheckBox checkbox = sender as UCCheckBox;
                SettingValue.getInstance().saveMobileBrightness(checkbox.Checked);
                hangeMobileBrightness(checkbox.Checked);
            }
        }


        /// <summary>
        /// This mirrors changeAutoSleep, passing the flag to ctr_set_bright_lowest only when a
        /// connection logic object exists.
        /// </summary>
        private void hangeMobileBrightness(bool flag)
        {
            if (formSetting.MainForm.getConnectionLogic() != null)
            {
                formSetting.MainForm.getConnectionLogic().ConnectApiPtr.ctr_set_bright_lowest(flag);
                Log.SystemInfo("hangeMobileBrightness - " + flag);
            }
        }

    }
}
