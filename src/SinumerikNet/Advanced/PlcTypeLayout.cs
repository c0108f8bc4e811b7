/*
 * Computes where each member of a structure starts when members are laid out one after another
 * from a start address. Absolute members keep their own addresses. Each relative member is first
 * given its own raw kind at the cursor, and from the second one on it is also aligned by kind and
 * pack. The end address of each placed member becomes the cursor for the next.
 */
using System;
using System.Diagnostics;

#nullable enable

namespace Simatic.Advanced
{
    public class PlcTypeLayout
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly PlcTypeLayoutKind kind;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int pack;

        /// <summary>
        /// Sequential gets a pack of 0 and Simatic a pack of 2; any other kind leaves pack at 0,
        /// which turns alignment off.
        /// </summary>
        public PlcTypeLayout(PlcTypeLayoutKind kind)
        {
            this.kind = kind;

            if (kind == PlcTypeLayoutKind.Sequential)
            {
                pack = 0;
            }
            else if (kind == PlcTypeLayoutKind.Simatic)
            {
                pack = 2;
            }
        }

        public PlcTypeLayout(PlcTypeLayoutKind kind, int pack)
        {
            // An explicit pack is checked against the range 0 to 16.
            ArgumentGuard.InRange(pack, "pack", 0, 16);
            this.kind = kind;
            this.pack = pack;
        }

        public static readonly PlcTypeLayout Default = new PlcTypeLayout(PlcTypeLayoutKind.Sequential);

        public PlcTypeLayoutKind Kind
        {
            get { return kind; }
        }

        public int Pack
        {
            get { return pack; }
        }

        /// <summary>
        /// Re-expresses the address in the member's raw kind at the same byte number without moving
        /// forward, and a bit address restarts at bit 0. If the kinds already match, or the kind is
        /// none of these four, the address is returned unchanged.
        /// </summary>
        private static PlcAddress Exclusive(PlcAddress a, PlcType b)
        {
            var rawType = PlcType.GetRawType(b.TypeCode);

            if (a.RawType != rawType)
            {
                if (rawType == PlcRawType.Bit)
                    return new PlcBitAddress(a.Operand, a.ByteNumber, 0);
                if (rawType == PlcRawType.Byte)
                    return new PlcByteAddress(a.Operand, a.ByteNumber);
                if (rawType == PlcRawType.Word)
                    return new PlcWordAddress(a.Operand, a.ByteNumber);
                if (rawType == PlcRawType.DWord)
                    return new PlcDWordAddress(a.Operand, a.ByteNumber);
            }

            return a;
        }

        private static PlcAddress ExclusiveModulus(PlcAddress a, PlcType b)
        {
            if (b.TypeCode == PlcTypeCode.Object)
                return a.Exclusive();

            var rawType = PlcType.GetRawType(b.TypeCode);
            a = a.Exclusive(rawType);

            // must align date/time to even byte boundaries

            if (b.TypeCode == PlcTypeCode.DateTime && (a.ByteNumber % 2) != 0)
            {
                // For example, byte 7 becomes byte 8.
                a = a.Offset(0, 1);
            }

            return a;
        }

        public PlcAddress[] GetAddresses(PlcAddress startAddress, params IPlcMemberInfo[] members)
        {
            ArgumentGuard.NotNull(startAddress, "startAddress");
            ArgumentGuard.NotEmpty(members, "members");

            PlcAddress curAddr = startAddress;
            PlcType memType, prvType = null;
            int i, n = 0;
            PlcAddress[] addrs = new PlcAddress[members.Length];

            for (i = 0; i < members.Length; i++)
            {
                memType = members[i].Type;

                // Absolute members do not move the cursor, do not count toward n and do not become
                // the previous type.
                if (memType.IsAbsolute)
                {
                    addrs[i] = memType.Address;
                }
                else
                {
                    // The first relative member only takes its raw kind, so it starts at the start
                    // address's byte without pack alignment.
                    if (n++ == 0)
                    {
                        curAddr = Exclusive(curAddr, memType);
                    }
                    else
                    {
                        curAddr = ExclusiveModulus(curAddr, memType);

                        if (Pack != 0)
                        {
                            if (Kind == PlcTypeLayoutKind.Simatic)
                            {
                                curAddr = Modulus(curAddr, memType, prvType);
                            }
                            else
                            {
                                curAddr = Modulus(curAddr);
                            }
                        }
                    }

                    addrs[i] = curAddr;
                    // The member is fixed at curAddr, so its end address, which depends on its
                    // size, becomes the next start.
                    memType = memType.MakeAbsoluteType(curAddr);
                    curAddr = memType.EndAddress;
                    prvType = memType;
                }
            }

            return addrs;
        }

        /// <summary>
        /// Rounds the byte number up to a multiple of Pack: with Pack 4, byte 5 leaves remainder 1
        /// and moves 3 bytes to byte 8.
        /// </summary>
        private PlcAddress Modulus(PlcAddress address)
        {
            var r = address.ByteNumber % Pack;

            if (r != 0)
            {
                address = address.Offset(0, Pack - r);
            }

            return address;
        }

        private PlcAddress Modulus(PlcAddress address, PlcType currentType, PlcType? previousType)
        {
            // Works in bits: with Pack 2, packSize is 16, and byte 3 bit 0 gives currNum 24,
            // currRem 8 and newRem 16, so alignment moves 8 bits forward to byte 4.
            int packSize = Pack * 8;
            // A negative bit number counts as 0, so non-bit addresses are measured by byte alone.
            int currNum = address.ByteNumber * 8 + Math.Max(0, address.BitNumber);
            int currRem = currNum % packSize;
            int newRem = (currRem + (packSize - 1)) / packSize * packSize;

            if (currRem != 0 && currentType.IsArray)
            {
                address = address.Offset(0, 0, newRem - currRem);
            }
            else
            {
                int currSize = PlcRawTypes.GetSize(address.RawType);

                // Non-array members are aligned only when their raw size is at least Pack.
                if (currRem != 0 && currSize >= Pack)
                {
                    address = address.Offset(0, 0, newRem - currRem);
                }
                else if (previousType != null && previousType.IsArray)
                {
                    // After an array the next member is also aligned; when currRem is 0 the offset
                    // is 0.
                    address = address.Offset(0, 0, newRem - currRem);
                }
            }

            // After a DateTime member the address moves forward by 8 minus the current raw size.
            if (previousType != null && previousType.TypeCode == PlcTypeCode.DateTime)
            {
                var size = PlcRawTypes.GetSize(address.RawType);
                address = address.Offset(0, (8 - size));
            }

            // A string that follows a string at an odd byte moves forward one byte, for example
            // from 11 to 12.
            if (previousType != null &&
                previousType.TypeCode == PlcTypeCode.String &&
                currentType.TypeCode == PlcTypeCode.String
                && (address.ByteNumber % 2 != 0))
            {
                address = address.Offset(0, 1);
            }

            return address;
        }
    }
}
