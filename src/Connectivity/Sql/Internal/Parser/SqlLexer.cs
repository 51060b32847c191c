using System.Collections.Generic;
using System.Text;

namespace Devart.Connectivity.Sql.Internal.Parser
{
  /// <summary>
  /// Token type codes; the parser compares these against SqlToken.Type.
  /// </summary>
  internal static class SqlTokenType
  {
    /// <summary>
    /// Uses the end-of-input code of the Antlr runtime that SqlToken derives from.
    /// </summary>
    public const int EOF = Antlr.Runtime.CharStreamConstants.EndOfFile;
    public const int Identifier = 1;
    // A double-quoted name; Text holds the name without quotes.
    public const int QuotedIdentifier = 2;
    // A single-quoted string; Text holds the value without quotes.
    public const int String = 3;
    public const int Integer = 4;
    public const int Number = 5;
    // @name or :name; Text holds the name without the prefix.
    public const int Parameter = 6;
    // Punctuation and operators; Text holds the symbol.
    public const int Symbol = 7;
  }

  /// <summary>
  /// Splits SQL text into tokens; comments (-- and /* */) and white space are skipped. The list
  /// ends with an EOF token placed just after the text.
  /// </summary>
  internal sealed class SqlLexer
  {
    private readonly string text;
    private int pos;
    private int line = 1;
    private int lineStart;

    public SqlLexer(string text)
    {
      this.text = text ?? string.Empty;
    }

    public List<SqlToken> Tokenize()
    {
      var tokens = new List<SqlToken>();
      for (;;)
      {
        // Blanks and comments are skipped before the end check, so trailing comments never become
        // tokens.
        SkipBlanks();
        if (pos >= text.Length)
        {
          // Both offsets of the EOF token equal text.Length, one past the last character.
          tokens.Add(new SqlToken(SqlTokenType.EOF, "<end of statement>", line, pos - lineStart, pos, pos));
          return tokens;
        }
        tokens.Add(Next());
      }
    }

    private char Peek(int offset = 0)
    {
      int i = pos + offset;
      return i < text.Length ? text[i] : '\0';
    }

    private void SkipBlanks()
    {
      while (pos < text.Length)
      {
        char c = text[pos];
        // Only '\n' starts a new line, so in "\r\n" the '\r' is plain white space and the pair
        // counts as one line.
        if (c == '\n')
        {
          pos++;
          line++;
          lineStart = pos;
        }
        else if (char.IsWhiteSpace(c))
          pos++;
        else if (c == '-' && Peek(1) == '-')
        {
          // Stops before the '\n' so that the next pass counts the line.
          while (pos < text.Length && text[pos] != '\n')
            pos++;
        }
        else if (c == '/' && Peek(1) == '*')
        {
          int startLine = line, startColumn = pos - lineStart, start = pos;
          pos += 2;
          // Peek(1) gives '\0' past the end, so a final lone '*' never closes the comment.
          while (pos < text.Length && !(text[pos] == '*' && Peek(1) == '/'))
          {
            if (text[pos] == '\n')
            {
              line++;
              lineStart = pos + 1;
            }
            pos++;
          }
          if (pos >= text.Length)
            throw new SqlParserException("Unterminated comment", startLine, startColumn + 1, "/*");
          pos += 2;
        }
        else
          break;
      }
    }

    private SqlToken Next()
    {
      int start = pos;
      int startLine = line;
      int column = pos - lineStart;
      char c = text[pos];

      if (char.IsLetter(c) || c == '_')
      {
        // '$' may follow the first character but can't start a name.
        while (pos < text.Length && (char.IsLetterOrDigit(text[pos]) || text[pos] == '_' || text[pos] == '$'))
          pos++;
        return new SqlToken(SqlTokenType.Identifier, text.Substring(start, pos - start), startLine, column, start, pos - 1);
      }
      // ".5" starts a number; a '.' with no digit after it stays a Symbol.
      if (char.IsDigit(c) || (c == '.' && char.IsDigit(Peek(1))))
      {
        int type = SqlTokenType.Integer;
        while (char.IsDigit(Peek()))
          pos++;
        // "12.5" and "12." are Numbers; in "12.x" the dot is left as a separate Symbol.
        if (Peek() == '.' && char.IsDigit(Peek(1)) || Peek() == '.' && !char.IsLetter(Peek(1)))
        {
          type = SqlTokenType.Number;
          pos++;
          while (char.IsDigit(Peek()))
            pos++;
        }
        // The exponent is taken only if a digit follows, optionally after a sign: "2e5" and "2e-5"
        // are Numbers, while in "2e" the 'e' is lexed as an identifier.
        if ((Peek() == 'e' || Peek() == 'E') && (char.IsDigit(Peek(1)) || (Peek(1) == '+' || Peek(1) == '-') && char.IsDigit(Peek(2))))
        {
          type = SqlTokenType.Number;
          pos += 2;
          while (char.IsDigit(Peek()))
            pos++;
        }
        return new SqlToken(type, text.Substring(start, pos - start), startLine, column, start, pos - 1);
      }
      if (c == '\'' || c == '"')
      {
        var sb = new StringBuilder();
        pos++;
        for (;;)
        {
          if (pos >= text.Length)
            throw new SqlParserException(c == '\'' ? "Unterminated string" : "Unterminated quoted name", startLine, column + 1, text.Substring(start));
          char ch = text[pos++];
          // A doubled quote stands for one quote: 'it''s' gives it's.
          if (ch == c)
          {
            if (Peek() != c)
              break;
            pos++;
          }
          else if (ch == '\n')
          {
            line++;
            lineStart = pos;
          }
          sb.Append(ch);
        }
        var tokenType = c == '\'' ? SqlTokenType.String : SqlTokenType.QuotedIdentifier;
        return new SqlToken(tokenType, sb.ToString(), startLine, column, start, pos - 1);
      }
      // '@' or ':' that isn't followed by a name character drops to the symbol checks; ':' alone
      // is not a symbol and fails there.
      if ((c == '@' || c == ':') && (char.IsLetterOrDigit(Peek(1)) || Peek(1) == '_'))
      {
        pos++;
        while (pos < text.Length && (char.IsLetterOrDigit(text[pos]) || text[pos] == '_'))
          pos++;
        return new SqlToken(SqlTokenType.Parameter, text.Substring(start + 1, pos - start - 1), startLine, column, start, pos - 1);
      }
      // Two-character operators are tried first so that "<=" isn't split into "<" and "=".
      string two = pos + 1 < text.Length ? text.Substring(pos, 2) : null;
      if (two == "<>" || two == "!=" || two == "<=" || two == ">=")
      {
        pos += 2;
        return new SqlToken(SqlTokenType.Symbol, two, startLine, column, start, pos - 1);
      }
      if ("(),.;*=<>+-/%{}".IndexOf(c) >= 0)
      {
        pos++;
        return new SqlToken(SqlTokenType.Symbol, c.ToString(), startLine, column, start, start);
      }
      throw new SqlParserException("Unexpected character", startLine, column + 1, c.ToString());
    }
  }
}
