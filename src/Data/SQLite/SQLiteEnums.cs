namespace Devart.Data.SQLite
{
  /// <summary>
  /// Column and parameter types of the embedded engine (its storage classes).
  /// </summary>
  internal enum SQLiteType
  {
    /// <summary>
    /// Uninitialized is 0, the default of an unset field. Int64 through Blob follow as 1 to 4.
    /// </summary>
    Uninitialized = 0,
    Int64,
    Double,
    Text,
    Blob
  }

  internal enum JournalMode
  {
    Default,
    Delete,
    Truncate,
    Persist,
    Memory,
    WAL,
    Off
  }

  internal enum LockingMode
  {
    Normal,
    Exclusive
  }

  internal enum SynchronizationMode
  {
    Off,
    Normal,
    Full,
    Extra
  }

  internal enum TempStoreMode
  {
    Default,
    File,
    Memory
  }

  internal enum AutoVacuumMode
  {
    None,
    Full,
    Incremental
  }

  internal enum EncryptionMode
  {
    None,
    AES128,
    AES192,
    AES256,
    Blowfish,
    Cast128,
    RC4,
    TripleDES,
    SEE,
    CEROD,
    SQLiteCrypt,
    SQLCipher
  }

  internal enum SQLiteDateFormats
  {
    ISO8601,
    Ticks
  }

  internal enum SQLiteForeignKeyConstraints
  {
    Default,
    On,
    Off
  }

  internal enum SQLiteSecureDelete
  {
    Default,
    On,
    Off
  }
}
