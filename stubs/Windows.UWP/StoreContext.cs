// Stand-in for Windows.Services.Store (UWP): the program here is never a Store install, so the store answers
// as it does for an app that was not bought in it. Nothing is bought or unlocked through it; only a test may
// set another answer (NextRateAndReviewStatus is internal, visible to the tests only).
using System.Threading.Tasks;

namespace Windows.Services.Store
{
    public enum StoreRateAndReviewStatus
    {
        Succeeded,
        CanceledByUser,
        NetworkError,
        Error
    }

    public sealed class StoreRateAndReviewResult
    {
        public StoreRateAndReviewStatus Status { get; internal set; }
        public bool WasUpdated { get; internal set; }
    }

    public sealed class StoreContext
    {
        /// <summary>The answer of the next rate-and-review request; a non-Store app gets Error.</summary>
        internal static StoreRateAndReviewStatus NextRateAndReviewStatus = StoreRateAndReviewStatus.Error;

        private StoreContext() { }

        public static StoreContext GetDefault()
        {
            return new StoreContext();
        }

        public Task<StoreRateAndReviewResult> RequestRateAndReviewAppAsync()
        {
            var status = NextRateAndReviewStatus;
            return Task.FromResult(new StoreRateAndReviewResult { Status = status, WasUpdated = status == StoreRateAndReviewStatus.Succeeded });
        }
    }
}
