using System;

namespace Simatic
{
    /// <summary>
    /// One variable of a multi-variable request: its PLC address, its PLC and PC data types, the data
    /// (in the PC data type) and the result of the request.
    /// </summary>
    [CLSCompliant(false)]
    public struct IPS7_RQ_MULTI
    {
        /// <summary>The PLC area as a character: D (data block), M (flags), E/I (inputs), A/Q (outputs), T, Z/C, P.</summary>
        public int DataArea;

        /// <summary>The PLC data type: 0 bit, 1 byte, 2 word, 3 int, 4 dword, 5 dint, 6 real, 7 timer, 8 counter, 9 string, 11 64-bit, 12 lreal.</summary>
        public int DataType;

        /// <summary>The data block number (data blocks only).</summary>
        public int DBNr;

        /// <summary>The number of elements.</summary>
        public int Cnt;

        /// <summary>The start byte address.</summary>
        public int Start;

        /// <summary>The start bit (bit access only).</summary>
        public int StartBit;

        /// <summary>The PC data type (<see cref="PCDataType" />).</summary>
        public int PcDataType;

        /// <summary>The size of the data in bytes (PC data type size times count).</summary>
        public int ahw;

        /// <summary>The data in the PC data type.</summary>
        public byte[] DataBuf;

        /// <summary>The result: 0 success, otherwise an error code; -1 before the request ran.</summary>
        public int Result;

        /// <summary>Free for the caller.</summary>
        public int UserData_0;

        /// <summary>Free for the caller.</summary>
        public int UserData_1;

        /// <summary>
        /// Returns the PLC address of the variable, then count and result.
        /// </summary>
        public override string ToString()
        {
            string address;
            char area = char.ToUpperInvariant((char)this.DataArea);
            bool bit = this.DataType == 0;
            if (area == 'D')
            {
                address = bit ? "DB" + this.DBNr + ".DBX " + this.Start + "." + this.StartBit : "DB" + this.DBNr + ".DBB " + this.Start;
            }
            else
            {
                address = bit ? area + " " + this.Start + "." + this.StartBit : area + "B " + this.Start;
            }
            return address + ", Cnt=" + this.Cnt + ", DataType=" + this.DataType + ", PcDataType=" + this.PcDataType + ", Result=" + this.Result;
        }
    }
}
