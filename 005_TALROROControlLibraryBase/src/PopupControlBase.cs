/*
 * Hosts the control inside a Popup built by InitialPopup; Show and Close toggle IsOpen and do
 * nothing until InitialPopup has run.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace TALRORO.ControlLibrary.Base
{
	/// <summary>
	/// 弹出窗口类型控件
	/// </summary>
	public class PopupControlBase : MyUserControl
	{
		/// <summary>
		/// 弹出窗口所在容器
		/// </summary>
		protected Popup popup;
		public PopupControlBase()
		{

		}
		protected override void Dispose(bool disposing)
		{
			if (IsDisposed)
			{
				return;
			}

			if (disposing)
			{
				if (popup != null)
				{
					popup = null;
				}
			}

			base.Dispose(disposing);
		}
		protected virtual void InitialPopup()
		{
			popup = new Popup();
			popup.Child = this;
			// Width and Height are copied once, so later size changes of the control do not resize
			// the popup.
			popup.Width =this.Width;
			popup.Height = this.Height;
		}
		public virtual void Show()
		{
			if (popup != null)
			{
				popup.IsOpen = true;
			}
		}
		public virtual void Close()
		{
			if (popup != null)
			{
				popup.IsOpen = false;
			}
		}
	}
}
