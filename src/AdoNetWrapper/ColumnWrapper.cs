namespace Devart.AdoNetWrapper
{
    using System;
    using System.Data;
    
    using System.Runtime.InteropServices;

    /// <summary>
    /// Thin adapter that reads DataColumn properties. Exceptions propagate to ColumnApi, which
    /// turns them into status codes.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    internal class ColumnWrapper : IColumnWrapper, IWrappedObjectProvider
	{
        protected DataColumn column;

        internal ColumnWrapper(DataColumn column)
		{
            this.column = column;
        }

        public object GetWrappedObject()
        {
            return column;
        }

        //ColumnAPI
        public bool GetAllowDBNull()
		{
            return column.AllowDBNull;            
        }

        public bool GetAutoIncrement()
		{
            return column.AutoIncrement;
        }

        public long GetAutoIncrementSeed()
		{
            return column.AutoIncrementSeed;
        }

        public long GetAutoIncrementStep()
		{
            return column.AutoIncrementStep;            
        }

        public string GetCaption()
		{
            return column.Caption;            
        }

        public string GetColumnName()
		{
            return column.ColumnName;           
        }

        public Type GetDataType()
		{
            return column.DataType;            
        }

        public DataSetDateTime GetDateTimeMode()
		{
            return column.DateTimeMode;
        }

        /// <summary>
        /// A null default becomes an empty string. DBNull is not null here, so it passes through
        /// ToString.
        /// </summary>
        public string GetDefaultValue()
		{
            var result = column.DefaultValue;
            if (result != null)
                return result.ToString();
            else 
                return "";
        }

        public string GetExpression()
		{
            return column.Expression;            
        }

        public int GetMaxLength()
		{
            return column.MaxLength;            
        }

        public int GetOrdinal()
		{
            return column.Ordinal;            
        }

        public string GetPrefix()
		{
            return column.Prefix;
        }

        public bool GetReadOnly()
		{
            return column.ReadOnly;            
        }

        public bool GetUnique()
		{
            return column.Unique;            
        }
    }
}
