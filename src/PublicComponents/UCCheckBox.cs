using System;
using System.Windows.Forms;

namespace EvlaZo.PublicComponents
{
    /// <summary>
    /// Check box with a text of the settings window. CheckedChangeEvent is raised with this control
    /// as sender whenever the state changes, by a click or by assigning Checked from code.
    /// </summary>
    public class UCCheckBox : UserControl
    {
        private CheckBox checkBox;

        public event EventHandler CheckedChangeEvent;

        public UCCheckBox()
        {
            checkBox = new CheckBox();
            checkBox.Dock = DockStyle.Fill;
            checkBox.AutoSize = false;
            checkBox.CheckedChanged += new EventHandler(CheckBox_CheckedChanged);
            this.Controls.Add(checkBox);
        }

        public string TextValue
        {
            set { checkBox.Text = value; }
        }

        public bool Checked
        {
            get { return checkBox.Checked; }
            set { checkBox.Checked = value; }
        }

        private void CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckedChangeEvent != null)
            {
                CheckedChangeEvent(this, e);
            }
        }
    }
}
