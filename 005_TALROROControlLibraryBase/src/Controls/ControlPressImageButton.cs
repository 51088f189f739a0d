/*
 * Swaps the button's image to match its state. Enabled changes, mouse enter and leave, and button
 * up all re-pick between the disabled, over and normal images, while button down shows the pressed
 * image. Each path is stored as a non-null string, and an empty path leaves the current image in
 * place. LoadImage is also used by ControlImageButton.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TALRORO.ControlLibrary.Base;

namespace TALRORO.ControlLibrary.Controls
{
	/// <summary>
	/// A button with an image for each state: normal, mouse over, pressed and disabled.
	/// </summary>
	public class ControlPressImageButton : MyButton
	{
		private readonly Image image = new Image { Stretch = Stretch.Uniform };
		private string normalImage = string.Empty;
		private string overImage = string.Empty;
		private string pressedImage = string.Empty;
		private string disableImage = string.Empty;

		public ControlPressImageButton()
		{
			Content = image;
			// Without this, disabling the button while the mouse is away would keep the old image
			// until the next mouse event.
			IsEnabledChanged += (s, e) => ShowState();
		}

		/// <summary>
		/// Each setter refreshes at once, so an image set after construction shows without waiting
		/// for a mouse event; null becomes "", which Show skips.
		/// </summary>
		public string NormalImage { get { return normalImage; } set { normalImage = value ?? string.Empty; ShowState(); } }
		public string OverImage { get { return overImage; } set { overImage = value ?? string.Empty; ShowState(); } }
		public string PressedImage { get { return pressedImage; } set { pressedImage = value ?? string.Empty; ShowState(); } }
		public string DisableImage { get { return disableImage; } set { disableImage = value ?? string.Empty; ShowState(); } }

		protected override void OnMouseEnter(MouseEventArgs e)
		{
			base.OnMouseEnter(e);
			ShowState();
		}

		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);
			ShowState();
		}

		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			// Shown directly because ShowState has no pressed case; button up then returns to the
			// over or normal image.
			Show(pressedImage);
		}

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);
			ShowState();
		}

		private void ShowState()
		{
			// Disabled is tested first, so a disabled button under the mouse shows disableImage,
			// not overImage.
			if (!IsEnabled)
				Show(disableImage);
			else if (IsMouseOver)
				Show(overImage);
			else
				Show(normalImage);
		}

		private void Show(string path)
		{
			// With no OverImage set, hovering keeps the normal image instead of clearing it.
			if (!string.IsNullOrEmpty(path))
				image.Source = LoadImage(path);
		}

		/// <summary>
		/// Loads a pack path of the entry assembly; a missing image gives null.
		/// </summary>
		internal static ImageSource LoadImage(string path)
		{
			try
			{
				return new BitmapImage(new Uri("pack://application:,,," + path, UriKind.Absolute));
			}
			catch
			{
				return null;
			}
		}
	}
}
