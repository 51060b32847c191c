using System;
using System.Data;

namespace Devart.AdoNetWrapper
{
  /// <summary>
  /// Gives the ADO.NET object that a wrapper holds.
  /// </summary>
  public interface IWrappedObjectProvider
  {
    /// <summary>
    /// ParameterCollectionWrapper.Add calls this to reach the DbParameter behind a parameter
    /// wrapper.
    /// </summary>
    object GetWrappedObject();
  }

  public interface IProviderFactoryWrapper
  {
    /// <summary>
    /// The host's entry point. The version argument goes unchanged to the subclass's
    /// CreateConnection(int).
    /// </summary>
    IConnectionWrapper CreateIConnection();
    IConnectionWrapper CreateIConnection(int version);
    /// <summary>
    /// Process-wide. It sets the separator used in decimal text from IDataReaderWrapper and
    /// IValueWrapper.
    /// </summary>
    void SetDecimalSeparator(char value);
  }

  public interface IConnectionWrapper
  {
    string GetConnectionString();
    void SetConnectionString(string value);
    int GetConnectionTimeout();
    string GetDatabase();
    ConnectionState GetState();
    void Open();
    void Ping();
    void Close();
    void ChangeDatabase(string databaseName);
    ITransactionWrapper BeginITransaction();
    ITransactionWrapper BeginITransaction(IsolationLevel il);
    ICommandWrapper CreateICommand();
    IDataTableWrapper GetISchema();
    IDataTableWrapper GetISchema(string collectionName);
    IDataTableWrapper GetISchema(string collectionName, string[] restrictionValues);
    bool IsSchemaPattern(string pattern);
    void SetLogFileName(string fileName);
    void SetMetadataCacheLifeTime(int lifeTime);
  }

  public interface ICommandWrapper
  {
    string GetCommandText();
    void SetCommandText(string value);
    int GetCommandTimeout();
    void SetCommandTimeout(int value);
    CommandType GetCommandType();
    void SetCommandType(CommandType value);
    IConnectionWrapper GetIConnection();
    void SetIConnection(IConnectionWrapper value);
    ITransactionWrapper GetITransaction();
    void SetITransaction(ITransactionWrapper value);
    IParameterCollectionWrapper GetIParameters();
    int ExecuteNonQuery();
    /// <summary>
    /// The single result comes back as an IValueWrapper, whose getters convert it when asked.
    /// </summary>
    IValueWrapper ExecuteIScalar();
    IDataReaderWrapper ExecuteIReader();
    IDataReaderWrapper ExecuteIReader(CommandBehavior behavior);
    void Prepare();
    void Cancel();
    /// <summary>
    /// A parameter made here is not yet part of the command; it joins only once it is added through
    /// GetIParameters.
    /// </summary>
    IParameterWrapper CreateIParameter();
  }

  public interface ITransactionWrapper
  {
    IConnectionWrapper GetIConnection();
    IsolationLevel GetIsolationLevel();
    void Commit();
    void Rollback();
  }

  /// <summary>
  /// Decimal, currency, GUID and XML pass as text. The CharpTicks variants carry a DateTime as
  /// ticks, which are 100 ns units counted from DateTime.MinValue.
  /// </summary>
  public interface IParameterWrapper
  {
    bool GetIsNullable();
    string GetParameterName();
    void SetParameterName(string value);
    DbType GetDbType();
    void SetDbType(DbType value);
    ParameterDirection GetDirection();
    void SetDirection(ParameterDirection value);
    short GetPrecision();
    void SetPrecision(short value);
    short GetScale();
    void SetScale(short value);
    int GetSize();
    void SetSize(int value);
    void Clear();
    bool GetIsDBNull();
    bool GetBoolean();
    void SetBoolean(bool value);
    byte GetByte();
    void SetByte(byte value);
    ushort GetUInt16();
    void SetUInt16(ushort value);
    uint GetUInt32();
    void SetUInt32(uint value);
    ulong GetUInt64();
    void SetUInt64(ulong value);
    sbyte GetSByte();
    void SetSByte(sbyte value);
    short GetInt16();
    void SetInt16(short value);
    int GetInt32();
    void SetInt32(int value);
    long GetInt64();
    void SetInt64(long value);
    float GetFloat();
    void SetFloat(float value);
    double GetDouble();
    void SetDouble(double value);
    string GetDecimal();
    void SetDecimal(string value);
    string GetCurrency();
    void SetCurrency(string value);
    DateTime GetDateTime();
    void SetDateTime(DateTime value);
    long GetCharpTicks();
    void SetCharpTicks(long value);
    DateTime GetDateTimeOffset(out int tz);
    void SetDateTimeOffset(DateTime value, int tz);
    long GetCharpTicksOffset(out int tz);
    void SetCharpTicksOffset(long value, int tz);
    string GetAnsiString();
    void SetAnsiString(string value);
    string GetString();
    void SetString(string value);
    string GetGuid();
    void SetGuid(string value);
    string GetXML();
    void SetXML(string value);
    byte[] GetBytes();
    void SetBytes(byte[] value);
  }

  public interface IParameterCollectionWrapper
  {
    int GetCount();
    IParameterWrapper GetIParameter(int index);
    IParameterWrapper GetIParameterByName(string name);
    int Add(IParameterWrapper value);
    void RemoveAt(int index);
    void Clear();
  }

  public interface IDataReaderWrapper
  {
    /// <summary>
    /// Field ordinals start at 0, as in DbDataReader.
    /// </summary>
    string GetName(int i);
    int GetOrdinal(string name);
    bool GetIsDBNull(int i);
    bool GetBoolean(int i);
    byte GetByte(int i);
    short GetInt16(int i);
    int GetInt32(int i);
    long GetInt64(int i);
    float GetFloat(int i);
    double GetDouble(int i);
    string GetDecimal(int i);
    DateTime GetDateTime(int i);
    DateTime GetUtcDateTime(int i);
    /// <summary>
    /// tz receives the field's offset in minutes.
    /// </summary>
    DateTime GetDateTimeOffset(int i, out int tz);
    char GetChar(int i);
    string GetString(int i);
    string GetGuid(int i);
    string GetXML(int i);
    byte[] GetBytes(int i);
    ushort GetDBType(int i);
    int GetDepth();
    int GetFieldCount();
    int GetRecordsAffected();
    int GetVisibleFieldCount();
    bool GetHasRows();
    bool GetIsClosed();
    IDataTableWrapper GetISchemaTable();
    bool NextResult();
    bool Read();
    void Close();
  }

  /// <summary>
  /// Unlike the reader, this also converts to the unsigned and signed-byte types.
  /// </summary>
  public interface IValueWrapper
  {
    bool GetIsDBNull();
    ushort GetDBType();
    bool GetBoolean();
    byte GetByte();
    sbyte GetSByte();
    ushort GetUInt16();
    uint GetUInt32();
    ulong GetUInt64();
    short GetInt16();
    int GetInt32();
    long GetInt64();
    float GetFloat();
    double GetDouble();
    string GetDecimal();
    DateTime GetDateTime();
    DateTime GetDateTimeOffset(out int tz);
    string GetString();
    string GetGuid();
    string GetXML();
    byte[] GetBytes();
  }

  public interface IValuesWrapper
  {
  }

  public interface IDataTableWrapper
  {
    IDataReaderWrapper CreateIReader();
    IColumnCollectionWrapper GetIColumns();
    void ApplyFilter(string columnName, string pattern);
  }

  public interface IColumnCollectionWrapper
  {
    int GetCount();
    IColumnWrapper GetIColumn(int index);
    IColumnWrapper GetIColumnByName(string name);
    bool Contains(string name);
    int IndexOf(string name);
  }

  /// <summary>
  /// Mirrors the DataColumn properties; the default value comes back as text.
  /// </summary>
  public interface IColumnWrapper
  {
    bool GetAllowDBNull();
    bool GetAutoIncrement();
    long GetAutoIncrementSeed();
    long GetAutoIncrementStep();
    string GetCaption();
    string GetColumnName();
    Type GetDataType();
    DataSetDateTime GetDateTimeMode();
    string GetDefaultValue();
    string GetExpression();
    int GetMaxLength();
    int GetOrdinal();
    string GetPrefix();
    bool GetReadOnly();
    bool GetUnique();
  }
}
