/*
 * User and password that login turns into a basic authorizer.
 */
namespace Devart.Connectivity
{
  internal class BasicAuthenticationOptions
  {
    public string User
    {
      get;
      set;
    }

    public string Password
    {
      get;
      set;
    }
  }
}
