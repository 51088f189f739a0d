/*
 * Exposes a string ImageSource dependency property and passes each new non-null value, as text, to
 * the overridable setImageSource hook, which does nothing in this class.
 */
using System.Windows.Controls;
using System.Windows;

namespace TALRORO.ControlLibrary.Base
{
    /// <summary>
    /// 图片按钮类型
    /// </summary>
    public abstract class MyImageButton : MyButton
    {
        public MyImageButton() { }


        /// <summary>
        /// Defaults to an empty string; WPF raises the change callback only when the value changes,
        /// so the default alone never reaches setImageSource.
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty =
          DependencyProperty.Register("ImageSource", typeof(string), typeof(MyImageButton), new PropertyMetadata(string.Empty, ImageSourceProperty_Changed));

        public string ImageSource
        {
            get { return (string)this.GetValue(ImageSourceProperty); }
            set { this.SetValue(ImageSourceProperty, value);}
        }
        private static void ImageSourceProperty_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MyImageButton mib = d as MyImageButton;
            if (mib != null)
            {
                // Any exception from a setImageSource override is swallowed here.
                try
                {
                    if (e.NewValue != null)
                    {
                        mib.setImageSource(e.NewValue.ToString());
                    }
                }
                catch { }
            }

        }
        protected virtual void setImageSource(string imagepath)
        {

        }
    }
}
