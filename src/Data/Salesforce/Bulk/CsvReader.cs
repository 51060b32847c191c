/*
 * Parses CSV text from a stream one row per Read call, keeping a single row of string values that
 * GetValue reads by index or by header name. Characters come through a 4096-char buffer that
 * NextChar refills and PeekChar extends, so one character of lookahead survives a refill. ReadRow
 * is a state machine over that stream. It handles quoted values, doubled quotes, a configurable
 * delimiter, either CRLF or LF row ends, and blank lines. When the column count is zero, the first
 * Read consumes a header row that fixes the name-to-index map and the row width.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Devart.Data.Salesforce.Bulk
{
  internal sealed class CsvReader : IDisposable
  {
    private StreamReader reader;
    private char[] buffer;
    private int position;
    private int length;
    private string[] values;
    private Dictionary<string, int> columns;
    private StringBuilder valueBuffer;
    private bool eof;
    private int row;
    private char columnDelimiter;
    private bool useCrLf;

    /// <summary>
    /// Passing zero columns makes the first Read treat the first row as a header.
    /// </summary>
    public CsvReader(Stream stream, char delimiter = ',', bool isCrLf = true)
      : this(stream, 0)
    {
      this.columnDelimiter = delimiter;
      this.useCrLf = isCrLf;
    }

    public CsvReader(Stream stream, int numColumns)
    {
      this.reader = new StreamReader(stream);
      this.buffer = new char[4096];
      this.valueBuffer = new StringBuilder();
      // Header lookups ignore case, and a repeated header name makes Dictionary.Add throw while
      // the header is read.
      this.columns = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
      this.values = new string[numColumns];
      this.columnDelimiter = ',';
    }

    public void Dispose()
    {
      if (this.reader != null)
      {
        this.reader.Dispose();
        this.reader = null;
        this.values = null;
        this.buffer = null;
        this.valueBuffer = null;
      }
    }

    public bool Read()
    {
      if (this.eof)
        return false;
      // The header is parsed only on the first row and only when no column count was given; that
      // Read returns true but fills no data values.
      return this.ReadRow(this.row == 0 && this.values.Length == 0);
    }

    public string GetValue(int i)
    {
      return this.values[i];
    }

    public string GetValue(string name)
    {
      return this.values[this.columns[name]];
    }

    private static Exception MalformedResutError()
    {
      return new Exception("Malformed CSV result.");
    }

    /// <summary>
    /// position indexes the current character. A normal call advances it and refills the whole
    /// buffer when it runs out, setting eof once the reader returns nothing. A peek keeps the
    /// current character by copying it to slot 0 and refilling from slot 1, so buffer[position + 1]
    /// is always the next character.
    /// </summary>
    private bool NextChar(bool peek = false)
    {
      if (this.eof)
        return false;
      if (peek)
      {
        if (this.position + 1 >= this.length)
        {
          this.position = 0;
          this.buffer[0] = this.buffer[this.length - 1];
          this.length = 1 + this.reader.Read(this.buffer, 1, this.buffer.Length - 1);
          return this.length > 1;
        }
        else
          return true;
      }
      else
      {
        ++this.position;
        if (this.position >= this.length)
        {
          this.position = 0;
          this.length = this.reader.Read(this.buffer, 0, this.buffer.Length);
          if (this.length == 0)
            this.eof = true;
          return this.length > 0;
        }
        else
          return true;
      }
    }

    private char PeekChar()
    {
      if (this.NextChar(true))
        return this.buffer[this.position + 1];
      else
        return char.MinValue;
    }

    private char GetChar()
    {
      if (this.eof || this.position >= this.length)
        throw new IndexOutOfRangeException("End of buffer.");
      return this.buffer[this.position];
    }

    /// <summary>
    /// Example with default settings: the line a,"b""c" followed by CRLF yields the values a and
    /// b"c".
    /// </summary>
    private bool ReadRow(bool parseHeader)
    {
      bool expectValue = true;
      bool valueComplete = false;
      int columnIndex = 0;
      bool inQuotes = false;
      bool delimiterFound = false;
      bool rowEnd = false;
      char ch = char.MinValue;
      if (!parseHeader)
      {
        for (int k = 0; k < this.values.Length; ++k)
          this.values[k] = string.Empty;
      }
      while (!rowEnd)
      {
        if (this.NextChar())
          ch = this.GetChar();
        else
        {
          rowEnd = true;
          // At end of stream an unquoted value is closed, while an open quoted value is left
          // incomplete so the final check throws.
          if (expectValue && !inQuotes)
            valueComplete = true;
          else
            continue;
        }
        if (!rowEnd)
        {
          // Inside quotes, a quote followed by another quote skips the second one and appends a
          // single quote, since ch still holds the first.
          if (ch == '"')
          {
            if (!inQuotes)
            {
              if (this.valueBuffer.Length == 0)
              {
                inQuotes = true;
                continue;
              }
              else
              {
                // A quote after unquoted content ends the row with expectValue still set, so the
                // final check throws.
                rowEnd = true;
                continue;
              }
            }
            else if (this.PeekChar() != '"')
              valueComplete = true;
            else
              this.NextChar();
          }
          else if (!inQuotes)
          {
            if (ch == this.columnDelimiter)
            {
              delimiterFound = true;
              valueComplete = expectValue;
            }
            // With useCrLf, a CR not followed by LF is kept as data; without it, CR stays in the
            // value and only LF ends the row.
            if (ch == '\n' && !this.useCrLf)
            {
              rowEnd = true;
              valueComplete = true;
            }
            else if (ch == '\r' && this.useCrLf && this.PeekChar() == '\n')
            {
              this.NextChar();
              rowEnd = true;
              valueComplete = true;
            }
          }
        }
        if (expectValue)
        {
          if (valueComplete)
          {
            if (parseHeader)
              this.columns.Add(this.valueBuffer.ToString(), columnIndex);
            else
              this.values[columnIndex] = this.valueBuffer.ToString();
            // An empty line yields an empty first value, which is dropped; reading then continues
            // on the next line unless the stream has ended.
            if (rowEnd && columnIndex == 0 && this.valueBuffer.Length == 0)
            {
              if (parseHeader)
                this.columns.Remove(string.Empty);
              rowEnd = this.eof;
              expectValue = !this.eof;
            }
            else
            {
              ++columnIndex;
              // After a closing quote or a row end no delimiter has been seen, so the next
              // character must be a delimiter or the row ends.
              expectValue = delimiterFound;
            }
            this.valueBuffer = new StringBuilder();
            delimiterFound = false;
            inQuotes = false;
            valueComplete = false;
          }
          else
            this.valueBuffer.Append(ch);
        }
        else
        {
          if (!delimiterFound)
          {
            rowEnd = true;
          }
          else
          {
            delimiterFound = false;
            expectValue = true;
          }
        }
      }
      if (parseHeader)
        this.values = new string[this.columns.Count];
      // A row with fewer values than the header width throws.
      if (expectValue || columnIndex > 0 && columnIndex < this.values.Length)
        throw CsvReader.MalformedResutError();
      // At end of stream, a call that read no values returns false and does not advance row.
      bool hasRow = !this.eof || columnIndex > 0;
      this.row += hasRow ? 1 : 0;
      this.valueBuffer = new StringBuilder();
      return hasRow;
    }
  }
}
