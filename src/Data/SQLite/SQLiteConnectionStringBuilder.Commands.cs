using System.ComponentModel;
using Devart.Common;

namespace Devart.Data.SQLite
{
  partial class SQLiteConnectionStringBuilder
  {
    private string initializationCommandInternal = "";
    private string runOnceCommandInternal = "";

    /// <summary>
    /// SQL run on every open of a connection.
    /// </summary>
    [Category("Initialization"),
    DisplayName("Initialization Command"),
    RefreshProperties(RefreshProperties.All)]
    public string InitializationCommand
    {
      get { return initializationCommandInternal; }
      set
      {
        SetValue("Initialization Command", value);
        initializationCommandInternal = value ?? "";
      }
    }

    /// <summary>
    /// SQL run on the first open of a connection string.
    /// </summary>
    [Category("Initialization"),
    DisplayName("Run Once Command"),
    RefreshProperties(RefreshProperties.All)]
    public string RunOnceCommand
    {
      get { return runOnceCommandInternal; }
      set
      {
        SetValue("Run Once Command", value);
        runOnceCommandInternal = value ?? "";
      }
    }

    /// <summary>
    /// Stores the value in the base store under the keyword's canonical name; null removes it.
    /// </summary>
    private void SetValue(string keyword, object value)
    {
      string name = validKeywords[(int)GetIndex(keyword)];
      if (value == null)
        base.Remove(name);
      else
        base[name] = value;
    }
  }
}
