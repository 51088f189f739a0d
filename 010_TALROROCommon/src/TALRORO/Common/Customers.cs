/*
 * A plain property bag implementing ICustomers; every member is an auto-property, so it holds
 * values and validates none of them.
 */
namespace TALRORO.Common
{
    public class Customers : ICustomers
    {
        public long CustomerID { get; set; }
        public long ParentID { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string UserType { get; set; }
        public string EmailAddress { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}
