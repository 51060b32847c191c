using System;

namespace Devart.Connectivity.Sql.Internal.Parser
{
  /// <summary>
  /// A syntax error: Line (1-based) and Column (1-based) of the offending token, and its text.
  /// </summary>
  public class SqlParserException : Exception
  {
    public SqlParserException(string message, int line, int column, string tokenText)
      : base(string.Format("{0} at line {1}, column {2}, near '{3}'.", message, line, column, tokenText))
    {
      Line = line;
      Column = column;
      TokenText = tokenText;
    }

    public int Line { get; private set; }

    public int Column { get; private set; }

    public string TokenText { get; private set; }
  }
}
