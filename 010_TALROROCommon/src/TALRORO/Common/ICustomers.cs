namespace TALRORO.Common
{
    /// <summary>The signed-in customer of the cloud service (filled by the logon call).</summary>
    public interface ICustomers
    {
        long CustomerID { get; set; }
        long ParentID { get; set; }
        string Username { get; set; }
        string Password { get; set; }
        string UserType { get; set; }
        string EmailAddress { get; set; }
        string FirstName { get; set; }
        string LastName { get; set; }
    }
}
