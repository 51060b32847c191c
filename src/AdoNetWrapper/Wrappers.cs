/*
 * Exposes ADO.NET parameters and data tables to a caller that holds only opaque IntPtr handles.
 * Each static entry point in ParameterApi turns its handle back into a ParameterApi through
 * GCHandle.FromIntPtr, makes one call on that object's ParameterWrapper and reports the outcome as
 * an int. The codes are 0 for success, -100 when the handle does not resolve, and -1 when the
 * wrapper call threw and the exception was passed to UpdateLastException. Scalars and enums cross
 * by value, and incoming text crosses as a UTF-16 pointer plus a character count, while incoming
 * binary data uses a pointer plus a byte count. Outgoing strings and byte arrays are returned as
 * pinned GCHandles that nothing here frees. DataTableWrapper holds one DataTable, hands out reader
 * and column-collection wrappers over it, and can delete rows from it in place using a LIKE-style
 * pattern translated into a regular expression.
 */
using System;
using System.Data;
using System.Data.Common;    
using Devart.AdoNetWrapper;

namespace Devart.AdoNetWrapper
{
    /// <summary>
    /// Every static entry point below has the same shape: resolve the handle with GetParameter,
    /// return -100 on null, run a single wrapper call inside try, and on an exception return -1
    /// after handing it to UpdateLastException from LastErrorApi. A -1 therefore means details can
    /// be read from the object itself, while a -100 records nothing, because there is no object to
    /// record on.
    /// </summary>
    public class ParameterApi : LastErrorApi
    {
        /// <summary>
        /// The only instance state, set once by the constructor and never replaced here, so every
        /// entry point that resolves the same handle acts on the same wrapper.
        /// </summary>
        private ParameterWrapper parameterWrapper;

        /// <summary>
        /// The constructor is internal, so only code in this assembly can create an instance;
        /// callers outside reach it through a handle.
        /// </summary>
        internal ParameterApi(ParameterWrapper parameterWrapper)
        {
            this.parameterWrapper = parameterWrapper;
        }

        /// <summary>
        /// Hands back the ParameterWrapper as a plain object through the base-class override;
        /// callers needing the typed wrapper must cast it.
        /// </summary>
        public override object GetObjectWrapper()
        {
            return parameterWrapper;
        }

        /// <summary>
        /// Returns null for IntPtr.Zero, for a value that FromIntPtr rejects, and for a valid
        /// handle whose target is some other type, such as a string handle returned by one of the
        /// getters below; every caller maps that null to -100.
        /// </summary>
        public static ParameterApi GetParameter(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return null;
            // The bare catch turns any exception from FromIntPtr into null, so a bad handle never
            // escapes this method as an exception.
            try
            {
                return System.Runtime.InteropServices.GCHandle.FromIntPtr(handle).Target as ParameterApi;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Each public delegate type in this class repeats the signature of the method right after
        /// it, so that method can be wrapped in a delegate of exactly that type.
        /// </summary>
        public delegate int ReleaseParameterDelegate(IntPtr handle);
        /// <summary>
        /// Frees the handle only when its target is a ParameterApi and returns 0; it returns -100
        /// for zero, an unresolvable value, or a handle to anything else. A string or byte-array
        /// handle from a getter below therefore gets -100 and stays allocated. After a 0 the handle
        /// no longer refers to this object and must not be passed to any entry point again.
        /// </summary>
        public static int ReleaseParameter(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return -100;
            try
            {
                System.Runtime.InteropServices.GCHandle h = System.Runtime.InteropServices.GCHandle.FromIntPtr(handle);
                if (h.Target is ParameterApi)
                {
                    // Freeing drops the handle's reference to the ParameterApi, so once nothing
                    // else refers to it, it and its wrapper can be collected.
                    h.Free();
                    return 0;
                }
                else 
                {
                    return -100;
                }
            }
            catch
            {
                return -100;
            }
        }

        public delegate int ClearParameterDelegate(IntPtr handle);
        /// <summary>
        /// Forwards to ParameterWrapper.Clear; what is reset is decided by the wrapper, and any
        /// exception it throws is passed to UpdateLastException on this same object and reported as
        /// -1.
        /// </summary>
        public static int ClearParameter(IntPtr handle)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            { 
                objectApi.parameterWrapper.Clear();   
                
                return 0; 
            }
            catch(Exception exception)
            { 
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }             

        public delegate int GetParameterIsNullableDelegate(IntPtr handle, ref bool value);
        /// <summary>
        /// Getters write through a ref argument, and the assignment runs only if the wrapper call
        /// returns normally. On -100 or -1 the caller's variable keeps whatever it held before the
        /// call.
        /// </summary>
        public static int GetParameterIsNullable(IntPtr handle, ref bool value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                value = objectApi.parameterWrapper.GetIsNullable();

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

         public delegate int GetParameterNameDelegate(IntPtr handle, ref IntPtr valueHandle);
        /// <summary>
        /// Text comes back as a GCHandle, not as a character pointer: the string is pinned and the
        /// handle value itself is written to valueHandle. The pin keeps the string in place for as
        /// long as the handle is allocated. Nothing in this class frees it, and ReleaseParameter
        /// refuses it, so freeing is left to whoever receives valueHandle.
        /// </summary>
        public static int GetParameterName(IntPtr handle, ref IntPtr valueHandle)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                // If GetParameterName throws, no handle is allocated and valueHandle keeps its
                // incoming value.
                string value = objectApi.parameterWrapper.GetParameterName();
                System.Runtime.InteropServices.GCHandle handlePtr = System.Runtime.InteropServices.GCHandle.Alloc(value, System.Runtime.InteropServices.GCHandleType.Pinned);
                valueHandle = System.Runtime.InteropServices.GCHandle.ToIntPtr(handlePtr);
                
                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int SetParameterNameDelegate(IntPtr handle, IntPtr pValue, int valueLen);
        /// <summary>
        /// valueLen counts UTF-16 characters, not bytes: PtrToStringUni reads valueLen two-byte
        /// units from pValue. The name "abc" is therefore sent as a pointer to six bytes with
        /// valueLen 3, and no terminator is needed or looked for. A negative valueLen makes
        /// PtrToStringUni throw inside the try, so it comes back as -1 with the exception recorded.
        /// </summary>
        public static int SetParameterName(IntPtr handle, IntPtr pValue, int valueLen)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                string value = System.Runtime.InteropServices.Marshal.PtrToStringUni(pValue, valueLen);

                objectApi.parameterWrapper.SetParameterName(value);
                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int GetParameterDbTypeDelegate(IntPtr handle, ref DbType value);
        /// <summary>
        /// DbType is an int-based enum and crosses as its numeric value; DbType.AnsiString is 0 and
        /// DbType.String is 16.
        /// </summary>
        public static int GetParameterDbType(IntPtr handle, ref DbType value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                value = objectApi.parameterWrapper.GetDbType();

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int SetParameterDbTypeDelegate(IntPtr handle, DbType value);
        /// <summary>
        /// An enum parameter does not limit the value to named members, so any int reaches
        /// SetDbType. If the wrapper rejects a value, that surfaces as -1.
        /// </summary>
        public static int SetParameterDbType(IntPtr handle, DbType value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                objectApi.parameterWrapper.SetDbType(value);

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int GetParameterDirectionDelegate(IntPtr handle, ref System.Data.ParameterDirection value);
        /// <summary>
        /// ParameterDirection also crosses as its int value: Input is 1, Output 2, InputOutput 3
        /// and ReturnValue 6.
        /// </summary>
        public static int GetParameterDirection(IntPtr handle, ref System.Data.ParameterDirection value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                value = objectApi.parameterWrapper.GetDirection();

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int SetParameterDirectionDelegate(IntPtr handle, System.Data.ParameterDirection value);
        public static int SetParameterDirection(IntPtr handle, System.Data.ParameterDirection value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                objectApi.parameterWrapper.SetDirection(value);

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int GetParameterPrecisionDelegate(IntPtr handle, ref short value);
        /// <summary>
        /// Precision, and scale below, cross as 16-bit shorts in both directions, so the caller's
        /// variable must be two bytes wide.
        /// </summary>
        public static int GetParameterPrecision(IntPtr handle, ref short value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                value = objectApi.parameterWrapper.GetPrecision();

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int SetParameterPrecisionDelegate(IntPtr handle, short value);
        public static int SetParameterPrecision(IntPtr handle, short value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                objectApi.parameterWrapper.SetPrecision(value);

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int GetParameterScaleDelegate(IntPtr handle, ref short value);
        public static int GetParameterScale(IntPtr handle, ref short value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                value = objectApi.parameterWrapper.GetScale();

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int SetParameterScaleDelegate(IntPtr handle, short value);
        public static int SetParameterScale(IntPtr handle, short value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                objectApi.parameterWrapper.SetScale(value);

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int GetParameterSizeDelegate(IntPtr handle, ref Int32 value);
        /// <summary>
        /// Size is a 32-bit int, unlike the 16-bit precision and scale above.
        /// </summary>
        public static int GetParameterSize(IntPtr handle, ref Int32 value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                value = objectApi.parameterWrapper.GetSize();

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int SetParameterSizeDelegate(IntPtr handle, Int32 value);
        public static int SetParameterSize(IntPtr handle, Int32 value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                objectApi.parameterWrapper.SetSize(value);

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int GetParameterIsDBNullDelegate(IntPtr handle, ref bool value);
        /// <summary>
        /// This flag has a getter only; no entry point in this class sets it directly.
        /// </summary>
        public static int GetParameterIsDBNull(IntPtr handle, ref bool value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                value = objectApi.parameterWrapper.GetIsDBNull();

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int GetParameterAsBooleanDelegate(IntPtr handle, ref bool value);
        /// <summary>
        /// From here on, each value type has a Get/Set pair that calls the matching typed method on
        /// the wrapper. Any exception the typed call raises is recorded and surfaces as -1, and a
        /// getter leaves the caller's variable untouched in that case.
        /// </summary>
        public static int GetParameterAsBoolean(IntPtr handle, ref bool value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                value = objectApi.parameterWrapper.GetBoolean();

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int SetParameterAsBooleanDelegate(IntPtr handle, bool value);
        public static int SetParameterAsBoolean(IntPtr handle, bool value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                objectApi.parameterWrapper.SetBoolean(value);

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int GetParameterAsByteDelegate(IntPtr handle, ref byte value);
        /// <summary>
        /// byte is the unsigned 8-bit type and sbyte further down is the signed one, so 255 goes
        /// through this pair while -1 needs the SByte pair.
        /// </summary>
        public static int GetParameterAsByte(IntPtr handle, ref byte value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                value = objectApi.parameterWrapper.GetByte();

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int SetParameterAsByteDelegate(IntPtr handle, byte value);
        public static int SetParameterAsByte(IntPtr handle, byte value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                objectApi.parameterWrapper.SetByte(value);

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int GetParameterAsUInt16Delegate(IntPtr handle, ref UInt16 value);
        /// <summary>
        /// The unsigned pairs keep their own widths: 16, 32 and 64 bits for UInt16, UInt32 and
        /// UInt64 respectively.
        /// </summary>
        public static int GetParameterAsUInt16(IntPtr handle, ref UInt16 value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                value = objectApi.parameterWrapper.GetUInt16();

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int SetParameterAsUInt16Delegate(IntPtr handle, UInt16 value);
        public static int SetParameterAsUInt16(IntPtr handle, UInt16 value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                objectApi.parameterWrapper.SetUInt16(value);

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int GetParameterAsUInt32Delegate(IntPtr handle, ref UInt32 value);
        public static int GetParameterAsUInt32(IntPtr handle, ref UInt32 value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                value = objectApi.parameterWrapper.GetUInt32();

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int SetParameterAsUInt32Delegate(IntPtr handle, UInt32 value);
        public static int SetParameterAsUInt32(IntPtr handle, UInt32 value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                objectApi.parameterWrapper.SetUInt32(value);

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int GetParameterAsUInt64Delegate(IntPtr handle, ref UInt64 value);
        /// <summary>
        /// UInt64 and Int64 share a width but not a range: 2^63 fits only this pair, and -1 fits
        /// only the Int64 pair.
        /// </summary>
        public static int GetParameterAsUInt64(IntPtr handle, ref UInt64 value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                value = objectApi.parameterWrapper.GetUInt64();

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int SetParameterAsUInt64Delegate(IntPtr handle, UInt64 value);
        public static int SetParameterAsUInt64(IntPtr handle, UInt64 value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                objectApi.parameterWrapper.SetUInt64(value);

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int GetParameterAsSByteDelegate(IntPtr handle, ref sbyte value);
        /// <summary>
        /// Signed 8-bit counterpart of the byte pair above.
        /// </summary>
        public static int GetParameterAsSByte(IntPtr handle, ref sbyte value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                value = objectApi.parameterWrapper.GetSByte();

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int SetParameterAsSByteDelegate(IntPtr handle, sbyte value);
        public static int SetParameterAsSByte(IntPtr handle, sbyte value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                objectApi.parameterWrapper.SetSByte(value);

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int GetParameterAsInt16Delegate(IntPtr handle, ref Int16 value);
        public static int GetParameterAsInt16(IntPtr handle, ref Int16 value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                value = objectApi.parameterWrapper.GetInt16();

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int SetParameterAsInt16Delegate(IntPtr handle, Int16 value);
        public static int SetParameterAsInt16(IntPtr handle, Int16 value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                objectApi.parameterWrapper.SetInt16(value);

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int GetParameterAsInt32Delegate(IntPtr handle, ref Int32 value);
        /// <summary>
        /// The signed 16-, 32- and 64-bit pairs mirror the unsigned ones above and call
        /// GetInt16/SetInt16, GetInt32/SetInt32 and GetInt64/SetInt64.
        /// </summary>
        public static int GetParameterAsInt32(IntPtr handle, ref Int32 value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                value = objectApi.parameterWrapper.GetInt32();

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int SetParameterAsInt32Delegate(IntPtr handle, Int32 value);
        public static int SetParameterAsInt32(IntPtr handle, Int32 value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                objectApi.parameterWrapper.SetInt32(value);

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int GetParameterAsInt64Delegate(IntPtr handle, ref Int64 value);
        public static int GetParameterAsInt64(IntPtr handle, ref Int64 value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                value = objectApi.parameterWrapper.GetInt64();

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int SetParameterAsInt64Delegate(IntPtr handle, Int64 value);
        public static int SetParameterAsInt64(IntPtr handle, Int64 value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                objectApi.parameterWrapper.SetInt64(value);

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int GetParameterAsFloatDelegate(IntPtr handle, ref float value);
        /// <summary>
        /// float is the 32-bit single type, while the Double pair below is 64-bit, so the entry
        /// point must match the width of the caller's variable.
        /// </summary>
        public static int GetParameterAsFloat(IntPtr handle, ref float value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                value = objectApi.parameterWrapper.GetFloat();

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int SetParameterAsFloatDelegate(IntPtr handle, float value);
        public static int SetParameterAsFloat(IntPtr handle, float value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                objectApi.parameterWrapper.SetFloat(value);

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int GetParameterAsDoubleDelegate(IntPtr handle, ref Double value);
        public static int GetParameterAsDouble(IntPtr handle, ref Double value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                value = objectApi.parameterWrapper.GetDouble();

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int SetParameterAsDoubleDelegate(IntPtr handle, Double value);
        public static int SetParameterAsDouble(IntPtr handle, Double value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                objectApi.parameterWrapper.SetDouble(value);

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int GetParameterAsDecimalDelegate(IntPtr handle, ref IntPtr valueHandle);
        /// <summary>
        /// Decimal travels as text, not as a binary value. The getter returns a pinned string
        /// handle as GetParameterName does, and the setter takes UTF-16 text. Producing and reading
        /// that text happens inside the wrapper.
        /// </summary>
        public static int GetParameterAsDecimal(IntPtr handle, ref IntPtr valueHandle)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                string value = objectApi.parameterWrapper.GetDecimal();
                System.Runtime.InteropServices.GCHandle handlePtr = System.Runtime.InteropServices.GCHandle.Alloc(value, System.Runtime.InteropServices.GCHandleType.Pinned);
                valueHandle = System.Runtime.InteropServices.GCHandle.ToIntPtr(handlePtr);
                
                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int SetParameterAsDecimalDelegate(IntPtr handle, IntPtr pValue, int valueLen);
        /// <summary>
        /// Same character-count rule as SetParameterName: valueLen 4 with pValue pointing at eight
        /// bytes reads the text "1.50".
        /// </summary>
        public static int SetParameterAsDecimal(IntPtr handle, IntPtr pValue, int valueLen)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                string value = System.Runtime.InteropServices.Marshal.PtrToStringUni(pValue, valueLen);

                objectApi.parameterWrapper.SetDecimal(value);
                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int GetParameterAsCurrencyDelegate(IntPtr handle, ref IntPtr valueHandle);
        /// <summary>
        /// Currency uses the same text exchange as decimal, through GetCurrency and SetCurrency,
        /// with the same pinned-handle result and character-count input.
        /// </summary>
        public static int GetParameterAsCurrency(IntPtr handle, ref IntPtr valueHandle)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                string value = objectApi.parameterWrapper.GetCurrency();
                System.Runtime.InteropServices.GCHandle handlePtr = System.Runtime.InteropServices.GCHandle.Alloc(value, System.Runtime.InteropServices.GCHandleType.Pinned);
                valueHandle = System.Runtime.InteropServices.GCHandle.ToIntPtr(handlePtr);
                
                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int SetParameterAsCurrencyDelegate(IntPtr handle, IntPtr pValue, int valueLen);
        public static int SetParameterAsCurrency(IntPtr handle, IntPtr pValue, int valueLen)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                string value = System.Runtime.InteropServices.Marshal.PtrToStringUni(pValue, valueLen);

                objectApi.parameterWrapper.SetCurrency(value);
                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int GetParameterAsDateTimeDelegate(IntPtr handle, ref DateTime value);
        /// <summary>
        /// DateTime is passed by value here. The CharpTicks pair below carries the same value as a
        /// plain Int64 tick count.
        /// </summary>
        public static int GetParameterAsDateTime(IntPtr handle, ref DateTime value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                value = objectApi.parameterWrapper.GetDateTime();

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int SetParameterAsDateTimeDelegate(IntPtr handle, DateTime value);
        /// <summary>
        /// No range or kind check happens in this method; the value goes to SetDateTime exactly as
        /// received.
        /// </summary>
        public static int SetParameterAsDateTime(IntPtr handle, DateTime value)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                objectApi.parameterWrapper.SetDateTime(value);

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int GetParameterAsCharpTicksDelegate(IntPtr handle, ref Int64 value);
        /// <summary>
        /// Reads through GetParameterAsDateTime and returns dt.Ticks, in the 100-nanosecond units
        /// of DateTime.Ticks; one second is 10,000,000 ticks. dt starts at tick 0 and
        /// GetParameterAsDateTime assigns it only on success, so value ends as 0 after -100 or -1,
        /// not as the caller's earlier value.
        /// </summary>
        public static int GetParameterAsCharpTicks(IntPtr handle, ref Int64 value)
        {
            DateTime dt = new DateTime(0);
            int res = GetParameterAsDateTime(handle, ref dt);
            // This write happens whatever res is, so a real tick count of 0 can be told apart from
            // a failure only by the return code.
            value = dt.Ticks;
            return res;
        }

        public delegate int SetParameterAsCharpTicksDelegate(IntPtr handle, Int64 value);
        /// <summary>
        /// The DateTime constructor throws for ticks outside its range, before SetParameterAsDateTime
        /// is entered; that is returned here as -1 with the last error, or -100 for a bad handle.
        /// </summary>
        public static int SetParameterAsCharpTicks(IntPtr handle, Int64 value)
        {
            try
            {
                // new DateTime(value) has DateTimeKind.Unspecified. Valid ticks run from 0 to
                // DateTime.MaxValue.Ticks, and -1 already throws before SetParameterAsDateTime is
                // entered.
                return SetParameterAsDateTime(handle, new DateTime(value));
            }
            catch (ArgumentOutOfRangeException exception)
            {
                // The handle is resolved only after the constructor has failed, because
                // SetParameterAsDateTime never ran and so nothing has been recorded yet. An
                // unresolvable handle still gives -100, the same code the inner call would have
                // returned.
                ParameterApi objectApi = GetParameter(handle);
                if (objectApi == null)
                    return -100;
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int GetParameterAsDateTimeOffsetDelegate(IntPtr handle, ref DateTime value, out int tz);
        /// <summary>
        /// One GetDateTimeOffset call fills both the date-time through value and a separate int
        /// through tz. On -100 neither ref argument is written.
        /// </summary>
        public static int GetParameterAsDateTimeOffset(IntPtr handle, ref DateTime value, ref int tz)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                value = objectApi.parameterWrapper.GetDateTimeOffset(out tz);

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int SetParameterAsDateTimeOffsetDelegate(IntPtr handle, DateTime value, int tz);
        /// <summary>
        /// The DateTime and tz are handed together to SetDateTimeOffset; this method checks neither
        /// value, and how tz is applied is decided there.
        /// </summary>
        public static int SetParameterAsDateTimeOffset(IntPtr handle, DateTime value, int tz)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                objectApi.parameterWrapper.SetDateTimeOffset(value, tz);

                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int GetParameterAsCharpTicksOffsetDelegate(IntPtr handle, ref Int64 value, out int tz);
        /// <summary>
        /// Uses the same tick conversion as GetParameterAsCharpTicks, with tz passed straight
        /// through. value is 0 after any failure, and tz keeps its incoming value on -100.
        /// </summary>
        public static int GetParameterAsCharpTicksOffset(IntPtr handle, ref Int64 value, ref int tz)
        {
            DateTime dt = new DateTime(0);
            int res = GetParameterAsDateTimeOffset(handle, ref dt, ref tz);
            value = dt.Ticks;
            return res;
        }

        public delegate int SetParameterAsCharpTicksOffsetDelegate(IntPtr handle, Int64 value, int tz);
        public static int SetParameterAsCharpTicksOffset(IntPtr handle, Int64 value, int tz)
        {
            // As in SetParameterAsCharpTicks, ticks out of range throw here and are returned as -1.
            try
            {
                // The DateTime built here also has DateTimeKind.Unspecified; tz travels alongside
                // it unchanged.
                return SetParameterAsDateTimeOffset(handle, new DateTime(value), tz);
            }
            catch (ArgumentOutOfRangeException exception)
            {
                ParameterApi objectApi = GetParameter(handle);
                if (objectApi == null)
                    return -100;
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int GetParameterAsAnsiStringDelegate(IntPtr handle, ref IntPtr valueHandle);
        /// <summary>
        /// ANSI text still crosses this boundary as UTF-16. The getter returns a pinned .NET
        /// string, and the setter reads with PtrToStringUni like every other text setter, so no
        /// single-byte conversion happens in this class.
        /// </summary>
        public static int GetParameterAsAnsiString(IntPtr handle, ref IntPtr valueHandle)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                string value = objectApi.parameterWrapper.GetAnsiString();
                System.Runtime.InteropServices.GCHandle handlePtr = System.Runtime.InteropServices.GCHandle.Alloc(value, System.Runtime.InteropServices.GCHandleType.Pinned);
                valueHandle = System.Runtime.InteropServices.GCHandle.ToIntPtr(handlePtr);
                
                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int SetParameterAsAnsiStringDelegate(IntPtr handle, IntPtr pValue, int valueLen);
        public static int SetParameterAsAnsiString(IntPtr handle, IntPtr pValue, int valueLen)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                // valueLen is a character count here too, not a byte count, even though the
                // parameter holds ANSI text.
                string value = System.Runtime.InteropServices.Marshal.PtrToStringUni(pValue, valueLen);

                objectApi.parameterWrapper.SetAnsiString(value);
                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int GetParameterAsStringDelegate(IntPtr handle, ref IntPtr valueHandle);
        /// <summary>
        /// Same pinned-handle return as GetParameterName. Each call allocates a new handle, so
        /// calling it twice pins two separate strings.
        /// </summary>
        public static int GetParameterAsString(IntPtr handle, ref IntPtr valueHandle)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                string value = objectApi.parameterWrapper.GetString();
                System.Runtime.InteropServices.GCHandle handlePtr = System.Runtime.InteropServices.GCHandle.Alloc(value, System.Runtime.InteropServices.GCHandleType.Pinned);
                valueHandle = System.Runtime.InteropServices.GCHandle.ToIntPtr(handlePtr);
                
                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int SetParameterAsStringDelegate(IntPtr handle, IntPtr pValue, int valueLen);
        public static int SetParameterAsString(IntPtr handle, IntPtr pValue, int valueLen)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                string value = System.Runtime.InteropServices.Marshal.PtrToStringUni(pValue, valueLen);

                objectApi.parameterWrapper.SetString(value);
                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int GetParameterAsGuidDelegate(IntPtr handle, ref IntPtr valueHandle);
        /// <summary>
        /// A GUID crosses as text in both directions, not as 16 raw bytes.
        /// </summary>
        public static int GetParameterAsGuid(IntPtr handle, ref IntPtr valueHandle)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                string value = objectApi.parameterWrapper.GetGuid();
                System.Runtime.InteropServices.GCHandle handlePtr = System.Runtime.InteropServices.GCHandle.Alloc(value, System.Runtime.InteropServices.GCHandleType.Pinned);
                valueHandle = System.Runtime.InteropServices.GCHandle.ToIntPtr(handlePtr);
                
                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int SetParameterAsGuidDelegate(IntPtr handle, IntPtr pValue, int valueLen);
        public static int SetParameterAsGuid(IntPtr handle, IntPtr pValue, int valueLen)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                string value = System.Runtime.InteropServices.Marshal.PtrToStringUni(pValue, valueLen);

                objectApi.parameterWrapper.SetGuid(value);
                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int GetParameterAsXMLDelegate(IntPtr handle, ref IntPtr valueHandle);
        /// <summary>
        /// XML is exchanged as text under the same handle and character-count rules as the other
        /// string members.
        /// </summary>
        public static int GetParameterAsXML(IntPtr handle, ref IntPtr valueHandle)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                string value = objectApi.parameterWrapper.GetXML();
                System.Runtime.InteropServices.GCHandle handlePtr = System.Runtime.InteropServices.GCHandle.Alloc(value, System.Runtime.InteropServices.GCHandleType.Pinned);
                valueHandle = System.Runtime.InteropServices.GCHandle.ToIntPtr(handlePtr);
                
                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int SetParameterAsXMLDelegate(IntPtr handle, IntPtr pValue, int valueLen);
        public static int SetParameterAsXML(IntPtr handle, IntPtr pValue, int valueLen)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                string value = System.Runtime.InteropServices.Marshal.PtrToStringUni(pValue, valueLen);

                objectApi.parameterWrapper.SetXML(value);
                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int GetParameterAsBytesDelegate(IntPtr handle, ref IntPtr valueHandle);
        /// <summary>
        /// The returned handle pins the byte array itself, and no length is written alongside it.
        /// </summary>
        public static int GetParameterAsBytes(IntPtr handle, ref IntPtr valueHandle)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                byte[] value = objectApi.parameterWrapper.GetBytes();
                System.Runtime.InteropServices.GCHandle handlePtr = System.Runtime.InteropServices.GCHandle.Alloc(value, System.Runtime.InteropServices.GCHandleType.Pinned);
                valueHandle = System.Runtime.InteropServices.GCHandle.ToIntPtr(handlePtr);
                
                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }

        public delegate int SetParameterAsBytesDelegate(IntPtr handle, IntPtr pValue, int valueLen);
        /// <summary>
        /// Unlike the text setters, valueLen here counts bytes. The block is copied into a new
        /// managed array, which does not depend on the caller's buffer once this returns. valueLen
        /// 0 gives an empty array, and a negative valueLen fails when the array is created,
        /// reported as -1.
        /// </summary>
        public static int SetParameterAsBytes(IntPtr handle, IntPtr pValue, int valueLen)
        {
            ParameterApi objectApi = GetParameter(handle);

            if (objectApi == null)
                return -100;

            try
            {
                byte[] value = new byte[valueLen];
                System.Runtime.InteropServices.Marshal.Copy(pValue, value, 0, valueLen);

                objectApi.parameterWrapper.SetBytes(value);
                return 0;
            }
            catch (Exception exception)
            {
                objectApi.UpdateLastException(exception);
                return -1;
            }
        }		
    }
}

namespace Devart.AdoNetWrapper
{
    /// <summary>
    /// ClassInterfaceType.None stops COM interop from generating a class interface, so COM clients
    /// see this object only through IDataTableWrapper and IWrappedObjectProvider. It wraps one
    /// DataTable, hands out reader and column wrappers over it, and can remove rows from it in
    /// place.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    internal class DataTableWrapper : IDataTableWrapper, IWrappedObjectProvider
    {
        /// <summary>
        /// ApplyFilter deletes rows from this very table, so a filter changes what every later
        /// reader or column wrapper sees.
        /// </summary>
        protected DataTable dataTable;

        internal DataTableWrapper(DataTable dataTable)
        {
            this.dataTable = dataTable;
        }

        public object GetWrappedObject()
        {
            return dataTable;
        }

        /// <summary>
        /// The reader walks this table's rows, so rows removed earlier by ApplyFilter do not appear
        /// in it; the null check makes the result null if no reader comes back.
        /// </summary>
        public DataReaderWrapper CreateReader()
        {
            DbDataReader dataReader = dataTable.CreateDataReader();

            if (dataReader != null)
                return new DataReaderWrapper(dataReader);
            return null;
        }

        /// <summary>
        /// Returns the same object as CreateReader, typed as IDataReaderWrapper for callers that
        /// see only the interface; a null passes straight through.
        /// </summary>
        public IDataReaderWrapper CreateIReader()
        {
            return CreateReader();
        }

        /// <summary>
        /// DataTable.Columns is the table's live collection, so the wrapper reflects later column
        /// changes rather than a snapshot.
        /// </summary>
        internal ColumnCollectionWrapper GetColumns()
        {
            DataColumnCollection columns = dataTable.Columns;
            if (columns != null)
                return new ColumnCollectionWrapper(columns);
            return null;
        }

        /// <summary>
        /// Interface-typed counterpart of the internal GetColumns.
        /// </summary>
        public IColumnCollectionWrapper GetIColumns()
        {
            return GetColumns();
        }
        
		/// <summary>
		/// Turns a LIKE-style pattern into a regular expression: '%' matches any run of characters,
		/// '_' matches exactly one, and a backslash before '%' or '_' makes it literal. For
		/// example, "ab%c_" becomes "^ab.*?c.$", and "100\%" becomes "^100%$". The pattern must not
		/// be empty, because its first character is read at the end.
		/// </summary>
		private string GetFilterPattern(string pattern)
        {
            // Regex.Escape neutralises regex metacharacters but leaves '%' and '_' alone, and it
            // doubles each backslash. The loop relies on both: a user's "\%" reaches it as
            // backslash, backslash, '%'.
            string res = System.Text.RegularExpressions.Regex.Escape(pattern);
            System.Text.StringBuilder str = new System.Text.StringBuilder();

            int len = res.Length;
            // Walks the escaped text, turning an unescaped '%' into the lazy ".*?" and '_' into
            // "." and copying other characters. The backslash branch advances i by one or two
            // extra positions.
            for (int i = 0; i < len; ++i)
            {
                // Any other backslash pair that Escape produced, such as "\.", is written out whole,
                // so the metacharacter still matches literally.
                if (res[i] == '\\')
                {
                    // i < len - 2 makes sure res[i + 2] exists. A doubled backslash before '%' or
                    // '_' came from a user escape, so both backslashes are dropped and the
                    // character is kept as a literal: "a\_b" becomes "a_b", where '_' matches only
                    // itself. Escape always puts a character after each escaping backslash, so
                    // res[++i] in the other branch stays in range.
                    if (i < len - 2 && res[i + 1] == '\\' && (res[i + 2] == '%' || res[i + 2] == '_'))
                    {
                        i += 2;
                        str.Append(res[i]);
                    }
                    else
                        str.Append(res[i]).Append(res[++i]);
                }
                else if (res[i] == '%')
                    str.Append(@".*?");
                else if (res[i] == '_')
                    str.Append(@".");
                else
                    str.Append(res[i]);
            }

            res = str.ToString();
            // A pattern that does not start with '%' must match from the start of the value, and one
            // that does not end with a wildcard '%' must match to the end. The end is read from the
            // translated text, so an escaped trailing "\%" anchors it.
            if (pattern[0] != '%')
                res = '^' + res;

            // "%abc" becomes ".*?abc$" and matches any value ending in abc, while "abc%" becomes
            // "^abc.*?" and matches any value starting with abc. "%" alone becomes ".*?" with
            // neither anchor and matches every value, including an empty one.
            if (!res.EndsWith(".*?"))
                res = res + '$';

            return res;
        }

        /// <summary>
        /// Keeps the rows whose value in columnName matches the LIKE-style pattern and removes the
        /// rest from the table itself. The pattern is translated before the column is looked up, so
        /// an empty pattern throws an index exception even when the column name is bad, and a null
        /// pattern throws from Regex.Escape. Matching is case-sensitive, since Regex.IsMatch is
        /// called with no options, so "A%" does not match "apple".
        /// </summary>
        public void ApplyFilter(string columnName, string pattern)
        {
            pattern = GetFilterPattern(pattern);
            int idx = dataTable.Columns.IndexOf(columnName);

            // A plain Exception carrying the bad name in its message; no row has been removed yet
            // at this point.
            if (idx < 0)
                throw new Exception("Invalid column name: " + columnName);

            // rows is the same collection as dataTable.Rows, so each RemoveAt below shrinks it at
            // once. DataRowCollection.RemoveAt removes the row outright rather than marking it
            // deleted.
            DataRowCollection rows = dataTable.Rows;

            // Walks from the last row down, so RemoveAt never shifts a row still to be visited; a
            // forward loop would skip the row after each removal. A null cell is tested as the
            // empty string. With "%" it matches, and it also passes the second test because
            // DBNull's ToString is empty, so the row stays. With "a%" the first test removes it.
            // Other cells are compared through ToString, so numbers and dates match in their
            // current-culture text form.
            for (int i = rows.Count - 1; i >= 0; --i)
                if (rows[i].IsNull(idx) && !System.Text.RegularExpressions.Regex.IsMatch(String.Empty, pattern))
                    dataTable.Rows.RemoveAt(i);
                else if (!System.Text.RegularExpressions.Regex.IsMatch(rows[i][idx].ToString(), pattern))
                    dataTable.Rows.RemoveAt(i);

        }
    }

}
