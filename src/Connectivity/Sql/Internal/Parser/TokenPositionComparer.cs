/*
 * Orders tokens by line, then stop index, remembering the first argument whenever it sorts no
 * later than the second.
 */
using Antlr.Runtime;
using System.Collections.Generic;

namespace Devart.Connectivity.Sql.Internal.Parser
{
  internal class TokenPositionComparer : IComparer<IToken>
  {
    SqlToken _result;
    public SqlToken Result
    {
      get { return _result; }
    }

    public int Compare(IToken x, IToken y)
    {
      var tx = x as SqlToken;
      var ty = y as SqlToken;
      // A first argument that is not a SqlToken sorts last and leaves Result unchanged.
      if (tx == null)
        return 1;

      var cmpResult = tx.Line - ty.Line;
      if (cmpResult == 0)
        cmpResult = tx.StopIndex - ty.StopIndex;
      if (cmpResult <= 0)
        _result = tx;
      return cmpResult;
    }
  }
}
