using System.ComponentModel;

namespace Devart.Data.Salesforce
{
  internal delegate void ProxyOptionsPropertyChanged(string key, object value);

  /// <summary>
  /// Proxy settings of a connection; each change is raised with its connection-string key.
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  internal sealed class ProxyOptions
  {
    /// <summary>
    /// Port's DefaultValue and ShouldSerialize both compare against this number.
    /// </summary>
    public const int DefaultPort = 3128;

    public static string ProxyHostKeyword = "Proxy Host";
    public static string ProxyPortKeyword = "Proxy Port";
    public static string ProxyUserKeyword = "Proxy User";
    public static string ProxyPasswordKeyword = "Proxy Password";

    private string host = "";
    private int port = DefaultPort;
    private string user = "";
    private string password = "";

    internal event ProxyOptionsPropertyChanged PropertyChanged;

    public ProxyOptions()
    {
    }

    /// <summary>
    /// Null strings become empty, matching the "" defaults that ShouldSerialize and the
    /// DefaultValue attributes expect; the port is taken as given.
    /// </summary>
    public ProxyOptions(string host, int port, string user, string password)
    {
      this.host = host ?? "";
      this.port = port;
      this.user = user ?? "";
      this.password = password ?? "";
    }

    [DefaultValue("")]
    public string Host
    {
      get { return host; }
      // Assigning the current value raises no event. A null passed to a setter is stored as null;
      // only the constructor turns null into empty.
      set { if (host != value) { host = value; OnPropertyChanged(ProxyHostKeyword, value); } }
    }

    [DefaultValue(DefaultPort)]
    public int Port
    {
      get { return port; }
      set { if (port != value) { port = value; OnPropertyChanged(ProxyPortKeyword, value); } }
    }

    [DefaultValue("")]
    public string User
    {
      get { return user; }
      set { if (user != value) { user = value; OnPropertyChanged(ProxyUserKeyword, value); } }
    }

    [DefaultValue("")]
    [PasswordPropertyText(true)]
    public string Password
    {
      get { return password; }
      set { if (password != value) { password = value; OnPropertyChanged(ProxyPasswordKeyword, value); } }
    }

    /// <summary>
    /// True when any value differs from its default.
    /// </summary>
    public bool ShouldSerialize()
    {
      // IsNullOrEmpty treats a null host, user or password like the empty default.
      return !string.IsNullOrEmpty(host) || port != DefaultPort || !string.IsNullOrEmpty(user) || !string.IsNullOrEmpty(password);
    }

    public override string ToString()
    {
      // A fixed text, so no setting, the password included, appears in it.
      return "ProxyOptions";
    }

    private void OnPropertyChanged(string key, object value)
    {
      if (PropertyChanged != null)
        PropertyChanged(key, value);
    }
  }
}
