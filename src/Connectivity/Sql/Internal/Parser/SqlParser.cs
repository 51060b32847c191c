using System;
using System.Collections.Generic;
using System.Globalization;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Sql.Internal.Parser
{
  /// <summary>
  /// Recursive-descent parser of one SQL statement: SELECT (with UNION), INSERT, UPDATE, DELETE
  /// and CALL. Precedence from low to high: OR, AND, NOT, predicates (comparison, LIKE, IN,
  /// BETWEEN, IS NULL), + -, * / %, unary minus.
  /// </summary>
  internal sealed class SqlParser
  {
    // Words that end an expression or a name list, so they can't be an alias without AS.
    private static readonly HashSet<string> Reserved = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
    {
      "SELECT", "FROM", "WHERE", "GROUP", "HAVING", "ORDER", "LIMIT", "OFFSET", "UNION", "JOIN", "INNER",
      "LEFT", "RIGHT", "FULL", "CROSS", "OUTER", "ON", "AND", "OR", "NOT", "IN", "LIKE", "ESCAPE", "BETWEEN",
      "IS", "NULL", "EXISTS", "CASE", "WHEN", "THEN", "ELSE", "END", "AS", "ASC", "DESC", "BY", "DISTINCT",
      "ALL", "INTO", "VALUES", "SET", "RETURNING", "INSERT", "UPDATE", "DELETE", "CALL", "TRUE", "FALSE"
    };

    private readonly List<SqlToken> tokens;
    private int index;

    public SqlParser(string text)
    {
      tokens = new SqlLexer(text).Tokenize();
    }

    private SqlToken Current { get { return tokens[index]; } }

    private SqlToken Advance()
    {
      SqlToken token = tokens[index];
      // The list always ends with EOF, and Advance never moves past it, so Current and
      // tokens[index + 1] at a non-EOF token are always valid.
      if (index < tokens.Count - 1)
        index++;
      return token;
    }

    /// <summary>
    /// A syntax error at a text position (line, end offset): the token there is named in the
    /// message.
    /// </summary>
    private Exception Error(string message, int line, int stopIndex)
    {
      // Finds the token at the reported position; if the comparer sets no Result, the first token
      // is named.
      var comparer = new TokenPositionComparer();
      var probe = new SqlToken(SqlTokenType.EOF, null, line, 0, stopIndex, stopIndex);
      tokens.BinarySearch(probe, comparer);
      SqlToken token = comparer.Result ?? tokens[0];
      return new SqlParserException(message, token.Line, token.CharPositionInLine + 1, token.Text);
    }

    private Exception Unexpected(string expected)
    {
      return Error("Syntax error: " + expected + " expected", Current.Line, Current.StopIndex);
    }

    private bool IsWord(string word)
    {
      // Keywords are Identifier tokens matched ignoring case; a double-quoted "SELECT" is a
      // QuotedIdentifier and never matches.
      return Current.Type == SqlTokenType.Identifier && string.Equals(Current.Text, word, StringComparison.OrdinalIgnoreCase);
    }

    private bool IsSymbol(string symbol)
    {
      return Current.Type == SqlTokenType.Symbol && Current.Text == symbol;
    }

    private bool AcceptWord(string word)
    {
      if (!IsWord(word))
        return false;
      Advance();
      return true;
    }

    private bool AcceptSymbol(string symbol)
    {
      if (!IsSymbol(symbol))
        return false;
      Advance();
      return true;
    }

    private void ExpectWord(string word)
    {
      if (!AcceptWord(word))
        throw Unexpected(word);
    }

    private void ExpectSymbol(string symbol)
    {
      if (!AcceptSymbol(symbol))
        throw Unexpected("'" + symbol + "'");
    }

    private bool IsName()
    {
      // A reserved word can be used as a name only when double-quoted.
      return Current.Type == SqlTokenType.QuotedIdentifier ||
        Current.Type == SqlTokenType.Identifier && !Reserved.Contains(Current.Text);
    }

    private string ExpectName()
    {
      if (!IsName())
        throw Unexpected("name");
      return Advance().Text;
    }

    public SqlNode ParseStatement()
    {
      SqlNode result;
      // A leading "(" starts a parenthesized query.
      if (IsWord("SELECT") || IsSymbol("("))
        result = ParseQuery();
      else if (IsWord("INSERT"))
        result = ParseInsert();
      else if (IsWord("UPDATE"))
        result = ParseUpdate();
      else if (IsWord("DELETE"))
        result = ParseDelete();
      else if (IsWord("CALL"))
        result = ParseCall();
      else
        throw Unexpected("SELECT, INSERT, UPDATE, DELETE or CALL");
      // One trailing ';' is optional; any token left after it is a syntax error.
      AcceptSymbol(";");
      if (Current.Type != SqlTokenType.EOF)
        throw Unexpected("end of statement");
      return result;
    }

    // query := term (UNION [ALL] term)*
    private SqlNode ParseQuery()
    {
      SqlNode result = ParseQueryTerm();
      while (AcceptWord("UNION"))
      {
        bool all = AcceptWord("ALL");
        // UNION is left-associative: a UNION b UNION ALL c becomes Union(Union(a, b), c, all).
        result = new SqlUnion(result, ParseQueryTerm(), all);
      }
      return result;
    }

    private SqlNode ParseQueryTerm()
    {
      if (AcceptSymbol("("))
      {
        SqlNode inner = ParseQuery();
        ExpectSymbol(")");
        // Scoped tells the writer to put the parentheses back around this select.
        if (inner is SqlSelect)
          ((SqlSelect)inner).Scoped = true;
        return inner;
      }
      return ParseSelect();
    }

    private SqlSelect ParseSelect()
    {
      ExpectWord("SELECT");
      var select = new SqlSelect();
      // ALL is the default and is accepted without being recorded.
      if (AcceptWord("DISTINCT"))
        select.IsDistinct = true;
      else
        AcceptWord("ALL");
      do
        select.AddColumn(ParseSelectItem());
      while (AcceptSymbol(","));

      if (AcceptWord("FROM"))
        select.From = ParseFrom();
      if (AcceptWord("WHERE"))
        select.Where = ParseExpression();
      if (AcceptWord("GROUP"))
      {
        ExpectWord("BY");
        do
          select.AddGroupBy(ParseExpression());
        while (AcceptSymbol(","));
      }
      if (AcceptWord("HAVING"))
        select.Having = ParseExpression();
      if (AcceptWord("ORDER"))
      {
        ExpectWord("BY");
        do
        {
          SqlNode argument = ParseExpression();
          bool ascending = true;
          if (AcceptWord("DESC"))
            ascending = false;
          else
            AcceptWord("ASC");
          select.AddOrderBy(argument, ascending);
        }
        while (AcceptSymbol(","));
      }
      if (AcceptWord("LIMIT"))
      {
        // LIMIT and OFFSET take additive expressions only, so comparisons and AND are not read
        // into them.
        select.Limit = new SqlLimit { Count = ParseAdditive() };
        if (AcceptWord("OFFSET"))
          select.Limit.Offset = ParseAdditive();
      }
      return select;
    }

    private SqlColumn ParseSelectItem()
    {
      if (AcceptSymbol("*"))
        return new SqlColumn { Name = "*" };
      // owner.*
      if (IsName() && tokens[index + 1].Text == "." && tokens[index + 2].Type == SqlTokenType.Symbol && tokens[index + 2].Text == "*")
      {
        string owner = Advance().Text;
        Advance();
        Advance();
        return new SqlColumn { Name = "*", OwnerAlias = owner };
      }
      SqlNode expression = ParseExpression();
      // A plain column reference is kept as the SqlColumn itself so the alias lands on it; any
      // other expression is wrapped.
      SqlColumn column = expression as SqlColumn;
      if (column == null)
        column = new SqlColumn { Expression = expression };
      if (AcceptWord("AS"))
        column.Alias = ExpectName();
      else if (IsName())
        column.Alias = Advance().Text;
      return column;
    }

    // from := source (join source [ON condition] | , source)*
    private SqlNode ParseFrom()
    {
      SqlNode result = ParseTableSource();
      for (;;)
      {
        SqlJoinType joinType;
        if (AcceptSymbol(","))
        {
          // A comma join is a CROSS join without a condition.
          result = new SqlJoin(SqlJoinType.Cross, result, ParseTableSource(), null);
          continue;
        }
        if (AcceptWord("JOIN"))
          joinType = SqlJoinType.Empty;
        else if (AcceptWord("INNER"))
          joinType = SqlJoinType.Inner;
        else if (AcceptWord("LEFT"))
          joinType = SqlJoinType.Left;
        else if (AcceptWord("RIGHT"))
          joinType = SqlJoinType.Right;
        else if (AcceptWord("FULL"))
          joinType = SqlJoinType.Full;
        else if (AcceptWord("CROSS"))
          joinType = SqlJoinType.Cross;
        else
          return result;
        if (joinType != SqlJoinType.Empty)
        {
          // OUTER is optional after LEFT, RIGHT and FULL only.
          if (joinType != SqlJoinType.Inner && joinType != SqlJoinType.Cross)
            AcceptWord("OUTER");
          ExpectWord("JOIN");
        }
        SqlNode right = ParseTableSource();
        SqlNode condition = null;
        // CROSS takes no ON; every other join requires one.
        if (joinType != SqlJoinType.Cross)
        {
          ExpectWord("ON");
          condition = ParseExpression();
        }
        result = new SqlJoin(joinType, result, right, condition);
      }
    }

    private SqlTable ParseTableSource()
    {
      var table = new SqlTable(ExpectName());
      if (AcceptWord("AS"))
        table.Alias = ExpectName();
      else if (IsName())
        table.Alias = Advance().Text;
      return table;
    }

    /// <summary>
    /// Statement targets take no alias.
    /// </summary>
    private SqlTable ParseTableName()
    {
      return new SqlTable(ExpectName());
    }

    // INSERT INTO t [(cols)] VALUES (values) [RETURNING cols]
    private SqlInsert ParseInsert()
    {
      ExpectWord("INSERT");
      ExpectWord("INTO");
      var insert = new SqlInsert { Table = ParseTableName() };
      if (AcceptSymbol("("))
      {
        do
          insert.AddColumn(new SqlColumn { Name = ExpectName() });
        while (AcceptSymbol(","));
        ExpectSymbol(")");
      }
      ExpectWord("VALUES");
      ExpectSymbol("(");
      do
        insert.AddValue(ParseExpression());
      while (AcceptSymbol(","));
      ExpectSymbol(")");
      insert.Returning = ParseReturning(insert.Table);
      return insert;
    }

    // UPDATE t SET col = value, ... [WHERE condition] [RETURNING cols]
    private SqlUpdate ParseUpdate()
    {
      ExpectWord("UPDATE");
      var update = new SqlUpdate { Table = ParseTableName() };
      ExpectWord("SET");
      do
      {
        update.AddColumn(ParseColumnReference());
        ExpectSymbol("=");
        update.AddValue(ParseExpression());
      }
      while (AcceptSymbol(","));
      if (AcceptWord("WHERE"))
        update.Where = ParseExpression();
      update.Returning = ParseReturning(update.Table);
      return update;
    }

    // DELETE FROM t [WHERE condition]
    private SqlDelete ParseDelete()
    {
      ExpectWord("DELETE");
      ExpectWord("FROM");
      var delete = new SqlDelete { Table = ParseTableName() };
      if (AcceptWord("WHERE"))
        delete.Where = ParseExpression();
      return delete;
    }

    // CALL name[(args)]
    private SqlStoredProcedure ParseCall()
    {
      ExpectWord("CALL");
      var call = new SqlStoredProcedure(ExpectName(), null);
      if (AcceptSymbol("("))
      {
        if (!IsSymbol(")"))
        {
          do
            call.Arguments.Add(ParseExpression());
          while (AcceptSymbol(","));
        }
        ExpectSymbol(")");
      }
      return call;
    }

    /// <summary>
    /// RETURNING col, ... becomes a select of those columns from the statement's table.
    /// </summary>
    private SqlSelect ParseReturning(SqlTable table)
    {
      if (!AcceptWord("RETURNING"))
        return null;
      // The select is built on the target's name only, without its alias.
      var select = new SqlSelect { From = new SqlTable(table.Name) };
      do
      {
        SqlColumn column = AcceptSymbol("*") ? new SqlColumn { Name = "*" } : ParseColumnReference();
        // Every RETURNING column, '*' included, is tied to the target table.
        column.TableName = table.Name;
        select.AddColumn(column);
      }
      while (AcceptSymbol(","));
      return select;
    }

    private SqlColumn ParseColumnReference()
    {
      string name = ExpectName();
      if (AcceptSymbol("."))
        return new SqlColumn { OwnerAlias = name, Name = ExpectName() };
      return new SqlColumn { Name = name };
    }

    public SqlNode ParseExpression()
    {
      SqlNode left = ParseAnd();
      while (AcceptWord("OR"))
        left = new SqlBinary(BinaryOperation.Or, left, ParseAnd());
      return left;
    }

    private SqlNode ParseAnd()
    {
      SqlNode left = ParseNot();
      while (AcceptWord("AND"))
        left = new SqlBinary(BinaryOperation.And, left, ParseNot());
      return left;
    }

    private SqlNode ParseNot()
    {
      // Recursion allows NOT NOT a.
      if (AcceptWord("NOT"))
        return new SqlUnary(UnaryOperation.Not, ParseNot());
      return ParsePredicate();
    }

    private SqlNode ParsePredicate()
    {
      // Comparison operands are additive, so comparisons don't chain; in a = b = c the second '='
      // is left to the caller.
      SqlNode left = ParseAdditive();
      // A symbol that is not a comparison (',' or ')') ends the predicate without checking IS,
      // LIKE, IN or BETWEEN.
      if (Current.Type == SqlTokenType.Symbol)
      {
        BinaryOperation op;
        switch (Current.Text)
        {
          case "=": op = BinaryOperation.Equals; break;
          case "<>":
          case "!=": op = BinaryOperation.NotEquals; break;
          case "<": op = BinaryOperation.LessThan; break;
          case "<=": op = BinaryOperation.LessThanOrEquals; break;
          case ">": op = BinaryOperation.GreaterThan; break;
          case ">=": op = BinaryOperation.GreaterThanOrEquals; break;
          default: return left;
        }
        Advance();
        return new SqlBinary(op, left, ParseAdditive());
      }
      if (AcceptWord("IS"))
      {
        bool not = AcceptWord("NOT");
        ExpectWord("NULL");
        return new SqlUnary(not ? UnaryOperation.IsNotNull : UnaryOperation.IsNull, left);
      }
      bool negate = false;
      // NOT is taken here only when LIKE, IN or BETWEEN follows; IsWordAt stops at the EOF token.
      if (IsWord("NOT") && (IsWordAt(1, "LIKE") || IsWordAt(1, "IN") || IsWordAt(1, "BETWEEN")))
      {
        Advance();
        negate = true;
      }
      SqlNode result;
      if (AcceptWord("LIKE"))
      {
        var like = new SqlLike { Argument = left, Pattern = ParseAdditive() };
        if (AcceptWord("ESCAPE"))
          like.Escape = ParseAdditive();
        result = like;
      }
      else if (AcceptWord("IN"))
      {
        ExpectSymbol("(");
        if (IsWord("SELECT"))
          result = new SqlIn(left, null, ParseQuery());
        else
        {
          var list = new List<SqlNode>();
          do
            list.Add(ParseAdditive());
          while (AcceptSymbol(","));
          result = new SqlIn(left, list, null);
        }
        ExpectSymbol(")");
      }
      else if (AcceptWord("BETWEEN"))
      {
        SqlNode begin = ParseAdditive();
        // The bounds are additive, so this AND is read as part of BETWEEN and not as a logical
        // AND.
        ExpectWord("AND");
        result = new SqlBetween(left, begin, ParseAdditive());
      }
      else
        return left;
      return negate ? new SqlUnary(UnaryOperation.Not, result) : result;
    }

    private bool IsWordAt(int offset, string word)
    {
      SqlToken token = tokens[Math.Min(index + offset, tokens.Count - 1)];
      return token.Type == SqlTokenType.Identifier && string.Equals(token.Text, word, StringComparison.OrdinalIgnoreCase);
    }

    private SqlNode ParseAdditive()
    {
      SqlNode left = ParseMultiplicative();
      for (;;)
      {
        if (AcceptSymbol("+"))
          left = new SqlBinary(BinaryOperation.Add, left, ParseMultiplicative());
        else if (AcceptSymbol("-"))
          left = new SqlBinary(BinaryOperation.Subtract, left, ParseMultiplicative());
        else
          return left;
      }
    }

    private SqlNode ParseMultiplicative()
    {
      SqlNode left = ParseUnary();
      for (;;)
      {
        if (AcceptSymbol("*"))
          left = new SqlBinary(BinaryOperation.Multiply, left, ParseUnary());
        else if (AcceptSymbol("/"))
          left = new SqlBinary(BinaryOperation.Divide, left, ParseUnary());
        else if (AcceptSymbol("%"))
          left = new SqlBinary(BinaryOperation.Modulo, left, ParseUnary());
        else
          return left;
      }
    }

    private SqlNode ParseUnary()
    {
      // Unary plus leaves no node.
      if (AcceptSymbol("+"))
        return ParseUnary();
      if (AcceptSymbol("-"))
      {
        SqlNode argument = ParseUnary();
        // A negative number stays a constant.
        var constant = argument as SqlConstant;
        // "-5" becomes the constant -5; "2147483648" doesn't fit an int and is read as a long, so
        // "-2147483648" gives the Int64 constant -2147483648.
        if (constant != null && constant.Value is int)
          constant.Value = -(int)constant.Value;
        else if (constant != null && constant.Value is long)
          constant.Value = -(long)constant.Value;
        else if (constant != null && constant.Value is double)
          constant.Value = -(double)constant.Value;
        else
          return new SqlUnary(UnaryOperation.Negate, argument);
        return constant;
      }
      return ParsePrimary();
    }

    private SqlNode ParsePrimary()
    {
      SqlToken token = Current;
      switch (token.Type)
      {
        case SqlTokenType.String:
          Advance();
          return new SqlConstant(token.Text, SqlDataType.String);
        case SqlTokenType.Integer:
        {
          Advance();
          int i;
          // NumberStyles.None accepts digits only; a value past the int range becomes Int64, and
          // past the long range becomes Double.
          if (int.TryParse(token.Text, NumberStyles.None, CultureInfo.InvariantCulture, out i))
            return new SqlConstant(i, SqlDataType.Int32);
          long l;
          if (long.TryParse(token.Text, NumberStyles.None, CultureInfo.InvariantCulture, out l))
            return new SqlConstant(l, SqlDataType.Int64);
          return new SqlConstant(double.Parse(token.Text, CultureInfo.InvariantCulture), SqlDataType.Double);
        }
        case SqlTokenType.Number:
          Advance();
          // Number tokens ("1.5", "1.", "2e5") are always Double.
          return new SqlConstant(double.Parse(token.Text, NumberStyles.Float, CultureInfo.InvariantCulture), SqlDataType.Double);
        case SqlTokenType.Parameter:
          Advance();
          return new SqlParameter(token.Text, SqlDataType.Unknown);
        case SqlTokenType.QuotedIdentifier:
          // Reading through ParseColumnReference lets "t"."c" be qualified.
          return ParseColumnReference();
        case SqlTokenType.Symbol:
          if (token.Text == "(")
          {
            Advance();
            SqlNode inner;
            // A parenthesized SELECT inside an expression is a subquery, marked Scoped so it is
            // written with its parentheses.
            if (IsWord("SELECT"))
            {
              inner = ParseQuery();
              if (inner is SqlSelect)
                ((SqlSelect)inner).Scoped = true;
            }
            else
              inner = ParseExpression();
            ExpectSymbol(")");
            return inner;
          }
          if (token.Text == "{")
            return ParseEscapeLiteral();
          break;
        case SqlTokenType.Identifier:
          return ParseWord();
      }
      throw Unexpected("expression");
    }

    private SqlNode ParseWord()
    {
      SqlToken token = Current;
      string word = token.Text.ToUpperInvariant();
      switch (word)
      {
        case "NULL":
          Advance();
          return new SqlNull();
        case "TRUE":
        case "FALSE":
          Advance();
          return new SqlConstant(word == "TRUE", SqlDataType.Boolean);
        case "CASE":
          Advance();
          return ParseCase();
        case "EXISTS":
          Advance();
          ExpectSymbol("(");
          var exists = new SqlExists(ParseQuery());
          ExpectSymbol(")");
          return exists;
        case "DATE":
        case "TIME":
        case "TIMESTAMP":
        case "DATETIME":
          // DATE, TIME, TIMESTAMP and DATETIME form a literal only when a string follows;
          // otherwise they are ordinary names or functions.
          if (tokens[index + 1].Type == SqlTokenType.String)
          {
            Advance();
            return DateLiteral(word == "DATE" ? "d" : word == "TIME" ? "t" : "ts");
          }
          break;
      }
      bool call = tokens[index + 1].Type == SqlTokenType.Symbol && tokens[index + 1].Text == "(";
      // Reserved words can't start an expression, except LEFT( and RIGHT( used as function calls.
      if (Reserved.Contains(word) && !(call && (word == "LEFT" || word == "RIGHT")))
        throw Unexpected("expression");
      return call ? ParseFunction() : ParseColumnReference();
    }

    private SqlNode ParseFunction()
    {
      string name = Advance().Text;
      Advance();
      SqlAggregationType aggregation;
      // A name matching an aggregation type (ignoring case) becomes an aggregate with exactly one
      // argument.
      if (Enum.TryParse(name, true, out aggregation))
      {
        var aggregate = new SqlAggregateFunction { AggregationType = aggregation };
        aggregate.IsDistinct = AcceptWord("DISTINCT");
        if (!aggregate.IsDistinct)
          AcceptWord("ALL");
        // '*' is accepted as an argument only by COUNT.
        if (aggregation == SqlAggregationType.Count && AcceptSymbol("*"))
          aggregate.Argument = new SqlColumn { Name = "*" };
        else
          aggregate.Argument = ParseExpression();
        ExpectSymbol(")");
        return aggregate;
      }
      var arguments = new List<SqlNode>();
      if (!IsSymbol(")"))
      {
        do
          arguments.Add(ParseExpression());
        while (AcceptSymbol(","));
      }
      ExpectSymbol(")");
      return new SqlCoreFunction(name, arguments);
    }

    private SqlCase ParseCase()
    {
      var result = new SqlCase();
      // Without an argument this is a searched CASE; either form needs at least one WHEN.
      if (!IsWord("WHEN"))
        result.Argument = ParseExpression();
      if (!IsWord("WHEN"))
        throw Unexpected("WHEN");
      while (AcceptWord("WHEN"))
      {
        result.Whens.Add(ParseExpression());
        ExpectWord("THEN");
        result.Thens.Add(ParseExpression());
      }
      if (AcceptWord("ELSE"))
        result.Else = ParseExpression();
      ExpectWord("END");
      return result;
    }

    // {d 'yyyy-mm-dd'}, {t 'hh:mm:ss'}, {ts 'yyyy-mm-dd hh:mm:ss'}
    private SqlNode ParseEscapeLiteral()
    {
      Advance();
      string kind = Current.Type == SqlTokenType.Identifier ? Current.Text.ToLowerInvariant() : null;
      if (kind != "d" && kind != "t" && kind != "ts")
        throw Unexpected("d, t or ts");
      Advance();
      SqlNode result = DateLiteral(kind);
      ExpectSymbol("}");
      return result;
    }

    private SqlNode DateLiteral(string kind)
    {
      SqlToken token = Current;
      if (token.Type != SqlTokenType.String)
        throw Unexpected("string");
      DateTime value;
      // With NoCurrentDateDefault, a time-only string gets the date 0001-01-01 and not today's
      // date.
      var styles = DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.NoCurrentDateDefault | DateTimeStyles.RoundtripKind;
      if (!DateTime.TryParse(token.Text, CultureInfo.InvariantCulture, styles, out value))
        throw Error("Invalid date/time literal", token.Line, token.StopIndex);
      Advance();
      if (kind == "d")
        return new SqlConstant(value.Date, SqlDataType.Date);
      if (kind == "t")
        return new SqlConstant(value, SqlDataType.Time);
      return new SqlConstant(value, SqlDataType.DateTime);
    }
  }
}
