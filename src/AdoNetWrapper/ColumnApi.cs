namespace Devart.AdoNetWrapper
{
    using System;
    using System.Data;
    using System.Runtime.InteropServices;

	/// <summary>
	/// Exposes DataColumn properties to the host through a GCHandle to this object. Calls return 0
	/// on success, -1 on failure (the message is kept for GetLastError), and -100 for a zero or
	/// unusable handle.
	/// </summary>
	public class ColumnApi : LastErrorApi
	{
        public delegate int GetColumnAllowDBNullDelegate(IntPtr handle, ref bool value);
        public delegate int GetColumnAutoIncrementDelegate(IntPtr handle, ref bool value);
        public delegate int GetColumnAutoIncrementSeedDelegate(IntPtr handle, ref Int64 value);
        public delegate int GetColumnAutoIncrementStepDelegate(IntPtr handle, ref Int64 value);
        public delegate int GetColumnCaptionDelegate(IntPtr handle, ref IntPtr valueHandle);
        public delegate int GetColumnDataTypeDelegate(IntPtr handle, ref Type value);
        public delegate int GetColumnDateTimeModeDelegate(IntPtr handle, ref DataSetDateTime value);
        public delegate int GetColumnDefaultValueDelegate(IntPtr handle, ref IntPtr valueHandle);
        public delegate int GetColumnExpressionDelegate(IntPtr handle, ref IntPtr valueHandle);
        public delegate int GetColumnMaxLengthDelegate(IntPtr handle, ref int value);
        public delegate int GetColumnNameDelegate(IntPtr handle, ref IntPtr valueHandle);
        public delegate int GetColumnOrdinalDelegate(IntPtr handle, ref int value);
        public delegate int GetColumnPrefixDelegate(IntPtr handle, ref IntPtr valueHandle);
        public delegate int GetColumnReadOnlyDelegate(IntPtr handle, ref bool value);
        public delegate int GetColumnUniqueDelegate(IntPtr handle, ref bool value);      
        
        public delegate int ReleaseColumnDelegate(IntPtr handle);
        
        private ColumnWrapper columnWrapper;
        
        internal ColumnApi(ColumnWrapper columnWrapper)
        {
            this.columnWrapper = columnWrapper;            
        }

        public override object GetObjectWrapper()
        {
            return columnWrapper;
        }

        /// <summary>
        /// Returns null for a zero handle, a handle that does not resolve, or a target that is not
        /// a ColumnApi, so callers can map all of these to -100.
        /// </summary>
        public static ColumnApi GetColumn(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return null;
            try
            {
                var gch = GCHandle.FromIntPtr(handle);
                return gch.Target as ColumnApi; 
            }
            catch
            {
                // Error getting column wrapper object
            }
            return null;
        }

        /// <summary>
        /// Frees the handle only when its target is a ColumnApi, so a handle of another API type
        /// passed here is left alive and -100 is returned.
        /// </summary>
        public static int ReleaseColumn(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return -100;
            try
            {
                GCHandle gch = GCHandle.FromIntPtr(handle);
                var column = gch.Target as ColumnApi;
                if (column != null)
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

        //ColumnAPI
        public static int GetColumnAllowDBNull(IntPtr handle, ref bool value)
        {
            ColumnApi column = GetColumn(handle);
            if (column == null)
                return -100;
            try
            {
                value = column.columnWrapper.GetAllowDBNull();
                return 0;
            }
            catch (Exception ex)
            {
                column.UpdateLastException(ex);
                return -1;
            }
        }
        
        public static int GetColumnAutoIncrement(IntPtr handle, ref bool value)
		{
            ColumnApi column = GetColumn(handle);
            if (column == null)
                return -100;
            try
            {
                value = column.columnWrapper.GetAutoIncrement();
                return 0;
            }
            catch (Exception ex)
            {
                column.UpdateLastException(ex);
                return -1;
            }
        }

        public static int GetColumnAutoIncrementSeed(IntPtr handle, ref Int64 value)
		{
            ColumnApi column = GetColumn(handle);
            if (column == null)
                return -100;
            try
            {
                value = column.columnWrapper.GetAutoIncrementSeed();
                return 0;
            }
            catch (Exception ex)
            {
                column.UpdateLastException(ex);
                return -1;
            }
        }

        public static int GetColumnAutoIncrementStep(IntPtr handle, ref Int64 value)
		{
            ColumnApi column = GetColumn(handle);
            if (column == null)
                return -100;
            try
            {
                value = column.columnWrapper.GetAutoIncrementStep();
                return 0;
            }
            catch (Exception ex)
            {
                column.UpdateLastException(ex);
                return -1;
            }
        }

        /// <summary>
        /// On success, valueHandle is a new pinned string handle. The host reads it with
        /// GetStringPtr and must free it with ReleaseString.
        /// </summary>
        public static int GetColumnCaption(IntPtr handle, ref IntPtr valueHandle)
		{
            ColumnApi column = GetColumn(handle);
            if (column == null)
                return -100;
            try
            {
                string value = column.columnWrapper.GetCaption();
                // Pinning lets GetStringPtr hand out a stable address to the string's characters.
                var valueHandler = GCHandle.Alloc(value, GCHandleType.Pinned);
                valueHandle = GCHandle.ToIntPtr(valueHandler);
                return 0;
            }
            catch (Exception ex)
            {
                column.UpdateLastException(ex);
                return -1;
            }
        }

        public static int GetColumnName(IntPtr handle, ref IntPtr valueHandle)
        {
            ColumnApi column = GetColumn(handle);
            if (column == null)
                return -100;
            try
            {
                string value = column.columnWrapper.GetColumnName();
                var valueHandler = GCHandle.Alloc(value, GCHandleType.Pinned);
                valueHandle = GCHandle.ToIntPtr(valueHandler);
                return 0;
            }
            catch (Exception ex)
            {
                column.UpdateLastException(ex);
                return -1;
            }
        }

        /// <summary>
        /// Returns a managed Type by ref, unlike the other getters, which return primitives or
        /// string handles.
        /// </summary>
        public static int GetColumnDataType(IntPtr handle, ref Type value)
		{
            ColumnApi column = GetColumn(handle);
            if (column == null)
                return -100;
            try
            {
                value = column.columnWrapper.GetDataType();
                return 0;
            }
            catch (Exception ex)
            {
                column.UpdateLastException(ex);
                return -1;
            }
        }

        public static int GetColumnDateTimeMode(IntPtr handle, ref DataSetDateTime value)
		{
            ColumnApi column = GetColumn(handle);
            if (column == null)
                return -100;
            try
            {
                value = column.columnWrapper.GetDateTimeMode();
                return 0;
            }
            catch (Exception ex)
            {
                column.UpdateLastException(ex);
                return -1;
            }
        }

        /// <summary>
        /// The default value arrives as its ToString text, so the host cannot tell its original
        /// type from this.
        /// </summary>
        public static int GetColumnDefaultValue(IntPtr handle, ref IntPtr valueHandle)
		{
            ColumnApi column = GetColumn(handle);
            if (column == null)
                return -100;
            try
            {
                string value = column.columnWrapper.GetDefaultValue();
                var valueHandler = GCHandle.Alloc(value, GCHandleType.Pinned);
                valueHandle = GCHandle.ToIntPtr(valueHandler);
                return 0;
            }
            catch (Exception ex)
            {
                column.UpdateLastException(ex);
                return -1;
            }
        }

        public static int GetColumnExpression(IntPtr handle, ref IntPtr valueHandle)
		{
            ColumnApi column = GetColumn(handle);
            if (column == null)
                return -100;
            try
            {
                string value = column.columnWrapper.GetExpression();
                var valueHandler = GCHandle.Alloc(value, GCHandleType.Pinned);
                valueHandle = GCHandle.ToIntPtr(valueHandler);
                return 0;
            }
            catch (Exception ex)
            {
                column.UpdateLastException(ex);
                return -1;
            }
        }

        public static int GetColumnMaxLength(IntPtr handle, ref int value)
		{
            ColumnApi column = GetColumn(handle);
            if (column == null)
                return -100;
            try
            {
                value = column.columnWrapper.GetMaxLength();
                return 0;
            }
            catch (Exception ex)
            {
                column.UpdateLastException(ex);
                return -1;
            }
        }

        /// <summary>
        /// Ordinal is the column's position within its table's collection.
        /// </summary>
        public static int GetColumnOrdinal(IntPtr handle, ref int value)
		{
            ColumnApi column = GetColumn(handle);
            if (column == null)
                return -100;
            try
            {
                value = column.columnWrapper.GetOrdinal();
                return 0;
            }
            catch (Exception ex)
            {
                column.UpdateLastException(ex);
                return -1;
            }
        }

        public static int GetColumnPrefix(IntPtr handle, ref IntPtr valueHandle)
		{
            ColumnApi column = GetColumn(handle);
            if (column == null)
                return -100;
            try
            {
                string value = column.columnWrapper.GetPrefix();
                var valueHandler = GCHandle.Alloc(value, GCHandleType.Pinned);
                valueHandle = GCHandle.ToIntPtr(valueHandler);
                return 0;
            }
            catch (Exception ex)
            {
                column.UpdateLastException(ex);
                return -1;
            }
        }

        public static int GetColumnReadOnly(IntPtr handle, ref bool value)
		{
            ColumnApi column = GetColumn(handle);
            if (column == null)
                return -100;
            try
            {
                value = column.columnWrapper.GetReadOnly();
                return 0;
            }
            catch (Exception ex)
            {
                column.UpdateLastException(ex);
                return -1;
            }
        }

        public static int GetColumnUnique(IntPtr handle, ref bool value)
		{
            ColumnApi column = GetColumn(handle);
            if (column == null)
                return -100;
            try
            {
                value = column.columnWrapper.GetUnique();
                return 0;
            }
            catch (Exception ex)
            {
                column.UpdateLastException(ex);
                return -1;
            }
        }
	}
}
