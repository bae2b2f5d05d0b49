/*
 * Defines a WPF button subclass that holds extra visual settings as dependency properties: a
 * ButtonType, an icon with hover and press variants, a corner radius, and brushes for mouse-over,
 * pressed and IsEnabled-named states. Nothing here reads these values. They live in the dependency
 * property system so that a control template or style can bind to them and switch between them
 * with triggers. The static constructor makes WPF look up this type's own default style instead of
 * Button's, and the CLR properties only wrap GetValue and SetValue.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EvlaZo.PublicComponents
{
    public class PublicButtons : Button
    {
        
          #region 依赖属性
          /// <summary>
          /// Defaults to ButtonType.Normal when nothing sets it, so a template that compares
          /// against ButtonType sees Normal on an untouched instance.
          /// </summary>
          public static readonly DependencyProperty ButtonTypeProperty = DependencyProperty.Register(
             "ButtonType", typeof(ButtonType), typeof(PublicButtons), new PropertyMetadata(ButtonType.Normal));


        /// <summary>
        /// The default is explicitly null, so a button with no icon has Icon null and any template
        /// using it must handle that.
        /// </summary>
        public static readonly DependencyProperty IconProperty
           = DependencyProperty.Register(
               "Icon",
               typeof(ImageSource),
               typeof(PublicButtons),
               new PropertyMetadata(null));

        /// <summary>
        /// This is registered under the name IconHover, not the field's name. XAML, bindings and
        /// triggers address it as IconHover, which matches the CLR property below. The empty
        /// PropertyMetadata leaves the default at null.
        /// </summary>
        public static readonly DependencyProperty MouseOverBackgroundImageProperty
           = DependencyProperty.Register(
               "IconHover",
               typeof(ImageSource),
               typeof(PublicButtons),
               new PropertyMetadata());

        /// <summary>
        /// This is registered as IconPress, so XAML uses that name rather than the field name.
        /// </summary>
        public static readonly DependencyProperty MousePressedBackgroundImageProperty
           = DependencyProperty.Register(
               "IconPress",
               typeof(ImageSource),
               typeof(PublicButtons),
               new PropertyMetadata());

        /// <summary>
        /// The default CornerRadius(0) gives square corners on all four sides until a value is set.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty
           = DependencyProperty.Register(
               "CornerRadius",
               typeof(CornerRadius),
               typeof(PublicButtons),
               new PropertyMetadata(new CornerRadius(0)));

        /// <summary>
        /// Like the other brush properties with empty metadata, its default is null. A template
        /// that binds it with no fallback gets no brush until a value is supplied.
        /// </summary>
        public static readonly DependencyProperty IsEnabledForegroundProperty = DependencyProperty.Register(
            "IsEnabledForeground", typeof(Brush), typeof(PublicButtons), new PropertyMetadata());

        public static readonly DependencyProperty IsEnabledBackgroundProperty = DependencyProperty.Register(
            "IsEnabledBackground", typeof(Brush), typeof(PublicButtons), new PropertyMetadata());

        public static readonly DependencyProperty MouseOverBorderBrushProperty
           = DependencyProperty.Register(
               "MouseOverBorderBrush",
               typeof(Brush),
               typeof(PublicButtons),
               new PropertyMetadata());

        public static readonly DependencyProperty MouseOverForegroundProperty =
            DependencyProperty.Register("MouseOverForeground", typeof(Brush), typeof(PublicButtons), new PropertyMetadata());

        public static readonly DependencyProperty MouseOverBackgroundProperty = DependencyProperty.Register(
            "MouseOverBackground", typeof(Brush), typeof(PublicButtons), new PropertyMetadata());

        public static readonly DependencyProperty MousePressedForegroundProperty = DependencyProperty.Register(
            "MousePressedForeground", typeof(Brush), typeof(PublicButtons), new PropertyMetadata());

        public static readonly DependencyProperty MousePressedBackgroundProperty = DependencyProperty.Register(
            "MousePressedBackground", typeof(Brush), typeof(PublicButtons), new PropertyMetadata());
        #endregion

        #region 构造函数
        static PublicButtons()
        {
            // Without this override the control keeps Button's default style key and renders with
            // the plain Button template, which ignores every property declared here. With it, WPF
            // looks for a style keyed by typeof(PublicButtons).
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PublicButtons), new FrameworkPropertyMetadata(typeof(PublicButtons)));
        }
        #endregion

        #region 属性
        public ButtonType ButtonType
        {
            // The cast cannot meet a value of another type, because SetValue rejects values that
            // are not of the registered type ButtonType.
            get => (ButtonType)GetValue(ButtonTypeProperty);
            set => SetValue(ButtonTypeProperty, value);
        }
        /// <summary>
        /// 图标
        /// </summary>
        public ImageSource Icon
        {
            get { return (ImageSource)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }
        /// <summary>
        /// 鼠标移入时的背景图片
        /// </summary>
        public ImageSource IconHover
        {
            // The CLR name and the registered name must both be IconHover for XAML to resolve the
            // property, even though the field uses a different name.
            get { return (ImageSource)GetValue(MouseOverBackgroundImageProperty); }
            set { SetValue(MouseOverBackgroundImageProperty, value); }
        }

        /// <summary>
        /// 鼠标按下时的背景图片
        /// </summary>
        public ImageSource IconPress
        {
            get { return (ImageSource)GetValue(MousePressedBackgroundImageProperty); }
            set { SetValue(MousePressedBackgroundImageProperty, value); }
        }

        /// <summary>
        /// 边角大小
        /// </summary>
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// Getters and setters here must do nothing beyond GetValue and SetValue. XAML and bindings
        /// call SetValue directly, so any extra logic would be skipped.
        /// </summary>
        public Brush IsEnabledForeground
        {
            get => (Brush)GetValue(IsEnabledForegroundProperty);
            set => SetValue(IsEnabledForegroundProperty, value);
        }

        public Brush IsEnabledBackground
        {
            get => (Brush)GetValue(IsEnabledBackgroundProperty);
            set => SetValue(IsEnabledBackgroundProperty, value);
        }

        public Brush MouseOverBorderBrush
        {
            get { return (Brush)GetValue(MouseOverBorderBrushProperty); }
            set { SetValue(MouseOverBorderBrushProperty, value); }
        }

        public Brush MouseOverForeground
        {
            get => (Brush)GetValue(MouseOverForegroundProperty);
            set => SetValue(MouseOverForegroundProperty, value);
        }

        public Brush MouseOverBackground
        {
            get => (Brush)GetValue(MouseOverBackgroundProperty);
            set => SetValue(MouseOverBackgroundProperty, value);
        }

        public Brush MousePressedForeground
        {
            get => (Brush)GetValue(MousePressedForegroundProperty);
            set => SetValue(MousePressedForegroundProperty, value);
        }

        /// <summary>
        /// Returns null when neither a local value nor a style supplies one, since its metadata
        /// carries no default.
        /// </summary>
        public Brush MousePressedBackground
        {
            get => (Brush)GetValue(MousePressedBackgroundProperty);
            set => SetValue(MousePressedBackgroundProperty, value);
        }
        #endregion
    }
}
