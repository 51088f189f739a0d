using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TALRORO.ControlLibrary.Base;

namespace TALRORO.ControlLibrary.Controls
{
	/// <summary>
	/// A button that shows one image, given as a pack path of the program ("/Resources/...png").
	/// </summary>
	public class ControlImageButton : MyImageButton
	{
		private readonly Image image = new Image { Stretch = Stretch.Uniform };

		public ControlImageButton()
		{
			Content = image;
		}

		protected override void setImageSource(string imagepath)
		{
			image.Source = ControlPressImageButton.LoadImage(imagepath);
		}
	}
}
