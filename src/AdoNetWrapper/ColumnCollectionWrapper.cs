namespace Devart.AdoNetWrapper
{
    using System;
    using System.Linq;
    using System.Data;
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// Wraps a DataColumnCollection and creates a new ColumnWrapper on each lookup, so wrappers are
    /// not shared between calls.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    internal class ColumnCollectionWrapper : IColumnCollectionWrapper, IWrappedObjectProvider
	{
        protected DataColumnCollection columns;

        internal ColumnCollectionWrapper(DataColumnCollection columns)
		{
            this.columns = columns;
        }


        public object GetWrappedObject()
        {
            return columns;
        }

        public int GetCount()
		{
            return columns.Count;            
        }

        /// <summary>
        /// The DataColumnCollection indexer throws on a bad index; the null check only applies to a
        /// column that is not found.
        /// </summary>
        public ColumnWrapper GetColumn(Int32 index)
		{
            DataColumn c = columns[index];
            if (c != null)
                return new ColumnWrapper(c);
            else
                return null;
        }

        public IColumnWrapper GetIColumn(Int32 index)
        {
            return GetColumn(index);
        }

        /// <summary>
        /// The name indexer returns null for an unknown name, which turns into the zero handle in
        /// ColumnCollectionApi.
        /// </summary>
        public ColumnWrapper GetColumnByName(string name)
		{
            DataColumn c = columns[name];
            if (c != null)
                return new ColumnWrapper(c);
            else
                return null;
        }

        public IColumnWrapper GetIColumnByName(string name)
        {
            return GetColumnByName(name);
        }

        public bool Contains(string name)
		{
            return columns.Contains(name);
        }

        public int IndexOf(string name)
		{
            return columns.IndexOf(name);            
        }
    }
}
