// STAND-IN: the NC part of the stand-in device (see StandInDevice.cs): NC variables kept in memory by area, unit,
// column, line and module, as NCK items (syntax 0x82) address them.
using System;
using System.Collections.Generic;
using System.IO;

namespace DeviceStandIn
{
    public sealed partial class StandInDevice
    {
        private readonly Dictionary<(int Area, int Unit, int Column, int Module, int Line), byte[]> ncVariables = new Dictionary<(int, int, int, int, int), byte[]>();

        // Jobs of the NC beyond reading and writing variables; null where the function is not one of them.
        private byte[] AnswerNcJob(byte[] request, byte[] parameter, byte[] data)
        {
            return null;
        }

        // NCK item (syntax 0x82): area << 5 | unit, column, line, module, line count; each line keeps its own value.
        private byte ReadNck(byte[] item, out byte[] value)
        {
            value = null;
            int area = item[3] >> 5;
            int unit = item[3] & 0x1F;
            int column = BigEndian(item, 4);
            int line = BigEndian(item, 6);
            int module = item[8];
            int lines = Math.Max((int)item[9], 1);
            MemoryStream output = new MemoryStream();
            for (int i = 0; i < lines; i++)
            {
                if (!this.ncVariables.TryGetValue((area, unit, column, module, line + i), out byte[] lineValue))
                {
                    return ReturnObjectDoesNotExist;
                }
                output.Write(lineValue, 0, lineValue.Length);
            }
            value = output.ToArray();
            return ReturnOk;
        }

        private byte WriteNck(byte[] item, byte[] value)
        {
            int area = item[3] >> 5;
            int unit = item[3] & 0x1F;
            int column = BigEndian(item, 4);
            int line = BigEndian(item, 6);
            int module = item[8];
            int lines = Math.Max((int)item[9], 1);
            if (value.Length % lines != 0)
            {
                return ReturnAddressOutOfRange;
            }
            int size = value.Length / lines;
            for (int i = 0; i < lines; i++)
            {
                this.ncVariables[(area, unit, column, module, line + i)] = Slice(value, i * size, size);
            }
            return ReturnOk;
        }
    }
}
