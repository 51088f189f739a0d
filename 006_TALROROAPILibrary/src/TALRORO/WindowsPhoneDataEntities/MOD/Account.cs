using System.Globalization;

namespace TALRORO.WindowsPhoneDataEntities.MOD
{
    /// <summary>Cash and storage of the account; sizes in bytes.</summary>
    public class AccountBalance
    {
        public double CashBalance { get; set; }
        public long FileSpaceUsed { get; set; }
        public long Maxspace { get; set; }
    }

    /// <summary>The camera plan of the account: user type, licences, resolution and retention.</summary>
    public class AccountBalance4Camera
    {
        public string Name { get; set; }
        public string Email { get; set; }
        /// <summary>"Paid User", "Free" or another free type.</summary>
        public string UserType { get; set; }
        /// <summary>"1" while a trial runs.</summary>
        public string UserTypeWithTrial { get; set; }
        /// <summary>UTC, "12/31/9999 11:59:59 PM" when it never expires.</summary>
        public string ExpirationDate { get; set; }
        public bool PastDue { get; set; }
        public int LicenceSum { get; set; }
        public int LicenceUsed { get; set; }
        public string Resolution { get; set; }
        /// <summary>Days recordings are kept.</summary>
        public string Retention { get; set; }
        public double Cash { get; set; }

        public string FormatedCash
        {
            get { return Cash.ToString("C2", CultureInfo.GetCultureInfo("en-US")); }
        }
    }
}
