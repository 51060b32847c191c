namespace Devart.AdoNetWrapper
{
    using System;
    using System.Linq;
    using System.Runtime.InteropServices;

	/// <summary>
	/// Handle API over a DataColumnCollection. Names come in as UTF-16 pointer plus char count.
	/// Status codes follow ColumnApi: 0 ok, -1 failure, -100 bad handle.
	/// </summary>
	public class ColumnCollectionApi : LastErrorApi
	{
        public delegate int ContainsColumnNameDelegate(IntPtr handle, IntPtr pName, int nameLen, ref bool value);
        public delegate int GetColumnByIndexDelegate(IntPtr handle, Int32 index, ref IntPtr columnHandle);
        public delegate int GetColumnByNameDelegate(IntPtr handle, IntPtr pName, int nameLen, ref IntPtr columnHandle);
        public delegate int GetColumnsCountDelegate(IntPtr handle, ref int value);
        public delegate int IndexOfColumnNameDelegate(IntPtr handle, IntPtr pName, int nameLen, ref int value);
        public delegate int ReleaseColumnCollectionDelegate(IntPtr handle);
        
        private ColumnCollectionWrapper columnCollectionWrapper;

        internal ColumnCollectionApi(ColumnCollectionWrapper columnCollectionWrapper)
        {
            this.columnCollectionWrapper = columnCollectionWrapper;
        }

        public override object GetObjectWrapper()
        {
            return columnCollectionWrapper;
        }

        public static ColumnCollectionApi GetColumnCollection(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return null;
            try
            {
                var gch = GCHandle.FromIntPtr(handle);
                return gch.Target as ColumnCollectionApi; 
            }
            catch
            {
                // Error getting column collection wrapper object
            }
            return null;
        }

        public static int ReleaseColumnCollection(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return -100;
            try
            {
                GCHandle gch = GCHandle.FromIntPtr(handle);
                var columnCollection = gch.Target as ColumnCollectionApi;
                if (columnCollection != null)
                {
                    gch.Free();
                    return 0;
                }
            }
            catch
            {
            }
            return -100;
        }

        //ColumnCollectionAPI
        public static int GetColumnsCount(IntPtr handle, ref int value)
        {
            ColumnCollectionApi columnCollection = GetColumnCollection(handle);
            if (columnCollection == null)
                return -100;
            try
            {
                value = columnCollection.columnCollectionWrapper.GetCount();
                return 0;
            }
            catch (Exception ex)
            {
                columnCollection.UpdateLastException(ex);
                return -1;
            }
        }

        /// <summary>
        /// Every call allocates a new ColumnApi handle, even for the same index, and the host must
        /// free each one with ReleaseColumn. An out-of-range index throws and returns -1.
        /// </summary>
        public static int GetColumnByIndex(IntPtr handle, Int32 index, ref IntPtr columnHandle)
        {
            ColumnCollectionApi columnCollection = GetColumnCollection(handle);
            if (columnCollection == null)
                return -100;
            try
            {
                var value = columnCollection.columnCollectionWrapper.GetColumn(index);
                if (value != null)
                {
                    var columnApi = new ColumnApi(value);
                    var handler = GCHandle.Alloc(columnApi);
                    columnHandle = GCHandle.ToIntPtr(handler);
                }
                else
                    columnHandle = IntPtr.Zero;
                // A missing column still returns 0, with columnHandle set to zero.
                return 0;
            }
            catch (Exception ex)
            {
                columnCollection.UpdateLastException(ex);
                return -1;
            }
        }

        /// <summary>
        /// Returns 0 with a zero handle when no column has that name, rather than an error.
        /// </summary>
        public static int GetColumnByName(IntPtr handle, IntPtr pName, int nameLen, ref IntPtr columnHandle)
        {
            ColumnCollectionApi columnCollection = GetColumnCollection(handle);
            if (columnCollection == null)
                return -100;
            try
            {
                // nameLen counts UTF-16 chars. For example, "Id" is passed as nameLen 2 (4 bytes).
                var name = Marshal.PtrToStringUni(pName, nameLen);
                var columnWrapper = columnCollection.columnCollectionWrapper.GetColumnByName(name);
                if (columnWrapper != null)
                {
                    var value = new ColumnApi(columnWrapper);
                    var handler = GCHandle.Alloc(value);
                    columnHandle = GCHandle.ToIntPtr(handler);
                }
                else
                    columnHandle = IntPtr.Zero;
                return 0;
            }
            catch (Exception ex)
            {
                columnCollection.UpdateLastException(ex);
                return -1;
            }
        }

        public static int ContainsColumnName(IntPtr handle, IntPtr pName, int nameLen, ref bool value)
        {
            ColumnCollectionApi columnCollection = GetColumnCollection(handle);
            if (columnCollection == null)
                return -100;
            try
            {
                var name = Marshal.PtrToStringUni(pName, nameLen);
                value = columnCollection.columnCollectionWrapper.Contains(name);
                return 0;
            }
            catch (Exception ex)
            {
                columnCollection.UpdateLastException(ex);
                return -1;
            }
        }

        /// <summary>
        /// Yields -1 in value, not as the status, when the name is absent.
        /// </summary>
        public static int IndexOfColumnName(IntPtr handle, IntPtr pName, int nameLen, ref int value)
        {
            ColumnCollectionApi columnCollection = GetColumnCollection(handle);
            if (columnCollection == null)
                return -100;
            try
            {
                var name = Marshal.PtrToStringUni(pName, nameLen);
                value = columnCollection.columnCollectionWrapper.IndexOf(name);
                return 0;
            }
            catch (Exception ex)
            {
                columnCollection.UpdateLastException(ex);
                return -1;
            }
        }
	}
}
