using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TALRORO.ControlLibrary.Base
{
	/// <summary>
	/// 按钮类型控件
	/// </summary>
	public abstract class MyButton : MyUserControl
	{
		private DateTime dtDown;
		protected double clickTime = 1000;
		public MyButton()
		{
		}
		/// <summary>
		/// 按钮单击事件
		/// </summary>
		public event RoutedEventHandler Click;
		
		/// <summary>
		/// 鼠标离开按钮触发
		/// </summary>
		/// <param name="e"></param>	
		protected override void OnMouseLeave(MouseEventArgs e)
		{
			// Backdating the press by one day makes a release after leaving measure at least a day,
			// far above the default 1000 ms, so no click is raised.
			dtDown = DateTime.Now.AddDays(-1);
			base.OnMouseLeave(e);
		}
		/// <summary>
		/// 按钮按下触发
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			dtDown = DateTime.Now;
			base.OnMouseLeftButtonDown(e);
		}
		/// <summary>
		/// 按钮抬起触发
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			TimeSpan t = DateTime.Now - dtDown;
			// Compared in milliseconds; with no press recorded, the elapsed time from DateTime.MinValue
			// is far above the limit, so no click is raised.
			if (t.TotalMilliseconds > 0 && t.TotalMilliseconds < clickTime)
			{
				if (Click != null)
				{
					Click(this, e);
				}
			}
			base.OnMouseLeftButtonUp(e);
		}

	}
}
