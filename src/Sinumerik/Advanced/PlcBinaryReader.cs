using System;
using System.Diagnostics;
using System.IO;
using Simatic.Advanced;

///
/// Reads bytes from a DB-Block. This class basically does the same as BinaryReader, but uses
/// helper classes for data type conversion.
///
internal sealed class PlcBinaryReader : System.IO.BinaryReader
{
    ///
    /// The position of the last bit.
    ///
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int bitPosition;

    ///
    /// The accessed buffer.
    ///
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[] buffer;

    ///
    /// Initializes a new instance of the  class based
    /// on the specified stream.
    ///
    /// The input stream.
    public PlcBinaryReader(Stream input)
        : base(input)
    {
        bitPosition = -1;
        buffer = input is MemoryStream memory && memory.TryGetBuffer(out ArraySegment<Byte> exposed) ? exposed.Array : null;
    }

    #region Read Compound Methods

    ///
    /// Reads a PlcType structure.
    ///
    /// The PlcType, which has to be read.
    /// The read data.
    public Object ReadValue(PlcType adr)
    {
        int byteAdr = adr.Address.ByteNumber;

        /* All read methods of this class have no buffer check. If the buffer is null than reading
         * continues at the actual stream position. In the other case the own read methods are called. */
        Object result = null;
        switch(adr.TypeCode)
        {
        case PlcTypeCode.Bool:
            int bitAdr = adr.Address.BitNumber;
            if(adr.IsArray)
            {
                result = ReadBoolArrayAt(byteAdr, bitAdr, adr.Length);
            }
            else
            {
                result = ReadBitAt(byteAdr, bitAdr);
            }
            break;

        case PlcTypeCode.Byte:
            if(adr.IsArray)
            {
                result = ReadByteArrayAt(byteAdr, adr.Length);
            }
            else
            {
                result = ReadByteAt(byteAdr);
            }
            break;

        case PlcTypeCode.Char:
            if(adr.IsArray)
            {
                result = ReadCharArrayAt(byteAdr, adr.Length);
            }
            else
            {
                result = ReadCharAt(byteAdr);
            }
            break;

        case PlcTypeCode.Int:
            if(adr.IsArray)
            {
                result = ReadInt16ArrayAt(byteAdr, adr.Length);
            }
            else
            {
                result = ReadInt16At(byteAdr);
            }
            break;

        case PlcTypeCode.DInt:
            if(adr.IsArray)
            {
                result = ReadInt32ArrayAt(byteAdr, adr.Length);
            }
            else
            {
                result = ReadInt32At(byteAdr);
            }
            break;

        case PlcTypeCode.LInt:
            if(adr.IsArray)
            {
                result = ReadInt64ArrayAt(byteAdr, adr.Length);
            }
            else
            {
                result = ReadInt64At(byteAdr);
            }
            break;

        case PlcTypeCode.Word:
            if(adr.IsArray)
            {
                result = ReadUInt16ArrayAt(byteAdr, adr.Length);
            }
            else
            {
                result = ReadUInt16At(byteAdr);
            }
            break;

        case PlcTypeCode.DWord:
            if(adr.IsArray)
            {
                result = ReadUInt32ArrayAt(byteAdr, adr.Length);
            }
            else
            {
                result = ReadUInt32At(byteAdr);
            }
            break;

        case PlcTypeCode.LWord:
            if(adr.IsArray)
            {
                result = ReadUInt64ArrayAt(byteAdr, adr.Length);
            }
            else
            {
                result = ReadUInt64At(byteAdr);
            }
            break;

        case PlcTypeCode.Real:
            if(adr.IsArray)
            {
                result = ReadSingleArrayAt(byteAdr, adr.Length);
            }
            else
            {
                result = ReadSingleAt(byteAdr);
            }
            break;

        case PlcTypeCode.LReal:
            if(adr.IsArray)
            {
                result = ReadDoubleArrayAt(byteAdr, adr.Length);
            }
            else
            {
                result = ReadDoubleAt(byteAdr);
            }
            break;

        case PlcTypeCode.Double:
            if(adr.IsArray)
            {
                result = ReadSingleArrayAt(byteAdr, adr.Length);
                result = Array.ConvertAll((Single[])result, item => (Double)item);
            }
            else
            {
                result = (Double)ReadSingleAt(byteAdr);
            }
            break;

        case PlcTypeCode.String:
            if(adr.IsArray)
            {
                result = ReadStringArrayAt(byteAdr, adr.Length);
            }
            else
            {
                result = ReadStringAt(byteAdr);
            }
            break;

        case PlcTypeCode.Date:
            if(adr.IsArray)
            {
                result = ReadDateTimeArrayAt(byteAdr, adr.Length);
            }
            else
            {
                result = ReadDateTimeAt(byteAdr);
            }
            break;

        case PlcTypeCode.DateTime:
            if(adr.IsArray)
            {
                result = ReadLongDateTimeArrayAt(byteAdr, adr.Length);
            }
            else
            {
                result = ReadLongDateTimeAt(byteAdr);
            }
            break;

        case PlcTypeCode.Time:
            if(adr.IsArray)
            {
                result = ReadTimeArrayAt(byteAdr, adr.Length);
            }
            else
            {
                result = ReadTimeAt(byteAdr);
            }
            break;

        case PlcTypeCode.TimeOfDay:
            if(adr.IsArray)
            {
                result = ReadTimeOfDayArrayAt(byteAdr, adr.Length);
            }
            else
            {
                result = ReadTimeOfDayAt(byteAdr);
            }
            break;

        case PlcTypeCode.S5Time:
            if(adr.IsArray)
            {
                result = ReadS5TimeArrayAt(byteAdr, adr.Length);
            }
            else
            {
                result = ReadS5TimeAt(byteAdr);
            }
            break;

        default:
            break;
        }

        return result;
    }

    #endregion Read Compound Methods

    #region Read Boolean Methods

    ///
    /// Reads a Boolean.
    ///
    /// The read Boolean value.
    public override Boolean ReadBoolean()
    {
        Byte readValue;
        Int32 usedPosition = (bitPosition == -1) ? 0 : bitPosition;
        Int64 bytePosition = BaseStream.Position;

        readValue = ReadByte();
        if(usedPosition % 8 != 7)
        {
            /* Stay on the current byte until its last bit has been read. */
            BaseStream.Position = bytePosition;
            bitPosition = usedPosition + 1;
        }
        Int32 pos = 1;
        return ((readValue & (pos << (usedPosition % 8))) == (pos << (usedPosition % 8)));
    }

    ///
    /// Reads a Boolean.
    ///
    /// The position of the byte.
    /// The position of the bool.
    /// The read Boolean value.
    public Boolean ReadBitAt(Int32 byteAdr, Int32 bitAdr)
    {
        Boolean result = false;

        bitPosition = bitAdr;
        if(buffer == null)
        {
            /* Using the standard implementation. */
            this.BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadBoolean();
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 bytePosition = byteAdr + (bitPosition / 8);
            Byte actByte = buffer[bytePosition];
            Int32 number = 1 << bitPosition++ % 8;
            result = ((actByte & number) == number);
        }

        return result;
    }

    ///
    /// Reads a Boolean array. In the DB block Booleans are bundled in bytes. Before this method
    /// is called you have to set the bitPosition property of this class..
    ///
    /// The count of Booleans to read.
    /// A Boolean array.
    public Boolean[] ReadBools(Int32 count)
    {
        Boolean[] result = new Boolean[count];

        for(Int32 i = 0; i < count; i++)
        {
            result[i] = ReadBoolean();
        }

        return result;
    }

    ///
    /// Reads a Boolean array.
    ///
    /// The position of the byte.
    /// The position of the bool.
    /// The count of Booleans to read.
    /// A Boolean array.
    public Boolean[] ReadBoolArrayAt(Int32 byteAdr, Int32 bitAdr, Int32 count)
    {
        Boolean[] result = null;

        bitPosition = bitAdr;
        if (buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadBools(count);
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 j = 0;
            result = new bool[count];
            Int32 countBits = bitPosition + count;
            while(bitPosition < countBits)
            {
                Int32 bytePosition = byteAdr + (bitPosition / 8);
                Int32 pos = 1;
                result[j++] = ((buffer[bytePosition] & (pos << (bitPosition % 8))) == (pos << (bitPosition % 8)));
                bitPosition++;
            }
        }

        return result;
    }
    #endregion Read Boolean Methods

    #region Read Byte Methods

    ///
    /// Reads a Byte.
    ///
    /// The read Byte value.
    public override Byte ReadByte()
    {
        Byte result = 0;

        if(buffer == null)
        {
            result = base.ReadByte();
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 position = (Int32)BaseStream.Position;
            result = buffer[position];
            BaseStream.Position++;
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a Byte.
    ///
    /// The position of the byte.
    /// The read Byte value.
    public Byte ReadByteAt(Int32 byteAdr)
    {
        Byte result = 0;

        if(buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadByte();
        }
        else
        {
            /* Using the fast DB block buffer. */
            result = buffer[byteAdr];
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a Byte array.
    ///
    /// The count of Bytes to read.
    /// A Byte array.
    public Byte[] ReadByteArray(Int32 count)
    {
        Byte[] result = null;

        if(buffer == null)
        {
            /* Using the standard implementation. */
            result = base.ReadBytes(count);
        }
        else
        {
            Int32 position = (Int32)BaseStream.Position;
            result = new Byte[count];
            Array.Copy(buffer, position, result, 0, count);
            BaseStream.Position += count;
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a Byte array.
    ///
    /// The position of the byte.
    /// The count of Bytes to read.
    /// A Byte array.
    public Byte[] ReadByteArrayAt(Int32 byteAdr, Int32 count)
    {
        Byte[] result = null;

        if(buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            Int32 position = (Int32)BaseStream.Position;
            result = ReadBytes(count);
        }
        else
        {
            /* Using the fast DB block buffer. */
            result = new Byte[count];
            Array.Copy(buffer, byteAdr, result, 0, count);
        }

        return result;
    }

    #endregion Read Byte methods

    #region Read Char Methods

    ///
    /// Reads a Char.
    ///
    /// The read Char value.
    public override Char ReadChar()
    {
        Char result = '\0';

        if(buffer == null)
        {
            /* Using the standard implementation. */
            result = (Char)base.ReadByte();
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 position = (Int32)BaseStream.Position;
            result = (Char)buffer[position];
            BaseStream.Position++;
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a Char.
    ///
    /// The position of the byte.
    /// The read Char value.
    public Char ReadCharAt(Int32 byteAdr)
    {
        Char result = '\0';

        if(buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadChar();
        }
        else
        {
            /* Using the fast DB block buffer. */
            result = (Char)buffer[byteAdr];
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a Char array.
    ///
    /// The count of Chars to read.
    /// A Char array.
    public Char[] ReadCharArray(Int32 count)
    {
        Char[] result = null;

        if(buffer == null)
        {
            /* Using the standard implementation. */
            result = Array.ConvertAll(base.ReadBytes(count), item => (Char)item);
        }
        else
        {
            Int32 position = (Int32)BaseStream.Position;
            Byte[] resultBuffer = new Byte[count];
            Array.Copy(buffer, position, resultBuffer, 0, count);
            result = Array.ConvertAll(resultBuffer, item => (Char)item);
            BaseStream.Position += count;
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a Char array.
    ///
    /// The position of the byte.
    /// The count of Chars to read.
    /// A Char array.
    public Char[] ReadCharArrayAt(Int32 byteAdr, Int32 count)
    {
        Char[] result = null;

        if(buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadChars(count);
        }
        else
        {
            Byte[] resultBuffer = new Byte[count];
            Array.Copy(buffer, byteAdr, resultBuffer, 0, count);
            result = Array.ConvertAll(resultBuffer, item => (Char)item);
        }

        return result;
    }

    #endregion Read Char methods

    #region Read DateTime Methods

    ///
    /// Reads a DateTime object from the current stream.
    ///
    /// The read date and time.
    public DateTime ReadDateTime()
    {
        DateTime result = new DateTime();

        if(buffer == null)
        {
            /* Using the standard implementation. */
            Int32 size = PlcType.GetSize(PlcTypeCode.Date);
            result = BigEndianCodec.ReadDate(ReadBytes(size), 0);
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 position = (Int32)BaseStream.Position;
            result = BigEndianCodec.ReadDate(buffer, position);
            BaseStream.Position += PlcType.GetSize(PlcTypeCode.Date);
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a DateTime object of a fixed position in the current stream.
    ///
    /// The position of the byte.
    /// The read date and time.
    public DateTime ReadDateTimeAt(Int32 byteAdr)
    {
        DateTime result = new DateTime();

        if(buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadDateTime();
        }
        else
        {
            /* Using the fast DB block buffer. */
            result = BigEndianCodec.ReadDate(buffer, byteAdr);
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a DateTime array from the current stream.
    ///
    /// The count of dates to read.
    /// A date and time array.
    public DateTime[] ReadDateTimeArray(Int32 count)
    {
        DateTime[] result = new DateTime[count];

        if(buffer == null)
        {
            /* Using the standard implementation. */
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = ReadDateTime();
            }
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 position = (Int32)BaseStream.Position;
            Int32 size = PlcType.GetSize(PlcTypeCode.Date);
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = BigEndianCodec.ReadDate(buffer, position + i * size);
            }
            BaseStream.Position += count * size;
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a DateTime array of a fixed position in the current stream.
    ///
    /// The position of the byte.
    /// The count of dates to read.
    /// A date and time array.
    public DateTime[] ReadDateTimeArrayAt(Int32 byteAdr, Int32 count)
    {
        DateTime[] result = new DateTime[count];

        if(buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadDateTimeArray(count);
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 size = PlcType.GetSize(PlcTypeCode.Date);
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = BigEndianCodec.ReadDate(buffer, byteAdr + i * size);
            }
        }
        bitPosition = -1;

        return result;
    }

    #endregion Read DateTime Methods

    #region Read DateAndTime methods

    ///
    /// Reads a DateTime object from the current stream.
    ///
    /// The read date and time.
    public DateTime ReadLongDateTime()
    {
        DateTime result = new DateTime();

        if(buffer == null)
        {
            /* Using the standard implementation. */
            result = BigEndianCodec.ReadDateTime(ReadBytes(8), 0);
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 position = (Int32)BaseStream.Position;
            result = BigEndianCodec.ReadDateTime(buffer, position);
            BaseStream.Position += 8;
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a DateTime object of a fixed position in the current stream.
    ///
    /// The position of the byte.
    /// The read date and time.
    public DateTime ReadLongDateTimeAt(Int32 byteAdr)
    {
        DateTime result = new DateTime();

        if(buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadLongDateTime();
        }
        else
        {
            /* Using the fast DB block buffer. */
            result = BigEndianCodec.ReadDateTime(buffer, byteAdr);
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a DateTime array from the current stream.
    ///
    /// The count of dates to read.
    /// A DateTime array.
    public DateTime[] ReadLongDateTimeArray(Int32 count)
    {
        DateTime[] result = new DateTime[count];

        if(buffer == null)
        {
            /* Using the standard implementation. */
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = ReadLongDateTime();
            }
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 position = (Int32)BaseStream.Position;
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = BigEndianCodec.ReadDateTime(buffer, position + i * 8);
            }
            BaseStream.Position += count * 8;
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a DateTime array of a fiexed position from the current stream.
    ///
    /// The position of the byte.
    /// The count of dates to read.
    /// A DateTime array.
    public DateTime[] ReadLongDateTimeArrayAt(Int32 byteAdr, Int32 count)
    {
        DateTime[] result = new DateTime[count];

        if(buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadLongDateTimeArray(count);
        }
        else
        {
            /* Using the fast DB block buffer. */
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = BigEndianCodec.ReadDateTime(buffer, byteAdr + i * 8);
            }
        }
        bitPosition = -1;

        return result;
    }

    #endregion Read DateAndTime methods

    #region Read Decimal Methods

    ///
    /// Reads a Decimal.
    ///
    /// The read Decimal value.
    public override Decimal ReadDecimal()
    {
        return new Decimal(ReadDouble());
    }

    ///
    /// Reads a Decimal.
    ///
    /// The position of the byte.
    /// The read Decimal value.
    public Decimal ReadDecimalAt(Int32 byteAdr)
    {
        return new Decimal(ReadDoubleAt(byteAdr));
    }
    ///
    /// Reads a Decimal array.
    ///
    /// The count of Decimals to read.
    /// A Decimal array.
    public Decimal[] ReadDecimalArray(Int32 count)
    {
        return Array.ConvertAll(ReadDoubleArray(count), item => (Decimal)item);
    }

    ///
    /// Reads a Decimal array.
    ///
    /// The position of the byte.
    /// The count of Decimals to read.
    /// A Decimal array.
    public Decimal[] ReadDecimalArrayAt(Int32 byteAdr, Int32 count)
    {
        return Array.ConvertAll(ReadDoubleArrayAt(byteAdr, count), item => (Decimal)item);
    }

    #endregion Read Decimal Methods

    #region Read Double methods

    ///
    /// Reads an eight-byte double-precision floating point value.
    ///
    /// An eight-byte double-precision floating point value.
    public override Double ReadDouble()
    {
        Double result = 0;

        if(buffer == null)
        {
            /* Using the standard implementation. */
            result = BigEndianCodec.ReadDouble(ReadBytes(8), 0);
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 position = (Int32)BaseStream.Position;
            result = BigEndianCodec.ReadDouble(buffer, position);
            BaseStream.Position += 8;
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a Double.
    ///
    /// The position of the byte.
    /// The read Double value.
    public Double ReadDoubleAt(Int32 byteAdr)
    {
        Double result = 0;

        if(buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadDouble();
        }
        else
        {
            /* Using the fast DB block buffer. */
            result = BigEndianCodec.ReadDouble(buffer, byteAdr);
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a Double array.
    ///
    /// The count of Doubles to read.
    /// A Double array.
    public Double[] ReadDoubleArray(Int32 count)
    {
        Double[] result = new Double[count];

        if(buffer == null)
        {
            /* Using the standard implementation. */
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = ReadDouble();
            }
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 position = (Int32)BaseStream.Position;
            Int32 size = 8;
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = BigEndianCodec.ReadDouble(buffer, position + i * size);
            }
            BaseStream.Position += count * size;
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a Double array.
    ///
    /// The position of the byte.
    /// The count of Doubles to read.
    /// A Double array.
    public Double[] ReadDoubleArrayAt(Int32 byteAdr, Int32 count)
    {
        Double[] result = new Double[count];

        if(buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadDoubleArray(count);
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 size = PlcType.GetSize(PlcTypeCode.Double);
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = BigEndianCodec.ReadDouble(buffer, byteAdr + i * size);
            }
        }
        bitPosition = -1;

        return result;
    }
    #endregion Read Double methods

    #region Read Int16 Methods

    ///
    /// Reads a two-byte signed integer from the current stream.
    ///
    /// A two-byte signed integer read from the current stream.
    public override Int16 ReadInt16()
    {
        Int16 result = 0;

        if(buffer == null)
        {
            /* Using the standard implementation. */
            Int32 size = PlcType.GetSize(PlcTypeCode.Int);
            result = BigEndianCodec.ReadInt16(ReadBytes(size), 0);
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 position = (Int32)BaseStream.Position;
            result = BigEndianCodec.ReadInt16(buffer, position);
            BaseStream.Position += PlcType.GetSize(PlcTypeCode.Int);
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a Int16.
    ///
    /// The position of the byte.
    /// The read Int16 value.
    public Int16 ReadInt16At(Int32 byteAdr)
    {
        Int16 result = 0;

        if(buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadInt16();
        }
        else
        {
            /* Using the fast DB block buffer. */
            result = BigEndianCodec.ReadInt16(buffer, byteAdr);
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a Int16 array.
    ///
    /// The count of Int16s to read.
    /// A Int16 array.
    public Int16[] ReadInt16Array(Int32 count)
    {
        Int16[] result = new Int16[count];

        if(buffer == null)
        {
            /* Using the standard implementation. */
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = ReadInt16();
            }
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 position = (Int32)BaseStream.Position;
            Int32 size = PlcType.GetSize(PlcTypeCode.Int);
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = BigEndianCodec.ReadInt16(buffer, position + i * size);
            }
            BaseStream.Position += count * size;
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a Int16 array.
    ///
    /// The position of the byte.
    /// The count of Int16s to read.
    /// A Int16 array.
    public Int16[] ReadInt16ArrayAt(Int32 byteAdr, Int32 count)
    {
        Int16[] result = new Int16[count];

        if(buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadInt16Array(count);
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 size = PlcType.GetSize(PlcTypeCode.Int);
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = BigEndianCodec.ReadInt16(buffer, byteAdr + i * size);
            }
        }
        bitPosition = -1;

        return result;
    }

    #endregion Read Int16 methods

    #region Read Int32 Methods

    ///
    /// Reads a four-byte signed integer from the current stream.
    ///
    /// A four-byte signed integer read from the current stream.
    public override Int32 ReadInt32()
    {
        Int32 result = 0;

        if(buffer == null)
        {
            /* Using the standard implementation. */
            Int32 size = PlcType.GetSize(PlcTypeCode.DInt);
            result = BigEndianCodec.ReadInt32(ReadBytes(size), 0);
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 position = (Int32)BaseStream.Position;
            result = BigEndianCodec.ReadInt32(buffer, position);
            BaseStream.Position += PlcType.GetSize(PlcTypeCode.DInt);
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a Int32.
    ///
    /// The position of the byte.
    /// The read Int32 value.
    public Int32 ReadInt32At(Int32 byteAdr)
    {
        Int32 result = 0;

        if(buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadInt32();
        }
        else
        {
            /*  Using the fast DB block buffer. */
            result = BigEndianCodec.ReadInt32(buffer, byteAdr);
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a Int32 array.
    ///
    /// The count of Int32s to read.
    /// A Int32 array.
    public Int32[] ReadInt32Array(Int32 count)
    {
        Int32[] result = new Int32[count];

        if(buffer == null)
        {
            /* Using the standard implementation. */
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = ReadInt32();
            }
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 position = (Int32)BaseStream.Position;
            Int32 size = PlcType.GetSize(PlcTypeCode.DInt);
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = BigEndianCodec.ReadInt32(buffer, position + i * size);
            }
            BaseStream.Position += count * size;
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a Int32 array.
    ///
    /// The position of the byte.
    /// The count of Int32s to read.
    /// A Int32 array.
    public Int32[] ReadInt32ArrayAt(Int32 byteAdr, Int32 count)
    {
        Int32[] result = new Int32[count];

        if(buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadInt32Array(count);
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 size = PlcType.GetSize(PlcTypeCode.DInt);
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = BigEndianCodec.ReadInt32(buffer, byteAdr + i * size);
            }
        }
        bitPosition = -1;

        return result;
    }
    #endregion Read Int32 methods

    #region Read Int64 Methods

    ///
    /// Reads an eight-byte signed integer from the current stream.
    ///
    /// An eight-byte signed integer read from the current stream.
    public override Int64 ReadInt64()
    {
        Int64 result = 0;

        if(buffer == null)
        {
            /* Using the standard implementation. */
            result = BigEndianCodec.ReadInt64(ReadBytes(8), 0);
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 position = (Int32)BaseStream.Position;
            result = BigEndianCodec.ReadInt64(buffer, position);
            BaseStream.Position += 8;
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a Int64.
    ///
    /// The position of the byte.
    /// The read Int64 value.
    public Int64 ReadInt64At(Int32 byteAdr)
    {
        Int64 result = 0;

        if(buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadInt64();
        }
        else
        {
            /* Using the fast DB block buffer. */
            result = BigEndianCodec.ReadInt64(buffer, byteAdr);
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a Int64 array.
    ///
    /// The count of Int64s to read.
    /// A Int64 array.
    public Int64[] ReadInt64Array(Int32 count)
    {
        Int64[] result = new Int64[count];

        if(buffer == null)
        {
            /* Using the standard implementation. */
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = ReadInt64();
            }
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 position = (Int32)BaseStream.Position;
            Int32 size = 8;
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = BigEndianCodec.ReadInt64(buffer, position + i * size);
            }
            BaseStream.Position += count * size;
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a Int64 array.
    ///
    /// The position of the byte.
    /// The count of Int64s to read.
    /// A Int64 array.
    public Int64[] ReadInt64ArrayAt(Int32 byteAdr, Int32 count)
    {
        Int64[] result = new Int64[count];

        if(buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadInt64Array(count);
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 size = 8;
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = BigEndianCodec.ReadInt64(buffer, byteAdr + i * size);
            }
        }
        bitPosition = -1;

        return result;
    }

    #endregion Read Int64 methods

    #region Read S5Time Methods

    ///
    /// Reads a TimeSpan from the current stream.
    ///
    /// The read TimeSpan.
    public TimeSpan ReadS5Time()
    {
        TimeSpan result = new TimeSpan();

        if(buffer == null)
        {
            /* Using the standard implementation. */
            Int32 size = PlcType.GetSize(PlcTypeCode.S5Time);
            result = BigEndianCodec.ReadS5Time(ReadBytes(size), 0);
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 position = (Int32)BaseStream.Position;
            result = BigEndianCodec.ReadS5Time(buffer, position);
            BaseStream.Position += PlcType.GetSize(PlcTypeCode.S5Time);
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a TimeSpan from a fixed position inside the current stream.
    ///
    /// The position of the byte.
    /// The read TimeSpan.
    public TimeSpan ReadS5TimeAt(Int32 byteAdr)
    {
        TimeSpan result = new TimeSpan();

        if(buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadS5Time();
        }
        else
        {
            /* Using the fast DB block buffer. */
            result = BigEndianCodec.ReadS5Time(buffer, byteAdr);
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a TimeSpan array from the current stream.
    ///
    /// The count of TimeSpans to read.
    /// A TimeSpan array.
    public TimeSpan[] ReadS5TimeArray(Int32 count)
    {
        TimeSpan[] result = new TimeSpan[count];

        if(buffer == null)
        {
            /* Using the standard implementation. */
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = ReadS5Time();
            }
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 position = (Int32)BaseStream.Position;
            Int32 size = PlcType.GetSize(PlcTypeCode.S5Time);
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = BigEndianCodec.ReadS5Time(buffer, position + i * size);
            }
            BaseStream.Position += count * size;
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a TimeSpan array from a fixed position inside the current stream.
    ///
    /// The position of the byte.
    /// The count of TimeSpans to read.
    /// A TimeSpan array.
    public TimeSpan[] ReadS5TimeArrayAt(Int32 byteAdr, Int32 count)
    {
        TimeSpan[] result = new TimeSpan[count];

        if(buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadS5TimeArray(count);
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 size = PlcType.GetSize(PlcTypeCode.S5Time);
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = BigEndianCodec.ReadS5Time(buffer, byteAdr + i * size);
            }
        }
        bitPosition = -1;

        return result;
    }
    #endregion

    #region Read Sbyte Methods

    ///
    /// Reads a signed Byte.
    ///
    /// The read signed Byte.
    public override SByte ReadSByte()
    {
        SByte result = 0;

        if(buffer == null)
        {
            /* Using the standard implementation. */
            result = ((SByte)base.ReadByte());
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 position = (Int32)BaseStream.Position;
            result = (SByte)buffer[position];
            BaseStream.Position++;
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a signed Byte.
    ///
    /// The position of the byte.
    /// The read signed Byte value.
    public SByte ReadSByteAt(Int32 byteAdr)
    {
        SByte result = 0;

        if(buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadSByte();
        }
        else
        {
            /* Using the fast DB block buffer. */
            result = ((SByte)buffer[byteAdr]);
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a SByte array.
    ///
    /// The count of SBytes to read.
    /// A SByte array.
    public SByte[] ReadSByteArray(Int32 count)
    {
        SByte[] result = null;

        if(buffer == null)
        {
            /* Using the standard implementation. */
            result = Array.ConvertAll(base.ReadBytes(count), item => (SByte)item);
        }
        else
        {
            Int32 position = (Int32)BaseStream.Position;
            Byte[] resultBuffer = new Byte[count];
            Array.Copy(buffer, position, resultBuffer, 0, count);
            result = Array.ConvertAll(resultBuffer, item => (SByte)item);
            BaseStream.Position += count;
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a SByte array.
    ///
    /// The position of the byte.
    /// The count of SBytes to read.
    /// A SByte array.
    public SByte[] ReadSByteArrayAt(Int32 byteAdr, Int32 count)
    {
        SByte[] result = null;

        if(buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadSByteArray(count);
        }
        else
        {
            /* Using the fast DB block buffer. */
            Byte[] resultBuffer = new Byte[count];
            Array.Copy(buffer, byteAdr, resultBuffer, 0, count);
            result = Array.ConvertAll(resultBuffer, item => (SByte)item);
        }

        return result;
    }
    #endregion

    #region Read Single Methods

    ///
    /// Reads a single-precision floating point value.
    ///
    /// A single-precision floating point value.
    public override Single ReadSingle()
    {
        Single result = 0;

        if(buffer == null)
        {
            /* Using the standard implementation. */
            Int32 size = PlcType.GetSize(PlcTypeCode.Real);
            result = BigEndianCodec.ReadSingle(ReadBytes(size), 0);
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 position = (Int32)BaseStream.Position;
            result = BigEndianCodec.ReadSingle(buffer, position);
            BaseStream.Position += PlcType.GetSize(PlcTypeCode.Real);
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a Single.
    ///
    /// The position of the byte.
    /// The read Single value.
    public Single ReadSingleAt(Int32 byteAdr)
    {
        Single result = 0;

        if(buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadSingle();
        }
        else
        {
            /* Using the fast DB block buffer. */
            result = BigEndianCodec.ReadSingle(buffer, byteAdr);
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a Single array.
    ///
    /// The count of Singles to read.
    /// A Single array.
    public Single[] ReadSingleArray(Int32 count)
    {
        Single[] result = new Single[count];

        if(buffer == null)
        {
            /* Using the standard implementation. */
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = ReadSingle();
            }
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 position = (Int32)BaseStream.Position;
            Int32 size = PlcType.GetSize(PlcTypeCode.Real);
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = BigEndianCodec.ReadSingle(buffer, position + i * size);
            }
            BaseStream.Position += count * size;
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a Single array.
    ///
    /// The position of the byte.
    /// The count of Singles to read.
    /// A Single array.
    public Single[] ReadSingleArrayAt(Int32 byteAdr, Int32 count)
    {
        Single[] result = new Single[count];

        if(buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadSingleArray(count);
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 size = PlcType.GetSize(PlcTypeCode.Real);
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = BigEndianCodec.ReadSingle(buffer, byteAdr + i * size);
            }
        }
        bitPosition = -1;

        return result;
    }
    #endregion

    #region Read String Methods
    ///
    /// Reads a Siemens string value.
    ///
    /// The read string value.
    public override String ReadString()
    {
        Int32 bytePosition;
        Byte strLength;
        String result = null;

        if(buffer == null)
        {
            /* Using the standard implementation. */
            ReadByte();
            strLength = ReadByte();

            Byte[] strBuffer = new Byte[(Int32)strLength];
            Read(strBuffer, 0, (Int32)strLength);
            Char[] charBuffer = new Char[(Int32)strLength];
            for(bytePosition = 0; bytePosition < strLength; bytePosition++)
            {
                charBuffer[bytePosition] = (Char)strBuffer[bytePosition];
            }

            result = new String(charBuffer);
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 position = (Int32)BaseStream.Position;
            result = BigEndianCodec.ReadString(buffer, position);
            BaseStream.Position += 2 + result.Length;
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a Siemens string value.
    ///
    /// The position of the byte.
    /// The read string value.
    public String ReadStringAt(Int32 byteAdr)
    {
        String result = null;

        if (buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadString();
        }
        else
        {
            /* Using the fast DB block buffer. */
            result = BigEndianCodec.ReadString(buffer, byteAdr);
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a String array.
    ///
    /// The count of Strings to read.
    /// A String array.
    public String[] ReadStringArray(Int32 count)
    {
        Int32 position;
        String[] result = new String[count];

        if(buffer == null)
        {
            /* Using the standard implementation. */
            for (Int32 i = 0; i < count; i++)
            {
                result[i] = ReadString();
            }
        }
        else
        {
            /* Using the fast DB block buffer. */
            position = (Int32)BaseStream.Position;
            for(Int32 i = 0; i < count; i++)
            {
                String str = BigEndianCodec.ReadString(buffer, position);
                result[i] = str;
                position += str.Length + 2;
            }
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a String array.
    ///
    /// The position of the byte.
    /// The count of Strings to read.
    /// A String array.
    public String[] ReadStringArrayAt(Int32 byteAdr, Int32 count)
    {
        String[] result = new String[count];

        if (buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadStringArray(count);
        }
        else
        {
            /* Using the fast DB block buffer. */
            for (Int32 i = 0; i < count; i++)
            {
                String str = BigEndianCodec.ReadString(buffer, byteAdr);
                result[i] = str;
                byteAdr += str.Length + 2;
            }
        }
        bitPosition = -1;

        return result;
    }
    #endregion

    #region Read TimeSpan Methods

    ///
    /// Reads a TimeSpan from the current stream.
    ///
    /// The read TimeSpan.
    public TimeSpan ReadTime()
    {
        TimeSpan result = new TimeSpan();

        if(buffer == null)
        {
            /* Using the standard implementation. */
            Int32 size = PlcType.GetSize(PlcTypeCode.Time);
            result = BigEndianCodec.ReadTime(ReadBytes(size), 0);
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 position = (Int32)BaseStream.Position;
            result = BigEndianCodec.ReadTime(buffer, position);
            BaseStream.Position += PlcType.GetSize(PlcTypeCode.Time);
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a TimeSpan from a fixed position inside the current stream.
    ///
    /// The position of the byte.
    /// The read TimeSpan.
    public TimeSpan ReadTimeAt(Int32 byteAdr)
    {
        TimeSpan result = new TimeSpan();

        if(buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadTime();
        }
        else
        {
            /* Using the fast DB block buffer. */
            result = BigEndianCodec.ReadTime(buffer, byteAdr);
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a TimeSpan array from the current stream.
    ///
    /// The count of TimeSpans to read.
    /// A TimeSpan array.
    public TimeSpan[] ReadTimeArray(Int32 count)
    {
        TimeSpan[] result = new TimeSpan[count];

        if(buffer == null)
        {
            /* Using the standard implementation. */
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = ReadTime();
            }
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 position = (Int32)BaseStream.Position;
            Int32 size = PlcType.GetSize(PlcTypeCode.Time);
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = BigEndianCodec.ReadTime(buffer, position + i * size);
            }
            BaseStream.Position += count * size;
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a TimeSpan array from a fixed position inside the current stream.
    ///
    /// The position of the byte.
    /// The count of TimeSpans to read.
    /// A TimeSpan array.
    public TimeSpan[] ReadTimeArrayAt(Int32 byteAdr, Int32 count)
    {
        TimeSpan[] result = new TimeSpan[count];

        if(buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadTimeArray(count);
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 size = PlcType.GetSize(PlcTypeCode.Time);
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = BigEndianCodec.ReadTime(buffer, byteAdr + i * size);
            }
        }
        bitPosition = -1;

        return result;
    }
    #endregion Read TimeSpan methods

    #region Read TimeOfDay Methods
    ///
    /// Reads a TimeSpan from the current stream.
    ///
    /// The read TimeSpan.
    public TimeSpan ReadTimeOfDay()
    {
        TimeSpan result = new TimeSpan();

        if(buffer == null)
        {
            /* Using the standard implementation. */
            Int32 size = PlcType.GetSize(PlcTypeCode.TimeOfDay);
            result = BigEndianCodec.ReadTimeOfDay(ReadBytes(size), 0);
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 position = (Int32)BaseStream.Position;
            result = BigEndianCodec.ReadTimeOfDay(buffer, position);
            BaseStream.Position += PlcType.GetSize(PlcTypeCode.TimeOfDay);
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a TimeSpan from a fixed position inside the current stream.
    ///
    /// The position of the byte.
    /// The read TimeSpan.
    public TimeSpan ReadTimeOfDayAt(Int32 byteAdr)
    {
        TimeSpan result = new TimeSpan();

        if(buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadTimeOfDay();
        }
        else
        {
            /* Using the fast DB block buffer. */
            result = BigEndianCodec.ReadTimeOfDay(buffer, byteAdr);
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a TimeSpan array from the current stream.
    ///
    /// The count of TimeSpans to read.
    /// A TimeSpan array.
    public TimeSpan[] ReadTimeOfDayArray(Int32 count)
    {
        TimeSpan[] result = new TimeSpan[count];

        if(buffer == null)
        {
            /* Using the standard implementation. */
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = ReadTimeOfDay();
            }
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 position = (Int32)BaseStream.Position;
            Int32 size = PlcType.GetSize(PlcTypeCode.TimeOfDay);
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = BigEndianCodec.ReadTimeOfDay(buffer, position + i * size);
            }
            BaseStream.Position += count * size;
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a TimeSpan array from a fixed position inside the current stream.
    ///
    /// The position of the byte.
    /// The count of TimeSpans to read.
    /// A TimeSpan array.
    public TimeSpan[] ReadTimeOfDayArrayAt(Int32 byteAdr, Int32 count)
    {
        TimeSpan[] result = new TimeSpan[count];

        if(buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadTimeOfDayArray(count);
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 size = PlcType.GetSize(PlcTypeCode.TimeOfDay);
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = BigEndianCodec.ReadTimeOfDay(buffer, byteAdr + i * size);
            }
        }
        bitPosition = -1;

        return result;
    }
    #endregion

    #region Read Unsigned Int16 Methods
    ///
    /// Reads a two-byte unsigned integer from the current stream.
    ///
    /// A two-byte unsigned integer.
    public override UInt16 ReadUInt16()
    {
        UInt16 result = 0;

        if(buffer == null)
        {
            /* Using the standard implementation. */
            Int32 size = PlcType.GetSize(PlcTypeCode.Word);
            result = BigEndianCodec.ReadUInt16(ReadBytes(size), 0);
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 position = (Int32)BaseStream.Position;
            result = BigEndianCodec.ReadUInt16(buffer, position);
            BaseStream.Position += PlcType.GetSize(PlcTypeCode.Word);
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a UInt16.
    ///
    /// The position of the byte.
    /// The read UInt16 value.
    public UInt16 ReadUInt16At(Int32 byteAdr)
    {
        UInt16 result = 0;

        if(buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadUInt16();
        }
        else
        {
            /* Using the fast DB block buffer. */
            result = BigEndianCodec.ReadUInt16(buffer, byteAdr);
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a UInt16 array.
    ///
    /// The count of UInt16s to read.
    /// A UInt16 array.
    public UInt16[] ReadUInt16Array(Int32 count)
    {
        UInt16[] result = new UInt16[count];

        if(buffer == null)
        {
            /* Using the standard implementation. */
            for (Int32 i = 0; i < count; i++)
            {
                result[i] = ReadUInt16();
            }
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 position = (Int32)BaseStream.Position;
            Int32 size = PlcType.GetSize(PlcTypeCode.Word);
            for (Int32 i = 0; i < count; i++)
            {
                result[i] = BigEndianCodec.ReadUInt16(buffer, position + i * size);
            }
            BaseStream.Position += count * size;
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a UInt16 array.
    ///
    /// The position of the byte.
    /// The count of UInt16s to read.
    /// A UInt16 array.
    public UInt16[] ReadUInt16ArrayAt(Int32 byteAdr, Int32 count)
    {
        UInt16[] result = new UInt16[count];

        if(buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadUInt16Array(count);
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 size = PlcType.GetSize(PlcTypeCode.Word);
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = BigEndianCodec.ReadUInt16(buffer, byteAdr + i * size);
            }
        }
        bitPosition = -1;

        return result;
    }
    #endregion

    #region Read Unsigned Int32 Methods

    ///
    /// Reads a four-byte unsigned integer from the current stream.
    ///
    /// A four-byte unsigned integer.
    public override UInt32 ReadUInt32()
    {
        UInt32 result = 0;

        if(buffer == null)
        {
            /* Using the standard implementation. */
            Int32 size = PlcType.GetSize(PlcTypeCode.DWord);
            result = BigEndianCodec.ReadUInt32(ReadBytes(size), 0);
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 position = (Int32)BaseStream.Position;
            result = BigEndianCodec.ReadUInt32(buffer, position);
            BaseStream.Position += PlcType.GetSize(PlcTypeCode.DWord);
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a UInt32.
    ///
    /// The position of the byte.
    /// The read UInt32 value.
    public UInt32 ReadUInt32At(Int32 byteAdr)
    {
        UInt32 result = 0;

        if (buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadUInt32();
        }
        else
        {
            /* Using the fast DB block buffer. */
            result = BigEndianCodec.ReadUInt32(buffer, byteAdr);
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a UInt32 array.
    ///
    /// The count of UInt32s to read.
    /// A UInt32 array.
    public UInt32[] ReadUInt32Array(Int32 count)
    {
        UInt32[] result = new UInt32[count];

        if(buffer == null)
        {
            /* Using the standard implementation. */
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = ReadUInt32();
            }
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 size = PlcType.GetSize(PlcTypeCode.DWord);
            Int32 position = (Int32)BaseStream.Position;
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = BigEndianCodec.ReadUInt32(buffer, position + i * size);
            }
            BaseStream.Position += count * size;
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a UInt32 array.
    ///
    /// The position of the byte.
    /// The count of UInt32s to read.
    /// A UInt32 array.
    public UInt32[] ReadUInt32ArrayAt(Int32 byteAdr, Int32 count)
    {
        UInt32[] result = new UInt32[count];

        if(buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadUInt32Array(count);
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 size = PlcType.GetSize(PlcTypeCode.DWord);
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = BigEndianCodec.ReadUInt32(buffer, byteAdr + i * size);
            }
        }
        bitPosition = -1;

        return result;
    }
    #endregion

    #region Read Unsigned Int64 Methods

    ///
    /// Reads an eight-byte unsigned integer from the current stream.
    ///
    /// An eight-byte unsigned integer.
    public override UInt64 ReadUInt64()
    {
        UInt64 result = 0;

        if(buffer == null)
        {
            /* Using the standard implementation. */
            result = BigEndianCodec.ReadUInt64(ReadBytes(8), 0);
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 position = (Int32)BaseStream.Position;
            result = BigEndianCodec.ReadUInt64(buffer, position);
            BaseStream.Position += 8;
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a UInt64.
    ///
    /// The position of the byte.
    /// The read Int64 value.
    public UInt64 ReadUInt64At(Int32 byteAdr)
    {
        UInt64 result = 0;

        if(buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadUInt64();
        }
        else
        {
            /* Using the fast DB block buffer. */
            result = BigEndianCodec.ReadUInt64(buffer, byteAdr);
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a Int64 array.
    ///
    /// The count of UInt64s to read.
    /// A UInt64 array.
    public UInt64[] ReadUInt64Array(Int32 count)
    {
        UInt64[] result = new UInt64[count];

        if(buffer == null)
        {
            /* Using the standard implementation. */
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = ReadUInt64();
            }
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 position = (Int32)BaseStream.Position;
            Int32 size = 8;
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = BigEndianCodec.ReadUInt64(buffer, position + i * size);
            }
            BaseStream.Position += count * size;
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads a UInt64 array.
    ///
    /// The position of the byte.
    /// The count of UInt64s to read.
    /// A UInt64 array.
    public UInt64[] ReadUInt64ArrayAt(Int32 byteAdr, Int32 count)
    {
        UInt64[] result = new UInt64[count];

        if(buffer == null)
        {
            /* Using the standard implementation. */
            BaseStream.Seek(byteAdr, SeekOrigin.Begin);
            result = ReadUInt64Array(count);
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 size = 8;
            for(Int32 i = 0; i < count; i++)
            {
                result[i] = BigEndianCodec.ReadUInt64(buffer, byteAdr + i * size);
            }
        }
        bitPosition = -1;

        return result;
    }

    #endregion Read UInt64 methods

    #region Read Overridden Methods
    ///
    /// Reads the next character from the input stream and advances the current position of the
    /// stream by one character.
    ///
    /// The next character or -1 if no more characters are available.
    public override Int32 Read()
    {
        return ReadChar();
    }

    ///
    /// Reads count characters from the current stream, and writes the data to buffer, beginning at
    /// index.
    ///
    /// When this method returns, contains the specified character array with the values between
    /// index and (index + count - 1) replaced by the characters read from the current source.
    /// The index of buffer at which to begin writing.
    /// The maximum number of characters to read. If the end of the stream is reached before count
    /// of characters is read into buffer, the current method returns.
    /// The number of characters that have been read.
    public override Int32 Read(Byte[] buffer, Int32 index, Int32 count)
    {
        Int32 result = 0;

        if(this.buffer == null)
        {
            /* Using the standard implementation. */
            result = base.Read(buffer, index, count);
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 position = (Int32)BaseStream.Position;
            Array.Copy(this.buffer, position, buffer, index, count);
            result = count;
            BaseStream.Position += count;
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads count bytes from the current stream, and writes the data to buffer, beginning at
    /// index.
    ///
    /// When this method returns, contains the specified character array with the values between
    /// index and (index + count - 1) replaced by the characters read from the current source.
    /// The index of buffer at which to begin writing.
    /// The maximum number of characters to read. If the end of the stream is reached before count
    /// of characters is read into buffer, the current method returns.
    /// The number of characters that have been read.
    public override Int32 Read(Char[] buffer, Int32 index, Int32 count)
    {
        Int32 result = 0;

        if(this.buffer == null)
        {
            /* Using the standard implementation. */
            result = base.Read(buffer, index, count);
        }
        else
        {
            /* Using the fast DB block buffer. */
            Int32 position = (Int32)BaseStream.Position;
            Byte[] source = new Byte[count];
            Array.Copy(this.buffer, position, source, 0, count);
            Array.Copy(Array.ConvertAll(source, item => (Char)item), 0, buffer, index, count);
            result = count;
            BaseStream.Position += count;
        }
        bitPosition = -1;

        return result;
    }

    ///
    /// Reads the specified number of bytes from the stream, starting from a specified point in the
    /// byte array.
    ///
    /// The number of characters to read.
    /// A byte array containing data read from the underlying stream. This might be less than the
    /// number of bytes requested if the end of the stream is reached.
    public override Byte[] ReadBytes(Int32 count)
    {
        return ReadByteArray(count);
    }

    ///
    /// Reads the specified number of characters from the stream, starting from a specified point in
    /// the character array.
    ///
    /// The number of characters to read.
    /// A character array containing data read from the underlying stream. This might be less than
    /// the number of bytes requested if the end of the stream is reached.
    public override Char[] ReadChars(Int32 count)
    {
        return ReadCharArray(count);
    }
    #endregion Read Overridden Methods
}
