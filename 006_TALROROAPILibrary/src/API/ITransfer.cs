/*
 * Contract for a transfer that can be stopped, started or restarted, each reporting success.
 */
using System.Windows;

using TALRORO.WindowsPhoneDataEntities;
using TALRORO.Common.Util;
using TALRORO.Common;
using TALRORO.WindowsPhoneDataEntities.MOD;

namespace TALRORO.APILibrary.API
{
	public interface ITransfer
	{
		bool Stop();
		bool Start();
		bool Restart();
	}
}
