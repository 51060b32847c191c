/*
 * Runs commands against Salesforce by narrowing the shared SQL shim command to Salesforce
 * connections, parameters and readers, and by refusing stored procedures. Text that starts with
 * "SOQL:", optionally after a "PREVIEW:" prefix, becomes a custom soql statement, and all other
 * text goes through the base statement handling. When the base asks for an operation,
 * CreateOperation passes the service the include-deleted choice and the optimize, bulk and
 * assignment-rule options. Once QueryAll has been assigned it overrides the connection's
 * IncludeDeleted option, and clones carry that choice along with the other options.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;

using Devart.Data;
using Devart.Common;
using Devart.Connectivity;
using Devart.Connectivity.Sql;
using Devart.Connectivity.Sql.Expressions;
#endregion

namespace Devart.Data.Salesforce
{

	/// <include file='..\Doc\Docs\DbCommand.xml' path="Class[@name='SalesforceCommand']/Docs/*" />
	[ResDescription("DbCommand_Description")]
	internal class SalesforceCommand : SqlShimCommand
	{
		#region Fields

		/// <summary>
		/// Created lazily by Parameters and null until first read, so ClearParameters and
		/// InternalClone test the field to avoid building an empty collection.
		/// </summary>
		private SalesforceParameterCollection parameters;
		private bool queryAll;
		private bool optimizeQuery;
		private bool bulkQuery;
		private string assignmentRuleId;
		/// <summary>
		/// Becomes true on any QueryAll assignment, even of false, and from then on IncludeDeleted
		/// uses queryAll instead of the connection option.
		/// </summary>
		private bool queryAllChanged;

		#endregion

		#region Constructors

		public SalesforceCommand() : base()
		{
		}

		public SalesforceCommand(string commandText) : this()
		{
			CommandText = commandText;
		}

		public SalesforceCommand(string commandText, SalesforceConnection connection) : this()
		{
			CommandText = commandText;
			Connection = connection;
		}

		#endregion

		#region Properties

		/// <include file='..\Doc\Docs\DbCommand.xml' path="Property[@name='Connection']/Docs/*" />
		[MergableProperty(false)]
		[ResDescription("DbCommand_Connection")]
		[Category("Behavior")]
		[TypeConverter("Devart.Common.Design.ParentTypeConverter, Devart.Data.Design")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Editor("Devart.Data.Salesforce.Design.SalesforceConnectionEditor, Devart.Data.Salesforce.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
		public new SalesforceConnection Connection
		{
			get { return (SalesforceConnection)DbConnection; }
			set
			{
				// PropertyChanging fires only for a different connection, so assigning the current
				// one again raises nothing.
				if (DbConnection != value)
				{
					PropertyChanging();
					DbConnection = value;
				}
			}
		}

		/// <include file='..\Doc\Docs\DbCommand.xml' path="Property[@name='Parameters']/Docs/*" />
		[Editor("Devart.Data.Salesforce.Design.SalesforceCommandParametersEditor, Devart.Data.Salesforce.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Data")]
		[ResDescription("DbCommand_Parameters")]
		[MergableProperty(false)]
		public new SalesforceParameterCollection Parameters
		{
			get
			{
				if (null == parameters)
					parameters = new SalesforceParameterCollection(this);
				return parameters;
			}
		}

		/// <include file='..\Doc\Docs\DbCommand.xml' path="Property[@name='DbParameterCollection']/Docs/*" />
		protected override DbParameterCollection DbParameterCollection
		{
			get { return Parameters; }
		}

		/// <include file='..\Doc\Docs\DbCommand.xml' path="Method[@name='CreateParameter']/Docs/*" />
		public new SalesforceParameter CreateParameter()
		{
			return new SalesforceParameter();
		}

		protected override DbParameter CreateDbParameter()
		{
			return CreateParameter();
		}

		protected override void ClearParameters()
		{
			if (parameters != null)
				parameters.Clear();
		}

		/// <include file='..\Doc\Docs\DbCommand.xml' path="Method[@name='ExecuteReader']/Docs/*" />
		public new SalesforceDataReader ExecuteReader()
		{
			// The cast holds because CreateReader always builds a SalesforceDataReader.
			return (SalesforceDataReader)base.ExecuteReader(CommandBehavior.Default);
		}

		/// <include file='..\Doc\Docs\DbCommand.xml' path="Method[@name='ExecuteReader1']/Docs/*" />
		public new SalesforceDataReader ExecuteReader(CommandBehavior behavior)
		{
			return (SalesforceDataReader)base.ExecuteReader(behavior);
		}

		/// <summary>
		/// Example: "  preview: soql:SELECT Id FROM Account" is trimmed, loses its first 8
		/// characters and is trimmed again, then matches "soql:" case-insensitively, so "SELECT Id
		/// FROM Account" becomes the custom statement text.
		/// </summary>
		protected override object GetStatement()
		{
			string sql = Sql;
			if (!string.IsNullOrEmpty(sql))
			{
				sql = sql.TrimStart();
				// The removed PREVIEW: prefix matters only for the SOQL test, because the fallback
				// below calls base.GetStatement, which builds its statement on its own rather than
				// from this local string.
				if (sql.Length >= 8 && sql.StartsWith("PREVIEW:", StringComparison.InvariantCultureIgnoreCase))
				{
					sql = sql.Substring(8).TrimStart();
				}
				// Length must exceed 5, so a bare "SOQL:" with nothing after it falls back to the
				// base statement.
				if (sql.Length > 5 && sql.StartsWith("SOQL:", StringComparison.InvariantCultureIgnoreCase))
				{
					return new SqlCustomStatement(sql.Substring(5), "soql");
				}
			}
			return base.GetStatement();
		}

		#endregion

		#region Scripting

		/// <include file='..\Doc\Docs\DbCommand.xml' path="Property[@name='QueryAll']/*" />
		public bool QueryAll
		{
			get { return queryAll; }
			set 
			{ 
				queryAll = value;
				// The flag stays set for the life of the command, so the connection option can no
				// longer win afterwards.
				queryAllChanged = true;
			}
		}

		/// <include file='..\Doc\Docs\DbCommand.xml' path="Property[@name='OptimizeQuery']/*" />
		public bool OptimizeQuery
		{
			get { return optimizeQuery; }
			set { optimizeQuery = value; }
		}

		/// <include file='..\Doc\Docs\DbCommand.xml' path="Property[@name='BulkQuery']/*" />
		public bool BulkQuery
		{
			get
			{
				return bulkQuery;
			}
			set
			{
				bulkQuery = value;
			}
		}

		/// <include file='..\Doc\Docs\DbCommand.xml' path="Property[@name='AssignmentRuleId']/*" />
		public string AssignmentRuleId
		{
			get { return assignmentRuleId; }
			set { assignmentRuleId = value; }
		}

		#endregion

		#region Overriden Properties

		[Category("Data")]
		[ResDescription("DbCommand_CommandText")]
		[DefaultValue("")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Editor("Devart.Data.Salesforce.Design.SalesforceCommandTextEditor, Devart.Data.Salesforce.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
		public override string CommandText
		{
			get { return base.CommandText; }
			set { base.CommandText = value; }
		}

		[Category("Data")]
		[ResDescription("DbCommand_CommandType")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Editor("Devart.Data.Salesforce.Design.SalesforceCommandTypeEditor, Devart.Data.Salesforce.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
		[DefaultValue(CommandType.Text)]
		public override CommandType CommandType
		{
			get { return base.CommandType; }
			set 
			{
				// The check comes before the base assignment, so a rejected value leaves the
				// current CommandType in place.
				if (value == CommandType.StoredProcedure)
					throw new NotSupportedException("Stored procedures are not supported in Salesforce Server.");
				base.CommandType = value;
			}
		}

		#endregion

		/// <include file='..\Doc\Docs\DbCommand.xml' path="Method[@name='Clone']/Docs/*" />
		public new SalesforceCommand Clone()
		{
			return (SalesforceCommand)base.Clone();
		}

		protected override SqlShimCommand InternalClone()
		{
			// The scripting options are copied with queryAll and its override flag. Parameters are
			// cloned one by one so the copy never shares parameter objects with this command.
			var cmd = (SalesforceCommand)base.InternalClone();
			cmd.queryAll = queryAll;
			cmd.queryAllChanged = queryAllChanged;
			cmd.optimizeQuery = optimizeQuery;
			cmd.bulkQuery = bulkQuery;
			cmd.assignmentRuleId = assignmentRuleId;
			if (parameters != null)
			{
				// Reading through Parameters is fine here because the field was checked above, and
				// on the clone the property creates its collection on first Add.
				foreach (SalesforceParameter param in Parameters)
					cmd.Parameters.Add(param.Clone());
			}
			return cmd;
		}

		internal override SqlShimDataReader CreateReader(IResultSet resultSet, CommandBehavior behaviour)
		{
			return new SalesforceDataReader(this, resultSet, behaviour);
		}

		internal override ISqlOperation CreateOperation(IService service, SqlNode statement, bool bypassCache)
		{
			// IncludeDeleted is resolved each time an operation is created, so a change to the
			// connection option takes effect on the next execution unless QueryAll was set.
			return ((ISalesforceService)service).CreateSqlOperation(statement, bypassCache, IncludeDeleted(), optimizeQuery, bulkQuery, assignmentRuleId);
		}

		protected override DbException WrapException(Exception ex)
		{
			// A SalesforceException is returned unchanged, while any other exception is wrapped
			// with its message and kept as the inner exception.
			if (ex is SalesforceException)
				return (SalesforceException)ex;

			return new SalesforceException(ex.Message, ex);
		}

		private bool IncludeDeleted()
		{
			// Example: if QueryAll was never set and the connection option is true, the result is
			// true, but after QueryAll = false it is false whatever the connection says.
			if (queryAllChanged)
				return queryAll;

			return Connection.ConnectionOptions.IncludeDeleted;
		}

	}

}
