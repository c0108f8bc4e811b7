// STAND-IN: the NC part of the stand-in device (see StandInDevice.cs): NC variables kept in memory by area, unit,
// column, line and module, as NCK items (syntax 0x82) address them; NC files kept in memory by name (download and
// upload); the arguments of the PI services started (e.g. the NC trace setup) kept by service name.
using System;
using System.Collections.Generic;
using System.IO;

namespace DeviceStandIn
{
    public sealed partial class StandInDevice
    {
        private const int FileBlockSize = 200;

        private readonly Dictionary<(int Area, int Unit, int Column, int Module, int Line), byte[]> ncVariables = new Dictionary<(int, int, int, int, int), byte[]>();
        private readonly Dictionary<string, byte[]> ncFiles = new Dictionary<string, byte[]>();
        private readonly Dictionary<string, MemoryStream> downloads = new Dictionary<string, MemoryStream>();
        private readonly Dictionary<int, (byte[] Content, int Offset)> uploads = new Dictionary<int, (byte[], int)>();
        private readonly Dictionary<string, string[]> piServices = new Dictionary<string, string[]>();
        private int lastUploadId;

        /// <summary>
        /// Gets the arguments of the last start of the PI service named (e.g. the NC trace, "_N_TRACE_"), or null.
        /// </summary>
        public string[] GetPiServiceArguments(string service)
        {
            lock (this.sync)
            {
                return this.piServices.TryGetValue(service, out string[] arguments) ? arguments : null;
            }
        }

        // Jobs of the NC beyond reading and writing variables; null where the function is not one of them.
        // File transfer in the public layouts: request download (0x1A: name, length), download block (0x1B: name; data:
        // length, 0x00FB, bytes), download ended (0x1C: name), start upload (0x1D: name; ack: upload id, length string),
        // upload (0x1E: upload id; ack: function status 0x01 while more follows; data as a download block), end upload
        // (0x1F); PI service (0x28: 7 bytes, parameter block of length-prefixed arguments, service name). Files are
        // kept in memory by name.
        private byte[] AnswerNcJob(byte[] request, byte[] parameter, byte[] data)
        {
            byte function = parameter[0];
            lock (this.sync)
            {
                switch (function)
                {
                    case 0x1A:
                        this.downloads[FileName(parameter)] = new MemoryStream();
                        return AckData(request, new byte[] { function }, Array.Empty<byte>(), 0, 0);
                    case 0x1B:
                        if (!this.downloads.TryGetValue(FileName(parameter), out MemoryStream download) || data.Length < 4)
                        {
                            return AckData(request, new byte[] { function }, Array.Empty<byte>(), 0x84, 0x04);
                        }
                        download.Write(data, 4, Math.Min(BigEndian(data, 0), data.Length - 4));
                        return AckData(request, new byte[] { function }, Array.Empty<byte>(), 0, 0);
                    case 0x1C:
                        string name = FileName(parameter);
                        if (!this.downloads.Remove(name, out MemoryStream ended))
                        {
                            return AckData(request, new byte[] { function }, Array.Empty<byte>(), 0x84, 0x04);
                        }
                        this.ncFiles[name] = ended.ToArray();
                        return AckData(request, new byte[] { function }, Array.Empty<byte>(), 0, 0);
                    case 0x1D:
                        if (!this.ncFiles.TryGetValue(FileName(parameter), out byte[] file))
                        {
                            return AckData(request, new byte[] { function }, Array.Empty<byte>(), 0x82, 0x04);
                        }
                        int id = ++this.lastUploadId;
                        this.uploads[id] = (file, 0);
                        byte[] length = System.Text.Encoding.ASCII.GetBytes(file.Length.ToString("D7"));
                        byte[] started = new byte[9 + length.Length];
                        started[0] = function;
                        started[2] = 0x01;
                        started[4] = (byte)(id >> 24);
                        started[5] = (byte)(id >> 16);
                        started[6] = (byte)(id >> 8);
                        started[7] = (byte)id;
                        started[8] = (byte)length.Length;
                        length.CopyTo(started, 9);
                        return AckData(request, started, Array.Empty<byte>(), 0, 0);
                    case 0x1E:
                    case 0x1F:
                        int upload = parameter.Length >= 8 ? (parameter[4] << 24) | (parameter[5] << 16) | (parameter[6] << 8) | parameter[7] : 0;
                        if (!this.uploads.TryGetValue(upload, out (byte[] Content, int Offset) state))
                        {
                            return AckData(request, new byte[] { function }, Array.Empty<byte>(), 0x84, 0x04);
                        }
                        if (function == 0x1F)
                        {
                            this.uploads.Remove(upload);
                            return AckData(request, new byte[] { function }, Array.Empty<byte>(), 0, 0);
                        }
                        int count = Math.Min(FileBlockSize, state.Content.Length - state.Offset);
                        byte[] block = new byte[4 + count];
                        block[0] = (byte)(count >> 8);
                        block[1] = (byte)count;
                        block[3] = 0xFB;
                        Array.Copy(state.Content, state.Offset, block, 4, count);
                        this.uploads[upload] = (state.Content, state.Offset + count);
                        bool more = state.Offset + count < state.Content.Length;
                        return AckData(request, new byte[] { function, more ? (byte)0x01 : (byte)0x00 }, block, 0, 0);
                    case 0x28:
                        int blockLength = BigEndian(parameter, 8);
                        List<string> arguments = new List<string>();
                        for (int offset = 10; offset < 10 + blockLength && offset < parameter.Length; offset += 1 + parameter[offset])
                        {
                            arguments.Add(System.Text.Encoding.ASCII.GetString(Slice(parameter, offset + 1, parameter[offset])));
                        }
                        int nameOffset = 10 + blockLength;
                        string service = nameOffset < parameter.Length ? System.Text.Encoding.ASCII.GetString(Slice(parameter, nameOffset + 1, parameter[nameOffset])) : string.Empty;
                        this.piServices[service] = arguments.ToArray();
                        return AckData(request, new byte[] { function, 0x00 }, Array.Empty<byte>(), 0, 0);
                    default:
                        return null;
                }
            }
        }

        // The file name of a file job: length byte at 8, the name after it.
        private static string FileName(byte[] parameter)
        {
            return parameter.Length > 8 ? System.Text.Encoding.ASCII.GetString(Slice(parameter, 9, parameter[8])) : string.Empty;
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
