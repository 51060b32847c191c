/*
 * Runs the given query as a Salesforce Bulk API job, parses its results as CSV, and returns the
 * rows through the ResultSetBase reader interface. Init creates the job, polls its single batch
 * until it finishes, closes the job, and queues the batch only if it processed any records. Read
 * walks the queue batch by batch and, within a batch, result id by result id. For each result it
 * opens a CsvReader on the result stream and advances it row by row. The typed getters read the
 * current row's cells by column index through converters chosen in Init.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Devart.Data.Salesforce.Bulk;

namespace Devart.Data.Salesforce
{
  internal sealed class BulkQueryResultSet_Csv : Devart.Connectivity.ResultSetBase
  {
    private bool isEof;
    private ISalesforceService service;
    /// <summary>
    /// Batches not yet read. currentBatch is the batch whose results are being streamed, and
    /// resultIds holds that batch's result ids.
    /// </summary>
    private Queue<BulkBatch> batches;
    private BulkBatch currentBatch;
    private string[] resultIds;
    private int currentResultIndex;
    private CsvReader reader;
    private Devart.Connectivity.ConverterBase[] converters;

    internal BulkQueryResultSet_Csv(Devart.Data.Salesforce.ISalesforceService service, Devart.Connectivity.FieldInfoCollection fields, string sObject, string query)
    : base(fields, 0)
    {
      this.service = service;
      currentResultIndex = -1;
      batches = new Queue<BulkBatch>();
      Init(service, sObject, query);
    }

    public override bool HasRows
    {
      get
      {
        // True while any batch is queued or being read, so a query whose batch processed no
        // records reports no rows.
        return (batches.Count > 0 || currentBatch != null);
      }
    }

    public override bool Eof
    {
      get
      {
        return isEof;
      }
    }

    public override bool Read()
    {
      if (isEof)
        return false;

      if (reader == null || !reader.Read())
      {
        if (reader != null)
        {
          reader.Dispose();
          reader = null;
        }
        while (true)
        {
          // Trace: the index starts at -1 with no ids, so the first call resets it to 0, dequeues
          // a batch and opens ids[0]. Later exhaustions move it to 1, 2 and so on. Once the index
          // reaches the id count, the next batch is dequeued with the index back at 0.
          currentResultIndex++;
          if (resultIds == null || currentResultIndex >= resultIds.Length)
          {
            currentResultIndex = 0;
            resultIds = null;
            currentBatch = null;
            if (batches.Count == 0)
            {
              isEof = true;
              return false;
            }
            currentBatch = batches.Dequeue();
            resultIds = service.GetQueryBatchResultIds(currentBatch);
            // A batch with no result ids is skipped by looping back; because resultIds is now null
            // or empty, the next pass dequeues another batch.
            if (resultIds == null || resultIds.Length == 0)
              continue;
          }
          Stream stream = service.GetQueryBatchResultStream(currentBatch, resultIds[currentResultIndex]);
          reader = new CsvReader(stream, FieldCount);

          // Two reads are needed before a row is ready: the first row of each result is passed
          // over and the second is returned. A result with fewer than two rows is closed and the
          // next one is tried.
          if (!reader.Read() || !reader.Read())
          {
            reader.Dispose();
            reader = null;
            continue;
          }
          break;
        }
      }

      return true;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        service = null;
        converters = null;
        if (reader != null)
        {
          reader.Dispose();
          reader = null;
        }
      }
      base.Dispose(disposing);
    }

    public override bool GetBoolean(int i)
    {
      return converters[i].GetBoolean(GetValueInternal(i));
    }

    public override byte GetByte(int i)
    {
      return converters[i].GetByte(GetValueInternal(i));
    }

    public override long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
    {
      throw new NotImplementedException();
    }

    public override char GetChar(int i)
    {
      return converters[i].GetChar(GetValueInternal(i));
    }

    public override long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
    {
      throw new NotImplementedException();
    }

    public override DateTime GetDateTime(int i)
    {
      return converters[i].GetDateTime(GetValueInternal(i));
    }

    public override decimal GetDecimal(int i)
    {
      return converters[i].GetDecimal(GetValueInternal(i));
    }

    public override double GetDouble(int i)
    {
      return converters[i].GetDouble(GetValueInternal(i));
    }

    public override float GetFloat(int i)
    {
      return converters[i].GetFloat(GetValueInternal(i));
    }

    public override Guid GetGuid(int i)
    {
      return converters[i].GetGuid(GetValueInternal(i));
    }

    public override short GetInt16(int i)
    {
      return converters[i].GetInt16(GetValueInternal(i));
    }

    public override int GetInt32(int i)
    {
      return converters[i].GetInt32(GetValueInternal(i));
    }

    public override long GetInt64(int i)
    {
      return converters[i].GetInt64(GetValueInternal(i));
    }

    public override string GetString(int i)
    {
      return converters[i].GetString(GetValueInternal(i));
    }

    public override object GetValue(int i)
    {
      return converters[i].GetValue(GetValueInternal(i));
    }

    public override bool IsDBNull(int i)
    {
      // Needs a current row, since reader is null before the first successful Read. An empty cell
      // is null only for columns that allow DBNull; in other columns it stays an empty string.
      // GetValueInternal applies the same rule.
      string value = reader.GetValue(i);
      return FieldsInfo[i].AllowDBNull && string.IsNullOrEmpty(value);
    }

    private object GetValueInternal(int i)
    {
      string value = reader.GetValue(i);
      if (FieldsInfo[i].AllowDBNull && string.IsNullOrEmpty(value))
        return DBNull.Value;
      return value;
    }

    private void Init(ISalesforceService service, string sObject, string query)
    {
      BulkJob job = service.CreateJob(sObject, BulkJobOperation.Query, null, true, null, true);
      BulkBatch firstBatch = null;
      try
      {
        firstBatch = service.CreateQueryBatch(job, query);
        while (true)
        {
          // Polls with UpdateBatch until the batch reaches Completed, Failed or NotProcessed.
          if (firstBatch.State == BulkBatchState.Completed || firstBatch.State == BulkBatchState.Failed || firstBatch.State == BulkBatchState.NotProcessed)
            break;
          service.UpdateBatch(firstBatch);
        }
      }
      finally
      {
        // The job is closed even if creating or polling the batch throws.
        service.CloseJob(job);
      }

      if (firstBatch.State != BulkBatchState.Completed)
      {
        string message = firstBatch.StateMessage;
        if (string.IsNullOrEmpty(message))
          message = string.Format("Bulk query of '{0}' was failed with unknown error.", sObject);
        throw new InvalidOperationException(message);
      }

      // Batches with processed records are queued.
      List<BulkBatch> batches = new List<BulkBatch>() { firstBatch };
      if (batches.Count > 0)
      {
        foreach (BulkBatch bulkBatch in batches)
        {
          // A batch with zero RecordsProcessed stays out of the queue, so Read ends at once
          // without asking for result ids.
          if (bulkBatch.RecordsProcessed > 0)
            this.batches.Enqueue(bulkBatch);
        }
      }

      // Builds one converter per column, chosen by DbType and indexed like FieldsInfo.
      converters = new Devart.Connectivity.ConverterBase[FieldsInfo.Count];
      for (int i = 0; i < FieldsInfo.Count; i++)
      {
        Devart.Connectivity.FieldInfo fieldInfo = FieldsInfo[i];
        converters[i] = Devart.Connectivity.ConverterFactory.GetConverter(fieldInfo.DbType);
      }
    }
  }
}
