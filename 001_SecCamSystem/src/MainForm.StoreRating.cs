/*
 * Shows the Store rate-and-review prompt. When the user actually updated a review, it reports this
 * to the API along with the product version. Cancellation and network errors are ignored.
 */
using System;
using System.Runtime.InteropServices;
using TALRORO.APILibrary;
using TALRORO.WindowsPhoneDataEntities.MOD;
using SecCamSystem.Forms;
using Windows.Services.Store;
using Application = System.Windows.Forms.Application;

namespace SecCamSystem {
	public partial class MainForm : FormBase {
		/// <summary>
		/// Because this is async void, the caller cannot await it or catch exceptions from the
		/// request.
		/// </summary>
		private async void RequestRateAndReview(StoreContext context) {
			StoreRateAndReviewResult result = await context.RequestRateAndReviewAppAsync();
			switch (result.Status) {
				case StoreRateAndReviewStatus.Succeeded:
					if (result.WasUpdated) {
						APIUtil.Instance.APIDoneStoreComments(Application.ProductVersion, doneStoreComments => {
							// The result is read and then discarded.
							_ = doneStoreComments.Result;
						});
					}
					break;
				case StoreRateAndReviewStatus.CanceledByUser:
					break;
				case StoreRateAndReviewStatus.NetworkError:
					break;
			}
		}

		/// <summary>
		/// COM interface declaration whose Initialize method takes a window handle.
		/// </summary>
		[ComImport]
		[Guid("3E68D4BD-7135-4D10-8018-9FB6D9F33FA1")]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		public interface IInitializeWithWindow {
			void Initialize(IntPtr hwnd);
		}
	}
}
