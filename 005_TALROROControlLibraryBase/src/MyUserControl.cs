using System;
using System.Windows.Controls;

namespace TALRORO.ControlLibrary.Base
{
	/// <summary>
	/// Base of the library's WPF controls: a UserControl that can be disposed once.
	/// </summary>
	public abstract class MyUserControl : UserControl, IDisposable
	{
		public bool IsDisposed { get; private set; }

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			IsDisposed = true;
		}
	}
}
