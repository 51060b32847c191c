using Antlr.Runtime;

namespace Devart.Connectivity.Sql.Internal.Parser
{
  /// <summary>
  /// A token of SQL text. Type is one of the SqlTokenType values; Line is 1-based,
  /// CharPositionInLine 0-based, StartIndex/StopIndex are offsets into the whole text.
  /// </summary>
  internal class SqlToken : CommonToken
  {
    public SqlToken(int type, string text, int line, int column, int start, int stop)
      : base(type, text)
    {
      Line = line;
      CharPositionInLine = column;
      StartIndex = start;
      StopIndex = stop;
    }
  }
}
