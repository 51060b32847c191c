/*
 * Runs the given query as a Salesforce Bulk API query job, waits for its batch to finish, then
 * streams the XML results one record at a time through the ResultSetBase reader interface. The
 * constructor does all the server work in Init: it opens the job, polls the batch, closes the job
 * and fetches the result ids. Read then opens one result stream per id, in order, and calls
 * ReadRecord for each records element. ReadRecord fills the shared record dictionary by element
 * name, and the typed getters look values up there by the column's name and pass them through the
 * converter Init chose for that column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;
using Devart.Data.Salesforce.Bulk;

namespace Devart.Data.Salesforce
{
  internal sealed class BulkQueryResultSet : Devart.Connectivity.ResultSetBase
  {
    /// <summary>
    /// Once set, by running out of results or by a malformed-response error, this stays set, and
    /// Read returns false without calling the service again.
    /// </summary>
    private bool isEof;
    private ISalesforceService service;
    private BulkBatch batch;
    private string[] resultIds;
    /// <summary>
    /// Index into resultIds of the stream now open; it starts at -1 so that Read's first increment
    /// selects result 0.
    /// </summary>
    private int currentResultIndex;
    private XmlReader xmlReader;
    private Devart.Connectivity.ConverterBase[] converters;
    /// <summary>
    /// Holds the current record's values keyed by XML element name and is reused across rows; null
    /// marks a field that is nil or that this record did not contain.
    /// </summary>
    private Dictionary<string, object> record;

    internal BulkQueryResultSet(Devart.Data.Salesforce.ISalesforceService service, Devart.Connectivity.FieldInfoCollection fields, string sObject, string query)
    : base(fields, 0)
    {
      this.service = service;
      currentResultIndex = -1;
      record = new Dictionary<string, object>();
      Init(service, sObject, query);
    }

    public override bool HasRows
    {
      get
      {
        // True as soon as the batch produced at least one result id, even if those results turn
        // out to hold no records.
        return (resultIds != null && resultIds.Length != 0);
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

      // After ReadRecord, the reader sits on the closing tag of the last record, so
      // ReadToNextSibling moves to the next record in the same result; when none is left, the next
      // result stream is opened.
      if (xmlReader == null || xmlReader.EOF || !xmlReader.ReadToNextSibling("records"))
      {
        if (xmlReader != null)
        {
          xmlReader.Close();
          xmlReader = null;
        }
        while(true)
        {
          currentResultIndex++;
          if (resultIds == null || currentResultIndex >= resultIds.Length)
          {
            isEof = true;
            return false;
          }
          Stream stream = service.GetQueryBatchResultStream(batch, resultIds[currentResultIndex]);
          // CloseInput makes closing the reader also close the service stream, and both Read and
          // Dispose rely on that.
          xmlReader = XmlReader.Create(stream, new XmlReaderSettings() { CloseInput = true, IgnoreComments = true, IgnoreWhitespace = true });
          xmlReader.MoveToContent();
          if (xmlReader.LocalName != "queryResult")
          {
            isEof = true;
            throw new InvalidOperationException("Malformed XML response. 'queryResult' element was expected.");
          }
          // A queryResult with no records element is an empty result, so it is closed and the next
          // id is tried instead of ending the read.
          if (!xmlReader.ReadToDescendant("records"))
          {
            xmlReader.Close();
            xmlReader = null;
            continue;
          }
          break;
        }
      }

      ReadRecord();

      return true;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        service = null;
        converters = null;
        if (xmlReader != null)
        {
          xmlReader.Close();
          xmlReader = null;
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// The typed getters share one pattern: GetValueInternal yields the stored string or
    /// DBNull.Value, and the column's converter from Init turns that into the requested type.
    /// </summary>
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
      string fieldName = FieldsInfo[i].Name;
      object value = null;
      // A field absent from the dictionary (never seen in any record so far) or reset to null for
      // this record counts as null.
      return !record.TryGetValue(fieldName, out value) || value == null;
    }

    private object GetValueInternal(int i)
    {
      string fieldName = FieldsInfo[i].Name;
      object value = null;
      if (!record.TryGetValue(fieldName, out value) || value == null)
        return DBNull.Value;
      return value;
    }

    /// <summary>
    /// Expects each record to open with type then Id, then copies every direct child element into the
    /// record until the closing records tag.
    /// </summary>
    private void ReadRecord()
    {
      // The reader starts on the opening records tag. type must be found below it and Id must be a
      // later sibling of type; otherwise reading stops for good with an error.
      if (!xmlReader.ReadToDescendant("type"))
      {
        isEof = true;
        throw new InvalidOperationException("Malformed XML response. 'type' element was expected.");
      }
      if (!xmlReader.ReadToNextSibling("Id"))
      {
        isEof = true;
        throw new InvalidOperationException("Malformed XML response. 'Id' element was expected.");
      }

      // Clearing the known fields first stops a value from the previous record from showing
      // through when this record omits that element.
      foreach (Devart.Connectivity.FieldInfo fi in FieldsInfo)
        if (record.ContainsKey(fi.Name))
          record[fi.Name] = null;

      // Only the record's own fields are taken, not the Id and fields of a nested relationship.
      int fieldDepth = xmlReader.Depth;
      // The loop ends on the first closing records tag it meets, which leaves the reader where
      // Read's ReadToNextSibling call expects it.
      while (xmlReader.Read())
      {
        if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.LocalName == "records")
          break;
        if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Depth == fieldDepth)
        {
          string fieldName = xmlReader.LocalName;
          // An xsi:nil attribute marks an explicit null; otherwise ReadString collects the
          // element's text content.
          if (xmlReader.MoveToAttribute("xsi:nil"))
            record[fieldName] = null;
          else
            record[fieldName] = xmlReader.ReadString();
        }
      }
    }

    private void Init(ISalesforceService service, string sObject, string query)
    {
      BulkJob job = service.CreateJob(sObject, BulkJobOperation.Query, null, true, null, false);
      try
      {
        batch = service.CreateQueryBatch(job, query);
        // Polls with UpdateBatch until the batch reaches Completed, Failed or NotProcessed; any
        // other state keeps the loop going.
        while (true)
        {
          if (batch.State == BulkBatchState.Completed || batch.State == BulkBatchState.Failed || batch.State == BulkBatchState.NotProcessed)
            break;
          service.UpdateBatch(batch);
        }
      }
      finally
      {
        service.CloseJob(job);
      }

      // Both Failed and NotProcessed end here. The service's state message is preferred, and a
      // generic message naming the object is used when that message is empty.
      if (batch.State != BulkBatchState.Completed)
      {
        string message = batch.StateMessage;
        if (string.IsNullOrEmpty(message))
          message = string.Format("Bulk query of '{0}' was failed with unknown error.", sObject);
        throw new InvalidOperationException(message);
      }

      resultIds = service.GetQueryBatchResultIds(batch);

      // Builds one converter per column, chosen by the column's DbType and indexed the same way as
      // FieldsInfo and the getters' i.
      converters = new Devart.Connectivity.ConverterBase[FieldsInfo.Count];
      for (int i = 0; i < FieldsInfo.Count; i++)
      {
        Devart.Connectivity.FieldInfo fieldInfo = FieldsInfo[i];
        converters[i] = Devart.Connectivity.ConverterFactory.GetConverter(fieldInfo.DbType);
      }
    }
  }
}
