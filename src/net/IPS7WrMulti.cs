using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Simatic.Advanced;

namespace Simatic
{
    /// <summary>
    /// One variable of a multi-variable write (<see cref="IPS7.WrMulti" />): the PLC address, the data types
    /// and the values to write (kept in the PC data type), and the result of the write.
    /// </summary>
    [CLSCompliant(false)]
    public class IPS7WrMulti
    {
        /// <summary>
        /// The address, the data (in the PC data type) and the result of the write.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal IPS7_RQ_MULTI request;

        /// <summary>
        /// The result of the last buffer size check (0 or -20).
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int errorCode;

        /// <summary>
        /// Initializes a new instance of the <see cref="IPS7WrMulti" /> class with no data.
        /// </summary>
        public IPS7WrMulti()
        {
            request = new IPS7_RQ_MULTI();
            request.Result = -1;
            request.DataBuf = Array.Empty<byte>();
            errorCode = 0;
            request.ahw = 0;
        }

        /// <summary>
        /// Sets the address and the data types of the variable.
        /// </summary>
        public void SetData(char DataArea, int DBNr, int Cnt, int Start, int StartBit, int S7DataType, PCDataType PCDataType)
        {
            request.DataArea = DataArea;
            request.DataType = S7DataType;
            request.DBNr = DBNr;
            request.Cnt = Cnt;
            request.Start = Start;
            request.StartBit = StartBit;
            request.PcDataType = (int)PCDataType;
            request.ahw = IPS7RdMulti.PCDtSize[(int)PCDataType] * Cnt;
        }

        /// <summary>
        /// Sets up the request to write <paramref name="Cnt" /> values of <paramref name="Buf" /> as PLC type 0 (Bit).
        /// Returns 0, or -20 when the array is shorter than <paramref name="Cnt" />.
        /// </summary>
        public int Bit(char DataArea, int DBNr, int Start, int StartBit, int Cnt, byte[] Buf)
        {
            this.SetData(DataArea, DBNr, Cnt, Start, StartBit, 0, PCDataType.BYTE);
            this.errorCode = Buf != null && Buf.GetLength(0) >= Cnt ? 0 : -20;
            if (this.errorCode == 0)
            {
                this.Store<byte>(Buf, Cnt);
            }
            return this.errorCode;
        }
        /// <summary>
        /// Sets up the request to write <paramref name="Cnt" /> values of <paramref name="Buf" /> as PLC type 1 (Byte).
        /// Returns 0, or -20 when the array is shorter than <paramref name="Cnt" />.
        /// </summary>
        public int Byte(char DataArea, int DBNr, int Start, int Cnt, byte[] Buf)
        {
            this.SetData(DataArea, DBNr, Cnt, Start, 0, 1, PCDataType.BYTE);
            this.errorCode = Buf != null && Buf.GetLength(0) >= Cnt ? 0 : -20;
            if (this.errorCode == 0)
            {
                this.Store<byte>(Buf, Cnt);
            }
            return this.errorCode;
        }
        /// <summary>
        /// Sets up the request to write <paramref name="Cnt" /> values of <paramref name="Buf" /> as PLC type 1 (Byte).
        /// Returns 0, or -20 when the array is shorter than <paramref name="Cnt" />.
        /// </summary>
        public int Byte(char DataArea, int DBNr, int Start, int Cnt, char[] Buf)
        {
            this.SetData(DataArea, DBNr, Cnt, Start, 0, 1, PCDataType.BYTE);
            this.errorCode = Buf != null && Buf.GetLength(0) >= Cnt ? 0 : -20;
            if (this.errorCode == 0)
            {
                this.StoreChars(Buf, Cnt);
            }
            return this.errorCode;
        }
        /// <summary>
        /// Sets up the request to write <paramref name="Cnt" /> values of <paramref name="Buf" /> as PLC type 2 (Word).
        /// Returns 0, or -20 when the array is shorter than <paramref name="Cnt" />.
        /// </summary>
        public int Word(char DataArea, int DBNr, int Start, int Cnt, ushort[] Buf)
        {
            this.SetData(DataArea, DBNr, Cnt, Start, 0, 2, PCDataType.WORD16);
            this.errorCode = Buf != null && Buf.GetLength(0) >= Cnt ? 0 : -20;
            if (this.errorCode == 0)
            {
                this.Store<ushort>(Buf, Cnt);
            }
            return this.errorCode;
        }
        /// <summary>
        /// Sets up the request to write <paramref name="Cnt" /> values of <paramref name="Buf" /> as PLC type 3 (Int16).
        /// Returns 0, or -20 when the array is shorter than <paramref name="Cnt" />.
        /// </summary>
        public int Int16(char DataArea, int DBNr, int Start, int Cnt, short[] Buf)
        {
            this.SetData(DataArea, DBNr, Cnt, Start, 0, 3, PCDataType.INT16);
            this.errorCode = Buf != null && Buf.GetLength(0) >= Cnt ? 0 : -20;
            if (this.errorCode == 0)
            {
                this.Store<short>(Buf, Cnt);
            }
            return this.errorCode;
        }
        /// <summary>
        /// Sets up the request to write <paramref name="Cnt" /> values of <paramref name="Buf" /> as PLC type 4 (DWord).
        /// Returns 0, or -20 when the array is shorter than <paramref name="Cnt" />.
        /// </summary>
        public int DWord(char DataArea, int DBNr, int Start, int Cnt, uint[] Buf)
        {
            this.SetData(DataArea, DBNr, Cnt, Start, 0, 4, PCDataType.WORD32);
            this.errorCode = Buf != null && Buf.GetLength(0) >= Cnt ? 0 : -20;
            if (this.errorCode == 0)
            {
                this.Store<uint>(Buf, Cnt);
            }
            return this.errorCode;
        }
        /// <summary>
        /// Sets up the request to write <paramref name="Cnt" /> values of <paramref name="Buf" /> as PLC type 4 (DWord).
        /// Returns 0, or -20 when the array is shorter than <paramref name="Cnt" />.
        /// </summary>
        public int DWord(char DataArea, int DBNr, int Start, int Cnt, int[] Buf)
        {
            this.SetData(DataArea, DBNr, Cnt, Start, 0, 4, PCDataType.INT32);
            this.errorCode = Buf != null && Buf.GetLength(0) >= Cnt ? 0 : -20;
            if (this.errorCode == 0)
            {
                this.Store<int>(Buf, Cnt);
            }
            return this.errorCode;
        }
        /// <summary>
        /// Sets up the request to write <paramref name="Cnt" /> values of <paramref name="Buf" /> as PLC type 5 (Int32).
        /// Returns 0, or -20 when the array is shorter than <paramref name="Cnt" />.
        /// </summary>
        public int Int32(char DataArea, int DBNr, int Start, int Cnt, int[] Buf)
        {
            this.SetData(DataArea, DBNr, Cnt, Start, 0, 5, PCDataType.INT32);
            this.errorCode = Buf != null && Buf.GetLength(0) >= Cnt ? 0 : -20;
            if (this.errorCode == 0)
            {
                this.Store<int>(Buf, Cnt);
            }
            return this.errorCode;
        }
        /// <summary>
        /// Sets up the request to write <paramref name="Cnt" /> values of <paramref name="Buf" /> as PLC type 6 (Real).
        /// Returns 0, or -20 when the array is shorter than <paramref name="Cnt" />.
        /// </summary>
        public int Real(char DataArea, int DBNr, int Start, int Cnt, float[] Buf)
        {
            this.SetData(DataArea, DBNr, Cnt, Start, 0, 6, PCDataType.FLOAT);
            this.errorCode = Buf != null && Buf.GetLength(0) >= Cnt ? 0 : -20;
            if (this.errorCode == 0)
            {
                this.Store<float>(Buf, Cnt);
            }
            return this.errorCode;
        }
        /// <summary>
        /// Sets up the request to write <paramref name="Cnt" /> values of <paramref name="Buf" /> as PLC type 6 (Real).
        /// Returns 0, or -20 when the array is shorter than <paramref name="Cnt" />.
        /// </summary>
        public int Real(char DataArea, int DBNr, int Start, int Cnt, double[] Buf)
        {
            this.SetData(DataArea, DBNr, Cnt, Start, 0, 6, PCDataType.DOUBLE);
            this.errorCode = Buf != null && Buf.GetLength(0) >= Cnt ? 0 : -20;
            if (this.errorCode == 0)
            {
                this.Store<double>(Buf, Cnt);
            }
            return this.errorCode;
        }
        /// <summary>
        /// Sets up the request to write <paramref name="Cnt" /> values of <paramref name="Buf" /> as PLC type 11 (Int64).
        /// Returns 0, or -20 when the array is shorter than <paramref name="Cnt" />.
        /// </summary>
        public int Int64(char DataArea, int DBNr, int Start, int Cnt, long[] Buf)
        {
            this.SetData(DataArea, DBNr, Cnt, Start, 0, 11, PCDataType.INT64);
            this.errorCode = Buf != null && Buf.GetLength(0) >= Cnt ? 0 : -20;
            if (this.errorCode == 0)
            {
                this.Store<long>(Buf, Cnt);
            }
            return this.errorCode;
        }
        /// <summary>
        /// Sets up the request to write <paramref name="Cnt" /> values of <paramref name="Buf" /> as PLC type 11 (UInt64).
        /// Returns 0, or -20 when the array is shorter than <paramref name="Cnt" />.
        /// </summary>
        public int UInt64(char DataArea, int DBNr, int Start, int Cnt, ulong[] Buf)
        {
            this.SetData(DataArea, DBNr, Cnt, Start, 0, 11, PCDataType.UINT64);
            this.errorCode = Buf != null && Buf.GetLength(0) >= Cnt ? 0 : -20;
            if (this.errorCode == 0)
            {
                this.Store<ulong>(Buf, Cnt);
            }
            return this.errorCode;
        }
        /// <summary>
        /// Sets up the request to write <paramref name="Cnt" /> values of <paramref name="Buf" /> as PLC type 12 (LReal).
        /// Returns 0, or -20 when the array is shorter than <paramref name="Cnt" />.
        /// </summary>
        public int LReal(char DataArea, int DBNr, int Start, int Cnt, double[] Buf)
        {
            this.SetData(DataArea, DBNr, Cnt, Start, 0, 12, PCDataType.DOUBLE);
            this.errorCode = Buf != null && Buf.GetLength(0) >= Cnt ? 0 : -20;
            if (this.errorCode == 0)
            {
                this.Store<double>(Buf, Cnt);
            }
            return this.errorCode;
        }

        /// <summary>
        /// Sets up the request to write <paramref name="Buf" /> as an S7 STRING of <paramref name="Cnt" /> characters at most
        /// (the data is kept as the characters and a terminating zero).
        /// </summary>
        public int String(char DataArea, int DBNr, int Start, int Cnt, string Buf)
        {
            if (Cnt < 0 || Cnt > 254)
            {
                this.errorCode = -20;
                return this.errorCode;
            }
            this.SetData(DataArea, DBNr, Cnt + 1, Start, 0, 9, PCDataType.STRING);
            byte[] data = new byte[Cnt + 1];
            string text = Buf ?? string.Empty;
            for (int i = 0; i < Cnt && i < text.Length; i++)
            {
                data[i] = (byte)text[i];
            }
            request.DataBuf = data;
            this.errorCode = 0;
            return this.errorCode;
        }

        /// <summary>Gets or sets Result.</summary>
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

        /// <summary>
        /// Returns the PLC address of the variable when it can be read as one, otherwise the whole request as text.
        /// </summary>
        public override string ToString()
        {
            string str = request.ToString();
            int k = str.IndexOf(',');
            if (k == -1) { return str; }
            if (PlcAddress.TryParse(str.Substring(0, k), out var plcAddress))
            { return plcAddress.ToString(); }
            else { return str; }
        }

        private void Store<T>(T[] values, int count) where T : unmanaged
        {
            request.DataBuf = MemoryMarshal.AsBytes(values.AsSpan(0, count)).ToArray();
        }

        private void StoreChars(char[] values, int count)
        {
            byte[] data = new byte[count];
            for (int i = 0; i < count; i++)
            {
                data[i] = (byte)values[i];
            }
            request.DataBuf = data;
        }
    }
}
