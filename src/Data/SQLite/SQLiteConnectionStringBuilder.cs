/*
 * Maps connection-string keywords for an SQLite connection onto typed properties. Each property is
 * backed by a private field that holds its default until it is set. A static, case-insensitive
 * alias table resolves any accepted spelling to a Keywords member, and a parallel array gives that
 * member's canonical name; the indexer, TryGetValue, Remove, ShouldSerialize and ContainsKey all
 * go through this lookup first. Writes come in either through a typed property or through the
 * indexer, which converts the raw value with DbConnectionStringUtil or one of the ConvertTo*
 * parsers and then assigns the property. A setter such as DataSource hands the canonical name and
 * value to SetValue before updating its field, reads go through GetAt, and removing or clearing a
 * keyword restores fields through Reset, whose defaults mirror the constructor's.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Globalization;
using System.Data.Common;
using System.Security;
using System.Data;
using Devart.Common;
using System.Reflection;

namespace Devart.Data.SQLite
{
    /// <summary>
    /// Provides a simple way to create and manage the contents of connection strings used by the SQLiteConnection class.
    /// </summary>
    /// <remarks>
    /// The SQLiteConnectionStringBuilder class allows you to create and manage the connection strings required for the SQLiteConnection class. You can set the SQLiteConnectionStringBuilder properties to add, remove, replace, or clear the key/value pairs of a connection string.
    /// </remarks>
    /// <example>
    /// The C# sample demonstrates using the SQLiteConnectionStringBuilder to build a simple connection string. As this is a minimal example, only the most common property settings for the connection string are included.
    /// <code>
    /// using System;
    /// using Devart.Data.SQLite;
    /// 
    /// class Sample
    /// {
    /// 	static void Main()
    /// 	{
    /// 		SQLiteConnectionStringBuilder sb = new SQLiteConnectionStringBuilder();
    ///
    ///         sb.DataSource = "files/db.sqlite";
    /// 		    
    /// 			using (SQLiteConnection connection = new SQLiteConnection(sb.ConnectionString))
    /// 		    {
    /// 		        connection.Open();
    /// 		        // connection is available here
    /// 		    }
    /// 	}
    /// }
    /// </code>
    /// <code>
    /// Imports System
    /// Imports Devart.Data.SQLite
    /// 
    /// Class Sample
    /// 	Shared Sub Main()
    /// 		Dim sb As New SQLiteConnectionStringBuilder()
    ///
    ///         sb.DataSource = "files/db.sqlite"
    /// 		
    ///			Using connection As New SQLiteConnection(sb.ConnectionString)
    /// 		    connection.Open()
    ///             ' connection is available here
    ///	     	End Using
    /// 	End Sub
    /// End Class
    /// </code>
    /// </example>
    /// <seealso cref="SQLiteConnection"/> 
    [System.Reflection.Obfuscation]
    partial class SQLiteConnectionStringBuilder : Devart.Common.DbConnectionStringBuilder
    {
        /// <summary>
        /// Internal index of every supported setting. The members carry no explicit values, so they
        /// number from zero in declaration order, and that ordinal is used directly as an index
        /// into validKeywords and as the loop counter in Clear and Values. Adding a member needs a
        /// canonical name in the static constructor, at least one alias in the keywords table, and
        /// a case in GetAt, Reset and the indexer setter. Inserting one in the middle shifts the
        /// position of every later setting in Keys and Values.
        /// </summary>
        [System.Reflection.Obfuscation]
        private enum Keywords
        {
            ConnectionTimeout,
            DefaultCommandTimeout,
            BusyTimeout,
            Pooling,
            MinPoolSize,
            MaxPoolSize,
            ConnectionLifetime,
            Version,
            UTF16,
            BinaryGUID,
            DataSource,
            AutoVacuum,
            CacheSize,
            CaseSensitiveLike,
            CountChanges,
            FullColumnNames,
            FullFSync,
            LegacyFileFormat,
            Locking,
            PageSize,
            MaxPageCount,
            ReadUncommitted,
            ShortColumnNames,
            SyncMode,
            TempStore,
            TempStoreDirectory,
            DateTimeFormat,
            FailIfMissing,
            ReadOnly,
            Attach,
            EnableLoadExtension,
            LoadExtension,
            JournalMode,
            Password,
            PersistSecurityInfo,
            Encryption,
            EncryptionLicenseKey,
            Enlist,
            TransactionScopeLocal,
            ValidateConnection,
            InitializationCommand,
            RunOnceCommand,
            AutomaticIndex,
            CheckpointFullFSync,
            ForeignKeyConstraints,
            IgnoreCheckConstraints,
            RecursiveTriggers,
            ReverseUnorderedSelects,
            SecureDelete,
            WritableSchema,
            CellSizeCheck,
            CacheSpill,
            JournalSizeLimit,
            Threads,
            WALAutoCheckpoint,
            LicenseKey
        }

        /// <summary>
        /// Backing fields, one per Keywords member except the two command settings, which use
        /// separately named members (initializationCommandInternal and runOnceCommandInternal).
        /// Each field is read by its property and so by GetAt, and written by its property setter,
        /// by Reset and by the constructor's defaults.
        /// </summary>
        private bool pooling;
        private int minPoolSize;
        private int maxPoolSize;
        private int connectionLifetime;
        private int connectionTimeout;
        private int defaultCommandTimeout;
        private int busyTimeout;
        /// <summary>
        /// Holds 3 unless changed, and the Version setter throws for any other value, so in
        /// practice it can only hold 3.
        /// </summary>
        private int version;
        private bool uTF16;
        private bool binaryGUID;
        /// <summary>
        /// Starts and resets as an empty string. The indexer never stores null here, because it
        /// routes a null value to Remove instead.
        /// </summary>
        private string dataSource;
        private AutoVacuumMode autoVacuum;
        private int cacheSize;
        private bool caseSensitiveLike;
        private bool countChanges;
        private bool fullColumnNames;
        private bool fullFSync;
        private bool legacyFileFormat;
        private LockingMode locking;
        private int pageSize;
        private int maxPageCount;
        private bool readUncommitted;
        private bool shortColumnNames;
        private SynchronizationMode syncMode;
        private TempStoreMode tempStore;
        private string tempStoreDirectory;
        private SQLiteDateFormats dateTimeFormat;
        private bool failIfMissing;
        private bool readOnly;
        private string attach;
        private bool enableLoadExtension;
        private string loadExtension;
        private JournalMode journalMode;
        /// <summary>
        /// Read by EquivalentTo when only login settings are compared.
        /// </summary>
        private string password;
        private bool persistSecurityInfo;
        private EncryptionMode encryption;
        private string encryptionLicenseKey;
        private bool enlist;
        private bool transactionScopeLocal;
        private bool validateConnection;
        private bool automaticIndex;
        private bool checkpointFullFSync;
        private SQLiteForeignKeyConstraints foreignKeyConstraints;
        private bool ignoreCheckConstraints;
        private bool recursiveTriggers;
        private bool reverseUnorderedSelects;
        private SQLiteSecureDelete secureDelete;
        private bool writableSchema;
        private bool cellSizeCheck;
        private bool cacheSpill;
        /// <summary>
        /// Defaults to -1 in both the constructor and Reset, the only negative default among the
        /// numeric settings.
        /// </summary>
        private int journalSizeLimit;
        private int threads;
        private int walAutoCheckpoint;
        private string licenseKey;

        /// <summary>
        /// Canonical keyword names, indexed by Keywords ordinal. These are the names passed to the
        /// base builder by Remove and ShouldSerialize, returned by Keys, and used in the
        /// NotSupportedException message from GetAt and Reset. An alias given by a caller is
        /// therefore turned into this spelling before it reaches base storage through those paths.
        /// </summary>
        private static readonly string[] validKeywords;
        /// <summary>
        /// Lookup from every accepted spelling to a Keywords member, stored boxed as object. The
        /// comparer ignores case under the invariant culture, so "DATA SOURCE", "data source" and
        /// "Data Source" all resolve to Keywords.DataSource. Many members have several aliases, and
        /// every canonical name from validKeywords also appears here, so the names returned by Keys
        /// can be fed straight back to the indexer.
        /// </summary>
        private static readonly Hashtable keywords;

        /// <summary>
        /// Builds both lookup structures once, before the type is first used. Each one is filled in
        /// a local variable and only then assigned to its static field, so code in this class never
        /// sees a partly filled array or table.
        /// </summary>
        static SQLiteConnectionStringBuilder()
        {
            // The length comes from the enum itself, so it always equals the member count (56
            // here). A member with no assignment below would leave a null slot, which would then
            // show up as a null key in Keys and a null name in error messages.
            string[] tmp = new string[Enum.GetNames(typeof(Keywords)).Length];
            tmp[(int)Keywords.ConnectionTimeout] = "Connection Timeout";
            tmp[(int)Keywords.DefaultCommandTimeout] = "Default Command Timeout";
            tmp[(int)Keywords.BusyTimeout] = "Busy Timeout";
            tmp[(int)Keywords.Pooling] = "Pooling";
            tmp[(int)Keywords.MinPoolSize] = "Min Pool Size";
            tmp[(int)Keywords.MaxPoolSize] = "Max Pool Size";
            tmp[(int)Keywords.ConnectionLifetime] = "Connection Lifetime";
            tmp[(int)Keywords.Version] = "Version";
            tmp[(int)Keywords.UTF16] = "UTF16";
            tmp[(int)Keywords.BinaryGUID] = "Binary GUID";
            tmp[(int)Keywords.DataSource] = "Data Source";
            tmp[(int)Keywords.AutoVacuum] = "AutoVacuum";
            tmp[(int)Keywords.CacheSize] = "Cache Size";
            tmp[(int)Keywords.CaseSensitiveLike] = "Case Sensitive Like";
            tmp[(int)Keywords.CountChanges] = "Count Changes";
            tmp[(int)Keywords.FullColumnNames] = "Full Column Names";
            tmp[(int)Keywords.FullFSync] = "Full FSync";
            tmp[(int)Keywords.LegacyFileFormat] = "Legacy File Format";
            tmp[(int)Keywords.Locking] = "Locking";
            tmp[(int)Keywords.PageSize] = "Page Size";
            tmp[(int)Keywords.MaxPageCount] = "Max Page Count";
            tmp[(int)Keywords.ReadUncommitted] = "Read Uncommitted";
            tmp[(int)Keywords.ShortColumnNames] = "Short Column Names";
            // The canonical name for SyncMode is "Synchronous", matching the Synchronous property
            // and the name its setter passes to SetValue; "Sync Mode" is accepted only as an
            // alias.
            tmp[(int)Keywords.SyncMode] = "Synchronous";
            tmp[(int)Keywords.TempStore] = "Temp Store";
            tmp[(int)Keywords.TempStoreDirectory] = "Temp Store Directory";
            tmp[(int)Keywords.DateTimeFormat] = "DateTime Format";
            tmp[(int)Keywords.FailIfMissing] = "FailIfMissing";
            // ReadOnly is the keyword for the ReadOnlyDatabase property. The property name
            // differs, but the keyword and the name given to SetValue stay "ReadOnly".
            tmp[(int)Keywords.ReadOnly] = "ReadOnly";
            tmp[(int)Keywords.Attach] = "Attach";
            tmp[(int)Keywords.EnableLoadExtension] = "Enable Load Extension";
            tmp[(int)Keywords.LoadExtension] = "Load Extension";
            tmp[(int)Keywords.JournalMode] = "Journal Mode";
            tmp[(int)Keywords.Password] = "Password";
            tmp[(int)Keywords.PersistSecurityInfo] = "Persist Security Info";
            tmp[(int)Keywords.Encryption] = "Encryption";
            tmp[(int)Keywords.EncryptionLicenseKey] = "Encryption License Key";
            tmp[(int)Keywords.Enlist] = "Enlist";
            tmp[(int)Keywords.TransactionScopeLocal] = "Transaction Scope Local";
            tmp[(int)Keywords.ValidateConnection] = "Validate Connection";
            tmp[(int)Keywords.InitializationCommand] = "Initialization Command";
            tmp[(int)Keywords.RunOnceCommand] = "Run Once Command";
            tmp[(int)Keywords.AutomaticIndex] = "Automatic Index";
            tmp[(int)Keywords.CheckpointFullFSync] = "Checkpoint FullFSync";
            tmp[(int)Keywords.ForeignKeyConstraints] = "Foreign Key Constraints";
            tmp[(int)Keywords.IgnoreCheckConstraints] = "Ignore Check Constraints";
            tmp[(int)Keywords.RecursiveTriggers] = "Recursive Triggers";
            tmp[(int)Keywords.ReverseUnorderedSelects] = "Reverse Unordered Selects";
            tmp[(int)Keywords.SecureDelete] = "Secure Delete";
            tmp[(int)Keywords.WritableSchema] = "Writable Schema";
            tmp[(int)Keywords.CellSizeCheck] = "Cell Size Check";
            tmp[(int)Keywords.CacheSpill] = "Cache Spill";
            tmp[(int)Keywords.JournalSizeLimit] = "Journal Size Limit";
            tmp[(int)Keywords.Threads] = "Threads";
            tmp[(int)Keywords.WALAutoCheckpoint] = "WAL Auto Checkpoint";
            tmp[(int)Keywords.LicenseKey] = "License Key";
            validKeywords = tmp;

            // Hashtable.Add throws ArgumentException for a key that is already present, and with
            // this comparer two entries that differ only in letter case count as the same key. A
            // duplicate would therefore make the static constructor fail, leaving the type
            // unusable (TypeInitializationException on first access). New aliases must differ by
            // more than case.
            Hashtable temp = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
            temp.Add("Connection Timeout", Keywords.ConnectionTimeout);
            temp.Add("Default Command Timeout", Keywords.DefaultCommandTimeout);
            // Both the joined and the spaced form are registered for many settings, so
            // "BusyTimeout=5" and "Busy Timeout=5" reach the same member.
            temp.Add("BusyTimeout", Keywords.BusyTimeout);
            temp.Add("Busy Timeout", Keywords.BusyTimeout);
            temp.Add("Pooling", Keywords.Pooling);
            temp.Add("Min Pool Size", Keywords.MinPoolSize);
            temp.Add("Max Pool Size", Keywords.MaxPoolSize);
            temp.Add("Connection Lifetime", Keywords.ConnectionLifetime);
            // Registered in lower case; the case-insensitive comparer still matches "Data Source",
            // the canonical form in validKeywords.
            temp.Add("data source", Keywords.DataSource);
            temp.Add("DataSource", Keywords.DataSource);
            // An extra alias for ConnectionTimeout that is absent from validKeywords. Once
            // resolved, the setting is listed in Keys under "Connection Timeout".
            temp.Add("connect timeout", Keywords.ConnectionTimeout);
            temp.Add("Version", Keywords.Version);
            temp.Add("UTF16", Keywords.UTF16);
            temp.Add("Binary GUID", Keywords.BinaryGUID);
            temp.Add("BinaryGUID", Keywords.BinaryGUID);
            temp.Add("AutoVacuum", Keywords.AutoVacuum);
            temp.Add("Cache Size", Keywords.CacheSize);
            temp.Add("Case Sensitive Like", Keywords.CaseSensitiveLike);
            temp.Add("Count Changes", Keywords.CountChanges);
            temp.Add("Full Column Names", Keywords.FullColumnNames);
            temp.Add("Full FSync", Keywords.FullFSync);
            temp.Add("Legacy File Format", Keywords.LegacyFileFormat);
            temp.Add("Locking", Keywords.Locking);
            temp.Add("Page Size", Keywords.PageSize);
            temp.Add("Max Page Count", Keywords.MaxPageCount);
            temp.Add("Read Uncommitted", Keywords.ReadUncommitted);
            temp.Add("Short Column Names", Keywords.ShortColumnNames);
            temp.Add("Sync Mode", Keywords.SyncMode);
            temp.Add("Synchronous", Keywords.SyncMode);
            temp.Add("Temp Store", Keywords.TempStore);
            temp.Add("Temp Store Directory", Keywords.TempStoreDirectory);
            temp.Add("DateTime Format", Keywords.DateTimeFormat);
            temp.Add("DateTimeFormat", Keywords.DateTimeFormat);
            temp.Add("FailIfMissing", Keywords.FailIfMissing);
            temp.Add("ReadOnly", Keywords.ReadOnly);
            temp.Add("Attach", Keywords.Attach);
            temp.Add("Enable Load Extension", Keywords.EnableLoadExtension);
            temp.Add("EnableLoadExtension", Keywords.EnableLoadExtension);
            temp.Add("Load Extension", Keywords.LoadExtension);
            temp.Add("LoadExtension", Keywords.LoadExtension);
            temp.Add("Journal Mode", Keywords.JournalMode);
            temp.Add("JournalMode", Keywords.JournalMode);
            temp.Add("Password", Keywords.Password);
            temp.Add("Persist Security Info", Keywords.PersistSecurityInfo);
            temp.Add("Encryption", Keywords.Encryption);
            // Nine spellings resolve to EncryptionLicenseKey: three word arrangements, each under
            // three different prefixes. Only "Encryption License Key" is canonical.
            temp.Add("SQLiteCrypt License Key", Keywords.EncryptionLicenseKey);
            temp.Add("SQLiteCrypt LicenseKey", Keywords.EncryptionLicenseKey);
            temp.Add("SQLiteCryptLicenseKey", Keywords.EncryptionLicenseKey);
            temp.Add("SQLCipher License Key", Keywords.EncryptionLicenseKey);
            temp.Add("SQLCipher LicenseKey", Keywords.EncryptionLicenseKey);
            temp.Add("SQLCipherLicenseKey", Keywords.EncryptionLicenseKey);
            temp.Add("Encryption License Key", Keywords.EncryptionLicenseKey);
            temp.Add("Encryption LicenseKey", Keywords.EncryptionLicenseKey);
            temp.Add("EncryptionLicenseKey", Keywords.EncryptionLicenseKey);
            temp.Add("Enlist", Keywords.Enlist);
            temp.Add("Transaction Scope Local", Keywords.TransactionScopeLocal);
            temp.Add("Validate Connection", Keywords.ValidateConnection);
            temp.Add("ValidateConnection", Keywords.ValidateConnection);
            temp.Add("Initialization Command", Keywords.InitializationCommand);
            temp.Add("InitializationCommand", Keywords.InitializationCommand);
            temp.Add("Run Once Command", Keywords.RunOnceCommand);
            temp.Add("RunOnceCommand", Keywords.RunOnceCommand);
            temp.Add("Automatic Index", Keywords.AutomaticIndex);
            temp.Add("AutomaticIndex", Keywords.AutomaticIndex);
            temp.Add("CheckpointFullFSync", Keywords.CheckpointFullFSync);
            temp.Add("Checkpoint FullFSync", Keywords.CheckpointFullFSync);
            temp.Add("Foreign Key Constraints", Keywords.ForeignKeyConstraints);
            temp.Add("ForeignKey Constraints", Keywords.ForeignKeyConstraints);
            temp.Add("ForeignKeyConstraints", Keywords.ForeignKeyConstraints);
            temp.Add("Ignore Check Constraints", Keywords.IgnoreCheckConstraints);
            temp.Add("IgnoreCheckConstraints", Keywords.IgnoreCheckConstraints);
            temp.Add("Recursive Triggers", Keywords.RecursiveTriggers);
            temp.Add("RecursiveTriggers", Keywords.RecursiveTriggers);
            temp.Add("Reverse Unordered Selects", Keywords.ReverseUnorderedSelects);
            temp.Add("ReverseUnorderedSelects", Keywords.ReverseUnorderedSelects);
            temp.Add("Secure Delete", Keywords.SecureDelete);
            temp.Add("SecureDelete", Keywords.SecureDelete);
            temp.Add("WritableSchema", Keywords.WritableSchema);
            temp.Add("Writable Schema", Keywords.WritableSchema);
            temp.Add("CellSizeCheck", Keywords.CellSizeCheck);
            temp.Add("Cell Size Check", Keywords.CellSizeCheck);
            temp.Add("CacheSpill", Keywords.CacheSpill);
            temp.Add("Cache Spill", Keywords.CacheSpill);
            temp.Add("JournalSizeLimit", Keywords.JournalSizeLimit);
            temp.Add("Journal Size Limit", Keywords.JournalSizeLimit);
            temp.Add("Threads", Keywords.Threads);
            temp.Add("WALAutoCheckpoint", Keywords.WALAutoCheckpoint);
            temp.Add("WAL AutoCheckpoint", Keywords.WALAutoCheckpoint);
            temp.Add("WAL Auto Checkpoint", Keywords.WALAutoCheckpoint);
            temp.Add("License Key", Keywords.LicenseKey);
            temp.Add("LicenseKey", Keywords.LicenseKey);
            keywords = temp;
        }

        /// <summary>
        /// Initializes a new instance of the SQLiteConnectionStringBuilder class.
        /// </summary>
        public SQLiteConnectionStringBuilder()
            : this((string)null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the SQLiteConnectionStringBuilder class.
        /// </summary>
        public SQLiteConnectionStringBuilder(string connectionString)
        {
            // Defaults are assigned straight to the fields before any parsing, bypassing the
            // property setters, so no SetValue call happens for a default. Reset holds the same
            // value for each keyword, so a default changed here must also be changed there.
            // Otherwise Remove and Clear would bring a setting back to a different value than a
            // new builder has.
            this.pooling = true;
            this.minPoolSize = 0;
            this.maxPoolSize = 100;
            this.connectionLifetime = 0;
            this.connectionTimeout = 15;
            this.defaultCommandTimeout = 30;
            this.busyTimeout = 0;
            this.version = 3;
            this.uTF16 = false;
            this.binaryGUID = true;
            this.failIfMissing = true;
            this.readOnly = false;
            this.dataSource = "";
            this.autoVacuum = AutoVacuumMode.None;
            this.cacheSize = 2000;
            this.caseSensitiveLike = false;
            this.countChanges = true;
            this.fullColumnNames = false;
            this.fullFSync = false;
            this.legacyFileFormat = true;
            this.locking = LockingMode.Normal;
            this.pageSize = 1024;
            this.maxPageCount = 0;
            this.readUncommitted = false;
            this.shortColumnNames = false;
            this.syncMode = SynchronizationMode.Normal;
            this.tempStore = TempStoreMode.Default;
            this.tempStoreDirectory = "";
            this.dateTimeFormat = SQLiteDateFormats.ISO8601;

            this.attach = "";
            this.enableLoadExtension = false;
            this.loadExtension = "";
            this.journalMode = JournalMode.Default;

            this.password = String.Empty;
            this.persistSecurityInfo = false;
            this.encryption = EncryptionMode.None;
            this.encryptionLicenseKey = String.Empty;

            this.enlist = true;
            this.transactionScopeLocal = false;
		    this.validateConnection = false;
            // The initialization command is set through its internally named member rather than
            // its property, so, like the other defaults, it produces no SetValue call.
            this.initializationCommandInternal = "";

            this.automaticIndex = true;
            this.checkpointFullFSync = false;
            this.foreignKeyConstraints = SQLiteForeignKeyConstraints.Default;
            this.ignoreCheckConstraints = false;
            this.recursiveTriggers = false;
            this.reverseUnorderedSelects = false;
            this.secureDelete = SQLiteSecureDelete.Default;
            this.writableSchema = false;

            this.cellSizeCheck = false;
            this.cacheSpill = true;
            this.journalSizeLimit = -1;
            this.threads = 0;
            this.walAutoCheckpoint = 1000;
            
            this.licenseKey = "";

            // A null or empty string leaves the builder at its defaults. Anything else is assigned
            // to ConnectionString only after every default above is in place. The parameterless
            // constructor arrives here with null.
            if (connectionString != null && connectionString != "")
                ConnectionString = connectionString;
        }

        #region Methods 

        /// <summary>
        /// Empties the base store first, then runs Reset on every Keywords ordinal from 0 to
        /// validKeywords.Length - 1 so each typed field returns to its constructor default. Without
        /// the Reset loop, the properties and GetAt would keep reporting old values after the
        /// connection string was cleared.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            for (int i = 0; i < validKeywords.Length; ++i)
                Reset((Keywords)i);
        }

        /// <summary>
        /// Internal pass-through that lets other types in the assembly ask the base builder to drop
        /// its property descriptors. It adds no behaviour of its own.
        /// </summary>
        internal void ClearPropertyDescriptors()
        {
            base.ClearPropertyDescriptors();
        }

        /// <summary>
        /// Answers from the alias table only. True means the keyword is a recognised spelling, not
        /// that a value was ever set; for example, ContainsKey("busytimeout") is true on a new
        /// builder. The keyword is checked by Utils.CheckArgumentNull before it reaches
        /// Hashtable.ContainsKey, which throws ArgumentNullException for a null key.
        /// </summary>
        public override bool ContainsKey(string keyword)
        {
            Utils.CheckArgumentNull(keyword, "keyword");
            return keywords.ContainsKey(keyword);
        }

        /// <summary>
        /// Compares two builders. The runtime type must match exactly, so a builder of a derived
        /// type is never equivalent. With loginOnly, only three settings decide: Password by string
        /// equality, Encryption by enum value, and DataSource through Utils.Compare with its flag
        /// set to true. Otherwise the single-argument base EquivalentTo is used, and it does not
        /// receive loginOnly.
        /// </summary>
        public override bool EquivalentTo(Devart.Common.DbConnectionStringBuilder connectionStringBuilder, bool loginOnly)
        {
            if (connectionStringBuilder.GetType() != typeof(SQLiteConnectionStringBuilder))
                return false;

            SQLiteConnectionStringBuilder builder = (SQLiteConnectionStringBuilder)connectionStringBuilder;

            // Example: two builders with the same Password, Encryption and Data Source but
            // different Pooling or Cache Size are equivalent on this branch, because no other
            // setting is looked at.
            if (loginOnly)
                return Password == builder.Password && Encryption == builder.Encryption &&
                    Utils.Compare(DataSource, builder.DataSource, true);

            return base.EquivalentTo(connectionStringBuilder);
        }

        /// <summary>
        /// Reads a setting by index through its public property, so the result is the current field
        /// value (the default if it was never set), boxed. Enum settings come back as enum values,
        /// not in the integer form their setters pass to SetValue. Every Keywords member has a
        /// case, so the default branch is reached only by a value outside the declared members.
        /// </summary>
        private object GetAt(Keywords index)
        {
            switch (index)
            {
                case Keywords.ConnectionTimeout:
                    return this.ConnectionTimeout;
                case Keywords.DefaultCommandTimeout:
                    return this.DefaultCommandTimeout;
                case Keywords.BusyTimeout:
                    return this.BusyTimeout;
                case Keywords.Pooling:
                    return this.Pooling;
                case Keywords.MinPoolSize:
                    return this.MinPoolSize;
                case Keywords.MaxPoolSize:
                    return this.MaxPoolSize;
                case Keywords.ConnectionLifetime:
                    return this.ConnectionLifetime;
                case Keywords.Version:
                    return this.Version;
                case Keywords.UTF16:
                    return this.UTF16;
                case Keywords.BinaryGUID:
                    return this.BinaryGUID;
                case Keywords.DataSource:
                    return this.DataSource;
                case Keywords.AutoVacuum:
                    return this.AutoVacuum;
                case Keywords.CacheSize:
                    return this.CacheSize;
                case Keywords.CaseSensitiveLike:
                    return this.CaseSensitiveLike;
                case Keywords.FullFSync:
                    return this.FullFSync;
                case Keywords.LegacyFileFormat:
                    return this.LegacyFileFormat;
                case Keywords.Locking:
                    return this.Locking;
                case Keywords.PageSize:
                    return this.PageSize;
                case Keywords.MaxPageCount:
                    return this.MaxPageCount;
                case Keywords.ReadUncommitted:
                    return this.ReadUncommitted;
                case Keywords.SyncMode:
                    return this.Synchronous;
                case Keywords.TempStore:
                    return this.TempStore;
                case Keywords.DateTimeFormat:
                    return this.DateTimeFormat;
                case Keywords.FailIfMissing:
                    return this.FailIfMissing;
                case Keywords.ReadOnly:
                    return this.ReadOnlyDatabase;
                case Keywords.Attach:
                    return this.Attach;
                case Keywords.EnableLoadExtension:
                    return this.EnableLoadExtension;
                case Keywords.LoadExtension:
                    return this.LoadExtension;
                case Keywords.JournalMode:
                    return this.JournalMode;
                case Keywords.Password:
                    return this.Password;
                case Keywords.PersistSecurityInfo:
                    return this.PersistSecurityInfo;
                case Keywords.Encryption:
                    return this.Encryption;
                case Keywords.EncryptionLicenseKey:
                    return this.EncryptionLicenseKey;
                case Keywords.Enlist:
                    return this.Enlist;
                case Keywords.TransactionScopeLocal:
                    return this.TransactionScopeLocal;
                case Keywords.ValidateConnection:
                    return this.ValidateConnection;
                case Keywords.InitializationCommand:
                    return this.InitializationCommand;
                case Keywords.RunOnceCommand:
                    return this.RunOnceCommand;
                case Keywords.AutomaticIndex:
                    return this.AutomaticIndex;
                case Keywords.CheckpointFullFSync:
                    return this.CheckpointFullFSync;
                case Keywords.ForeignKeyConstraints:
                    return this.ForeignKeyConstraints;
                case Keywords.IgnoreCheckConstraints:
                    return this.IgnoreCheckConstraints;
                case Keywords.RecursiveTriggers:
                    return this.RecursiveTriggers;
                case Keywords.ReverseUnorderedSelects:
                    return this.ReverseUnorderedSelects;
                case Keywords.SecureDelete:
                    return this.SecureDelete;
                case Keywords.WritableSchema:
                    return this.WritableSchema;
                case Keywords.CellSizeCheck:
                    return this.CellSizeCheck; 
                case Keywords.CacheSpill:
                    return this.CacheSpill;
                case Keywords.JournalSizeLimit:
                    return this.JournalSizeLimit;
                case Keywords.Threads:
                    return this.Threads;
                case Keywords.WALAutoCheckpoint:
                    return this.WALAutoCheckpoint;
                case Keywords.CountChanges:
                    return this.CountChanges;
                case Keywords.FullColumnNames:
                    return this.FullColumnNames;
                case Keywords.ShortColumnNames:
                    return this.ShortColumnNames;
                case Keywords.TempStoreDirectory:
                    return this.TempStoreDirectory;
                case Keywords.LicenseKey:
                    return this.LicenseKey;
                default:
                    throw new NotSupportedException(Devart.Common.Res.GetString("KeywordNotSupported", validKeywords[(int)index]));
            }
        }

        /// <summary>
        /// Turns a caller's keyword into its Keywords member or throws. Both sides of the indexer
        /// use it, so an unrecognised keyword fails with NotSupportedException, and the message
        /// carries the keyword exactly as given. The keyword goes through Utils.CheckArgumentNull
        /// before the lookup.
        /// </summary>
        private Keywords GetIndex(string keyword)
        {
            Utils.CheckArgumentNull(keyword, "keyword");
            object index;
            // The table holds boxed enum members, so a successful lookup only needs an unboxing
            // cast.
            if (Devart.Common.Utils.TryGetValue(keywords, keyword, out index))
                return (Keywords)index;

            throw new NotSupportedException(Devart.Common.Res.GetString("KeywordNotSupported", keyword));
        }

        /// <summary>
        /// Removes a keyword given by any alias. The base store is addressed by the canonical name,
        /// so Remove("BusyTimeout") removes the "Busy Timeout" entry, and Reset then sets
        /// busyTimeout back to 0. An unrecognised keyword returns false without throwing, unlike
        /// the indexer.
        /// </summary>
        public override bool Remove(string keyword)
        {
            Utils.CheckArgumentNull(keyword, "keyword");
            object index; 
            if (Utils.TryGetValue(keywords, keyword, out index))
            {
                base.Remove(validKeywords[(int)index]);
                Reset((Keywords)index);
                // Returns true for any recognised keyword, whatever base.Remove reports, including
                // when the setting was never present.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Restores one field to its default. The values must match the constructor's, because
        /// Clear and Remove use this method to make a setting look as it does on a new builder. The
        /// two command settings are reset through their internally named members rather than plain
        /// fields.
        /// </summary>
        private void Reset(Keywords index)
        {
            switch (index)
            {
                case Keywords.Pooling:
                    pooling = true;
                    break;
                case Keywords.MinPoolSize:
                    minPoolSize = 0;
                    break;
                case Keywords.MaxPoolSize:
                    maxPoolSize = 100;
                    break;
                case Keywords.ConnectionLifetime:
                    connectionLifetime = 0;
                    break;
                case Keywords.ConnectionTimeout:
                    connectionTimeout = 15;
                    break;
                case Keywords.DefaultCommandTimeout:
                    defaultCommandTimeout = 30;
                    break;
                case Keywords.BusyTimeout:
                    busyTimeout = 0;
                    break;
                case Keywords.Version:
                    version = 3;
                    break;
                case Keywords.UTF16:
                    uTF16 = false;
                    break;
                case Keywords.BinaryGUID:
                    binaryGUID = true;
                    break;
                case Keywords.DataSource:
                    dataSource = "";
                    break;
                case Keywords.AutoVacuum:
                    autoVacuum = AutoVacuumMode.None;
                    break;
                case Keywords.CacheSize:
                    cacheSize = 2000;
                    break;
                case Keywords.CaseSensitiveLike:
                    caseSensitiveLike = false;
                    break;
                case Keywords.CountChanges:
                    countChanges = true;
                    break;
                case Keywords.FullColumnNames:
                    fullColumnNames = false;
                    break;
                case Keywords.FullFSync:
                    fullFSync = false;
                    break;
                case Keywords.LegacyFileFormat:
                    legacyFileFormat = true;
                    break;
                case Keywords.Locking:
                    locking = LockingMode.Normal;
                    break;
                case Keywords.PageSize:
                    pageSize = 1024;
                    break;
                case Keywords.MaxPageCount:
                    maxPageCount = 0;
                    break;
                case Keywords.ReadUncommitted:
                    readUncommitted = false;
                    break;
                case Keywords.ShortColumnNames:
                    shortColumnNames = false;
                    break;
                case Keywords.SyncMode:
                    syncMode = SynchronizationMode.Normal;
                    break;
                case Keywords.TempStore:
                    tempStore = TempStoreMode.Default;
                    break;
                case Keywords.TempStoreDirectory:
                    tempStoreDirectory = "";
                    break;
                case Keywords.DateTimeFormat:
                    dateTimeFormat = SQLiteDateFormats.ISO8601;
                    break;
                case Keywords.FailIfMissing:
                    failIfMissing = true;
                    break;
                case Keywords.ReadOnly:
                    readOnly = false;
                    break;
                case Keywords.Attach:
                    attach = String.Empty;
                    break;
                case Keywords.EnableLoadExtension:
                    enableLoadExtension = false;
                    break;
                case Keywords.LoadExtension:
                    loadExtension = "";
                    break;
                case Keywords.JournalMode:
                    journalMode = JournalMode.Default;
                    break;
                case Keywords.Password:
                    password = String.Empty;
                    break;
                case Keywords.PersistSecurityInfo:
                    persistSecurityInfo = false;
                    break;
                case Keywords.Encryption:
                    encryption = EncryptionMode.None;
                    break;
                case Keywords.EncryptionLicenseKey:
                    encryptionLicenseKey = String.Empty;
                    break;
                case Keywords.Enlist:
                    enlist = true;
                    break;
                case Keywords.TransactionScopeLocal:
                    transactionScopeLocal = false;
                    break;
                case Keywords.ValidateConnection:
                    validateConnection = false;
                    break;
                case Keywords.InitializationCommand:
                    initializationCommandInternal = "";
                    break;
                case Keywords.RunOnceCommand:
                    runOnceCommandInternal = "";
                    break;
                case Keywords.AutomaticIndex:
                    automaticIndex = true;
                    break;
                case Keywords.CheckpointFullFSync:
                    checkpointFullFSync = false;
                    break;
                case Keywords.ForeignKeyConstraints:
                    foreignKeyConstraints = SQLiteForeignKeyConstraints.Default;
                    break;
                case Keywords.IgnoreCheckConstraints:
                    ignoreCheckConstraints = false;
                    break;
                case Keywords.RecursiveTriggers:
                    recursiveTriggers = false;
                    break;
                case Keywords.ReverseUnorderedSelects:
                    reverseUnorderedSelects = false;
                    break;
                case Keywords.SecureDelete:
                    secureDelete = SQLiteSecureDelete.Default;
                    break;
                case Keywords.WritableSchema:
                    writableSchema = false;
                    break;
                case Keywords.CellSizeCheck:
                    cellSizeCheck = false;
                    break;
                case Keywords.CacheSpill:
                    cacheSpill = true;
                    break;
                case Keywords.JournalSizeLimit:
                    journalSizeLimit = -1;
                    break;
                case Keywords.Threads:
                    threads = 0;
                    break;
                case Keywords.WALAutoCheckpoint:
                    walAutoCheckpoint = 1000;
                    break;
                case Keywords.LicenseKey:
                    licenseKey = "";
                    break;
                // Reached only by a value outside the declared members, since every member has a
                // case above.
                default:
                    throw new NotSupportedException(Devart.Common.Res.GetString("KeywordNotSupported", validKeywords[(int)index]));
            }
        }

        /// <summary>
        /// Reports whether a setting should be written out. The alias is first mapped to its
        /// canonical name, so the base builder is asked about the same key the setters pass to
        /// SetValue. Example: ShouldSerialize("datasource") asks the base about "Data Source". An
        /// unknown keyword gives false instead of an exception.
        /// </summary>
        public override bool ShouldSerialize(string keyword)
        {
            Utils.CheckArgumentNull(keyword, "keyword");
            object index; 
            if (Utils.TryGetValue(keywords, keyword, out index))
                return base.ShouldSerialize(validKeywords[(int)index]);
            return false;
        }

        /// <summary>
        /// Unlike the indexer getter, an unknown keyword yields false and a null value instead of
        /// an exception. A recognised keyword always succeeds and returns the current typed value,
        /// which is the default for a setting never assigned. A true result therefore does not mean
        /// the keyword appears in the connection string.
        /// </summary>
        public override bool TryGetValue(string keyword, out object value)
        {
            object index;
            if (Utils.TryGetValue(keywords, keyword, out index))
            {
                value = GetAt((Keywords)index);
                return true;
            }
            else
            {
                value = null;
                return false;
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Reports a fixed key set: Keys always holds exactly one name per Keywords member, however
        /// many settings have been assigned. Browsable(false) hides this from property grids.
        /// </summary>
        [Browsable(false)]
        public override bool IsFixedSize
        {
            get { return true; }
        }

        /// <summary>
        /// Returns the static canonical-name array itself, in Keywords order, with one entry for
        /// each setting whether or not it was set.
        /// </summary>
        public override ICollection Keys
        {
            get { return validKeywords; }
        }

        /// <summary>
        /// Builds a new array on each call by running GetAt over every ordinal, so Values[i] is the
        /// current value of the setting named Keys[i]. Each call reads all 56 settings through
        /// their properties.
        /// </summary>
        public override ICollection Values
        {
            get 
            { 
                object[] values = new object[validKeywords.Length];
                for (int i = 0; i < validKeywords.Length; ++i)
                {
                    values[i] = GetAt((Keywords)i);
                }
                return values; 
            }
        }

        /// <summary>
        /// Indexer over any accepted alias. The getter resolves the keyword and reads through
        /// GetAt. The setter resolves it, converts the raw value to the property's type and assigns
        /// the property, so any check inside a setter (such as Version accepting only 3) also
        /// applies here.
        /// </summary>
        public override object this[string keyword]
        {
            get
            {
                Keywords index = GetIndex(keyword);
                return GetAt(index);
            }
            set
            {
                // A null value means removal: the switch is skipped and Remove(keyword) restores
                // the default. GetIndex is not called on this path, so assigning null to an
                // unknown keyword does not throw; Remove simply returns false.
                if (value != null)
                {
                    // Each case converts with the helper that matches the property type. Plain
                    // settings use ConvertToBoolean, ConvertToInt32 or ConvertToString from
                    // DbConnectionStringUtil, and enum settings use this class's ConvertTo*
                    // parsers, so "wal" or "6" becomes JournalMode.WAL. Every case returns, so the
                    // Remove after the switch runs only for null.
                    switch (GetIndex(keyword))
                    {
                        case Keywords.Pooling:
                            Pooling = DbConnectionStringUtil.ConvertToBoolean(value);
                            return;
                        case Keywords.MinPoolSize:
                            MinPoolSize = DbConnectionStringUtil.ConvertToInt32(value);
                            return;
                        case Keywords.MaxPoolSize:
                            MaxPoolSize = DbConnectionStringUtil.ConvertToInt32(value);
                            return;
                        case Keywords.ConnectionLifetime:
                            ConnectionLifetime = DbConnectionStringUtil.ConvertToInt32(value);
                            return;
                        case Keywords.ConnectionTimeout:
                            ConnectionTimeout = DbConnectionStringUtil.ConvertToInt32(value);
                            return;
                        case Keywords.DefaultCommandTimeout:
                            DefaultCommandTimeout = DbConnectionStringUtil.ConvertToInt32(value);
                            return;
                        case Keywords.BusyTimeout:
                            BusyTimeout = DbConnectionStringUtil.ConvertToInt32(value);
                            return;
                        case Keywords.Version:
                            Version = DbConnectionStringUtil.ConvertToInt32(value);
                            return;
                        case Keywords.UTF16:
                            UTF16 = DbConnectionStringUtil.ConvertToBoolean(value);
                            return;
                        case Keywords.BinaryGUID:
                            BinaryGUID = DbConnectionStringUtil.ConvertToBoolean(value);
                            return;
                        case Keywords.DataSource:
                            DataSource = DbConnectionStringUtil.ConvertToString(value);
                            return;
                        case Keywords.AutoVacuum:
                            AutoVacuum = ConvertToAutoVacuumMode(value);
                            return;
                        case Keywords.CacheSize:
                            CacheSize = DbConnectionStringUtil.ConvertToInt32(value);
                            return;
                        case Keywords.CaseSensitiveLike:
                            CaseSensitiveLike = DbConnectionStringUtil.ConvertToBoolean(value);
                            return;
                        case Keywords.FullFSync:
                            FullFSync = DbConnectionStringUtil.ConvertToBoolean(value);
                            return;
                        case Keywords.LegacyFileFormat:
                            LegacyFileFormat = DbConnectionStringUtil.ConvertToBoolean(value);
                            return;
                        case Keywords.Locking:
                            Locking = ConvertToLockingMode(value);
                            return;
                        case Keywords.PageSize:
                            PageSize = DbConnectionStringUtil.ConvertToInt32(value);
                            return;
                        case Keywords.MaxPageCount:
                            MaxPageCount = DbConnectionStringUtil.ConvertToInt32(value);
                            return;
                        case Keywords.ReadUncommitted:
                            ReadUncommitted = DbConnectionStringUtil.ConvertToBoolean(value);
                            return;
                        case Keywords.SyncMode:
                            Synchronous = ConvertToSynchronizationMode(value);
                            return;
                        case Keywords.TempStore:
                            TempStore = ConvertToTempStoreMode(value);
                            return;
                        case Keywords.DateTimeFormat:
                            DateTimeFormat = ConvertToSQLiteDateFormats(value);
                            return;
                        case Keywords.FailIfMissing:
                            FailIfMissing = DbConnectionStringUtil.ConvertToBoolean(value);
                            return;
                        case Keywords.ReadOnly:
                            ReadOnlyDatabase = DbConnectionStringUtil.ConvertToBoolean(value);
                            return;
                        case Keywords.Attach:
                            Attach = DbConnectionStringUtil.ConvertToString(value);
                            return;
                        case Keywords.EnableLoadExtension:
                            EnableLoadExtension = DbConnectionStringUtil.ConvertToBoolean(value);
                            return;
                        case Keywords.LoadExtension:
                            LoadExtension = DbConnectionStringUtil.ConvertToString(value);
                            return;
                        case Keywords.JournalMode:
                            JournalMode = ConvertToJournalMode(value);
                            return;
                        case Keywords.Password:
                            Password = DbConnectionStringUtil.ConvertToString(value);
                            return;
                        case Keywords.PersistSecurityInfo:
                            PersistSecurityInfo = DbConnectionStringUtil.ConvertToBoolean(value);
                            return;
                        case Keywords.Encryption:
                            Encryption = ConvertToEncryptionMode(value);
                            return;                        
                        case Keywords.EncryptionLicenseKey:
                            EncryptionLicenseKey = DbConnectionStringUtil.ConvertToString(value);
                            return;
                        case Keywords.Enlist:
                            Enlist = DbConnectionStringUtil.ConvertToBoolean(value);
                            return;
                        case Keywords.TransactionScopeLocal:
                            TransactionScopeLocal = DbConnectionStringUtil.ConvertToBoolean(value);
                            return;
                        case Keywords.ValidateConnection:
                            ValidateConnection = DbConnectionStringUtil.ConvertToBoolean(value);
                            return;
                        case Keywords.InitializationCommand:
                            InitializationCommand = DbConnectionStringUtil.ConvertToString(value);
                            return;
                        case Keywords.RunOnceCommand:
                            RunOnceCommand = DbConnectionStringUtil.ConvertToString(value);
                            return;
                        case Keywords.AutomaticIndex:
                            AutomaticIndex = DbConnectionStringUtil.ConvertToBoolean(value);
                            return;
                        case Keywords.CheckpointFullFSync:
                            CheckpointFullFSync = DbConnectionStringUtil.ConvertToBoolean(value);
                            return;
                        case Keywords.ForeignKeyConstraints:
                            ForeignKeyConstraints = ConvertToForeignKeyConstraints(value);
                            return;
                        case Keywords.IgnoreCheckConstraints:
                            IgnoreCheckConstraints = DbConnectionStringUtil.ConvertToBoolean(value);
                            return;
                        case Keywords.RecursiveTriggers:
                            RecursiveTriggers = DbConnectionStringUtil.ConvertToBoolean(value);
                            return;
                        case Keywords.ReverseUnorderedSelects:
                            ReverseUnorderedSelects = DbConnectionStringUtil.ConvertToBoolean(value);
                            return;
                        case Keywords.SecureDelete:
                            SecureDelete = ConvertToSecureDelete(value);
                            return;
                        case Keywords.WritableSchema:
                            WritableSchema = DbConnectionStringUtil.ConvertToBoolean(value);
                            return;
                        case Keywords.CellSizeCheck:
                            CellSizeCheck = DbConnectionStringUtil.ConvertToBoolean(value);
                            return;
                        case Keywords.CacheSpill:
                            CacheSpill = DbConnectionStringUtil.ConvertToBoolean(value);
                            return;
                        case Keywords.JournalSizeLimit:
                            JournalSizeLimit = DbConnectionStringUtil.ConvertToInt32(value);
                            return;
                        case Keywords.Threads:
                            Threads = DbConnectionStringUtil.ConvertToInt32(value);
                            return;
                        case Keywords.WALAutoCheckpoint:
                            WALAutoCheckpoint = DbConnectionStringUtil.ConvertToInt32(value);
                            return;
                        case Keywords.CountChanges:
                            CountChanges = DbConnectionStringUtil.ConvertToBoolean(value);
                            return;
                        case Keywords.FullColumnNames:
                            FullColumnNames = DbConnectionStringUtil.ConvertToBoolean(value);
                            return;
                        case Keywords.ShortColumnNames:
                            ShortColumnNames = DbConnectionStringUtil.ConvertToBoolean(value);
                            return;
                        case Keywords.TempStoreDirectory:
                            TempStoreDirectory = DbConnectionStringUtil.ConvertToString(value);
                            return;
                        case Keywords.LicenseKey:
                            LicenseKey = DbConnectionStringUtil.ConvertToString(value);
                            return;
                        // Not reached for a resolved keyword, because GetIndex only returns
                        // declared members and each of them has a case.
                        default:
                            throw new NotSupportedException(Devart.Common.Res.GetString("KeywordNotSupported", keyword));
                    }
                }
                Remove(keyword);
            }
        }

        /// <summary>
        /// Parses a DateTime Format value. A value already of the enum type is returned unchanged.
        /// Anything else goes through DbConnectionStringUtil.ConvertToString and is lower-cased, so
        /// matching ignores case. Example: "Ticks" becomes "ticks" and yields
        /// SQLiteDateFormats.Ticks, and "" yields ISO8601. Any other text throws ArgumentException
        /// with the InvalidDateTimeFormat resource message.
        /// </summary>
        internal static SQLiteDateFormats ConvertToSQLiteDateFormats(object value)
        {
            // A boxed enum value, as passed by code that assigns the enum itself through the
            // indexer, skips the text path entirely.
            if (value is SQLiteDateFormats)
            {
                return (SQLiteDateFormats)value;
            }

            SQLiteDateFormats result;
            // Lower-casing with the invariant culture keeps matching independent of the current
            // culture. Under cultures with special casing rules, such as Turkish dotted and
            // dotless i, culture-sensitive lower-casing can produce text that matches none of the
            // cases.
            switch (DbConnectionStringUtil.ConvertToString(value).ToLower(CultureInfo.InvariantCulture))
            {
                // An empty string selects the same value as "default", so an empty value keeps
                // ISO8601.
                case "":                
                case "iso8601":
                case "default":
                case "0":
                    result = SQLiteDateFormats.ISO8601;
                    break;
                case "1":
                case "ticks":
                    result = SQLiteDateFormats.Ticks;
                    break;
                default:
                    throw new ArgumentException(Devart.Common.Res.GetString("InvalidDateTimeFormat"));
            }
            return result;
        }

        /// <summary>
        /// Same pattern for Temp Store: an enum value passes through, and anything else is matched
        /// as lower-cased text. "", "0" and "default" give Default; "1" or "file" give File; "2" or
        /// "memory" give Memory. Anything else throws ArgumentException.
        /// </summary>
        internal static TempStoreMode ConvertToTempStoreMode(object value)
        {
            if (value is TempStoreMode)
            {
                return (TempStoreMode)value;
            }

            TempStoreMode result;
            switch (DbConnectionStringUtil.ConvertToString(value).ToLower(CultureInfo.InvariantCulture))
            {
                case "":
                case "0":
                case "default":
                    result = TempStoreMode.Default;
                    break;
                case "1":
                case "file":
                    result = TempStoreMode.File;
                    break;
                case "2":
                case "memory":
                    result = TempStoreMode.Memory;
                    break;
                default:
                    throw new ArgumentException(Devart.Common.Res.GetString("InvalidTempStore"));
            }
            return result;
        }

        /// <summary>
        /// Journal Mode parser with seven outcomes, each reachable by a name or by a digit from 0
        /// to 6, and "" also gives Default. Example: "Truncate" is lowered to "truncate" and gives
        /// JournalMode.Truncate, and so does "2". Unrecognised text throws ArgumentException.
        /// </summary>
        internal static JournalMode ConvertToJournalMode(object value)
        {
            if (value is JournalMode)
            {
                return (JournalMode)value;
            }

            JournalMode result;
            switch (DbConnectionStringUtil.ConvertToString(value).ToLower(CultureInfo.InvariantCulture))
            {
                case "":
                case "0":
                case "default":
                    result = JournalMode.Default;
                    break;
                case "1":
                case "delete":
                    result = JournalMode.Delete;
                    break;
                case "2":
                case "truncate":
                    result = JournalMode.Truncate;
                    break;
                case "3":
                case "persist":
                    result = JournalMode.Persist;
                    break;
                case "4":
                case "memory":
                    result = JournalMode.Memory;
                    break;
                case "5":
                case "off":
                    result = JournalMode.Off;
                    break;
                case "6":
                // Because the input is lower-cased first, "WAL", "Wal" and "wal" all reach this
                // case.
                case "wal":
                    result = JournalMode.WAL;
                    break;
                default:
                    throw new ArgumentException(Devart.Common.Res.GetString("InvalidTempStore"));
            }
            return result;
        }

        /// <summary>
        /// Encryption parser. "", "0" and "none" give None, and each other mode has one name plus
        /// one digit string from "1" to "11". Names are compared after lower-casing, so "AES256"
        /// and "aes256" both give AES256. Multi-digit values such as "10" are matched as whole
        /// strings, not parsed as numbers, so "010" or " 10" with a leading space throws
        /// ArgumentException.
        /// </summary>
        internal static EncryptionMode ConvertToEncryptionMode(object value)
        {
            if (value is EncryptionMode)
            {
                return (EncryptionMode)value;
            }

            EncryptionMode result;
            switch (DbConnectionStringUtil.ConvertToString(value).ToLower(CultureInfo.InvariantCulture))
            {
                case "":
                case "0":
                case "none":
                    result = EncryptionMode.None;
                    break;
                case "1":
                case "aes128":
                    result = EncryptionMode.AES128;
                    break;
                case "2":
                case "aes192":
                    result = EncryptionMode.AES192;
                    break;
                case "3":
                case "aes256":
                    result = EncryptionMode.AES256;
                    break;
                case "4":
                case "blowfish":
                    result = EncryptionMode.Blowfish;
                    break;
                case "5":
                case "cast128":
                    result = EncryptionMode.Cast128;
                    break;
                case "6":
                case "rc4":
                    result = EncryptionMode.RC4;
                    break;
                case "7":
                case "tripledes":
                    result = EncryptionMode.TripleDES;
                    break;
                case "8":
                case "see":
                    result = EncryptionMode.SEE;
                    break;
                case "9":
                case "cerod":
                    result = EncryptionMode.CEROD;
                    break;
                case "10":
                case "sqlitecrypt":
                    result = EncryptionMode.SQLiteCrypt;
                    break;
                case "11":
                case "sqlcipher":
                    result = EncryptionMode.SQLCipher;
                    break;
                default:
                    throw new ArgumentException(Devart.Common.Res.GetString("InvalidEncryption"));
            }
            return result;
        }

        /// <summary>
        /// Synchronous parser. The digits do not follow the order of the cases: "0" is Off, while
        /// "" and "1" are Normal, "2" is Full and "3" is Extra. Unrecognised text throws
        /// ArgumentException.
        /// </summary>
        internal static SynchronizationMode ConvertToSynchronizationMode(object value)
        {
            if (value is SynchronizationMode)
            {
                return (SynchronizationMode)value;
            }

            SynchronizationMode result;
            switch (DbConnectionStringUtil.ConvertToString(value).ToLower(CultureInfo.InvariantCulture))
            {
                // Empty text selects Normal, the same value the constructor uses, so an empty
                // value does not switch synchronisation off.
                case "":
                case "1":
                case "normal":
                    result = SynchronizationMode.Normal;
                    break;
                case "2":
                case "full":
                    result = SynchronizationMode.Full;
                    break;
                case "3":
                case "extra":
                    result = SynchronizationMode.Extra;
                    break;
                case "0":
                case "off":
                    result = SynchronizationMode.Off;
                    break;
                default:
                    throw new ArgumentException(Devart.Common.Res.GetString("InvalidSynchronous"));
            }
            return result;
        }

        /// <summary>
        /// Foreign Key Constraints parser with three states. Default is reached only by "" or
        /// "default"; no digit selects it, because "1" and "0" belong to On and Off. Example: "ON"
        /// is lowered to "on" and gives On.
        /// </summary>
        internal static SQLiteForeignKeyConstraints ConvertToForeignKeyConstraints(object value)
        {
            if (value is SQLiteForeignKeyConstraints)
            {
                return (SQLiteForeignKeyConstraints)value;
            }

            SQLiteForeignKeyConstraints result;
            switch (DbConnectionStringUtil.ConvertToString(value).ToLower(CultureInfo.InvariantCulture))
            {
                case "":
                case "default":
                    result = SQLiteForeignKeyConstraints.Default;
                    break;
                case "1":
                case "on":
                    result = SQLiteForeignKeyConstraints.On;
                    break;
                case "0":
                case "off":
                    result = SQLiteForeignKeyConstraints.Off;
                    break;
                default:
                    throw new ArgumentException(Devart.Common.Res.GetString("InvalidForeignKeyConstraints"));
            }
            return result;
        }

        /// <summary>
        /// Secure Delete parser. Besides names and digits it accepts "true" and "false", so True or
        /// False written as text maps to On or Off after lower-casing. "" and "default" give
        /// Default, and anything else throws ArgumentException.
        /// </summary>
        internal static SQLiteSecureDelete ConvertToSecureDelete(object value)
        {
            if (value is SQLiteSecureDelete)
            {
                return (SQLiteSecureDelete)value;
            }

            SQLiteSecureDelete result;
            switch (DbConnectionStringUtil.ConvertToString(value).ToLower(CultureInfo.InvariantCulture))
            {
                case "":
                case "default":
                    result = SQLiteSecureDelete.Default;
                    break;
                case "true":
                case "1":
                case "on":
                    result = SQLiteSecureDelete.On;
                    break;
                case "false":
                case "0":
                case "off":
                    result = SQLiteSecureDelete.Off;
                    break;
                default:
                    throw new ArgumentException(Devart.Common.Res.GetString("InvalidSecureDelete"));
            }
            return result;
        }

        /// <summary>
        /// Locking parser: "", "0" and "normal" give Normal; "1" and "exclusive" give Exclusive;
        /// other text throws ArgumentException.
        /// </summary>
        internal static LockingMode ConvertToLockingMode(object value)
        {
            if (value is LockingMode)
            {
                return (LockingMode)value;
            }

            LockingMode result;
            switch (DbConnectionStringUtil.ConvertToString(value).ToLower(CultureInfo.InvariantCulture))
            {
                case "":
                case "0":
                case "normal":
                    result = LockingMode.Normal;
                    break;
                case "1":
                case "exclusive":
                    result = LockingMode.Exclusive;
                    break;
                default:
                    throw new ArgumentException(Devart.Common.Res.GetString("InvalidLocking"));
            }
            return result;
        }

        /// <summary>
        /// AutoVacuum parser: "", "0" and "none" give None; "1" and "full" give Full; "2" and
        /// "incremental" give Incremental. Other text throws ArgumentException.
        /// </summary>
        internal static AutoVacuumMode ConvertToAutoVacuumMode(object value)
        {
            if (value is AutoVacuumMode)
            {
                return (AutoVacuumMode)value;
            }

            AutoVacuumMode result;
            switch (DbConnectionStringUtil.ConvertToString(value).ToLower(CultureInfo.InvariantCulture))
            {
                case "":
                case "0":
                case "none":
                    result = AutoVacuumMode.None;
                    break;
                case "1":
                case "full":
                    result = AutoVacuumMode.Full;
                    break;
                case "2":
                case "incremental":
                    result = AutoVacuumMode.Incremental;
                    break;
                default:
                    throw new ArgumentException(Devart.Common.Res.GetString("InvalidAutoVacuum"));
            }

            return result;
        }

        /// <summary>
        /// Gives the display name for a date format. Each name is a mixed-case form of a string
        /// that ConvertToSQLiteDateFormats accepts, so the output parses back to the same value. An
        /// undeclared enum value throws ArgumentException.
        /// </summary>
        internal static string SQLiteDateFormatsToString(SQLiteDateFormats value)
        {
            switch (value)
            {
                case SQLiteDateFormats.ISO8601:
                    return "ISO8601";
                case SQLiteDateFormats.Ticks:
                    return "Ticks";
                default:
                    throw new ArgumentException(Devart.Common.Res.GetString("InvalidDateTimeFormat"));
            }
        }

        /// <summary>
        /// Display name for a temp store mode. Each output lower-cases to a name that
        /// ConvertToTempStoreMode accepts, so the two methods round-trip.
        /// </summary>
        internal static string TempStoreModeToString(TempStoreMode value)
        {
            switch (value)
            {
                case TempStoreMode.Default:
                    return "Default";
                case TempStoreMode.File:
                    return "File";
                case TempStoreMode.Memory:
                    return "Memory";
                default:
                    throw new ArgumentException(Devart.Common.Res.GetString("InvalidTempStore"));
            }
        }

        /// <summary>
        /// Display name for a journal mode, the inverse of the name cases in ConvertToJournalMode:
        /// "WAL" lower-cases to "wal" and parses back to JournalMode.WAL. An undeclared value
        /// throws ArgumentException.
        /// </summary>
        internal static string JournalModeToString(JournalMode value)
        {
            switch (value)
            {
                case JournalMode.Default:
                    return "Default";
                case JournalMode.Delete:
                    return "Delete";
                case JournalMode.Truncate:
                    return "Truncate";
                case JournalMode.Persist:
                    return "Persist";
                case JournalMode.Memory:
                    return "Memory";
                case JournalMode.Off:
                    return "Off";
                case JournalMode.WAL:
                    return "WAL";
                default:
                    throw new ArgumentException(Devart.Common.Res.GetString("InvalidTempStore"));
            }
        }

        /// <summary>
        /// Display name for a synchronous mode. The order of the cases does not matter here, since
        /// each branch returns directly, and every output parses back through
        /// ConvertToSynchronizationMode.
        /// </summary>
        internal static string SynchronizationModeToString(SynchronizationMode value)
        {
            switch (value)
            {
                case SynchronizationMode.Full:
                    return "Full";
                case SynchronizationMode.Normal:
                    return "Normal";
                case SynchronizationMode.Extra:
                    return "Extra";
                case SynchronizationMode.Off:
                    return "Off";
                default:
                    throw new ArgumentException(Devart.Common.Res.GetString("InvalidSynchronous"));
            }
        }

        /// <summary>
        /// Display name for a locking mode; "Exclusive" and "Normal" lower-case to names the
        /// locking parser accepts.
        /// </summary>
        internal static string LockingModeToString(LockingMode value)
        {
            switch (value)
            {
                case LockingMode.Exclusive:
                    return "Exclusive";
                case LockingMode.Normal:
                    return "Normal";
                default:
                    throw new ArgumentException(Devart.Common.Res.GetString("InvalidLocking"));
            }
        }

        /// <summary>
        /// Display name for each of the twelve encryption modes. Every output lower-cases to the
        /// name case for the same mode in ConvertToEncryptionMode, for example "TripleDES" to
        /// "tripledes".
        /// </summary>
        internal static string EncryptionModeToString(EncryptionMode value)
        {
            switch (value)
            {
                case EncryptionMode.None:
                    return "None";
                case EncryptionMode.AES128:
                    return "AES128";
                case EncryptionMode.AES192:
                    return "AES192";
                case EncryptionMode.AES256:
                    return "AES256";
                case EncryptionMode.Blowfish:
                    return "Blowfish";
                case EncryptionMode.Cast128:
                    return "Cast128";
                case EncryptionMode.RC4:
                    return "RC4";
                case EncryptionMode.TripleDES:
                    return "TripleDES";
                case EncryptionMode.SEE:
                    return "SEE";
                case EncryptionMode.CEROD:
                    return "CEROD";
                case EncryptionMode.SQLiteCrypt:
                    return "SQLiteCrypt";
                case EncryptionMode.SQLCipher:
                    return "SQLCipher";
                default:
                    throw new ArgumentException(Devart.Common.Res.GetString("InvalidEncryption"));
            }
        }

        /// <summary>
        /// Display name for an auto-vacuum mode; the three outputs lower-case to the names the
        /// AutoVacuum parser accepts.
        /// </summary>
        internal static string AutoVacuumModeToString(AutoVacuumMode value)
        {
            switch (value)
            {
                case AutoVacuumMode.None:
                    return "None";
                case AutoVacuumMode.Incremental:
                    return "Incremental";
                case AutoVacuumMode.Full:
                    return "Full";
                default:
                    throw new ArgumentException(Devart.Common.Res.GetString("InvalidAutoVacuum"));
            }
        }

        /// <summary>
        /// Display name for the three foreign key states; "Default", "On" and "Off" parse back to
        /// the same member.
        /// </summary>
        internal static string ForeignKeyConstraintsToString(SQLiteForeignKeyConstraints value)
        {
            switch (value)
            {
                case SQLiteForeignKeyConstraints.Default:
                    return "Default";
                case SQLiteForeignKeyConstraints.On:
                    return "On";
                case SQLiteForeignKeyConstraints.Off:
                    return "Off";
                default:
                    throw new ArgumentException(Devart.Common.Res.GetString("InvalidForeignKeyConstraints"));
            }
        }

        /// <summary>
        /// Display text for a secure delete setting. On and Off are written as boolean words, which
        /// ConvertToSecureDelete accepts after lower-casing, so the output parses back to the same
        /// member.
        /// </summary>
        internal static string SecureDeleteToString(SQLiteSecureDelete value)
        {
            switch (value)
            {
                case SQLiteSecureDelete.Default:
                    return "Default";
                case SQLiteSecureDelete.On:
                    return "True";
                case SQLiteSecureDelete.Off:
                    return "false";
                default:
                    throw new ArgumentException(Devart.Common.Res.GetString("InvalidSecureDelete"));
            }
        }

        /// <summary>
        /// The attributes place the setting in a property-grid category with a display name and a
        /// resource description, and RefreshProperties.All makes a property grid re-read every
        /// property after a change. The properties that follow use the same pattern. The setter
        /// passes the canonical keyword and the new value to SetValue first and only then updates
        /// the field, so an exception from SetValue leaves the field unchanged.
        /// </summary>
        [Category("Pooling"), 
        DisplayName("Pooling"), 
        ResDescription("DbConnectionString_Pooling"),
        RefreshProperties(RefreshProperties.All)]
        public bool Pooling
        {
            get { return pooling; }
            set 
            { 
                SetValue("Pooling", value);
                pooling = value;
            }
        }

        /// <summary>
        /// Defaults to 0 in both the constructor and Reset; Max Pool Size below defaults to 100.
        /// </summary>
        [Category("Pooling"), 
        DisplayName("Min Pool Size"), 
        ResDescription("DbConnectionString_MinPoolSize"),
        RefreshProperties(RefreshProperties.All)]
        public int MinPoolSize
        {
            get { return minPoolSize; }
            set 
            { 
                SetValue("Min Pool Size", value);
                minPoolSize = value;
            }
        }

        [Category("Pooling"), 
        DisplayName("Max Pool Size"), 
        ResDescription("DbConnectionString_MaxPoolSize"),
        RefreshProperties(RefreshProperties.All)]
        public int MaxPoolSize
        {
            get { return maxPoolSize; }
            set 
            { 
                SetValue("Max Pool Size", value);
                maxPoolSize = value;
            }
        }

        /// <summary>
        /// Defaults to 0 in both the constructor and Reset.
        /// </summary>
        [Category("Pooling"), 
        DisplayName("Connection Lifetime"), 
        ResDescription("DbConnectionString_ConnectionLifetime"),
        RefreshProperties(RefreshProperties.All)]
        public int ConnectionLifetime
        {
            get { return connectionLifetime; }
            set 
            { 
                SetValue("Connection Lifetime", value);
                connectionLifetime = value;
            }
        }


        /// <summary>
        /// Defaults to 15. The same setting is also reached through the alias "connect timeout".
        /// </summary>
        [Category("Initialization"), 
        DisplayName("Connection Timeout"), 
        ResDescription("DbConnectionString_ConnectionTimeout"),
        RefreshProperties(RefreshProperties.All)]
        public int ConnectionTimeout
        {
            get { return connectionTimeout; }
            set 
            { 
                SetValue("Connection Timeout", value);
                connectionTimeout = value;
            }
        }

        /// <summary>
        /// Defaults to 30 in both the constructor and Reset.
        /// </summary>
        [Category("Initialization"), 
        DisplayName("Default Command Timeout"), 
        ResDescription("DbConnectionString_DefaultCommandTimeout"),
        RefreshProperties(RefreshProperties.All)]
        public int DefaultCommandTimeout
        {
            get { return defaultCommandTimeout; }
            set 
            { 
                SetValue("Default Command Timeout", value);
                defaultCommandTimeout = value;
            }
        }

        /// <summary>
        /// Defaults to 0. The keyword also resolves from the joined spelling "BusyTimeout".
        /// </summary>
        [Category("Initialization"), 
        DisplayName("Busy Timeout"), 
        ResDescription("SQLiteConnectionString_BusyTimeout"),
        RefreshProperties(RefreshProperties.All)]
        public int BusyTimeout
        {
            get { return busyTimeout; }
            set 
            { 
                SetValue("Busy Timeout", value);
                busyTimeout = value;
            }
        }

        /// <summary>
        /// Unlike the setters around it, this one checks its value. Anything other than 3 throws
        /// NotSupportedException before SetValue is called, so neither the stored entry nor the
        /// field changes. Through the indexer, "Version=2" fails in the same way after
        /// ConvertToInt32.
        /// </summary>
        [Category("Initialization"), 
        DisplayName("Version"), 
        ResDescription("SQLiteConnectionString_Version"),
        RefreshProperties(RefreshProperties.All)]
        public int Version
        {
            get { return version; }
            set
            {
                if (value != 3)
                    throw new NotSupportedException();

                SetValue("Version", value);
                version = value;
            }
        }

        /// <summary>
        /// Defaults to false in both the constructor and Reset.
        /// </summary>
        [Category("Initialization"), 
        DisplayName("UTF16"), 
        ResDescription("SQLiteConnection_UTF16"),
        RefreshProperties(RefreshProperties.All)]
        public bool UTF16
        {
            get { return uTF16; }
            set
            {
                SetValue("UTF16", value);
                uTF16 = value;
            }
        }

        /// <summary>
        /// Stores the attach text as given; the constructor default and the Reset value are both
        /// empty.
        /// </summary>
        [Category("Initialization"), 
        DisplayName("Attach"), 
        ResDescription("SQLiteConnectionString_Attach"),
        RefreshProperties(RefreshProperties.All)]
        public string Attach
        {
            get { return attach; }
            set 
            { 
                SetValue("Attach", value);
                attach = value;
            }
        }

        /// <summary>
        /// Defaults to false and also resolves from "EnableLoadExtension".
        /// </summary>
        [Category("Initialization"), 
        DisplayName("Enable Load Extension"), 
        ResDescription("SQLiteConnectionString_EnableLoadExtension"),
        RefreshProperties(RefreshProperties.All)]
        public bool EnableLoadExtension
        {
            get { return enableLoadExtension; }
            set
            {
                SetValue("Enable Load Extension", value);
                enableLoadExtension = value;
            }
        }

        /// <summary>
        /// Defaults to an empty string and also resolves from "LoadExtension".
        /// </summary>
        [Category("Initialization"), 
        DisplayName("Load Extension"), 
        ResDescription("SQLiteConnectionString_LoadExtension"),
        RefreshProperties(RefreshProperties.All)]
        public string LoadExtension
        {
            get { return loadExtension; }
            set 
            { 
                SetValue("Load Extension", value);
                loadExtension = value;
            }
        }

        /// <summary>
        /// Enum settings give SetValue the integer value of the enum rather than the enum itself,
        /// while the field keeps the typed value. The property and GetAt therefore return a
        /// JournalMode, and the integer form is what goes to SetValue. ConvertToJournalMode accepts
        /// digit strings as well as names.
        /// </summary>
        [Category("Initialization"),
        DisplayName("Journal Mode"),
        ResDescription("SQLiteConnectionString_JournalMode"),
        RefreshProperties(RefreshProperties.All)]
        public JournalMode JournalMode
        {
            get { return journalMode; }
            set
            {
                SetValue("Journal Mode", (int)value);
                journalMode = value;
            }
        }

        /// <summary>
        /// Defaults to true in both the constructor and Reset, and also resolves from "BinaryGUID".
        /// </summary>
        [Category("Initialization"), 
        DisplayName("Binary GUID"), 
        ResDescription("SQLiteConnectionString_BinaryGUID"),
        RefreshProperties(RefreshProperties.All)]
        public bool BinaryGUID
        {
            get { return binaryGUID; }
            set
            {
                SetValue("Binary GUID", value);
                binaryGUID = value;
            }
        }

        /// <summary>
        /// Defaults to true in both the constructor and Reset.
        /// </summary>
        [Category("Initialization"), 
        DisplayName("FailIfMissing"), 
        ResDescription("SQLiteConnectionString_FailIfMissing"),
        RefreshProperties(RefreshProperties.All)]
        public bool FailIfMissing
        {
            get { return failIfMissing; }
            set
            {
                SetValue("FailIfMissing", value);
                failIfMissing = value;
            }
        }

        /// <summary>
        /// Exposed as ReadOnlyDatabase but resolved and passed to SetValue under the keyword
        /// "ReadOnly", so this["ReadOnly"] and this property read the same field.
        /// </summary>
        [Category("Initialization"), 
        DisplayName("ReadOnly"), 
        ResDescription("SQLiteConnectionString_ReadOnly"),
        RefreshProperties(RefreshProperties.All)]
        public bool ReadOnlyDatabase
        {
            get { return readOnly; }
            set
            {
                SetValue("ReadOnly", value);
                readOnly = value;
            }
        }

        /// <summary>
        /// The only property in the Source category. A null assigned through this property goes to
        /// SetValue and the field as it is, whereas the indexer turns null into a Remove that
        /// restores the empty default.
        /// </summary>
        [Category("Source"), 
        DisplayName("Data Source"), 
        ResDescription("SQLiteConnection_DataSource"),
        RefreshProperties(RefreshProperties.All)]
        public string DataSource
        {
            get { return dataSource; }
            set 
            { 
                SetValue("Data Source", value);
                dataSource = value;
            }
        }

        /// <summary>
        /// Passed to SetValue as an integer, like the other enum settings; defaults to
        /// AutoVacuumMode.None.
        /// </summary>
        [Category("Initialization"), 
        DisplayName("AutoVacuum"), 
        ResDescription("SQLiteConnectionString_AutoVacuum"),
        RefreshProperties(RefreshProperties.All)]
        public AutoVacuumMode AutoVacuum
        {
            get { return autoVacuum; }
            set 
            { 
                SetValue("AutoVacuum", (int)value);
                autoVacuum = value;
            }
        }

        /// <summary>
        /// Defaults to 2000 in both the constructor and Reset.
        /// </summary>
        [Category("Initialization"), 
        DisplayName("Cache Size"), 
        ResDescription("SQLiteConnectionString_CacheSize"),
        RefreshProperties(RefreshProperties.All)]
        public int CacheSize
        {
            get { return cacheSize; }
            set 
            { 
                SetValue("Cache Size", value);
                cacheSize = value;
            }
        }

        [Category("Initialization"), 
        DisplayName("Case Sensitive Like"), 
        ResDescription("SQLiteConnectionString_CaseSensitiveLike"),
        RefreshProperties(RefreshProperties.All)]
        public bool CaseSensitiveLike
        {
            get { return caseSensitiveLike; }
            set 
            { 
                SetValue("Case Sensitive Like", value);
                caseSensitiveLike = value;
            }
        }

        /// <summary>
        /// Marked obsolete and hidden from property grids, but still reachable by keyword, because
        /// the indexer and GetAt call this property. Defaults to true.
        /// </summary>
        [Category("Initialization"), 
        DisplayName("Count Changes"), 
        ResDescription("SQLiteConnectionString_CountChanges"),
        Obsolete("Pragma count_changes is obsolete."),
        Browsable(false),
        RefreshProperties(RefreshProperties.All)]
        public bool CountChanges
        {
            get { return countChanges; }
            set 
            { 
                SetValue("Count Changes", value);
                countChanges = value;
            }
        }

        /// <summary>
        /// Obsolete and hidden like Count Changes, but still settable through the indexer; defaults
        /// to false.
        /// </summary>
        [Category("Initialization"), 
        DisplayName("Full Column Names"), 
        ResDescription("SQLiteConnectionString_FullColumnNames"),
        Obsolete("Pragma full_column_names is obsolete."),
        Browsable(false),
        RefreshProperties(RefreshProperties.All)]
        public bool FullColumnNames
        {
            get { return fullColumnNames; }
            set 
            { 
                SetValue("Full Column Names", value);
                fullColumnNames = value;
            }
        }

        [Category("Initialization"), 
        DisplayName("Full FSync"), 
        ResDescription("SQLiteConnectionString_FullFSync"),
        RefreshProperties(RefreshProperties.All)]
        public bool FullFSync
        {
            get { return fullFSync; }
            set 
            { 
                SetValue("Full FSync", value);
                fullFSync = value;
            }
        }

        /// <summary>
        /// Defaults to true in both the constructor and Reset.
        /// </summary>
        [Category("Initialization"), 
        DisplayName("Legacy File Format"), 
        ResDescription("SQLiteConnectionString_LegacyFileFormat"),
        RefreshProperties(RefreshProperties.All)]
        public bool LegacyFileFormat
        {
            get { return legacyFileFormat; }
            set 
            { 
                SetValue("Legacy File Format", value);
                legacyFileFormat = value;
            }
        }

        /// <summary>
        /// Passed to SetValue as an integer; defaults to LockingMode.Normal.
        /// </summary>
        [Category("Initialization"), 
        DisplayName("Locking"), 
        ResDescription("SQLiteConnectionString_Locking"),
        RefreshProperties(RefreshProperties.All)]
        public LockingMode Locking
        {
            get { return locking; }
            set 
            { 
                SetValue("Locking", (int)value);
                locking = value;
            }
        }

        /// <summary>
        /// Defaults to 1024; Max Page Count below defaults to 0.
        /// </summary>
        [Category("Initialization"), 
        DisplayName("Page Size"), 
        ResDescription("SQLiteConnectionString_PageSize"),
        RefreshProperties(RefreshProperties.All)]
        public int PageSize
        {
            get { return pageSize; }
            set 
            { 
                SetValue("Page Size", value);
                pageSize = value;
            }
        }

        [Category("Initialization"), 
        DisplayName("Max Page Count"), 
        ResDescription("SQLiteConnectionString_MaxPageCount"),
        RefreshProperties(RefreshProperties.All)]
        public int MaxPageCount
        {
            get { return maxPageCount; }
            set 
            { 
                SetValue("Max Page Count", value);
                maxPageCount = value;
            }
        }

        [Category("Initialization"), 
        DisplayName("Read Uncommitted"), 
        ResDescription("SQLiteConnectionString_ReadUncommitted"),
        RefreshProperties(RefreshProperties.All)]
        public bool ReadUncommitted
        {
            get { return readUncommitted; }
            set 
            { 
                SetValue("Read Uncommitted", value);
                readUncommitted = value;
            }
        }

        /// <summary>
        /// Obsolete and hidden, but still resolved by keyword; defaults to false.
        /// </summary>
        [Category("Initialization"), 
        DisplayName("Short Column Names"),
        Browsable(false),
        Obsolete("Pragma short_column_names is obsolete."),
        ResDescription("SQLiteConnectionString_ShortColumnNames"),
        RefreshProperties(RefreshProperties.All)]
        public bool ShortColumnNames
        {
            get { return shortColumnNames; }
            set 
            { 
                SetValue("Short Column Names", value);
                shortColumnNames = value;
            }
        }

        /// <summary>
        /// The property name Synchronous, the field syncMode and the member SyncMode all refer to
        /// one setting. SetValue receives the canonical "Synchronous" together with the integer
        /// value.
        /// </summary>
        [Category("Initialization"), 
        DisplayName("Synchronous"), 
        ResDescription("SQLiteConnectionString_Synchronous"),
        RefreshProperties(RefreshProperties.All)]
        public SynchronizationMode Synchronous
        {
            get { return syncMode; }
            set 
            { 
                SetValue("Synchronous", (int)value);
                syncMode = value;
            }
        }

        /// <summary>
        /// Passed to SetValue as an integer; defaults to TempStoreMode.Default.
        /// </summary>
        [Category("Initialization"), 
        DisplayName("Temp Store"), 
        ResDescription("SQLiteConnectionString_TempStore"),
        RefreshProperties(RefreshProperties.All)]
        public TempStoreMode TempStore
        {
            get { return tempStore; }
            set 
            { 
                SetValue("Temp Store", (int)value);
                tempStore = value;
            }
        }
        
        /// <summary>
        /// Obsolete and hidden from property grids, yet kept in the keyword table and GetAt;
        /// defaults to an empty string.
        /// </summary>
        [Category("Initialization"), 
        DisplayName("Temp Store Directory"), 
        ResDescription("SQLiteConnectionString_TempStoreDirectory"),
        Obsolete("Pragma temp_store_directory is obsolete."),
        Browsable(false),
        RefreshProperties(RefreshProperties.All)]
        public string TempStoreDirectory
        {
            get { return tempStoreDirectory; }
            set 
            { 
                SetValue("Temp Store Directory", value);
                tempStoreDirectory = value;
            }
        }

        /// <summary>
        /// Passed to SetValue as an integer; defaults to ISO8601 in both the constructor and Reset.
        /// </summary>
        [Category("Initialization"), 
        DisplayName("DateTime Format"), 
        ResDescription("SQLiteConnectionString_DateTimeFormat"),
        RefreshProperties(RefreshProperties.All)]
        public SQLiteDateFormats DateTimeFormat
        {
            get { return dateTimeFormat; }
            set 
            { 
                SetValue("DateTime Format", (int)value);
                dateTimeFormat = value;
            }
        }

        /// <summary>
        /// Stored as given. EquivalentTo with loginOnly compares it by plain string equality, so
        /// passwords that differ only in case make two builders non-equivalent.
        /// </summary>
        [Category("Security"), 
        DisplayName("Password"), 
        ResDescription("DbConnectionString_Password"),
        RefreshProperties(RefreshProperties.All)]
        public string Password
        {
            get { return password; }
            set 
            { 
                SetValue("Password", value);
                password = value;
            }
        }

        /// <summary>
        /// Defaults to false in both the constructor and Reset.
        /// </summary>
        [Category("Security"), 
        DisplayName("Persist Security Info"), 
        ResDescription("DbConnectionString_PersistSecurityInfo"),
        RefreshProperties(RefreshProperties.All)]
        public bool PersistSecurityInfo
        {
            get { return persistSecurityInfo; }
            set 
            { 
                SetValue("Persist Security Info", value);
                persistSecurityInfo = value;
            }
        }

        /// <summary>
        /// Passed to SetValue as an integer, and compared by EquivalentTo along with Password and
        /// DataSource when only login settings count.
        /// </summary>
        [Category("Security"), 
        DisplayName("Encryption"), 
        ResDescription("SQLiteConnectionString_Encryption"),
        RefreshProperties(RefreshProperties.All)]
        public EncryptionMode Encryption
        {
            get { return encryption; }
            set 
            { 
                SetValue("Encryption", (int)value);
                encryption = value;
            }
        }

        /// <summary>
        /// Reached from nine keyword spellings; all of them store under "Encryption License Key".
        /// </summary>
        [Category("Security"), 
        DisplayName("Encryption License Key"), 
        ResDescription("SQLiteConnectionString_EncryptionLicenseKey"),
        RefreshProperties(RefreshProperties.All)]
        public string EncryptionLicenseKey
        {
            get { return encryptionLicenseKey; }
            set 
            { 
                SetValue("Encryption License Key", value);
                encryptionLicenseKey = value;
            }
        }

        /// <summary>
        /// Hidden from designers, code editors and designer serialization. It holds no state of its
        /// own and reads and writes through EncryptionLicenseKey, so both names always show the
        /// same value.
        /// </summary>
        [Browsable(false),
        DesignOnly(true),
        EditorBrowsable(EditorBrowsableState.Never),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Obsolete("SQLiteCryptLicenseKey property is now obsolete. Use EncryptionLicenseKey property instead.")]
        public string SQLiteCryptLicenseKey
        {
            get { return EncryptionLicenseKey; }
            set { EncryptionLicenseKey = value; }
        }

        /// <summary>
        /// Defaults to true in both the constructor and Reset.
        /// </summary>
        [Category("Initialization"), 
        DisplayName("Enlist"), 
        ResDescription("DbConnectionString_Enlist"),
        RefreshProperties(RefreshProperties.All)]
        public bool Enlist
        {
            get { return enlist; }
            set
            {
                SetValue("Enlist", value);
                enlist = value;
            }            
        }

        /// <summary>
        /// Defaults to false in both the constructor and Reset.
        /// </summary>
        [Category("Initialization"), 
        DisplayName("Transaction Scope Local"), 
        ResDescription("DbConnectionString_TransactionScopeLocal"),
        RefreshProperties(RefreshProperties.All)]
        public bool TransactionScopeLocal
        {
            get { return transactionScopeLocal; }
            set
            {
                SetValue("Transaction Scope Local", value);
                transactionScopeLocal = value;
            }
        }

        /// <summary>
        /// Defaults to false and also resolves from "ValidateConnection".
        /// </summary>
        [Category("Initialization"), 
        DisplayName("Validate Connection"), 
        ResDescription("DbConnectionString_ValidateConnection"),
        RefreshProperties(RefreshProperties.All)]
        public bool ValidateConnection
        {
            get { return validateConnection; }
            set
            {
                SetValue("Validate Connection", value);
                validateConnection = value;
            }
        }

        /// <summary>
        /// Defaults to true in both the constructor and Reset.
        /// </summary>
        [Category("Initialization"), 
        DisplayName("Automatic Index"), 
        ResDescription("SQLiteConnectionString_AutomaticIndex"),
        RefreshProperties(RefreshProperties.All)]
        public bool AutomaticIndex
        {
            get { return automaticIndex; }
            set
            {
                SetValue("Automatic Index", value);
                automaticIndex = value;
            }
        }

        [Category("Initialization"), 
        DisplayName("Checkpoint FullFSync"), 
        ResDescription("SQLiteConnectionString_CheckpointFullFSync"),
        RefreshProperties(RefreshProperties.All)]
        public bool CheckpointFullFSync
        {
            get { return checkpointFullFSync; }
            set
            {
                SetValue("Checkpoint FullFSync", value);
                checkpointFullFSync = value;
            }
        }

        /// <summary>
        /// Three-state setting passed to SetValue as an integer; defaults to
        /// SQLiteForeignKeyConstraints.Default.
        /// </summary>
        [Category("Initialization"), 
        DisplayName("Foreign Key Constraints"), 
        ResDescription("SQLiteConnectionString_ForeignKeyConstraints"),
        RefreshProperties(RefreshProperties.All)]
        public SQLiteForeignKeyConstraints ForeignKeyConstraints
        {
            get { return foreignKeyConstraints; }
            set
            {
                SetValue("Foreign Key Constraints", (int)value);
                foreignKeyConstraints = value;
            }
        }

        [Category("Initialization"), 
        DisplayName("Ignore Check Constraints"), 
        ResDescription("SQLiteConnectionString_IgnoreCheckConstraints"),
        RefreshProperties(RefreshProperties.All)]
        public bool IgnoreCheckConstraints
        {
            get { return ignoreCheckConstraints; }
            set
            {
                SetValue("Ignore Check Constraints", value);
                ignoreCheckConstraints = value;
            }
        }

        [Category("Initialization"), 
        DisplayName("Recursive Triggers"), 
        ResDescription("SQLiteConnectionString_RecursiveTriggers"),
        RefreshProperties(RefreshProperties.All)]
        public bool RecursiveTriggers
        {
            get { return recursiveTriggers; }
            set
            {
                SetValue("Recursive Triggers", value);
                recursiveTriggers = value;
            }
        }

        [Category("Initialization"), 
        DisplayName("Reverse Unordered Selects"), 
        ResDescription("SQLiteConnectionString_ReverseUnorderedSelects"),
        RefreshProperties(RefreshProperties.All)]
        public bool ReverseUnorderedSelects
        {
            get { return reverseUnorderedSelects; }
            set
            {
                SetValue("Reverse Unordered Selects", value);
                reverseUnorderedSelects = value;
            }
        }

        /// <summary>
        /// Three-state setting passed to SetValue as an integer; defaults to
        /// SQLiteSecureDelete.Default.
        /// </summary>
        [Category("Initialization"), 
        DisplayName("Secure Delete"), 
        ResDescription("SQLiteConnectionString_SecureDelete"),
        RefreshProperties(RefreshProperties.All)]
        public SQLiteSecureDelete SecureDelete
        {
            get { return secureDelete; }
            set
            {
                SetValue("Secure Delete", (int)value);
                secureDelete = value;
            }
        }

        [Category("Initialization"), 
        DisplayName("Writable Schema"), 
        ResDescription("SQLiteConnectionString_WritableSchema"),
        RefreshProperties(RefreshProperties.All)]
        public bool WritableSchema
        {
            get { return writableSchema; }
            set
            {
                SetValue("Writable Schema", value);
                writableSchema = value;
            }
        }

        [Category("Initialization"), 
        DisplayName("Cell Size Check"), 
        ResDescription("SQLiteConnectionString_CellSizeCheck"),
        RefreshProperties(RefreshProperties.All)]
        public bool CellSizeCheck
        {
            get { return cellSizeCheck; }
            set
            {
                SetValue("Cell Size Check", value);
                cellSizeCheck = value;
            }
        }

        [Category("Initialization"), 
        DisplayName("Cache Spill"), 
        ResDescription("SQLiteConnectionString_CacheSpill"),
        RefreshProperties(RefreshProperties.All)]
        public bool CacheSpill
        {
            get { return cacheSpill; }
            set
            {
                SetValue("Cache Spill", value);
                cacheSpill = value;
            }
        }

        /// <summary>
        /// Defaults to -1. The setter accepts any int, including other negative values.
        /// </summary>
        [Category("Initialization"), 
        DisplayName("Journal Size Limit"), 
        ResDescription("SQLiteConnectionString_JournalSizeLimit"),
        RefreshProperties(RefreshProperties.All)]
        public int JournalSizeLimit
        {
            get { return journalSizeLimit; }
            set
            {
                SetValue("Journal Size Limit", value);
                journalSizeLimit = value;
            }
        }

        /// <summary>
        /// Defaults to 0 in both the constructor and Reset; "Threads" is its only spelling.
        /// </summary>
        [Category("Initialization"), 
        DisplayName("Threads"), 
        ResDescription("SQLiteConnectionString_Threads"),
        RefreshProperties(RefreshProperties.All)]
        public int Threads
        {
            get { return threads; }
            set
            {
                SetValue("Threads", value);
                threads = value;
            }
        }

        /// <summary>
        /// Defaults to 1000, and three spellings resolve to this setting.
        /// </summary>
        [Category("Initialization"),
        DisplayName("WAL Auto Checkpoint"),
        ResDescription("SQLiteConnectionString_WALAutoCheckpoint"),
        RefreshProperties(RefreshProperties.All)]
        public int WALAutoCheckpoint
        {
            get { return walAutoCheckpoint; }
            set
            {
                SetValue("WAL Auto Checkpoint", value);
                walAutoCheckpoint = value;
            }
        }

        /// <summary>
        /// The only property here with a DefaultValue attribute. Its "" matches the constructor and
        /// Reset default, which is the value designers compare against.
        /// </summary>
        [Category("Initialization"),
        DefaultValue(""),
        DisplayName("License Key"),
        ResDescription("DbConnectionString_LicenseKey"),
        RefreshProperties(RefreshProperties.All)]
        public string LicenseKey
        {
            get { return licenseKey; }
            // Same order as the other setters, written on one line: SetValue first, then the
            // field.
            set { SetValue("License Key", value); licenseKey = value; }
        }

        #endregion
    }
}
