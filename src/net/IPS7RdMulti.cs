using System;
using System.Diagnostics;
using Simatic.Advanced;

namespace Simatic
{
    /// <summary>
    /// A class that provides multi-variable access functionality for reading and writing data from Siemens S7 PLC.
    /// </summary>
    [System.CLSCompliant(false)]
    public class IPS7RdMulti
    { 
        /// <summary>
        /// Variable of type IPS7_RQ_MULTI which holds the request address and the data returned by the PLC. This is an internal variable and should not be accessed directly.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal IPS7_RQ_MULTI request;

        /// <summary>
        /// Variable used to hold the result of the last buffer size check (0 or -20). This is an internal variable and should not be accessed directly.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int errorCode;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int lastStatus;

        /// <summary>
        /// Default constructor for initializing all internally held state variables and setting      the input data buffer size to zero. 
        /// </summary>
        public IPS7RdMulti()
        {
            // initialize the address database with the default initial values
            request = new IPS7_RQ_MULTI();
            // Result starts at -1, so every GetData overload copies nothing and returns -1 until a
            // Result of 0 is stored.
            request.Result = -1;
            // ErrMemSize reads 0 until an array setup call runs its length check.
            errorCode = 0;
            // An ahw of 0 makes every capped copy Math.Min(0, n) = 0 bytes until SetData sizes a
            // request.
            request.ahw = 0;
        }

        /// <summary>
        /// Internal, static size array of PCDataType. The array is used to calculates data size in bytes for various Siemens PLC data types.
        /// The array is not intended for direct manipulation by the user. 
        /// 
        /// The array size are [1], [2], [2], [4], [4], [4], [8], [1], [8], [8] for the following respective PC data types: BYTE, INT16, WORD16, INT32, WORD32, FLOAT, DOUBLE, STRING, INT64, UINT64.
        /// </summary>
        internal static readonly int[] PCDtSize = new int[]
        {
            1, 2, 2, 4, 4, 4, 8, 1, 8, 8,
        };

        /// <summary>
        /// The function extracts a null - terminated string from a byte array and returns the string.
        /// If a null terminator is found, it extracts the substring that corresponds to the actual string content up to the null terminator,
        /// otherwise it returns the whole string.
        /// </summary>
        /// <param name="data">The input byte array that is used to represent a string.</param>
        /// <returns>
        /// A string.
        /// </returns>
        private static string BytesToString(byte[] data)
        {
            // A null data throws NullReferenceException here.
            int length = data.Length;
            // Only the first zero byte counts, and everything after it is dropped whether zero or
            // not. A zero at index 0 gives length 0.
            int nullIndex = System.Array.IndexOf(data, (byte)0);
            if (nullIndex >= 0)
            {
                length = nullIndex;
            }
            char[] chars = new char[length];
            for (int i = 0; i < length; i++)
            {
                // Each byte becomes the char with the same code, 0 to 255, one char per byte. No
                // text encoding is applied, so a multi-byte sequence turns into several chars.
                chars[i] = (char)data[i];
            }
            return new string(chars);
        }

        /// <summary>
        /// This function takes PLC address parameters and sets them to the data structure used for multi-variable reading and writing data.
        /// </summary>
        /// <param name="DataArea">The memory area in the PLC where the data is stored. The "DataArea" parameter identifies the specific memory area in the PLC where the data to be read or written is located. It can have different values depending on the PLC model and configuration. For example, in Siemens PLCs, the DataArea could be "M" for Marker memory area, "I" for Input memory area, "Q" for Output memory area, etc.</param>
        /// <param name="DBNr">DataBlock Number</param>
        /// <param name="Cnt">The number of data items to read or write.</param>
        /// <param name="Start">The starting point or address for reading or writing data.</param>
        /// <param name="StartBit">The bit number at which the data item being read or written should start.</param>
        /// <param name="S7DataType">The data type of the variable being read or written in the PLC.</param>
        /// <param name="PCDataType">Data type used by the PC for the variable being read from or written to the PLC.</param>
        public void SetData(char DataArea, int DBNr, int Cnt, int Start, int StartBit, int S7DataType, PCDataType PCDataType)
        {
            // Result and DataBuf are not touched here. After a new setup, GetData still sees the
            // status and bytes left from the previous exchange until they are replaced.
            request.DataArea = DataArea;
            request.DataType = S7DataType;
            request.DBNr = DBNr;
            request.Cnt = Cnt;
            request.Start = Start;
            request.StartBit = StartBit;
            // The enum is stored as its int value. The same int indexes PCDtSize on the next line,
            // so entry i of that table must be the byte size of the PCDataType whose value is i. A
            // value outside 0 to 9 throws IndexOutOfRangeException after the fields above have
            // already been overwritten.
            request.PcDataType = (int)PCDataType;
            // ahw is the byte size of the request: the element size from PCDtSize times Cnt.
            // DOUBLE with Cnt = 4 gives 8 * 4 = 32; INT16 with Cnt = 3 gives 6. Every GetData copy
            // except the string one is capped at this value.
            request.ahw = PCDtSize[(int)PCDataType] * Cnt;
        }

        /// <summary>
        /// A function that passes its parameters on to the "SetData" function.
        /// </summary>
        /// <param name="dataArea">DataArea.</param>
        /// <param name="dbNr">DBNr.</param>
        /// <param name="count">Cnt.</param>
        /// <param name="start">Start.</param>
        /// <param name="startBit">StartBit.</param>
        /// <param name="s7DataType">S7DataType.</param>
        /// <param name="pcDataType">PCDataType.</param>
        private void SetAddress(char dataArea, int dbNr, int count, int start, int startBit, int s7DataType, PCDataType pcDataType)
        {
            // Every typed setup goes through SetData, so ahw is recomputed on each setup call.
            SetData(dataArea, dbNr, count, start, startBit, s7DataType, pcDataType);
        }

        /// <summary>
        /// Bit setups are the only ones that pass the caller's StartBit on. Every other Set*Address
        /// helper forces it to 0.
        /// </summary>
        private void SetBitAddress(char dataArea, int dbNr, int count, int start, int startBit, PCDataType pcDataType)
        {
            this.SetAddress(dataArea, dbNr, count, start, startBit, 0, pcDataType);
        }

        private void SetByteAddress(char dataArea, int dbNr, int count, int start, PCDataType pcDataType)
        {
            this.SetAddress(dataArea, dbNr, count, start, 0, 1, pcDataType);
        }

        private void SetWordAddress(char dataArea, int dbNr, int count, int start, PCDataType pcDataType)
        {
            this.SetAddress(dataArea, dbNr, count, start, 0, 2, pcDataType);
        }

        private void SetInt16Address(char dataArea, int dbNr, int count, int start, PCDataType pcDataType)
        {
            this.SetAddress(dataArea, dbNr, count, start, 0, 3, pcDataType);
        }

        private void SetDWordAddress(char dataArea, int dbNr, int count, int start, PCDataType pcDataType)
        {
            this.SetAddress(dataArea, dbNr, count, start, 0, 4, pcDataType);
        }

        private void SetInt32Address(char dataArea, int dbNr, int count, int start, PCDataType pcDataType)
        {
            this.SetAddress(dataArea, dbNr, count, start, 0, 5, pcDataType);
        }

        private void SetRealAddress(char dataArea, int dbNr, int count, int start, PCDataType pcDataType)
        {
            this.SetAddress(dataArea, dbNr, count, start, 0, 6, pcDataType);
        }

        private void SetUInt64Address(char dataArea, int dbNr, int count, int start, PCDataType pcDataType)
        {
            // SetUInt64Address and SetInt64Address both pass S7DataType 11, so the two requests
            // differ only in the PCDataType given by the caller.
            this.SetAddress(dataArea, dbNr, count, start, 0, 11, pcDataType);
        }

        private void SetInt64Address(char dataArea, int dbNr, int count, int start, PCDataType pcDataType)
        {
            this.SetAddress(dataArea, dbNr, count, start, 0, 11, pcDataType);
        }

        private void SetLRealAddress(char dataArea, int dbNr, int count, int start, PCDataType pcDataType)
        {
            // LReal passes code 12 while Real passes 6, even when both read into DOUBLE on the PC
            // side.
            this.SetAddress(dataArea, dbNr, count, start, 0, 12, pcDataType);
        }

        private void SetTimerAddress(char dataArea, int dbNr, int count, int start, PCDataType pcDataType)
        {
            this.SetAddress(dataArea, dbNr, count, start, 0, 7, pcDataType);
        }

        private void SetCounterAddress(char dataArea, int dbNr, int count, int start, PCDataType pcDataType)
        {
            this.SetAddress(dataArea, dbNr, count, start, 0, 8, pcDataType);
        }

        /// <summary>
        /// A function that copies a specified number of bytes from one memory location to another.
        /// </summary>
        /// <param name="source">Points to the source of data to copy.</param>
        /// <param name="destination">Points to the new address of the data.</param>
        /// <param name="count">number of bytes to copy.</param>
        internal unsafe void CopyBuffer(void* source, void* destination, int count)
        {
            // The pointers are cast to byte, so count is always a byte count whatever the caller's
            // element type. A count of 0 copies nothing in either branch.
            byte* src = (byte*)source;
            byte* dst = (byte*)destination;
            // Addresses are compared as unsigned native integers, so the order is right for any
            // address, including those whose top bit is set, where a signed compare would flip the
            // result.
            if ((nuint)(nint)src > (nuint)(nint)dst)
            {
                for (; count != 0; count--)
                {
                    *dst++ = *src++;
                }
                return;
            }
            // When the source lies below the target, the copy runs backward from the end, so an
            // overlapping target never overwrites source bytes that are still to be read. Equal
            // pointers fail both tests and nothing is copied, since the bytes are already in
            // place.
            if ((nuint)(nint)src < (nuint)(nint)dst)
            {
                // Both pointers move one past the last byte, and the loop steps back before each
                // store. The first byte written is at offset count - 1 and the last at offset 0.
                src += count;
                dst += count;
                for (; count != 0; count--)
                {
                    *(dst = dst - 1) = *(src = src - 1);
                }
            }
        }

        /// <summary>
        /// Copies the read bytes into a C# data type. Overloaded functions support the following data types: Byte, SByte, Char, Int16, UInt16, Int32, UInt32, Int64, UInt64, float, string and double.
        /// It returns the value 0 if successful or an error code otherwise.
        /// </summary>
        /// <param name="Buf">byte refers to a primitive data type that is used to represent an 8-bit unsigned integer. It is commonly used in programming languages to store small values, such as ASCII characters or pixel values in an image or video.</param>
        /// <returns>
        /// An integer value which indicates how the function was executed; It returns the value 0 if executed successfully or an error code otherwise.
        /// </returns>
        public unsafe int GetData(ref byte Buf)
        {
            // Only a Result of 0 leads to a copy. Any other Result leaves Buf as it was and is
            // returned to the caller.
            if (request.Result == 0)
            {
                // Pinning &DataBuf[0] needs at least one element. An empty DataBuf throws
                // IndexOutOfRangeException even when the copy length would be 0.
                fixed (byte* source = &request.DataBuf[0])
                {
                    fixed (byte* target = &Buf)
                    {
                        // The cap is one byte, so a request with ahw = 4 still writes only the
                        // first byte of DataBuf into Buf.
                        this.CopyBuffer((void*)source, (void*)target, Math.Min(request.ahw, sizeof(byte)));
                    }
                }
            }
            // Result is returned whether or not a copy took place, so the caller must check it
            // before trusting Buf.
            return request.Result;
        }

        /// <summary>
        /// A function that copies the read data into a byte array; It returns the value 0 if successful or an error code otherwise.
        /// </summary>
        /// <param name="Buf">byte[] refers to an array data type in C# that is used to store a fixed-size sequential collection of bytes.</param>
        /// <returns>
        /// an integer value which indicates how the function was executed; It returns 0 when executed successfully or an error code otherwise.
        /// </returns>
        public unsafe int GetData(byte[] Buf)
        {
            if (request.Result == 0)
            {
                fixed (byte* source = &request.DataBuf[0])
                {
                    // A null Buf pins to a null pointer and Buf.Length then throws
                    // NullReferenceException. An empty Buf also pins to null but gives a copy
                    // length of 0, so nothing is written.
                    fixed (byte* target = Buf)
                    {
                        // With ahw = 10, a byte[4] gets 4 bytes. A byte[20] gets 10 bytes, and its
                        // elements 10 to 19 keep their old values.
                        this.CopyBuffer((void*)source, (void*)target, Math.Min(request.ahw, Buf.Length));
                    }
                }
            }
            return request.Result;
        }

        /// <summary>
        /// This function copies the read data into the sbyte referenced by Buf.
        /// It returns the value 0 if successful or an error code otherwise.
        /// </summary>
        /// <param name="Buf">sbyte data type refers to a signed 8-bit integer in C#, which represents whole numbers ranging from -128 to 127.</param>
        /// <returns>
        /// an integer value which represents how the function was executed; It returns 0 if the execution was successful, or an error code otherwise.
        /// </returns>
        public unsafe int GetData(ref sbyte Buf)
        {
            if (request.Result == 0)
            {
                fixed (byte* source = &request.DataBuf[0])
                {
                    fixed (sbyte* target = &Buf)
                    {
                        // The byte is copied as raw bits, so a stored 255 reads back as -1.
                        this.CopyBuffer((void*)source, (void*)target, Math.Min(request.ahw, sizeof(sbyte)));
                    }
                }
            }
            return request.Result;
        }

        /// <summary>
        /// This function copies the read data into the sbyte array Buf.
        /// It returns the value 0 if successful or an error code otherwise.
        /// </summary>
        /// <param name="Buf">sbyte data type refers to a signed 8-bit integer in C#, which represents whole numbers ranging from -128 to 127.</param>
        /// <returns>
        /// an integer value which represents how the function was executed; It returns 0 if the execution was successful, or an error code otherwise.
        /// </returns>
        public unsafe int GetData(sbyte[] Buf)
        {
            if (request.Result == 0)
            {
                fixed (byte* source = &request.DataBuf[0])
                {
                    fixed (sbyte* target = Buf)
                    {
                        // sizeof(sbyte) is 1, so the byte cap equals the element count.
                        this.CopyBuffer((void*)source, (void*)target, Math.Min(request.ahw, Buf.Length * sizeof(sbyte)));
                    }
                }
            }
            return request.Result;
        }

        /// <summary>
        /// This function copies the read data into the char referenced by Buf.
        /// It returns the value 0 if successful or an error code otherwise.
        /// </summary>
        /// <param name="Buf">Char data type refers to a data type used to represent a single character.</param>
        /// <returns>
        /// an integer value which represents how the function was executed; It returns 0 if the execution was successful, or an error code otherwise.
        /// </returns>
        public unsafe int GetData(ref char Buf)
        {
            if (request.Result == 0)
            {
                fixed (byte* source = &request.DataBuf[0])
                {
                    fixed (char* target = &Buf)
                    {
                        // A char takes 2 bytes. With ahw = 1, only its first byte in memory is
                        // overwritten and the other keeps its earlier value.
                        this.CopyBuffer((void*)source, (void*)target, Math.Min(request.ahw, sizeof(char)));
                    }
                }
            }
            return request.Result;
        }

        /// <summary>
        /// This function copies the read data into the char array Buf.
        /// It returns the value 0 if successful or an error code otherwise.
        /// </summary>
        /// <param name="Buf">Char[] data type refers to an array of characters.</param>
        /// <returns>
        /// an integer value which represents how the function was executed; It returns 0 if the execution was successful, or an error code otherwise.
        /// </returns>
        public unsafe int GetData(char[] Buf)
        {
            if (request.Result == 0)
            {
                fixed (byte* source = &request.DataBuf[0])
                {
                    fixed (char* target = Buf)
                    {
                        // The byte cap is Buf.Length * 2, so a char[3] takes at most 6 bytes of
                        // DataBuf.
                        this.CopyBuffer((void*)source, (void*)target, Math.Min(request.ahw, Buf.Length * sizeof(char)));
                    }
                }
            }
            return request.Result;
        }

        /// <summary>
        /// A function that copies the read data into the short referenced by Buf. It returns the value 0 if successful or an error code otherwise.
        /// </summary>
        /// <param name="Buf">A Short is a signed integer data type that represents a 16-bit integer value, and its range is -32,768 to 32,767.</param>
        /// <returns>
        /// an integer value that represents the way the function was executed, indicating whether it was successful or not, with 0 indicating success and a non-zero value indicating an error code.
        /// </returns>
        public unsafe int GetData(ref short Buf)
        {
            if (request.Result == 0)
            {
                fixed (byte* source = &request.DataBuf[0])
                {
                    fixed (short* target = &Buf)
                    {
                        // Bytes go across in DataBuf order with no swap here, so the short takes
                        // whatever byte order DataBuf already holds.
                        this.CopyBuffer((void*)source, (void*)target, Math.Min(request.ahw, sizeof(short)));
                    }
                }
            }
            return request.Result;
        }

        /// <summary>
        /// A function that copies the read data into the short array Buf. It returns the value 0 if successful or an error code otherwise.
        /// </summary>
        /// <param name="Buf">short[] data type refers to an array of short integers, where each element has a size of two bytes.</param>
        /// <returns>
        /// an integer value which represents the way the function was executed; It returns the value 0 indicates that the execution was successful, if it is non-zero it represents the error.
        /// </returns>
        public unsafe int GetData(short[] Buf)
        {
            if (request.Result == 0)
            {
                fixed (byte* source = &request.DataBuf[0])
                {
                    fixed (short* target = Buf)
                    {
                        // A request of Cnt = 3 INT16 has ahw = 6. A short[2] receives 4 bytes; a
                        // short[5] receives 6, and its last two elements are unchanged.
                        this.CopyBuffer((void*)source, (void*)target, Math.Min(request.ahw, Buf.Length * sizeof(short)));
                    }
                }
            }
            return request.Result;
        }

        /// <summary>
        /// A function that copies the read data into the ushort referenced by Buf. It returns the value 0 if successful or an error code otherwise.
        /// </summary>
        /// <param name="Buf">Ushort data type is an unsigned integer that can store values ranging from 0 to 65,535.</param>
        /// <returns>
        /// an integer value which represents how the function was executed. It returns '0' when the execution was successful, otherwise it returns an error code.
        /// </returns>
        public unsafe int GetData(ref ushort Buf)
        {
            if (request.Result == 0)
            {
                fixed (byte* source = &request.DataBuf[0])
                {
                    fixed (ushort* target = &Buf)
                    {
                        // When ahw is below 2, only part of Buf is replaced and the rest keeps its
                        // earlier bits.
                        this.CopyBuffer((void*)source, (void*)target, Math.Min(request.ahw, sizeof(ushort)));
                    }
                }
            }
            return request.Result;
        }

        /// <summary>
        /// A function that copies the read data into the ushort[] array Buf. It returns the value 0 if successful or an error code otherwise.
        /// </summary>
        /// <param name="Buf">Ushort[] data type is used to represent an array of unsigned 16-bit integers. These integers can range from 0 to 65,535.</param>
        /// <returns>
        /// an integer value which represents the way the function was executed. It returns 0 if the execution was successful, otherwise, it returns an error code.
        /// </returns>
        public unsafe int GetData(ushort[] Buf)
        {
            if (request.Result == 0)
            {
                fixed (byte* source = &request.DataBuf[0])
                {
                    fixed (ushort* target = Buf)
                    {
                        // The cap is Buf.Length * 2 bytes. A ushort[4] against ahw = 6 receives 6
                        // bytes and keeps its last element.
                        this.CopyBuffer((void*)source, (void*)target, Math.Min(request.ahw, Buf.Length * sizeof(ushort)));
                    }
                }
            }
            return request.Result;
        }

        /// <summary>
        /// This function copies the read data into the Integer referenced by Buf. It returns the value 0 if successful or an error code otherwise.
        /// </summary>
        /// <param name="Buf">Int data type is used to store whole numbers, both positive and negative, without decimal points.</param>
        /// <returns>
        /// an integer value which indicates how the function was executed. It returns 0 when the execution is successful or an error code otherwise.
        /// </returns>
        public unsafe int GetData(ref int Buf)
        {
            if (request.Result == 0)
            {
                fixed (byte* source = &request.DataBuf[0])
                {
                    fixed (int* target = &Buf)
                    {
                        // If ahw is 2, only the first two bytes of the int change and the other
                        // two keep their old bits.
                        this.CopyBuffer((void*)source, (void*)target, Math.Min(request.ahw, sizeof(int)));
                    }
                }
            }
            return request.Result;
        }

        public unsafe int GetData(int[] Buf)
        {
            if (request.Result == 0)
            {
                fixed (byte* source = &request.DataBuf[0])
                {
                    fixed (int* target = Buf)
                    {
                        // A request of Cnt = 5 INT32 has ahw = 20, so an int[3] gets 12 bytes and
                        // the remaining 8 are not read.
                        this.CopyBuffer((void*)source, (void*)target, Math.Min(request.ahw, Buf.Length * sizeof(int)));
                    }
                }
            }
            return request.Result;
        }

        /// <summary>
        /// This function copies the read data into the 'UInt32' referenced by Buf and returns the value 0 if successful or an error code otherwise.
        /// </summary>
        /// <param name="Buf">UInt32 is a data type that can store a 32-bit unsigned integer.</param>
        /// <returns>
        /// an integer value which represents the way the function was executed; It returns 0 indicates that the execution was successful, if it is non-zero it represents the error.
        /// </returns>
        public unsafe int GetData(ref uint Buf)
        {
            if (request.Result == 0)
            {
                fixed (byte* source = &request.DataBuf[0])
                {
                    fixed (uint* target = &Buf)
                    {
                        // The four-byte cap is the same as for int. The bits are copied as they
                        // stand, not converted between signed and unsigned.
                        this.CopyBuffer((void*)source, (void*)target, Math.Min(request.ahw, sizeof(uint)));
                    }
                }
            }
            return request.Result;
        }

        /// <summary>
        /// This function copies the read data into the UInt32[] array Buf and returns the value 0 if successful or an error code otherwise.
        /// </summary>
        /// <param name="Buf">UInt is used to store whole numbers.</param>
        /// <returns>
        /// an integer value which represents the way the function was executed; It returns 0 indicates that the execution was successful, if it is non-zero it represents the error.
        /// </returns>
        public unsafe int GetData(uint[] Buf)
        {
            if (request.Result == 0)
            {
                fixed (byte* source = &request.DataBuf[0])
                {
                    fixed (uint* target = Buf)
                    {
                        // A uint[4] against ahw = 8 gets 8 bytes in its first two elements; the
                        // last two keep their values.
                        this.CopyBuffer((void*)source, (void*)target, Math.Min(request.ahw, Buf.Length * sizeof(uint)));
                    }
                }
            }
            return request.Result;
        }

        public unsafe int GetData(ref ulong Buf)
        {
            if (request.Result == 0)
            {
                fixed (byte* source = &request.DataBuf[0])
                {
                    fixed (ulong* target = &Buf)
                    {
                        // At most 8 bytes are copied. A UINT64 request with Cnt = 1 has ahw = 8
                        // and fills the whole value.
                        this.CopyBuffer((void*)source, (void*)target, Math.Min(request.ahw, sizeof(ulong)));
                    }
                }
            }
            return request.Result;
        }

        public unsafe int GetData(ulong[] Buf)
        {
            if (request.Result == 0)
            {
                fixed (byte* source = &request.DataBuf[0])
                {
                    fixed (ulong* target = Buf)
                    {
                        // A ulong[2] caps the copy at 16 bytes, which matches a UINT64 request
                        // with Cnt = 2.
                        this.CopyBuffer((void*)source, (void*)target, Math.Min(request.ahw, Buf.Length * sizeof(ulong)));
                    }
                }
            }
            return request.Result;
        }

        public unsafe int GetData(ref long Buf)
        {
            if (request.Result == 0)
            {
                fixed (byte* source = &request.DataBuf[0])
                {
                    fixed (long* target = &Buf)
                    {
                        // At most 8 bytes are copied. With a smaller ahw, the high-addressed bytes
                        // of Buf keep their earlier contents.
                        this.CopyBuffer((void*)source, (void*)target, Math.Min(request.ahw, sizeof(long)));
                    }
                }
            }
            return request.Result;
        }

        public unsafe int GetData(long[] Buf)
        {
            if (request.Result == 0)
            {
                fixed (byte* source = &request.DataBuf[0])
                {
                    fixed (long* target = Buf)
                    {
                        // A long[3] caps the copy at 24 bytes. With Cnt = 2 INT64, ahw = 16 fills
                        // two elements.
                        this.CopyBuffer((void*)source, (void*)target, Math.Min(request.ahw, Buf.Length * sizeof(long)));
                    }
                }
            }
            return request.Result;
        }

        /// <summary>
        /// This function copies the read data into the float referenced by Buf. It returns the value 0 if successful or an error code otherwise.
        /// </summary>
        /// <param name="Buf">The data of float type refers to a variable that can store decimal numbers with single precision floating-point format. In C#, float data type is represented by the keyword 'float'. It can store values with a precision of approximately 6 to 7 digits after the decimal point.</param>
        /// <returns>
        /// an integer value that represents how the function was executed; It returns the value 0 if the execution was successful or an error code otherwise.
        /// </returns>
        public unsafe int GetData(ref float Buf)
        {
            if (request.Result == 0)
            {
                fixed (byte* source = &request.DataBuf[0])
                {
                    fixed (float* target = &Buf)
                    {
                        // The four bytes become the float's bit pattern as they stand; no numeric
                        // conversion happens.
                        this.CopyBuffer((void*)source, (void*)target, Math.Min(request.ahw, sizeof(float)));
                    }
                }
            }
            return request.Result;
        }

        /// <summary>
        /// This function copies the read data into the float[] array Buf. It returns the value 0 if successful or an error code otherwise.
        /// </summary>
        /// <param name="Buf">Float type in C# is a primitive data type that is used to store floating-point numbers.</param>
        /// <returns>
        /// an integer value, which indicates how the function was executed; It returns a value of 0 if the execution was successful, or an error code otherwise.
        /// </returns>
        public unsafe int GetData(float[] Buf)
        {
            if (request.Result == 0)
            {
                fixed (byte* source = &request.DataBuf[0])
                {
                    fixed (float* target = Buf)
                    {
                        // A FLOAT request with Cnt = 4 has ahw = 16. A float[2] gets 8 of those
                        // bytes.
                        this.CopyBuffer((void*)source, (void*)target, Math.Min(request.ahw, Buf.Length * sizeof(float)));
                    }
                }
            }
            return request.Result;
        }

        public int GetData(ref string Buf)
        {
            if (request.Result == 0)
            {
                // This overload ignores ahw and takes DataBuf up to its first zero byte or its
                // end. Buf is replaced by a new string only on Result 0; otherwise the caller's
                // reference is kept.
                Buf = BytesToString(request.DataBuf);
            }
            return request.Result;
        }

        /// <summary>
        /// This function copies the read data into the double referenced by Buf. It returns the value 0 if successful or an error code otherwise.
        /// </summary>
        /// <param name="Buf">Double data type is used to store double-precision floating-point numbers.</param>
        /// <returns>
        /// an integer value which indicates how the function was executed; It returns 0 indicates that the execution was successful, if it is non-zero it represents the error.
        /// </returns>
        public unsafe int GetData(ref double Buf)
        {
            if (request.Result == 0)
            {
                fixed (byte* source = &request.DataBuf[0])
                {
                    fixed (double* target = &Buf)
                    {
                        // Bits are copied as they stand. A request sized for FLOAT, ahw = 4, fills
                        // only half of the double.
                        this.CopyBuffer((void*)source, (void*)target, Math.Min(request.ahw, sizeof(double)));
                    }
                }
            }
            return request.Result;
        }

        /// <summary>
        /// This function copies the read data into the double array Buf. It returns the value 0 if successful or an error code otherwise.
        /// </summary>
        /// <param name="Buf">Double data type is used to store double-precision floating-point numbers.</param>
        /// <returns>
        /// an integer value which indicates how the function was executed; It returns 0 indicates that the execution was successful, if it is non-zero it represents the error.
        /// </returns>
        public unsafe int GetData(double[] Buf)
        {
            if (request.Result == 0)
            {
                fixed (byte* source = &request.DataBuf[0])
                {
                    fixed (double* target = Buf)
                    {
                        // A DOUBLE request with Cnt = 3 has ahw = 24, so a double[2] gets 16
                        // bytes.
                        this.CopyBuffer((void*)source, (void*)target, Math.Min(request.ahw, Buf.Length * sizeof(double)));
                    }
                }
            }
            return request.Result;
        }

        /// <summary>
        /// These functions set up the request for data of type `bit/bool/boolean` from the specified data area in a Siemens S7 PLC, using the PC data type that matches 'Buf'.
        /// 'Buf' is only used to check its length; the read data is fetched with GetData.
        /// It returns the value 0 if successful or an error code otherwise.
        /// </summary>
        /// <param name="DataArea">DB (data block), M (marker), I (input), or Q (output).</param>
        /// <param name="DBNr">Data Block number, referring to the specific section of analog or digital values in the PLC.</param>
        /// <param name="Start">The starting address or index from which to read or write data.</param>
        /// <param name="StartBit">The bit number within a byte or word that the data should start from.</param>
        /// <param name="Cnt">It refers to the data count.</param>
        /// <param name="Buf">Buffer meant to receive the data; for arrays its length is checked against Cnt.</param>
        /// <returns>
        /// an integer value which represents how the function was executed; It returns 0 if the execution was successful, otherwise -20 when the array is shorter than Cnt; last error can be watched from (ErrMemSize).
        /// </returns>
        public int Bit(char DataArea, int DBNr, int Start, int StartBit, int Cnt, ref byte Buf)
        {
            // Scalar overloads run no length check. ErrMemSize is cleared to 0 here, so any -20
            // left by an earlier call is lost.
            SetBitAddress(DataArea, DBNr, Cnt, Start, StartBit, PCDataType.BYTE);
            this.errorCode = 0; // Set with zero for any read of bits
            return this.errorCode;
        }

        /// <summary>
        /// Bits into bytes use BYTE, 1 per element. Cnt = 16 gives ahw = 16.
        /// </summary>
        public int Bit(char DataArea, int DBNr, int Start, int StartBit, int Cnt, byte[] Buf)
        {
            // The request is set before the length check. A -20 result still leaves this request
            // in place, and a null Buf throws only after the request has been overwritten.
            SetBitAddress(DataArea, DBNr, Cnt, Start, StartBit, PCDataType.BYTE);
            // The check counts elements, not bytes. Cnt = 8 needs Buf.Length of at least 8,
            // whatever the element size.
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Bit(char DataArea, int DBNr, int Start, int StartBit, int Cnt, ref sbyte Buf)
        {
            SetBitAddress(DataArea, DBNr, Cnt, Start, StartBit, PCDataType.BYTE);
            this.errorCode = 0; // Set with zero for any read of bits
            return this.errorCode;
        }

        /// <summary>
        /// sbyte shares the BYTE size, so Cnt = 16 gives ahw = 16 here as well.
        /// </summary>
        public int Bit(char DataArea, int DBNr, int Start, int StartBit, int Cnt, sbyte[] Buf)
        {
            SetBitAddress(DataArea, DBNr, Cnt, Start, StartBit, PCDataType.BYTE);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Bit(char DataArea, int DBNr, int Start, int StartBit, int Cnt, ref char Buf)
        {
            // char is sized as INT16, 2 bytes per element, which matches sizeof(char).
            SetBitAddress(DataArea, DBNr, Cnt, Start, StartBit, PCDataType.INT16);
            this.errorCode = 0; // Set with zero for any read of bits
            return this.errorCode;
        }

        public int Bit(char DataArea, int DBNr, int Start, int StartBit, int Cnt, char[] Buf)
        {
            // A char[] with Cnt = 4 sets ahw = 8 and passes the check only with at least 4
            // elements.
            SetBitAddress(DataArea, DBNr, Cnt, Start, StartBit, PCDataType.INT16);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Bit(char DataArea, int DBNr, int Start, int StartBit, int Cnt, ref short Buf)
        {
            SetBitAddress(DataArea, DBNr, Cnt, Start, StartBit, PCDataType.INT16);
            this.errorCode = 0; // Set with zero for any read of bits
            return this.errorCode;
        }

        /// <summary>
        /// short uses INT16. Cnt = 5 gives ahw = 10.
        /// </summary>
        public int Bit(char DataArea, int DBNr, int Start, int StartBit, int Cnt, short[] Buf)
        {
            SetBitAddress(DataArea, DBNr, Cnt, Start, StartBit, PCDataType.INT16);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Bit(char DataArea, int DBNr, int Start, int StartBit, int Cnt, ref ushort Buf)
        {
            // ushort is sized as WORD16, which is the same 2 bytes as INT16.
            SetBitAddress(DataArea, DBNr, Cnt, Start, StartBit, PCDataType.WORD16);
            this.errorCode = 0; // Set with zero for any read of bits
            return this.errorCode;
        }

        public int Bit(char DataArea, int DBNr, int Start, int StartBit, int Cnt, ushort[] Buf)
        {
            SetBitAddress(DataArea, DBNr, Cnt, Start, StartBit, PCDataType.WORD16);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Bit(char DataArea, int DBNr, int Start, int StartBit, int Cnt, ref int Buf)
        {
            // int is sized as INT32. Cnt = 3 gives ahw = 12.
            SetBitAddress(DataArea, DBNr, Cnt, Start, StartBit, PCDataType.INT32);
            this.errorCode = 0; // Set with zero for any read of bits
            return this.errorCode;
        }

        public int Bit(char DataArea, int DBNr, int Start, int StartBit, int Cnt, int[] Buf)
        {
            SetBitAddress(DataArea, DBNr, Cnt, Start, StartBit, PCDataType.INT32);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Bit(char DataArea, int DBNr, int Start, int StartBit, int Cnt, ref uint Buf)
        {
            // uint is sized as WORD32, 4 bytes per element like INT32.
            SetBitAddress(DataArea, DBNr, Cnt, Start, StartBit, PCDataType.WORD32);
            this.errorCode = 0; // Set with zero for any read of bits
            return this.errorCode;
        }

        public int Bit(char DataArea, int DBNr, int Start, int StartBit, int Cnt, uint[] Buf)
        {
            SetBitAddress(DataArea, DBNr, Cnt, Start, StartBit, PCDataType.WORD32);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Bit(char DataArea, int DBNr, int Start, int StartBit, int Cnt, ref float Buf)
        {
            // float is sized as FLOAT, 4 bytes per element.
            SetBitAddress(DataArea, DBNr, Cnt, Start, StartBit, PCDataType.FLOAT);
            this.errorCode = 0; // Set with zero for any read of bits
            return this.errorCode;
        }

        public int Bit(char DataArea, int DBNr, int Start, int StartBit, int Cnt, float[] Buf)
        {
            SetBitAddress(DataArea, DBNr, Cnt, Start, StartBit, PCDataType.FLOAT);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Bit(char DataArea, int DBNr, int Start, int StartBit, int Cnt, ref double Buf)
        {
            SetBitAddress(DataArea, DBNr, Cnt, Start, StartBit, PCDataType.DOUBLE);
            this.errorCode = 0; // Set with zero for any read of bits
            return this.errorCode;
        }

        public int Bit(char DataArea, int DBNr, int Start, int StartBit, int Cnt, double[] Buf)
        {
            // Cnt = 3 gives ahw = 24. A double[2] returns -20, but the request is already set.
            SetBitAddress(DataArea, DBNr, Cnt, Start, StartBit, PCDataType.DOUBLE);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        /// <summary>
        /// This function sets up the request to read bytes into the PC data type that matches 'Buf'; the read data is fetched with GetData.
        /// It returns the value 0 if successful or an error code otherwise.
        /// </summary>
        /// <param name="DataArea">DB (data block), M (marker), I (input), or Q (output).</param>
        /// <param name="DBNr">Data Block number, referring to the specific section of analog or digital values in the PLC.</param>
        /// <param name="Start">The starting address or index from which to read or write data.</param>
        /// <param name="Cnt">It refers to the data count.</param>
        /// <param name="Buf">Buffer meant to receive the data; for arrays its length is checked against Cnt.</param>
        /// <returns>
        /// an integer value which represents how the function was executed; It returns 0 if the execution was successful, otherwise, it returns an error code, last error can be watched from (ErrMemSize).
        /// </returns>
        public int Byte(char DataArea, int DBNr, int Start, int Cnt, ref byte Buf)
        {
            // Only the PC data type differs between the Byte overloads; all of them pass the same
            // S7DataType through SetByteAddress.
            SetByteAddress(DataArea, DBNr, Cnt, Start, PCDataType.BYTE);
            this.errorCode = 0; // Set with zero for any read of bytes
            return this.errorCode;
        }

        /// <summary>
        /// This function sets up the request to read bytes into a byte array; the read data is fetched with GetData.
        /// It returns the value 0 if successful or an error code otherwise.
        /// </summary>
        /// <param name="DataArea">DB (data block), M (marker), I (input), or Q (output).</param>
        /// <param name="DBNr">Data Block number, referring to the specific section of analog or digital values in the PLC.</param>
        /// <param name="Start">The starting address or index from which to read or write data.</param>
        /// <param name="Cnt">It refers to the data count.</param>
        /// <param name="Buf">Buffer meant to receive the data; its length is checked against Cnt.</param>
        /// <returns>
        /// an integer value that represents the way the function was executed. It returns 0 when the execution is successful, or -20 when the array is shorter than Cnt.
        /// </returns>
        public int Byte(char DataArea, int DBNr, int Start, int Cnt, byte[] Buf)
        {
            SetByteAddress(DataArea, DBNr, Cnt, Start, PCDataType.BYTE);
            // A byte[3] with Cnt = 4 returns -20. ErrMemSize keeps -20 until the next setup call.
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        /// <summary>
        /// This function sets up the request to read bytes into an sbyte; the read data is fetched with GetData.
        /// It returns the value 0 if successful or an error code otherwise.
        /// </summary>
        /// <param name="DataArea">DB (data block), M (marker), I (input), or Q (output).</param>
        /// <param name="DBNr">Data Block number, referring to the specific section of analog or digital values in the PLC.</param>
        /// <param name="Start">The starting address or index from which to read or write data.</param>
        /// <param name="Cnt">It refers to the data count.</param>
        /// <param name="Buf">Variable meant to receive the data.</param>
        /// <returns>
        /// an integer value which indicates the way the function was executed; It returns 0 on success and an error code otherwise.
        /// </returns>
        public int Byte(char DataArea, int DBNr, int Start, int Cnt, ref sbyte Buf)
        {
            SetByteAddress(DataArea, DBNr, Cnt, Start, PCDataType.BYTE);
            this.errorCode = 0; // Set with zero for any read of bytes
            return this.errorCode;
        }

        /// <summary>
        /// This function sets up the request to read bytes into an sbyte array; the read data is fetched with GetData.
        /// It returns the value 0 if successful or an error code otherwise.
        /// </summary>
        /// <param name="DataArea">DB (data block), M (marker), I (input), or Q (output).</param>
        /// <param name="DBNr">Data Block number, referring to the specific section of analog or digital values in the PLC.</param>
        /// <param name="Start">The starting address or index from which to read or write data.</param>
        /// <param name="Cnt">It refers to the data count.</param>
        /// <param name="Buf">Buffer meant to receive the data; its length is checked against Cnt.</param>
        /// <returns>
        /// an integer value, which indicates how the function was executed; It returns a value of 0 if the execution was successful, or -20 when the array is shorter than Cnt.
        /// </returns>
        public int Byte(char DataArea, int DBNr, int Start, int Cnt, sbyte[] Buf)
        {
            // An empty sbyte[] passes only when Cnt is 0 or less.
            SetByteAddress(DataArea, DBNr, Cnt, Start, PCDataType.BYTE);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Byte(char DataArea, int DBNr, int Start, int Cnt, ref short Buf)
        {
            // ahw counts PC-side bytes at 2 per short element, so Cnt = 3 gives 6.
            SetByteAddress(DataArea, DBNr, Cnt, Start, PCDataType.INT16);
            this.errorCode = 0; // Set with zero for any read of bytes
            return this.errorCode;
        }

        public int Byte(char DataArea, int DBNr, int Start, int Cnt, short[] Buf)
        {
            SetByteAddress(DataArea, DBNr, Cnt, Start, PCDataType.INT16);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Byte(char DataArea, int DBNr, int Start, int Cnt, ref char Buf)
        {
            // char reuses INT16, so it has the same ahw as the short overload for the same Cnt.
            SetByteAddress(DataArea, DBNr, Cnt, Start, PCDataType.INT16);
            this.errorCode = 0; // Set with zero for any read of bytes
            return this.errorCode;
        }

        public int Byte(char DataArea, int DBNr, int Start, int Cnt, char[] Buf)
        {
            SetByteAddress(DataArea, DBNr, Cnt, Start, PCDataType.INT16);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Byte(char DataArea, int DBNr, int Start, int Cnt, ref ushort Buf)
        {
            SetByteAddress(DataArea, DBNr, Cnt, Start, PCDataType.WORD16);
            this.errorCode = 0; // Set with zero for any read of bytes
            return this.errorCode;
        }

        public int Byte(char DataArea, int DBNr, int Start, int Cnt, ushort[] Buf)
        {
            SetByteAddress(DataArea, DBNr, Cnt, Start, PCDataType.WORD16);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Byte(char DataArea, int DBNr, int Start, int Cnt, ref int Buf)
        {
            // int is sized at 4 bytes per element. Cnt = 2 gives ahw = 8.
            SetByteAddress(DataArea, DBNr, Cnt, Start, PCDataType.INT32);
            this.errorCode = 0; // Set with zero for any read of bytes
            return this.errorCode;
        }

        public int Byte(char DataArea, int DBNr, int Start, int Cnt, int[] Buf)
        {
            SetByteAddress(DataArea, DBNr, Cnt, Start, PCDataType.INT32);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Byte(char DataArea, int DBNr, int Start, int Cnt, ref uint Buf)
        {
            SetByteAddress(DataArea, DBNr, Cnt, Start, PCDataType.WORD32);
            this.errorCode = 0; // Set with zero for any read of bytes
            return this.errorCode;
        }

        public int Byte(char DataArea, int DBNr, int Start, int Cnt, uint[] Buf)
        {
            SetByteAddress(DataArea, DBNr, Cnt, Start, PCDataType.WORD32);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Byte(char DataArea, int DBNr, int Start, int Cnt, ref float Buf)
        {
            // float is sized at 4 bytes per element. Cnt = 5 gives ahw = 20.
            SetByteAddress(DataArea, DBNr, Cnt, Start, PCDataType.FLOAT);
            this.errorCode = 0; // Set with zero for any read of bytes
            return this.errorCode;
        }

        public int Byte(char DataArea, int DBNr, int Start, int Cnt, float[] Buf)
        {
            SetByteAddress(DataArea, DBNr, Cnt, Start, PCDataType.FLOAT);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Byte(char DataArea, int DBNr, int Start, int Cnt, ref double Buf)
        {
            // double is sized at 8 bytes per element. Cnt = 2 gives ahw = 16.
            SetByteAddress(DataArea, DBNr, Cnt, Start, PCDataType.DOUBLE);
            this.errorCode = 0; // Set with zero for any read of bytes
            return this.errorCode;
        }

        public int Byte(char DataArea, int DBNr, int Start, int Cnt, double[] Buf)
        {
            SetByteAddress(DataArea, DBNr, Cnt, Start, PCDataType.DOUBLE);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        /// <summary>
        /// This function sets up the request to read Word16 values into the PC data type that matches 'Buf'; the read data is fetched with GetData.
        /// It returns the value 0 if successful or an error code otherwise.
        /// </summary>
        /// <param name="DataArea">DB (data block), M (marker), I (input), or Q (output).</param>
        /// <param name="DBNr">Data Block number, referring to the specific section of analog or digital values in the PLC.</param>
        /// <param name="Start">The starting address or index from which to read or write data.</param>
        /// <param name="Cnt">It refers to the data count.</param>
        /// <param name="Buf">Buffer meant to receive the data; for arrays its length is checked against Cnt.</param>
        /// <returns>
        /// an integer value which indicates the way the function was executed; It returns 0 on success and an error code otherwise.
        /// </returns>
        public int Word(char DataArea, int DBNr, int Start, int Cnt, ref short Buf)
        {
            // short and char both map to INT16, so both give ahw = 2 * Cnt.
            SetWordAddress(DataArea, DBNr, Cnt, Start, PCDataType.INT16);
            this.errorCode = 0; // Set with zero for any read of Word
            return this.errorCode;
        }

        public int Word(char DataArea, int DBNr, int Start, int Cnt, short[] Buf)
        {
            SetWordAddress(DataArea, DBNr, Cnt, Start, PCDataType.INT16);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Word(char DataArea, int DBNr, int Start, int Cnt, ref char Buf)
        {
            SetWordAddress(DataArea, DBNr, Cnt, Start, PCDataType.INT16);
            this.errorCode = 0; // Set with zero for any read of Word
            return this.errorCode;
        }

        public int Word(char DataArea, int DBNr, int Start, int Cnt, char[] Buf)
        {
            SetWordAddress(DataArea, DBNr, Cnt, Start, PCDataType.INT16);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Word(char DataArea, int DBNr, int Start, int Cnt, ref ushort Buf)
        {
            // ushort maps to WORD16, which has the same 2-byte size as INT16.
            SetWordAddress(DataArea, DBNr, Cnt, Start, PCDataType.WORD16);
            this.errorCode = 0; // Set with zero for any read of Word
            return this.errorCode;
        }

        public int Word(char DataArea, int DBNr, int Start, int Cnt, ushort[] Buf)
        {
            SetWordAddress(DataArea, DBNr, Cnt, Start, PCDataType.WORD16);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Word(char DataArea, int DBNr, int Start, int Cnt, ref int Buf)
        {
            // A Word read into int reserves 4 bytes per element. Cnt = 2 gives ahw = 8.
            SetWordAddress(DataArea, DBNr, Cnt, Start, PCDataType.INT32);
            this.errorCode = 0; // Set with zero for any read of Word
            return this.errorCode;
        }

        public int Word(char DataArea, int DBNr, int Start, int Cnt, int[] Buf)
        {
            SetWordAddress(DataArea, DBNr, Cnt, Start, PCDataType.INT32);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Word(char DataArea, int DBNr, int Start, int Cnt, ref uint Buf)
        {
            SetWordAddress(DataArea, DBNr, Cnt, Start, PCDataType.WORD32);
            this.errorCode = 0; // Set with zero for any read of Word
            return this.errorCode;
        }

        public int Word(char DataArea, int DBNr, int Start, int Cnt, uint[] Buf)
        {
            SetWordAddress(DataArea, DBNr, Cnt, Start, PCDataType.WORD32);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Word(char DataArea, int DBNr, int Start, int Cnt, ref float Buf)
        {
            SetWordAddress(DataArea, DBNr, Cnt, Start, PCDataType.FLOAT);
            this.errorCode = 0; // Set with zero for any read of Word
            return this.errorCode;
        }

        public int Word(char DataArea, int DBNr, int Start, int Cnt, float[] Buf)
        {
            SetWordAddress(DataArea, DBNr, Cnt, Start, PCDataType.FLOAT);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Word(char DataArea, int DBNr, int Start, int Cnt, ref double Buf)
        {
            // A Word read into double reserves 8 bytes per element. Cnt = 2 gives ahw = 16.
            SetWordAddress(DataArea, DBNr, Cnt, Start, PCDataType.DOUBLE);
            this.errorCode = 0; // Set with zero for any read of Word
            return this.errorCode;
        }

        public int Word(char DataArea, int DBNr, int Start, int Cnt, double[] Buf)
        {
            SetWordAddress(DataArea, DBNr, Cnt, Start, PCDataType.DOUBLE);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        /// <summary>
        /// This function sets up the request to read Int16 values into the PC data type that matches 'Buf'; the read data is fetched with GetData.
        /// It returns the value 0 if successful or an error code otherwise.
        /// </summary>
        /// <param name="DataArea">DB (data block), M (marker), I (input), or Q (output).</param>
        /// <param name="DBNr">Data Block number, referring to the specific section of analog or digital values in the PLC.</param>
        /// <param name="Start">The starting address or index from which to read or write data.</param>
        /// <param name="Cnt">It refers to the data count.</param>
        /// <param name="Buf">Buffer meant to receive the data; for arrays its length is checked against Cnt.</param>
        /// <returns>
        /// an integer value which indicates the way the function was executed; It returns 0 on success and an error code otherwise.
        /// </returns>
        public int Int16(char DataArea, int DBNr, int Start, int Cnt, ref short Buf)
        {
            // Int16 setups pass their own S7DataType, but ahw is sized only from the PC type: here
            // 2 per element.
            SetInt16Address(DataArea, DBNr, Cnt, Start, PCDataType.INT16);
            this.errorCode = 0; // Set with zero for any read of Int16
            return this.errorCode;
        }

        public int Int16(char DataArea, int DBNr, int Start, int Cnt, short[] Buf)
        {
            SetInt16Address(DataArea, DBNr, Cnt, Start, PCDataType.INT16);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Int16(char DataArea, int DBNr, int Start, int Cnt, ref char Buf)
        {
            SetInt16Address(DataArea, DBNr, Cnt, Start, PCDataType.INT16);
            this.errorCode = 0; // Set with zero for any read of Int16
            return this.errorCode;
        }

        public int Int16(char DataArea, int DBNr, int Start, int Cnt, char[] Buf)
        {
            SetInt16Address(DataArea, DBNr, Cnt, Start, PCDataType.INT16);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Int16(char DataArea, int DBNr, int Start, int Cnt, ref ushort Buf)
        {
            SetInt16Address(DataArea, DBNr, Cnt, Start, PCDataType.WORD16);
            this.errorCode = 0; // Set with zero for any read of Int16
            return this.errorCode;
        }

        public int Int16(char DataArea, int DBNr, int Start, int Cnt, ushort[] Buf)
        {
            SetInt16Address(DataArea, DBNr, Cnt, Start, PCDataType.WORD16);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Int16(char DataArea, int DBNr, int Start, int Cnt, ref int Buf)
        {
            // int targets use INT32, so Cnt = 3 gives ahw = 12 rather than 6.
            SetInt16Address(DataArea, DBNr, Cnt, Start, PCDataType.INT32);
            this.errorCode = 0; // Set with zero for any read of Int16
            return this.errorCode;
        }

        public int Int16(char DataArea, int DBNr, int Start, int Cnt, int[] Buf)
        {
            SetInt16Address(DataArea, DBNr, Cnt, Start, PCDataType.INT32);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Int16(char DataArea, int DBNr, int Start, int Cnt, ref uint Buf)
        {
            SetInt16Address(DataArea, DBNr, Cnt, Start, PCDataType.WORD32);
            this.errorCode = 0; // Set with zero for any read of Int16
            return this.errorCode;
        }

        public int Int16(char DataArea, int DBNr, int Start, int Cnt, uint[] Buf)
        {
            SetInt16Address(DataArea, DBNr, Cnt, Start, PCDataType.WORD32);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Int16(char DataArea, int DBNr, int Start, int Cnt, ref float Buf)
        {
            // float targets use FLOAT. Cnt = 3 gives ahw = 12.
            SetInt16Address(DataArea, DBNr, Cnt, Start, PCDataType.FLOAT);
            this.errorCode = 0; // Set with zero for any read of Int16
            return this.errorCode;
        }

        public int Int16(char DataArea, int DBNr, int Start, int Cnt, float[] Buf)
        {
            SetInt16Address(DataArea, DBNr, Cnt, Start, PCDataType.FLOAT);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Int16(char DataArea, int DBNr, int Start, int Cnt, ref double Buf)
        {
            // double targets use DOUBLE. Cnt = 3 gives ahw = 24.
            SetInt16Address(DataArea, DBNr, Cnt, Start, PCDataType.DOUBLE);
            this.errorCode = 0; // Set with zero for any read of Int16
            return this.errorCode;
        }

        public int Int16(char DataArea, int DBNr, int Start, int Cnt, double[] Buf)
        {
            SetInt16Address(DataArea, DBNr, Cnt, Start, PCDataType.DOUBLE);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        /// <summary>
        /// This function sets up the request to read DWord values into the PC data type that matches 'Buf'; the read data is fetched with GetData.
        /// It returns the value 0 if successful or an error code otherwise.
        /// </summary>
        /// <param name="DataArea">DB (data block), M (marker), I (input), or Q (output).</param>
        /// <param name="DBNr">Data Block number, referring to the specific section of analog or digital values in the PLC.</param>
        /// <param name="Start">The starting address or index from which to read or write data.</param>
        /// <param name="Cnt">It refers to the data count.</param>
        /// <param name="Buf">Buffer meant to receive the data; for arrays its length is checked against Cnt.</param>
        /// <returns>
        /// an integer value which indicates the way the function was executed; It returns 0 on success and an error code otherwise.
        /// </returns>
        public int DWord(char DataArea, int DBNr, int Start, int Cnt, ref int Buf)
        {
            // DWord into int uses INT32. Cnt = 4 gives ahw = 16.
            SetDWordAddress(DataArea, DBNr, Cnt, Start, PCDataType.INT32);
            this.errorCode = 0; // Set with zero for any read of DWord
            return this.errorCode;
        }

        public int DWord(char DataArea, int DBNr, int Start, int Cnt, int[] Buf)
        {
            SetDWordAddress(DataArea, DBNr, Cnt, Start, PCDataType.INT32);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int DWord(char DataArea, int DBNr, int Start, int Cnt, ref uint Buf)
        {
            SetDWordAddress(DataArea, DBNr, Cnt, Start, PCDataType.WORD32);
            this.errorCode = 0; // Set with zero for any read of DWord
            return this.errorCode;
        }

        public int DWord(char DataArea, int DBNr, int Start, int Cnt, uint[] Buf)
        {
            SetDWordAddress(DataArea, DBNr, Cnt, Start, PCDataType.WORD32);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int DWord(char DataArea, int DBNr, int Start, int Cnt, ref float Buf)
        {
            // DWord into float uses FLOAT, which has the same 4-byte size, so ahw equals the int
            // overload's.
            SetDWordAddress(DataArea, DBNr, Cnt, Start, PCDataType.FLOAT);
            this.errorCode = 0; // Set with zero for any read of DWord
            return this.errorCode;
        }

        public int DWord(char DataArea, int DBNr, int Start, int Cnt, float[] Buf)
        {
            SetDWordAddress(DataArea, DBNr, Cnt, Start, PCDataType.FLOAT);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int DWord(char DataArea, int DBNr, int Start, int Cnt, ref double Buf)
        {
            // DWord into double uses 8 bytes per element. Cnt = 4 gives ahw = 32.
            SetDWordAddress(DataArea, DBNr, Cnt, Start, PCDataType.DOUBLE);
            this.errorCode = 0; // Set with zero for any read of DWord
            return this.errorCode;
        }

        public int DWord(char DataArea, int DBNr, int Start, int Cnt, double[] Buf)
        {
            SetDWordAddress(DataArea, DBNr, Cnt, Start, PCDataType.DOUBLE);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        /// <summary>
        /// These functions set up the request to read Int32 values into the PC data type that matches 'Buf'; the read data is fetched with GetData.
        /// Additional overloaded functions are provided for Int32 data types depending on input data type.
        /// It returns the value 0 if successful or an error code otherwise.
        /// </summary>
        /// <param name="DataArea">DB (data block), M (marker), I (input), or Q (output).</param>
        /// <param name="DBNr">Data Block number, referring to the specific section of analog or digital values in the PLC.</param>
        /// <param name="Start">The starting address or index from which to read or write data.</param>
        /// <param name="Cnt">It refers to the data count.</param>
        /// <param name="Buf">Buffer meant to receive the data; for arrays its length is checked against Cnt.</param>
        /// <returns>
        /// an integer value which indicates the way the function was executed; It returns 0 on success and an error code otherwise.
        /// </returns>
        public int Int32(char DataArea, int DBNr, int Start, int Cnt, ref int Buf)
        {
            // Int32 into int uses INT32. Cnt = 1 gives ahw = 4.
            SetInt32Address(DataArea, DBNr, Cnt, Start, PCDataType.INT32);
            this.errorCode = 0; // Set with zero for any read of Int32
            return this.errorCode;
        }

        public int Int32(char DataArea, int DBNr, int Start, int Cnt, int[] Buf)
        {
            SetInt32Address(DataArea, DBNr, Cnt, Start, PCDataType.INT32);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Int32(char DataArea, int DBNr, int Start, int Cnt, ref uint Buf)
        {
            SetInt32Address(DataArea, DBNr, Cnt, Start, PCDataType.WORD32);
            this.errorCode = 0; // Set with zero for any read of Int32
            return this.errorCode;
        }

        public int Int32(char DataArea, int DBNr, int Start, int Cnt, uint[] Buf)
        {
            SetInt32Address(DataArea, DBNr, Cnt, Start, PCDataType.WORD32);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Int32(char DataArea, int DBNr, int Start, int Cnt, ref float Buf)
        {
            SetInt32Address(DataArea, DBNr, Cnt, Start, PCDataType.FLOAT);
            this.errorCode = 0; // Set with zero for any read of Int32
            return this.errorCode;
        }

        public int Int32(char DataArea, int DBNr, int Start, int Cnt, float[] Buf)
        {
            SetInt32Address(DataArea, DBNr, Cnt, Start, PCDataType.FLOAT);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Int32(char DataArea, int DBNr, int Start, int Cnt, ref double Buf)
        {
            // Int32 into double doubles the reserved size. Cnt = 1 gives ahw = 8.
            SetInt32Address(DataArea, DBNr, Cnt, Start, PCDataType.DOUBLE);
            this.errorCode = 0; // Set with zero for any read of Int32
            return this.errorCode;
        }

        public int Int32(char DataArea, int DBNr, int Start, int Cnt, double[] Buf)
        {
            SetInt32Address(DataArea, DBNr, Cnt, Start, PCDataType.DOUBLE);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        /// <summary>
        /// These functions set up the request to read 64-bit values into the PC data type that matches 'Buf'; the read data is fetched with GetData.
        /// It returns the value 0 if successful or an error code otherwise.
        /// </summary>
        /// <param name="DataArea">DB (data block), M (marker), I (input), or Q (output).</param>
        /// <param name="DBNr">Data Block number, referring to the specific section of analog or digital values in the PLC.</param>
        /// <param name="Start">The starting address or index from which to read or write data.</param>
        /// <param name="Cnt">It refers to the data count.</param>
        /// <param name="Buf">Buffer meant to receive the data; for arrays its length is checked against Cnt.</param>
        /// <returns>
        /// an integer value, which indicates how the function was executed; It returns a value of 0 if the execution was successful, or an error code otherwise.
        /// </returns>
        public int Int64(char DataArea, int DBNr, int Start, int Cnt, ref long Buf)
        {
            // INT64 uses 8 bytes per element. Cnt = 2 gives ahw = 16.
            SetInt64Address(DataArea, DBNr, Cnt, Start, PCDataType.INT64);
            this.errorCode = 0; // Set with zero for any read of Int64
            return this.errorCode;
        }

        public int Int64(char DataArea, int DBNr, int Start, int Cnt, long[] Buf)
        {
            SetInt64Address(DataArea, DBNr, Cnt, Start, PCDataType.INT64);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int UInt64(char DataArea, int DBNr, int Start, int Cnt, ref ulong Buf)
        {
            // UINT64 uses the same 8-byte size. Cnt = 2 gives ahw = 16.
            SetUInt64Address(DataArea, DBNr, Cnt, Start, PCDataType.UINT64);
            this.errorCode = 0; // Set with zero for any read of UInt64
            return this.errorCode;
        }

        public int UInt64(char DataArea, int DBNr, int Start, int Cnt, ulong[] Buf)
        {
            SetUInt64Address(DataArea, DBNr, Cnt, Start, PCDataType.UINT64);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Int64(char DataArea, int DBNr, int Start, int Cnt, ref float Buf)
        {
            // Int64 into float reserves 4 bytes per element, half of what the long overload
            // reserves for the same Cnt.
            SetInt64Address(DataArea, DBNr, Cnt, Start, PCDataType.FLOAT);
            this.errorCode = 0; // Set with zero for any read of Int64
            return this.errorCode;
        }

        public int Int64(char DataArea, int DBNr, int Start, int Cnt, float[] Buf)
        {
            SetInt64Address(DataArea, DBNr, Cnt, Start, PCDataType.FLOAT);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Int64(char DataArea, int DBNr, int Start, int Cnt, ref double Buf)
        {
            // Int64 into double reserves 8 bytes per element, the same as the long overload.
            SetInt64Address(DataArea, DBNr, Cnt, Start, PCDataType.DOUBLE);
            this.errorCode = 0; // Set with zero for any read of Int64
            return this.errorCode;
        }

        public int Int64(char DataArea, int DBNr, int Start, int Cnt, double[] Buf)
        {
            SetInt64Address(DataArea, DBNr, Cnt, Start, PCDataType.DOUBLE);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        /// <summary>
        /// These functions set up the request to read Real values into the PC data type that matches 'Buf'; the read data is fetched with GetData.
        /// It returns the value 0 if successful or an error code otherwise.
        /// </summary>
        /// <param name="DataArea">DB (data block), M (marker), I (input), or Q (output).</param>
        /// <param name="DBNr">Data Block number, referring to the specific section of analog or digital values in the PLC.</param>
        /// <param name="Start">The starting address or index from which to read or write data.</param>
        /// <param name="Cnt">It refers to the data count.</param>
        /// <param name="Buf">Buffer meant to receive the data; for arrays its length is checked against Cnt.</param>
        /// <returns>
        /// an integer value, which indicates how the function was executed; It returns a value of 0 if the execution was successful, or an error code otherwise.
        /// </returns>
        public int Real(char DataArea, int DBNr, int Start, int Cnt, ref float Buf)
        {
            // Real into float reserves 4 bytes per element. Cnt = 3 gives ahw = 12.
            SetRealAddress(DataArea, DBNr, Cnt, Start, PCDataType.FLOAT);
            this.errorCode = 0; // Set with zero for any read of float
            return this.errorCode;
        }

        public int Real(char DataArea, int DBNr, int Start, int Cnt, float[] Buf)
        {
            SetRealAddress(DataArea, DBNr, Cnt, Start, PCDataType.FLOAT);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Real(char DataArea, int DBNr, int Start, int Cnt, ref double Buf)
        {
            // Real into double reserves 8 bytes per element. Cnt = 3 gives ahw = 24.
            SetRealAddress(DataArea, DBNr, Cnt, Start, PCDataType.DOUBLE);
            this.errorCode = 0; // Set with zero for any read of double
            return this.errorCode;
        }

        public int Real(char DataArea, int DBNr, int Start, int Cnt, double[] Buf)
        {
            SetRealAddress(DataArea, DBNr, Cnt, Start, PCDataType.DOUBLE);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int LReal(char DataArea, int DBNr, int Start, int Cnt, ref double Buf)
        {
            // LReal into double reserves 8 bytes per element. Cnt = 2 gives ahw = 16.
            SetLRealAddress(DataArea, DBNr, Cnt, Start, PCDataType.DOUBLE);
            this.errorCode = 0; // Set with zero for any read of double
            return this.errorCode;
        }

        public int LReal(char DataArea, int DBNr, int Start, int Cnt, double[] Buf)
        {
            SetLRealAddress(DataArea, DBNr, Cnt, Start, PCDataType.DOUBLE);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        private void SetStringAddress(char dataArea, int dbNr, int count, int start, PCDataType pcDataType)
        {
            // String setups fix StartBit at 0 like the other non-bit helpers.
            this.SetAddress(dataArea, dbNr, count, start, 0, 9, pcDataType);
        }

        public int String(char DataArea, int DBNr, int Start, int Cnt, ref string Buf)
        {
            // Cnt + 1 elements of STRING size 1 are requested, so Cnt = 10 gives ahw = 11.
            SetStringAddress(DataArea, DBNr, Cnt + 1, Start, PCDataType.STRING);
            // This setup always returns 0 and leaves ErrMemSize as the previous setup call left
            // it.
            return 0;
        }

        /// <summary>
        /// These functions set up the request to read Timer values into the PC data type that matches 'Buf'; the read data is fetched with GetData.
        /// It returns the value 0 if successful or an error code otherwise.
        /// </summary>
        /// <param name="DataArea">DB (data block), M (marker), I (input), or Q (output).</param>
        /// <param name="DBNr">Data Block number, referring to the specific section of analog or digital values in the PLC.</param>
        /// <param name="Start">The starting address or index from which to read or write data.</param>
        /// <param name="Cnt">It refers to the data count.</param>
        /// <param name="Buf">Buffer meant to receive the data; for arrays its length is checked against Cnt.</param>
        /// <returns>
        /// an integer value which indicates the way the function was executed; It returns 0 on success and an error code otherwise.
        /// </returns>
        public int Timer(char DataArea, int DBNr, int Start, int Cnt, ref int Buf)
        {
            // Timer into int uses INT32. Cnt = 2 gives ahw = 8.
            SetTimerAddress(DataArea, DBNr, Cnt, Start, PCDataType.INT32);
            this.errorCode = 0; // Set with zero for any read of Timer
            return this.errorCode;
        }

        public int Timer(char DataArea, int DBNr, int Start, int Cnt, int[] Buf)
        {
            SetTimerAddress(DataArea, DBNr, Cnt, Start, PCDataType.INT32);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Timer(char DataArea, int DBNr, int Start, int Cnt, ref uint Buf)
        {
            SetTimerAddress(DataArea, DBNr, Cnt, Start, PCDataType.WORD32);
            this.errorCode = 0; // Set with zero for any read of Timer
            return this.errorCode;
        }

        public int Timer(char DataArea, int DBNr, int Start, int Cnt, uint[] Buf)
        {
            SetTimerAddress(DataArea, DBNr, Cnt, Start, PCDataType.WORD32);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Timer(char DataArea, int DBNr, int Start, int Cnt, ref float Buf)
        {
            // Timer into float uses FLOAT, which has the same 4-byte size as INT32.
            SetTimerAddress(DataArea, DBNr, Cnt, Start, PCDataType.FLOAT);
            this.errorCode = 0; // Set with zero for any read of Timer
            return this.errorCode;
        }

        public int Timer(char DataArea, int DBNr, int Start, int Cnt, float[] Buf)
        {
            SetTimerAddress(DataArea, DBNr, Cnt, Start, PCDataType.FLOAT);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Timer(char DataArea, int DBNr, int Start, int Cnt, ref double Buf)
        {
            // Timer into double uses 8 bytes per element. Cnt = 2 gives ahw = 16.
            SetTimerAddress(DataArea, DBNr, Cnt, Start, PCDataType.DOUBLE);
            this.errorCode = 0; // Set with zero for any read of Timer
            return this.errorCode;
        }

        public int Timer(char DataArea, int DBNr, int Start, int Cnt, double[] Buf)
        {
            SetTimerAddress(DataArea, DBNr, Cnt, Start, PCDataType.DOUBLE);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        /// <summary>
        /// These functions set up the request to read Counter values into the PC data type that matches 'Buf'; the read data is fetched with GetData.
        /// It returns the value 0 if successful or an error code otherwise.
        /// </summary>
        /// <param name="DataArea">DB (data block), M (marker), I (input), or Q (output).</param>
        /// <param name="DBNr">Data Block number, referring to the specific section of analog or digital values in the PLC.</param>
        /// <param name="Start">The starting address or index from which to read or write data.</param>
        /// <param name="Cnt">It refers to the data count.</param>
        /// <param name="Buf">Buffer meant to receive the data; for arrays its length is checked against Cnt.</param>
        /// <returns>
        /// an integer value, which indicates how the function was executed; It returns a value of 0 if the execution was successful, or an error code otherwise.
        /// </returns>
        public int Counter(char DataArea, int DBNr, int Start, int Cnt, ref short Buf)
        {
            // Counter into short uses INT16. Cnt = 4 gives ahw = 8.
            SetCounterAddress(DataArea, DBNr, Cnt, Start, PCDataType.INT16);
            this.errorCode = 0; // Set with zero for any read of Counter
            return this.errorCode;
        }

        public int Counter(char DataArea, int DBNr, int Start, int Cnt, short[] Buf)
        {
            SetCounterAddress(DataArea, DBNr, Cnt, Start, PCDataType.INT16);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Counter(char DataArea, int DBNr, int Start, int Cnt, ref char Buf)
        {
            SetCounterAddress(DataArea, DBNr, Cnt, Start, PCDataType.INT16);
            this.errorCode = 0; // Set with zero for any read of Counter
            return this.errorCode;
        }

        public int Counter(char DataArea, int DBNr, int Start, int Cnt, char[] Buf)
        {
            SetCounterAddress(DataArea, DBNr, Cnt, Start, PCDataType.INT16);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Counter(char DataArea, int DBNr, int Start, int Cnt, ref ushort Buf)
        {
            SetCounterAddress(DataArea, DBNr, Cnt, Start, PCDataType.WORD16);
            this.errorCode = 0; // Set with zero for any read of Counter
            return this.errorCode;
        }

        public int Counter(char DataArea, int DBNr, int Start, int Cnt, ushort[] Buf)
        {
            SetCounterAddress(DataArea, DBNr, Cnt, Start, PCDataType.WORD16);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Counter(char DataArea, int DBNr, int Start, int Cnt, ref int Buf)
        {
            // Counter into int uses INT32. Cnt = 4 gives ahw = 16.
            SetCounterAddress(DataArea, DBNr, Cnt, Start, PCDataType.INT32);
            this.errorCode = 0; // Set with zero for any read of Counter
            return this.errorCode;
        }

        public int Counter(char DataArea, int DBNr, int Start, int Cnt, int[] Buf)
        {
            SetCounterAddress(DataArea, DBNr, Cnt, Start, PCDataType.INT32);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Counter(char DataArea, int DBNr, int Start, int Cnt, ref uint Buf)
        {
            SetCounterAddress(DataArea, DBNr, Cnt, Start, PCDataType.WORD32);
            this.errorCode = 0; // Set with zero for any read of Counter
            return this.errorCode;
        }

        public int Counter(char DataArea, int DBNr, int Start, int Cnt, uint[] Buf)
        {
            SetCounterAddress(DataArea, DBNr, Cnt, Start, PCDataType.WORD32);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Counter(char DataArea, int DBNr, int Start, int Cnt, ref float Buf)
        {
            SetCounterAddress(DataArea, DBNr, Cnt, Start, PCDataType.FLOAT);
            this.errorCode = 0; // Set with zero for any read of Counter
            return this.errorCode;
        }
 
        public int Counter(char DataArea, int DBNr, int Start, int Cnt, float[] Buf)
        {
            SetCounterAddress(DataArea, DBNr, Cnt, Start, PCDataType.FLOAT);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        public int Counter(char DataArea, int DBNr, int Start, int Cnt, ref double Buf)
        {
            // Counter into double uses 8 bytes per element. Cnt = 4 gives ahw = 32.
            SetCounterAddress(DataArea, DBNr, Cnt, Start, PCDataType.DOUBLE);
            this.errorCode = 0; // Set with zero for any read of Counter
            return this.errorCode;
        }

        public int Counter(char DataArea, int DBNr, int Start, int Cnt, double[] Buf)
        {
            SetCounterAddress(DataArea, DBNr, Cnt, Start, PCDataType.DOUBLE);
            this.errorCode = Buf.GetLength(0) >= Cnt ? 0 : -20;
            return this.errorCode;
        }

        /// <summary>
        /// This holds what the last Bit, Byte, Word, Int16, DWord, Int32, Int64, UInt64, Real,
        /// LReal, Timer or Counter setup returned: 0 or -20. String setups leave it unchanged.
        /// </summary>
        public int ErrMemSize
        {
            get
            {
                return errorCode;
            }
            set
            {
                // Setting this does not affect the request. It only changes what is read back
                // until the next setup call overwrites it.
                this.errorCode = value;
            }
        }

        /// <summary>
        /// This is exposed as int although SetData takes a char. A char converts to its code, so
        /// 'M' is stored and read back as 77.
        /// </summary>
        public int DataArea
        {
            get
            {
                return this.request.DataArea;
            }
            set
            {
                this.request.DataArea = value;
            }
        }

        /// <summary>
        /// Changing this alone keeps the PC type and ahw from the last SetData call.
        /// </summary>
        public int DataType
        {
            get
            {
                return this.request.DataType;
            }
            set
            {
                this.request.DataType = value;
            }
        }

        public int DBNr
        {
            get
            {
                return this.request.DBNr;
            }
            set
            {
                this.request.DBNr = value;
            }
        }

        /// <summary>
        /// Setting Cnt here does not recompute ahw, so GetData keeps copying the size from the last
        /// SetData call.
        /// </summary>
        public int Cnt
        {
            get
            {
                return this.request.Cnt;
            }
            set
            {
                this.request.Cnt = value;
            }
        }

        public int Start
        {
            get
            {
                return this.request.Start;
            }
            set
            {
                this.request.Start = value;
            }
        }

        public int StartBit
        {
            get
            {
                return this.request.StartBit;
            }
            set
            {
                this.request.StartBit = value;
            }
        }

        /// <summary>
        /// Setting this does not recompute ahw either. Only SetData keeps the PC type and the byte
        /// size in step.
        /// </summary>
        public int PcDataType
        {
            get
            {
                return this.request.PcDataType;
            }
            set
            {
                this.request.PcDataType = value;
            }
        }

        /// <summary>
        /// Only 0 lets GetData copy; the constructor starts this at -1.
        /// </summary>
        public int Result
        {
            get
            {
                return this.request.Result;
            }
            set
            {
                this.request.Result = value;
            }
        }

        public int UserData0
        {
            get
            {
                return this.request.UserData_0;
            }
            set
            {
                this.request.UserData_0 = value;
            }
        }

        public int UserData1
        {
            get
            {
                return this.request.UserData_1;
            }
            set
            {
                this.request.UserData_1 = value;
            }
        }

        /// <summary>
        /// This function returns the request of type IPS7_RQ_MULTI as text.
        /// </summary>
        /// <returns>
        /// The PLC address of the request when the part of the text before the first comma can be parsed as one, otherwise the full text of the IPS7_RQ_MULTI object.
        /// </returns>
        public override string ToString()
        {
            string str = request.ToString();
            // Only the text before the first comma is tried as a PLC address. With no comma, the
            // full text is returned unparsed.
            int k = str.IndexOf(',');
            if (k == -1) { return str; }
            // When the prefix parses, PlcAddress's own text replaces the whole string and
            // everything after the comma is dropped. When it does not parse, the full request text
            // is returned.
            if (PlcAddress.TryParse(str.Substring(0, k), out var plcAddress))
            { return plcAddress.ToString(); }
            else { return str; }
        }
    }
}
