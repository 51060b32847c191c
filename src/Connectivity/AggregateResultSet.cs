using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Devart.Connectivity
{
  /// <summary>
  /// The client-side join of a base result set with foreign operations. For each base row, each
  /// foreign operation runs with the given parameters plus one parameter per link key field
  /// (named by the field, holding the row's value); the row joins with the rows they return (with
  /// only the first when findJustFirstRow is set). A base row that finds no foreign rows is
  /// dropped, or kept with NULL foreign fields in outer join mode; a foreign operation that fails
  /// counts as one that finds nothing when join errors are ignored. A field comes from the base
  /// result set when it has it, else from the foreign one. Limit, when above 0, caps the rows.
  /// </summary>
  internal sealed class AggregateResultSet : MemoryRowReader
  {
    private ResultSetBase baseResultSet;
    private readonly List<string> linkKeyFields;
    private IOperation[] foreignOperations;
    private readonly IParameters parameters;
    private readonly bool ignoreJoinError;
    private readonly bool outerJoinMode;
    private readonly bool findJustFirstRow;
    private readonly int[] baseOrdinals;
    private readonly Queue<object[]> pending = new Queue<object[]>();
    private int returned;
    private bool baseDone;

    public AggregateResultSet(IMetadataObject mdObject, FieldInfoCollection fields, ResultSetBase baseResultSet,
      List<string> linkKeyFields, IOperation[] foreignOperations, IParameters parameters, bool ignoreJoinError,
      bool outerJoinMode, bool findJustFirstRow, int recordsAffected)
      : base(fields, recordsAffected)
    {
      this.baseResultSet = baseResultSet;
      this.linkKeyFields = linkKeyFields;
      this.foreignOperations = foreignOperations;
      this.parameters = parameters;
      this.ignoreJoinError = ignoreJoinError;
      this.outerJoinMode = outerJoinMode;
      this.findJustFirstRow = findJustFirstRow;
      // Each output field's column in the base result set, or -1 when its value comes from the
      // foreign rows.
      baseOrdinals = FieldsInfo.Select(f => IndexOf(baseResultSet.FieldsInfo, f)).ToArray();
    }

    public int Limit { get; set; }

    /// <summary>
    /// Name and alias are matched first. A second pass on the name alone lets a field bind even
    /// when its alias differs. Case is ignored in both passes.
    /// </summary>
    private static int IndexOf(FieldInfoCollection fields, FieldInfo field)
    {
      for (int i = 0; i < fields.Count; i++)
        if (string.Equals(fields[i].Name, field.Name, StringComparison.OrdinalIgnoreCase) &&
          string.Equals(fields[i].Alias, field.Alias, StringComparison.OrdinalIgnoreCase))
          return i;
      for (int i = 0; i < fields.Count; i++)
        if (string.Equals(fields[i].Name, field.Name, StringComparison.OrdinalIgnoreCase))
          return i;
      return -1;
    }

    public override bool HasRows
    {
      // This stays true while base rows remain, even if the join goes on to drop every one of
      // them.
      get { return Current != null || pending.Count > 0 || (!baseDone && baseResultSet.HasRows); }
    }

    protected override object[] NextRow()
    {
      // The limit is checked before any base row is read, so once it is reached no further foreign
      // operations run. A limit of 0 or less means no cap.
      if (Limit > 0 && returned >= Limit)
        return null;
      // One base row may yield no output row (an inner-join drop) or several. So base rows are
      // read until something is queued, and the queue hands out one row per call.
      while (pending.Count == 0 && !baseDone)
      {
        if (!baseResultSet.Read())
        {
          baseDone = true;
          break;
        }
        JoinRow();
      }
      if (pending.Count == 0)
        return null;
      returned++;
      return pending.Dequeue();
    }

    private void JoinRow()
    {
      // A fresh set is built for each row, so the caller's parameters are never changed. It also
      // keeps the link values of one row from staying for the next.
      var rowParameters = new Parameters();
      if (parameters != null)
        foreach (var parameter in parameters)
          rowParameters.Add(parameter.Name, parameter.DbType, parameter.Value);
      foreach (var key in linkKeyFields)
      {
        // A link key the base result set lacks adds no parameter.
        int ordinal = IndexOf(baseResultSet.FieldsInfo, new FieldInfo { Name = key });
        if (ordinal >= 0)
          rowParameters.Add(key, baseResultSet.FieldsInfo[ordinal].DbType, baseResultSet.IsDBNull(ordinal) ? null : baseResultSet.GetValue(ordinal));
      }

      // Each combination of one row per foreign operation makes an output row.
      var combinations = new List<Dictionary<string, object>> { new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) };
      // Each operation multiplies the combinations by its row count. For example, two operations
      // returning 2 and 3 rows give 6 output rows for this base row.
      foreach (var operation in foreignOperations)
      {
        var rows = new List<Dictionary<string, object>>();
        try
        {
          // The foreign result set is disposed even when findJustFirstRow stops reading early.
          using (var foreign = operation.Execute(rowParameters))
          {
            while (foreign.Read())
            {
              var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
              for (int i = 0; i < foreign.FieldCount; i++)
                row[foreign.FieldsInfo[i].Name] = foreign.IsDBNull(i) ? null : foreign.GetValue(i);
              rows.Add(row);
              if (findJustFirstRow)
                break;
            }
          }
        }
        catch
        {
          // Any exception counts. Rows read before the failure are discarded with it.
          if (!ignoreJoinError)
            throw;
          rows.Clear();
        }
        if (rows.Count == 0)
        {
          // In inner mode, the base row is dropped before anything is queued, and the remaining
          // foreign operations are not run.
          if (!outerJoinMode)
            return;
          // One empty row keeps the combination alive, so the fields of this operation read as
          // null.
          rows.Add(new Dictionary<string, object>());
        }
        // When two foreign operations return the same field name, the value of the later operation
        // wins.
        combinations = combinations.SelectMany(c => rows.Select(r => c.Concat(r).GroupBy(p => p.Key, StringComparer.OrdinalIgnoreCase)
          .ToDictionary(g => g.Key, g => g.Last().Value, StringComparer.OrdinalIgnoreCase))).ToList();
      }

      foreach (var combination in combinations)
      {
        var values = new object[FieldCount];
        for (int i = 0; i < FieldCount; i++)
        {
          // Base fields come from the current base row and are the same in every combination.
          if (baseOrdinals[i] >= 0)
            values[i] = baseResultSet.IsDBNull(baseOrdinals[i]) ? null : baseResultSet.GetValue(baseOrdinals[i]);
          else
          {
            object value;
            // A field that no foreign row has stays null. The lookup is by Name only, never by
            // Alias.
            combination.TryGetValue(FieldsInfo[i].Name, out value);
            values[i] = value;
          }
        }
        pending.Enqueue(values);
      }
    }

    /// <summary>
    /// This reader owns the base result set and the foreign operations. The fields are nulled so a
    /// second Dispose does nothing.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (baseResultSet != null)
          baseResultSet.Dispose();
        baseResultSet = null;
        if (foreignOperations != null)
          foreach (var operation in foreignOperations)
            operation.Dispose();
        foreignOperations = null;
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// A result set whose rows come one after another from NextRow (null: no more rows), each an
  /// array of values in field order.
  /// </summary>
  internal abstract class MemoryRowReader : ResultSetBase
  {
    private object[] current;
    private bool eof;
    private ConverterBase[] converters;

    protected MemoryRowReader(FieldInfoCollection fields, int recordsAffected)
      : base(fields, recordsAffected)
    {
    }

    protected object[] Current
    {
      get { return current; }
    }

    protected abstract object[] NextRow();

    public override bool Eof
    {
      get { return eof; }
    }

    public override bool Read()
    {
      // Once NextRow has returned null, it is never called again.
      if (eof)
        return false;
      current = NextRow();
      if (current == null)
        eof = true;
      return current != null;
    }

    private ConverterBase Converter(int i)
    {
      // Converters are built on the first typed read, one per field, from its DbType.
      if (converters == null)
        converters = FieldsInfo.Select(f => ConverterFactory.GetConverter(f.DbType)).ToArray();
      return converters[i];
    }

    private object Value(int i)
    {
      // Reading before the first Read, or after the last one, throws instead of indexing a null
      // row.
      if (current == null)
        throw new InvalidOperationException("No current row.");
      return current[i];
    }

    public override bool GetBoolean(int i) { return Converter(i).GetBoolean(Value(i)); }

    public override byte GetByte(int i) { return Converter(i).GetByte(Value(i)); }

    public override long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
    {
      // Binary kept as base64 text is decoded again on every call.
      return ConverterBase.CopyBytes(Converter(i).GetBytes(Value(i)), fieldOffset, buffer, bufferoffset, length);
    }

    public override char GetChar(int i) { return Converter(i).GetChar(Value(i)); }

    public override long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
    {
      return ConverterBase.CopyChars(Converter(i).GetString(Value(i)), fieldoffset, buffer, bufferoffset, length);
    }

    public override DateTime GetDateTime(int i) { return Converter(i).GetDateTime(Value(i)); }

    public override decimal GetDecimal(int i) { return Converter(i).GetDecimal(Value(i)); }

    public override double GetDouble(int i) { return Converter(i).GetDouble(Value(i)); }

    public override float GetFloat(int i) { return Converter(i).GetFloat(Value(i)); }

    public override Guid GetGuid(int i) { return Converter(i).GetGuid(Value(i)); }

    public override short GetInt16(int i) { return Converter(i).GetInt16(Value(i)); }

    public override int GetInt32(int i) { return Converter(i).GetInt32(Value(i)); }

    public override long GetInt64(int i) { return Converter(i).GetInt64(Value(i)); }

    public override string GetString(int i) { return Converter(i).GetString(Value(i)); }

    public override object GetValue(int i) { return Converter(i).GetValue(Value(i)); }

    public override bool IsDBNull(int i)
    {
      var value = Value(i);
      // This tests the raw stored value, without going through the converter.
      return value == null || value is DBNull;
    }
  }
}
