using System.Windows.Controls;

namespace EvlaZo.PublicComponents
{
    /// <summary>
    /// Horizontal slider from 0 to 100 (image quality, key overlay opacity).
    /// Callers use the inner showSlider directly for Value and ValueChanged.
    /// </summary>
    public partial class PublicHorizontalSlider : UserControl
    {
        public PublicHorizontalSlider()
        {
            InitializeComponent();
        }
    }
}
