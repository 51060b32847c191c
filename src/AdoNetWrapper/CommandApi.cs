namespace Devart.AdoNetWrapper
{
    using System;
    using System.Data;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Handle API over a command. Getters that return objects allocate new handles, which the
    /// caller must release with the matching Release function. Status codes: 0 ok, -1 failure
    /// (message kept for GetLastError), -100 bad command handle.
    /// </summary>
    public class CommandApi : LastErrorApi
    {
        public delegate int CancelCommandDelegate(IntPtr handle);
        public delegate int CreateCommandParameterDelegate(IntPtr handle, ref IntPtr parameterHandle);
        public delegate int ExecuteCommandNonQueryDelegate(IntPtr handle, ref int value);
        public delegate int ExecuteCommandReader2Delegate(IntPtr handle, CommandBehavior behavior, ref IntPtr readerHandle);
        public delegate int ExecuteCommandReaderDelegate(IntPtr handle, ref IntPtr readerHandle);
        public delegate int ExecuteCommandScalarDelegate(IntPtr handle, ref IntPtr valueHandle);
        public delegate int GetCommandConnectionDelegate(IntPtr handle, ref IntPtr connectionHandle);
        public delegate int GetCommandParametersDelegate(IntPtr handle, ref IntPtr parametersHandle);
        public delegate int GetCommandTextDelegate(IntPtr handle, ref IntPtr valueHandle);
        public delegate int GetCommandTimeoutDelegate(IntPtr handle, ref int value);
        public delegate int GetCommandTransactionDelegate(IntPtr handle, ref IntPtr transactionHandle);
        public delegate int GetCommandTypeDelegate(IntPtr handle, ref CommandType value);
        public delegate int PrepareCommandDelegate(IntPtr handle);
        public delegate int ReleaseCommandDelegate(IntPtr handle);
        public delegate int SetCommandConnectionDelegate(IntPtr handle, IntPtr connectionHandle);
        public delegate int SetCommandTextDelegate(IntPtr handle, IntPtr pValue, int valueLen);
        public delegate int SetCommandTimeoutDelegate(IntPtr handle, int value);
        public delegate int SetCommandTransactionDelegate(IntPtr handle, IntPtr transactionHandle);
        public delegate int SetCommandTypeDelegate(IntPtr handle, CommandType value);

        private CommandWrapper commandWrapper;

        internal CommandApi(CommandWrapper commandWrapper)
        {
            this.commandWrapper = commandWrapper;
        }

        public override object GetObjectWrapper()
        {
            return commandWrapper;
        }

        private static CommandApi GetCommand(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return null;
            try
            {
                var gch = GCHandle.FromIntPtr(handle);
                return gch.Target as CommandApi;
            }
            catch
            {
                // Error getting command wrapper object
            }
            return null;
        }

        /// <summary>
        /// Frees only this command handle. Handles previously returned for its connection,
        /// parameters or readers stay valid and must be released separately.
        /// </summary>
        public static int ReleaseCommand(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return -100;
            try
            {
                GCHandle gch = GCHandle.FromIntPtr(handle);
                var command = gch.Target as CommandApi;
                if (command != null)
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

        //CommandAPI
        public static int GetCommandText(IntPtr handle, ref IntPtr valueHandle)
        {
            CommandApi command = GetCommand(handle);
            if (command == null) 
                return -100;
            try
            {
                string value = command.commandWrapper.GetCommandText();
                var valueHandler = GCHandle.Alloc(value, GCHandleType.Pinned);
                valueHandle = GCHandle.ToIntPtr(valueHandler);
                return 0;
            }
            catch (Exception ex)
            {
                command.UpdateLastException(ex);
                return -1;
            }
        }

        /// <summary>
        /// valueLen is in UTF-16 chars, not bytes.
        /// </summary>
        public static int SetCommandText(IntPtr handle, IntPtr pValue, int valueLen)
        {
            CommandApi command = GetCommand(handle);
            if (command == null)
                return -100;
            try
            {
                var value = Marshal.PtrToStringUni(pValue, valueLen);
                command.commandWrapper.SetCommandText(value);
                return 0;
            }
            catch (Exception ex)
            {
                command.UpdateLastException(ex);
                return -1;
            }
        }

        public static int GetCommandTimeout(IntPtr handle, ref int value)
        {
            CommandApi command = GetCommand(handle);
            if (command == null)
                return -100;
            try
            {
                value = command.commandWrapper.GetCommandTimeout();
                return 0;
            }
            catch (Exception ex)
            {
                command.UpdateLastException(ex);
                return -1;
            }
        }

        public static int SetCommandTimeout(IntPtr handle, int value)
        {
            CommandApi command = GetCommand(handle);
            if (command == null)
                return -100;
            try
            {
                command.commandWrapper.SetCommandTimeout(value);
                return 0;
            }
            catch (Exception ex)
            {
                command.UpdateLastException(ex);
                return -1;
            }
        }

        public static int GetCommandType(IntPtr handle, ref CommandType value)
        {
            CommandApi command = GetCommand(handle);
            if (command == null)
                return -100;
            try
            {
                value = command.commandWrapper.GetCommandType();
                return 0;
            }
            catch (Exception ex)
            {
                command.UpdateLastException(ex);
                return -1;
            }
        }

        public static int SetCommandType(IntPtr handle, CommandType value)
        {
            CommandApi command = GetCommand(handle);
            if (command == null)
                return -100;
            try
            {
                command.commandWrapper.SetCommandType(value);
                return 0;
            }
            catch (Exception ex)
            {
                command.UpdateLastException(ex);
                return -1;
            }
        }

        /// <summary>
        /// Each call wraps the current connection in a new ConnectionApi handle, which the host
        /// must release. A command without a connection gives 0 with a zero handle.
        /// </summary>
        public static int GetCommandConnection(IntPtr handle, ref IntPtr connectionHandle)
        {
            CommandApi command = GetCommand(handle);
            if (command == null)
                return -100;
            try
            {
                var value = command.commandWrapper.GetConnection();
                if (value != null)
                {
                    var connectionApi = new ConnectionApi(value);
                    var handler = GCHandle.Alloc(connectionApi);
                    connectionHandle = GCHandle.ToIntPtr(handler);
                }
                else
                    connectionHandle = IntPtr.Zero;
                return 0;
            }
            catch (Exception ex)
            {
                command.UpdateLastException(ex);
                return -1;
            }
        }

        /// <summary>
        /// A zero or unrecognised connection handle clears the command's connection rather than
        /// failing, so passing a stale handle silently detaches the command.
        /// </summary>
        public static int SetCommandConnection(IntPtr handle, IntPtr connectionHandle)
        {
            CommandApi command = GetCommand(handle);
            if (command == null)
                return -100;
            try
            {
                var value = ConnectionApi.GetConnection(connectionHandle);
                if (value != null)
                {
                    var connectionWrapper = value.GetObjectWrapper();
                    // The cast yields null if the handle's wrapper is not a ConnectionWrapper,
                    // which also clears the connection.
                    command.commandWrapper.SetConnection(connectionWrapper as ConnectionWrapper);
                }
                else
                    command.commandWrapper.SetConnection(null);
                return 0;
            }
            catch (Exception ex)
            {
                command.UpdateLastException(ex);
                return -1;
            }
        }

        public static int GetCommandTransaction(IntPtr handle, ref IntPtr transactionHandle)
        {
            CommandApi command = GetCommand(handle);
            if (command == null)
                return -100;
            try
            {
                var value = command.commandWrapper.GetTransaction();
                if (value != null)
                {
                    var transactionApi = new TransactionApi(value);
                    var handler = GCHandle.Alloc(transactionApi);
                    transactionHandle = GCHandle.ToIntPtr(handler);
                }
                else
                    transactionHandle = IntPtr.Zero;
                return 0;
            }
            catch (Exception ex)
            {
                command.UpdateLastException(ex);
                return -1;
            }
        }

        /// <summary>
        /// Same rule as SetCommandConnection: an invalid transaction handle clears the transaction
        /// and still returns 0.
        /// </summary>
        public static int SetCommandTransaction(IntPtr handle, IntPtr transactionHandle)
        {
            CommandApi command = GetCommand(handle);
            if (command == null)
                return -100;
            try
            {
                var value = TransactionApi.GetTransaction(transactionHandle);
                if (value != null)
                {
                    var transactionWrapper = value.GetObjectWrapper();
                    command.commandWrapper.SetTransaction(transactionWrapper as TransactionWrapper);
                }
                else
                    command.commandWrapper.SetTransaction(null);
                return 0;
            }
            catch (Exception ex)
            {
                command.UpdateLastException(ex);
                return -1;
            }
        }

        public static int GetCommandParameters(IntPtr handle, ref IntPtr parametersHandle)
        {
            CommandApi command = GetCommand(handle);
            if (command == null)
                return -100;
            try
            {
                var value = command.commandWrapper.GetParameters();
                if (value != null)
                {
                    var parametersApi = new ParameterCollectionApi(value);
                    var handler = GCHandle.Alloc(parametersApi);
                    parametersHandle = GCHandle.ToIntPtr(handler);
                }
                else
                    parametersHandle = IntPtr.Zero;
                return 0;
            }
            catch (Exception ex)
            {
                command.UpdateLastException(ex);
                return -1;
            }
        }

        public static int ExecuteCommandNonQuery(IntPtr handle, ref int value)
        {
            CommandApi command = GetCommand(handle);
            if (command == null)
                return -100;
            try
            {
                value = command.commandWrapper.ExecuteNonQuery();
                return 0;
            }
            catch (Exception ex)
            {
                command.UpdateLastException(ex);
                return -1;
            }
        }

        /// <summary>
        /// A null result gives a zero handle. A database NULL is not null here, so it is still
        /// wrapped in a ValueApi.
        /// </summary>
        public static int ExecuteCommandScalar(IntPtr handle, ref IntPtr valueHandle)
        {
            CommandApi command = GetCommand(handle);
            if (command == null)
                return -100;
            try
            {
                var value = command.commandWrapper.ExecuteScalar();
                if (value != null)
                {
                    var valueApi = new ValueApi(value);
                    var handler = GCHandle.Alloc(valueApi);
                    valueHandle = GCHandle.ToIntPtr(handler);
                }
                else
                    valueHandle = IntPtr.Zero;
                return 0;
            }
            catch (Exception ex)
            {
                command.UpdateLastException(ex);
                return -1;
            }
        }

        /// <summary>
        /// The reader handle keeps the reader reachable until the host releases it, so the host
        /// should release it before reusing the connection.
        /// </summary>
        public static int ExecuteCommandReader(IntPtr handle, ref IntPtr readerHandle)
        {
            CommandApi command = GetCommand(handle);
            if (command == null)
                return -100;
            try
            {
                var value = command.commandWrapper.ExecuteReader();
                if (value != null)
                {
                    var readerApi = new DataReaderApi(value);
                    var handler = GCHandle.Alloc(readerApi);
                    readerHandle = GCHandle.ToIntPtr(handler);
                }
                else
                    readerHandle = IntPtr.Zero;
                return 0;
            }
            catch (Exception ex)
            {
                command.UpdateLastException(ex);
                return -1;
            }
        }

        /// <summary>
        /// The behavior flags go through unchanged, so the host's numeric values must match
        /// CommandBehavior.
        /// </summary>
        public static int ExecuteCommandReader2(IntPtr handle, CommandBehavior behavior, ref IntPtr readerHandle)
        {
            CommandApi command = GetCommand(handle);
            if (command == null)
                return -100;
            try
            {
                var value = command.commandWrapper.ExecuteReader(behavior);
                if (value != null)
                {
                    var readerApi = new DataReaderApi(value);
                    var handler = GCHandle.Alloc(readerApi);
                    readerHandle = GCHandle.ToIntPtr(handler);
                }
                else
                    readerHandle = IntPtr.Zero;
                return 0;
            }
            catch (Exception ex)
            {
                command.UpdateLastException(ex);
                return -1;
            }
        }

        public static int PrepareCommand(IntPtr handle)
        {
            CommandApi command = GetCommand(handle);
            if (command == null)
                return -100;
            try
            {
                command.commandWrapper.Prepare();
                return 0;
            }
            catch (Exception ex)
            {
                command.UpdateLastException(ex);
                return -1;
            }
        }

        public static int CancelCommand(IntPtr handle)
        {
            CommandApi command = GetCommand(handle);
            if (command == null)
                return -100;
            try
            {
                command.commandWrapper.Cancel();
                return 0;
            }
            catch (Exception ex)
            {
                command.UpdateLastException(ex);
                return -1;
            }
        }

        /// <summary>
        /// The new parameter is not added to the command's parameter collection here; the host must
        /// add it through the collection handle.
        /// </summary>
        public static int CreateCommandParameter(IntPtr handle, ref IntPtr parameterHandle)
        {
            CommandApi command = GetCommand(handle);
            if (command == null)
                return -100;
            try
            {
                var value = command.commandWrapper.CreateParameter();
                if (value != null)
                {
                    var parameterApi = new ParameterApi(value);
                    var handler = GCHandle.Alloc(parameterApi);
                    parameterHandle = GCHandle.ToIntPtr(handler);
                }
                else
                    parameterHandle = IntPtr.Zero;
                return 0;
            }
            catch (Exception ex)
            {
                command.UpdateLastException(ex);
                return -1;
            }
        }
    }
}
