namespace Devart.Data.Salesforce
{
  /// <summary>
  /// The logged-in user, as the service's getUserInfo call returns it.
  /// </summary>
  internal class UserInfo
  {
    public string UserID { get; set; }

    public string UserName { get; set; }

    public string UserFullName { get; set; }

    public string UserEmail { get; set; }

    public string OrganizationId { get; set; }

    public string OrganizationName { get; set; }
  }
}
