/*
 * Connects to a Simatic PLC through one Simatic.IPS7 object and maps typed data nodes onto its
 * read and write calls, which take an area, a DB number and a byte offset. Every device call goes
 * through RunOperation. RunOperation resets the base watchdog, takes SyncRoot, and folds return
 * codes, socket errors and exceptions into a single PlcStatus. OpenCore must run before anything
 * else: it creates the IPS7 object, opens it with a model number from CommunicationType and the
 * base connection settings, and may add keep-alive. ReadNode and WriteNode choose a raw buffer
 * type and a converter for each PlcTypeCode and hand them to the Read and Write overloads, which
 * also update each node's own Status. ReadNodes and WriteNodes batch many nodes into one
 * multi-item call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;
using Simatic.Advanced;

internal sealed class SimaticConnectionChannel : PlcDeviceConnectionChannel
{
    /// <summary>
    /// Created by OpenCore on first open and reused when the channel is reopened. It is null before
    /// the first open and after Dispose, and in that state RunOperation reports General without
    /// calling the device.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Simatic.IPS7 simaticPlc;

    /// <summary>
    /// Captured once from a SimaticDevice in the constructor and returned by ResetWatchDog. It
    /// stays at the enum default when the connection's device is of another type.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly SimaticChannelType simaticInterfaceType;
    /// <summary>
    /// Captured once in the constructor and returned by GetDeviceType. It drives most branches of
    /// CommunicationType.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly SimaticDeviceType simaticPlcType;

    public SimaticConnectionChannel(SimaticDeviceConnection connection)
        : base(connection)
    {
        // A device that is not a SimaticDevice leaves both type fields at their enum defaults.
        if (connection.Device is SimaticDevice simaticDevice)
        {
            this.simaticPlcType = simaticDevice.Type;
            this.simaticInterfaceType = simaticDevice.ChannelType;
        }

        PlcTrace.WriteParams<SimaticConnectionChannel>();
    }

    #region Properties and methods

    /// <summary>
    /// Hides the base ResetWatchDog with a getter for the stored channel type. RunOperation still
    /// reaches the base version as base.ResetWatchDog(), so calls made through this class's type
    /// get the channel type instead of a watchdog reset.
    /// </summary>
    public new SimaticChannelType ResetWatchDog()
    {
        return this.simaticInterfaceType;
    }

    public SimaticDeviceType GetDeviceType()
    {
        return this.simaticPlcType;
    }

    public override bool IsConnected
    {
        get
        {
            DenyIfIsDisposed();

            // An IPS7 object that was never created, or was cleared by Dispose, counts as
            // disconnected without calling the device.
            if (this.simaticPlc == null)
            {
                return false;
            }

            // Only a status of 1 counts as connected; every other value is reported as false.
            int connectionStatus = (int)this.simaticPlc.GetConnectStatus();
            return connectionStatus == 1;
        }
    }

    /// <summary>
    /// result is null when GetDBLen returns -34 or when the lambda never ran, for example with no
    /// IPS7 object or after an exception. Any other value, including other negatives, is passed
    /// through as the length.
    /// </summary>
    internal PlcStatus ReadDbLength(PlcOperand plcOperand, out int? result)
    {
        DenyIfIsDisposed();

        int? length = null;
        PlcStatus status = RunOperation((s7) =>
        {
            var packetResult = s7.GetDBLen((ushort)plcOperand.Number);
            // (-34)- DB not loaded
            if (packetResult != -34)
            {
                length = packetResult;
            }
            // The lambda returns 0 whatever GetDBLen gave, so the returned status does not depend
            // on the length value.
            return 0;
        });
        result = length;
        return status;
    }
    internal PlcStatus ReadDeviceInfo(IPlcDevice device, out PlcDeviceInfo deviceInfo)
    {
        DenyIfIsDisposed();

        // Each property is fetched with its own locked call. A failed call leaves that property as
        // PlcDeviceInfo set it, and the later queries still run.
        deviceInfo = new PlcDeviceInfo(device);

        // s7.GetPLCTime is a method group that becomes a RefReadDelegate; RunOperation<T> invokes
        // it by ref to fill plcTime.
        if (RunOperation<DateTime>((s7) => s7.GetPLCTime, out var plcTime).Code == PlcStatusCode.NoError)
        {
            deviceInfo.Time = plcTime;
        }
        if (RunOperation((s7) => s7.GetCopyrightEntry, out var copyright).Code == PlcStatusCode.NoError)
        {
            deviceInfo.Copyright = copyright;
        }
        if (RunOperation((s7) => s7.GetPLCName, out var name).Code == PlcStatusCode.NoError)
        {
            deviceInfo.Name = name;
        }
        if (RunOperation((s7) => s7.GetModuleName, out var moduleName).Code == PlcStatusCode.NoError)
        {
            deviceInfo.ModuleName = moduleName;
        }
        if (RunOperation((s7) => s7.GetModuleSNr, out var moduleSerial).Code == PlcStatusCode.NoError)
        {
            deviceInfo.ModuleSerial = moduleSerial;
        }
        if (RunOperation((s7) => s7.GetModuleTypeName, out var moduleType).Code == PlcStatusCode.NoError)
        {
            deviceInfo.ModuleType = moduleType;
        }
        if (RunOperation((s7) => s7.GetMMCSNr, out var memoryCardSerial).Code == PlcStatusCode.NoError)
        {
            deviceInfo.MemoryCardSerial = memoryCardSerial;
        }
        if (RunOperation((s7) => s7.GetLocationDesignation, out var location).Code == PlcStatusCode.NoError)
        {
            deviceInfo.Location = location;
        }
        // Only the plant ID status is returned, so failures of the earlier queries do not reach
        // the caller. For example, a failed GetPLCName followed by a working GetPlantIdName still
        // yields NoError.
        PlcStatus plantIdStatus = RunOperation((s7) => s7.GetPlantIdName, out var plantId);
        if (plantIdStatus.Code == PlcStatusCode.NoError)
        {
            deviceInfo.PlantId = plantId;
        }
        return plantIdStatus;
    }

    /// <summary>
    /// Going through RunOperation means a channel that was never opened reports General here
    /// instead of throwing.
    /// </summary>
    protected override PlcStatus CloseCore()
    {
        return RunOperation((s7) => s7.Close());
    }
    protected override PlcStatus ConnectCore()
    {
        return RunOperation((s7) => s7.Connect());
    }
    /// <summary>
    /// Base disposal runs first. Then the IPS7 reference is dropped, so later RunOperation calls
    /// report General.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            this.simaticPlc = null;
        }
    }

    /// <summary>
    /// A connection matches only when the base check passes, its device is a SimaticDevice, and
    /// both its channel type and its device type equal the ones captured at construction.
    /// </summary>
    protected override bool HasConfigurationOfCore(PlcDeviceConnection connection)
    {
        if (base.HasConfigurationOfCore(connection))
        {
            if (connection.Device is SimaticDevice simaticDevice)
            {
                if (ResetWatchDog() == simaticDevice.ChannelType)
                {
                    return GetDeviceType() == simaticDevice.Type;
                }
            }
        }
        return false;
    }

    protected override PlcStatus OpenCore()
    {
        if (this.simaticPlc == null)
        {
            this.simaticPlc = new Simatic.IPS7();
        }

        // OpenActionCore runs inside RunOperation, so a failing OpenEx code or an exception comes
        // back as the returned status.
        var status = RunOperation((s7) => OpenActionCore(s7));

        if (status.Code == PlcStatusCode.NoError)
        {
            // Keep-alive is set only after a successful open and only when break detection is on.
            // Its status then replaces the open status.
            if (UseBreakDetection)
            {
                // in case of anything failed to setup, status will be not successful
                status = RunOperation((s7) => SetKeepAliveActionCore(s7));
            }
        }

        return status;
    }

    /// <summary>
    /// Each watchdog tick does a one-item identity read through ReadNode and ignores its status
    /// before calling the base tick.
    /// </summary>
    internal override Task OnWatchDogTickAsync()
    {
        this.ReadNode(new IdentityDataNode(PlcByteType.Of((PlcIdentity)StringTable.GetString(-305638898))));

        return base.OnWatchDogTickAsync();
    }

    /// <summary>
    /// Maps device type and channel type to the model number passed to OpenEx. Device type is
    /// checked first: S71500 gives 3 and S7200 gives 2 whatever the channel. Next, channel Other
    /// gives 4. S7300, S7400, S7300_400 and S71200 give 1 with ProgrammerDevice and 0 otherwise,
    /// and any other combination gives 0. For example, S7400 over ProgrammerDevice gives 1, and
    /// S71500 over Other gives 3.
    /// </summary>
    private int CommunicationType()
    {
        SimaticDeviceType simaticPlcType = GetDeviceType();

        if (simaticPlcType == SimaticDeviceType.S71500)
        {
            return 3;
        }
        if (simaticPlcType == SimaticDeviceType.S7200)
        {
            return 2;
        }

        SimaticChannelType simaticInterfaceType = ResetWatchDog();
        if (simaticInterfaceType == SimaticChannelType.Other)
        {
            return 4;
        }

        if (simaticPlcType == SimaticDeviceType.S7300 || simaticPlcType == SimaticDeviceType.S7400 || simaticPlcType == SimaticDeviceType.S7300_400 || simaticPlcType == SimaticDeviceType.S71500)
        {
            if (simaticInterfaceType == SimaticChannelType.ProgrammerDevice)
            {
                return 1;
            }
            return 0;
        }

        if (simaticPlcType == SimaticDeviceType.S71200)
        {
            if (ResetWatchDog() == SimaticChannelType.ProgrammerDevice)
            {
                return 1;
            }
            return 0;
        }
        return 0;
    }
    /// <summary>
    /// Calls such as s7.GetPLCName resolve to this overload and forward to the generic version with
    /// T = string.
    /// </summary>
    private PlcStatus RunOperation(ValueProviderFactory<string> getter, out string value)
    {
        return RunOperation<string>(getter, out value);
    }
    /// <summary>
    /// getter(s7) yields a ref-style read delegate, which is invoked with ref result under the
    /// lock. NoData counts as success, so such a getter gives NoError with value left at
    /// default(T). value is assigned only after the call, so it stays default when the IPS7 object
    /// is missing or an exception occurs.
    /// </summary>
    private PlcStatus RunOperation<T>(ValueProviderFactory<T> getter, out T value)
    {
        value = default;
        T result = default;
        PlcStatus status = RunOperation((s7) =>
        {
            PlcStatusCode statusCode = (PlcStatusCode)getter(s7)(ref result);
            if (statusCode == PlcStatusCode.NoData)
            {
                statusCode = PlcStatusCode.NoError;
            }
            return (int)statusCode;
        });
        value = result;
        return status;
    }
    /// <summary>
    /// Central gateway for every device call: it resets the base watchdog, serializes access on
    /// SyncRoot, and turns the getter's int into a PlcStatus. Success is normalized to NoError. A
    /// SocketError code picks up the socket error from GetSockErr while still under the lock. Any
    /// exception becomes General, or SocketError with the SocketException's error code, and is kept
    /// as the inner exception rather than rethrown.
    /// </summary>
    private PlcStatus RunOperation(Func<Simatic.IPS7, int> getter)
    {
        PlcStatus status = new PlcStatus();
        PlcStatusCode statusCode = (PlcStatusCode)PlcStatusCode.NoError;
        int systemError = 0;
        Exception exceptionError = null;
        try
        {
            // The watchdog is reset before the lock is taken, so a call still waiting on SyncRoot
            // has already reset it.
            base.ResetWatchDog();

            lock (SyncRoot)
            {
                // With no IPS7 object the getter is never invoked and the status is General.
                if (this.simaticPlc == null)
                {
                    statusCode = PlcStatusCode.General;
                }
                else
                {
                    statusCode = (PlcStatusCode)getter(this.simaticPlc);
                }
                if (statusCode == PlcStatusCode.Success)
                {
                    statusCode = PlcStatusCode.NoError;
                }
                if (statusCode == PlcStatusCode.SocketError)
                {
                    systemError = this.simaticPlc.GetSockErr();
                }
            }
        }
        catch (Exception ex)
        {
            statusCode = PlcStatusCode.General;
            exceptionError = ex;

            if (ex is SocketException socketException)
            {
                statusCode = PlcStatusCode.SocketError;
                systemError = (int)socketException.SocketErrorCode;
            }
        }
        finally
        {
            // assign resolted values and their default values
            status.SetCode(statusCode);
            status.SetSocketCode(systemError);
            status.SetInnerException(exceptionError);
        }

        return status;
    }

    /// <summary>
    /// Dispatches on the node's type code to a Read overload with a raw buffer type, a device read
    /// method and a converter. Bool, Date, DateTime, DateTimeLong, S5Time, Time, TimeOfDay and
    /// String nodes cannot be arrays and throw NotSupportedException. A type code not listed
    /// returns null instead of a status. The delegates bind to the IPS7 instance held at the time
    /// of the call, so OpenCore must already have created it.
    /// </summary>
    internal PlcStatus ReadNode(PlcDataNode plcValueDef)
    {
        PlcStatus status = null;
        PlcType plcType = plcValueDef.Type;
        PlcTypeCode plcTypeCode = plcType.TypeCode;
        if (plcTypeCode == PlcTypeCode.Bool)
        {
            if (plcType.IsArray)
            {
                throw new NotSupportedException();
            }
            // RdBit fills a byte, and any nonzero byte reads as true.
            status = Read<byte, bool>(plcValueDef,
                new BitReadDelegate<byte>(this.simaticPlc.RdBit),
                (v) => { return v != 0; },
                default(byte));
        }
        else if (plcTypeCode == PlcTypeCode.Byte)
        {
            // Byte and char arrays use the per-element overload, whose buffer is sized by
            // Type.Length. A single byte or char uses the whole-buffer overload, sized by
            // Type.Size, and keeps element 0.
            if (plcType.IsArray)
            {
                status = Read<byte, byte>(plcValueDef,
                    new ArrayReadDelegate<byte>(this.simaticPlc.Rd),
                    (vs) => { return vs; });
            }
            else
            {
                status = Read<byte, byte>(plcValueDef,
                    new ArrayReadDelegate<byte>(this.simaticPlc.Rd),
                    (vs) => { return vs[0]; });
            }
        }
        else if (plcTypeCode == PlcTypeCode.Char)
        {
            if (plcType.IsArray)
            {
                status = Read<byte, char>(plcValueDef,
                    new ArrayReadDelegate<byte>(this.simaticPlc.Rd),
                    (vs) => { return (char)(vs); });
            }
            else
            {
                status = Read<byte, char>(plcValueDef,
                    new ArrayReadDelegate<byte>(this.simaticPlc.Rd),
                    (vs) => { return (char)(vs[0]); });
            }
        }
        else if (plcTypeCode == PlcTypeCode.Date)
        {
            if (plcType.IsArray)
            {
                throw new NotSupportedException();
            }
            // The raw value is a 16-bit day count from PlcDate.MinValue; for example, a raw 3
            // becomes MinValue plus three days.
            status = Read<ushort, DateTime>(plcValueDef,
                new ScalarReadDelegate<ushort>(this.simaticPlc.Rd),
                (v) => { return PlcDate.MinValue.AddDays(v); },
                default(ushort));
        }
        else if (plcTypeCode == PlcTypeCode.DateTime)
        {
            if (plcType.IsArray)
            {
                throw new NotSupportedException();
            }
            // The value is read as a byte buffer of Type.Size bytes and decoded as a whole by
            // PlcDateTime.GetDateTime.
            status = Read<byte, DateTime>(plcValueDef,
                new ArrayReadDelegate<byte>(this.simaticPlc.Rd),
                (v) => { return PlcDateTime.GetDateTime(v); });
        }
        else if (plcTypeCode == PlcTypeCode.DateTimeLong)
        {
            if (plcType.IsArray)
            {
                throw new NotSupportedException();
            }
            status = Read<byte, DateTime>(plcValueDef,
                new ArrayReadDelegate<byte>(this.simaticPlc.Rd),
                (v) => { return PlcDateTimeLong.GetDateTime(v); });
        }
        else if (plcTypeCode == PlcTypeCode.Double)
        {
            if (plcType.IsArray)
            {
                status = Read<double, double>(plcValueDef,
                    new ArrayReadDelegate<double>(this.simaticPlc.Rd),
                    (vs) => { return vs; });
            }
            else
            {
                status = Read<double, double>(plcValueDef,
                    new ScalarReadDelegate<double>(this.simaticPlc.Rd),
                    (v) => { return v; }, default(double));
            }
        }
        else if (plcTypeCode == PlcTypeCode.Int)
        {
            if (plcType.IsArray)
            {
                status = Read<short, short>(plcValueDef,
                    new ArrayReadDelegate<short>(this.simaticPlc.Rd),
                    (vs) => { return vs; });
            }
            else
            {
                status = Read<short, short>(plcValueDef,
                    new ScalarReadDelegate<short>(this.simaticPlc.Rd),
                    (v) => { return v; }, default(short));
            }
        }
        else if (plcTypeCode == PlcTypeCode.DInt)
        {
            if (plcType.IsArray)
            {
                status = Read<int, int>(plcValueDef,
                    new ArrayReadDelegate<int>(this.simaticPlc.Rd),
                    (vs) => { return vs; });
            }
            else
            {
                status = Read<int, int>(plcValueDef,
                    new ScalarReadDelegate<int>(this.simaticPlc.Rd),
                    (v) => { return v; }, default(int));
            }
        }
        else if (plcTypeCode == PlcTypeCode.LInt)
        {
            // The 64-bit types LInt, LReal and LWord use RdL instead of Rd.
            if (plcType.IsArray)
            {
                status = Read<long, long>(plcValueDef,
                    new ArrayReadDelegate<long>(this.simaticPlc.RdL),
                    (vs) => { return vs; });
            }
            else
            {
                status = Read<long, long>(plcValueDef,
                    new ScalarReadDelegate<long>(this.simaticPlc.RdL),
                    (v) => { return v; }, default(long));
            }
        }
        else if (plcTypeCode == PlcTypeCode.Real)
        {
            // Real values are fetched through the double-typed Rd and narrowed to float, so the
            // node receives single precision.
            if (plcType.IsArray)
            {
                status = Read<double, float>(plcValueDef,
                    new ArrayReadDelegate<double>(this.simaticPlc.Rd),
                    (vs) => { return (float)vs; });
            }
            else
            {
                status = Read<double, float>(plcValueDef,
                    new ScalarReadDelegate<double>(this.simaticPlc.Rd),
                    (v) => { return (float)v; }, default(double));
            }
        }
        else if (plcTypeCode == PlcTypeCode.LReal)
        {
            if (plcType.IsArray)
            {
                status = Read<double, double>(plcValueDef,
                    new ArrayReadDelegate<double>(this.simaticPlc.RdL),
                    (vs) => { return vs; });
            }
            else
            {
                status = Read<double, double>(plcValueDef,
                    new ScalarReadDelegate<double>(this.simaticPlc.RdL),
                    (v) => { return v; }, default(double));
            }
        }
        else if (plcTypeCode == PlcTypeCode.S5Time)
        {
            if (plcType.IsArray)
            {
                throw new NotSupportedException();
            }
            // The raw 16-bit word is decoded by PlcS5Time.DecodeS5Time.
            status = Read<ushort, TimeSpan>(plcValueDef,
                new ScalarReadDelegate<ushort>(this.simaticPlc.Rd),
                (v) => { return PlcS5Time.DecodeS5Time(v); },
                default(ushort));
        }
        else if (plcTypeCode == PlcTypeCode.Time)
        {
            if (plcType.IsArray)
            {
                throw new NotSupportedException();
            }
            // The raw value is a signed millisecond count and its sign is dropped, so -1500 and
            // 1500 both become 1.5 seconds.
            status = Read<int, TimeSpan>(plcValueDef,
                new ScalarReadDelegate<int>(this.simaticPlc.Rd),
                (v) => { return TimeSpan.FromMilliseconds(Math.Abs(v)); },
                default(int));
        }
        else if (plcTypeCode == PlcTypeCode.TimeOfDay)
        {
            if (plcType.IsArray)
            {
                throw new NotSupportedException();
            }
            // The raw value is an unsigned millisecond count; for example, 3600000 becomes one
            // hour.
            status = Read<uint, TimeSpan>(plcValueDef,
                new ScalarReadDelegate<uint>(this.simaticPlc.Rd),
                (v) => { return TimeSpan.FromMilliseconds(v); },
                default(uint));
        }
        else if (plcTypeCode == PlcTypeCode.Word)
        {
            if (plcType.IsArray)
            {
                status = Read<ushort, ushort>(plcValueDef,
                    new ArrayReadDelegate<ushort>(this.simaticPlc.Rd),
                    (vs) => { return vs; });
            }
            else
            {
                status = Read<ushort, ushort>(plcValueDef,
                    new ScalarReadDelegate<ushort>(this.simaticPlc.Rd),
                    (v) => { return v; }, default(ushort));
            }
        }
        else if (plcTypeCode == PlcTypeCode.DWord)
        {
            if (plcType.IsArray)
            {
                status = Read<uint, uint>(plcValueDef,
                    new ArrayReadDelegate<uint>(this.simaticPlc.Rd),
                    (vs) => { return vs; });
            }
            else
            {
                status = Read<uint, uint>(plcValueDef,
                    new ScalarReadDelegate<uint>(this.simaticPlc.Rd),
                    (v) => { return v; }, default(uint));
            }
        }
        else if (plcTypeCode == PlcTypeCode.LWord)
        {
            if (plcType.IsArray)
            {
                status = Read<ulong, ulong>(plcValueDef,
                    new ArrayReadDelegate<ulong>(this.simaticPlc.RdL),
                    (vs) => { return vs; });
            }
            else
            {
                status = Read<ulong, ulong>(plcValueDef,
                    new ScalarReadDelegate<ulong>(this.simaticPlc.RdL),
                    (v) => { return v; }, default(ulong));
            }
        }
        else if (plcTypeCode == PlcTypeCode.String)
        {
            if (plcType.IsArray)
            {
                throw new NotSupportedException();
            }
            // Type.Length is passed as the text length, and a null result becomes an empty string.
            status = Read<string, string>(plcValueDef,
                new TextReadDelegate<string>(this.simaticPlc.Rd),
                (v) => { return v ?? string.Empty; },
                string.Empty);
        }

        return status;
    }
    /// <summary>
    /// Collects every node's read requests into one flat list and issues a single RdMultiBuffered
    /// call. It then hands each node its own request array to process, even when the call returned
    /// an error code. A positive result maps to NoError, so a result of 5 gives NoError, while zero
    /// or a negative code is returned as it is.
    /// </summary>
    internal PlcStatus ReadNodes(PlcDataNode[] plcValueDefs)
    {
        List<PlcValueReader> operations = new List<PlcValueReader>();
        Dictionary<IPlcItemsProvider, PlcValueReader[]> values = new Dictionary<IPlcItemsProvider, PlcValueReader[]>();
        for (int i = 0; i < plcValueDefs.Length; i++)
        {
            // Every node must implement IPlcItemsProvider, or the cast throws. A node listed twice
            // makes Dictionary.Add throw before any device call.
            IPlcItemsProvider plcValueDef = (IPlcItemsProvider)plcValueDefs[i];
            var plcRequests = plcValueDef.CreateReadRequests().ToArray();
            values.Add(plcValueDef, plcRequests);
            operations.AddRange(plcRequests);
        }
        return RunOperation((s7) =>
        {
            var resultStatus = (PlcStatusCode)s7.RdMultiBuffered(operations.ToArray(), (uint)operations.Count);
            for (int i = 0; i < plcValueDefs.Length; i++)
            {
                var plcValueDef = (IPlcItemsProvider)plcValueDefs[i];
                plcValueDef.OnProcessReadResponse(values[plcValueDef]);
            }
            return (int)(((int)resultStatus > 0) ? PlcStatusCode.NoError : resultStatus);
        });
    }

    /// <summary>
    /// Reads Type.Length elements into a fresh buffer, converts each element, and copies the
    /// results into the array already held in Value, up to the shorter length. For example, 10
    /// elements read into a Value of 8 copies the first 8. Conversion runs even when the read
    /// failed, so Value then gets converted default(TRaw) elements. A conversion failure marks the
    /// node General, but the method still returns the read status.
    /// </summary>
    private PlcStatus Read<TRaw, TResult>(PlcDataNode PlcValueDef,
        ArrayReadDelegate<TRaw> reader, Func<TRaw, TResult> valueConverter)
    {
        PlcAddress Address = PlcValueDef.Type.Address;
        TRaw[] v = new TRaw[PlcValueDef.Type.Length];

        var status = RunOperation((s7) =>
        {
            var charArea = PlcOperandTypes.GetChar(Address.OperandType);
            // An OperandNumber of -1 is sent as DB number 0, the same in every Read and Write
            // overload.
            var operandByteNumber = (Address.OperandNumber == -1 ? 0 : Address.OperandNumber);
            var result = reader(charArea, (uint)operandByteNumber, (uint)Address.ByteNumber, (uint)v.Length, v);
            // The node's Status gets the raw device code before RunOperation normalizes it. A
            // Success code therefore stays Success on the node while the returned status says
            // NoError.
            PlcValueDef.Status.SetCode((PlcStatusCode)result);
            PlcValueDef.Status.SetType(PlcValueDef.Type);
            return result;
        });

        var abcd = (Array)PlcValueDef.Value;
        if (PlcItemBinder.TryConvert<TRaw[], TResult[]>(v, raw => Array.ConvertAll(raw, v1 => valueConverter(v1)), out var r1, out var ex))
        {
            int count = Math.Min(r1.Length, abcd.Length);
            Array.Copy(r1, abcd, count);
            return status;
        }
        else
        {
            PlcValueDef.Status.SetCode(PlcStatusCode.General);
            PlcValueDef.Status.SetInnerException(ex);
            return status;
        }
    }
    /// <summary>
    /// Reads Type.Size raw elements and converts the whole buffer into one value assigned to Value.
    /// Scalar byte and char reads and the byte-encoded date-time types use this overload.
    /// </summary>
    private PlcStatus Read<TRaw, TResult>(PlcDataNode PlcValueDef,
        ArrayReadDelegate<TRaw> plcReader, Func<TRaw[], TResult> valueConverter)
    {
        PlcAddress Address = PlcValueDef.Type.Address;
        TRaw[] v = new TRaw[PlcValueDef.Type.Size];

        var status = RunOperation((s7) =>
        {
            var charArea = PlcOperandTypes.GetChar(Address.OperandType);
            var operandByteNumber = (Address.OperandNumber == -1 ? 0 : Address.OperandNumber);
            var result = plcReader(charArea, (uint)operandByteNumber, (uint)Address.ByteNumber, (uint)v.Length, v);
            PlcValueDef.Status.SetCode((PlcStatusCode)result);
            PlcValueDef.Status.SetType(PlcValueDef.Type);
            return result;
        });

        if (PlcItemBinder.TryConvert(v, valueConverter, out var r1, out var ex))
        {
            PlcValueDef.Value = r1;
            return status;
        }
        else
        {
            PlcValueDef.Status.SetCode(PlcStatusCode.General);
            PlcValueDef.Status.SetInnerException(ex);
            return status;
        }
    }
    /// <summary>
    /// Reads one value in place by ref, starting from defRaw, so a read that never fills v converts
    /// defRaw. Conversion errors mark the node General but do not change the returned status.
    /// </summary>
    private PlcStatus Read<TRaw, TResult>(PlcDataNode plcValueDef,
        ScalarReadDelegate<TRaw> plcReader, Func<TRaw, TResult> valueConverter, TRaw defRaw)
    {
        PlcAddress address = plcValueDef.Type.Address;
        TRaw v = defRaw;
        Func<PlcStatusCode> plcGetter = () =>
        {
            var charArea = PlcOperandTypes.GetChar(address.OperandType);
            var operandByteNumber = (address.OperandNumber == -1 ? 0 : address.OperandNumber);
            var res = plcReader(charArea, (uint)operandByteNumber, (uint)address.ByteNumber, ref v);
            plcValueDef.Status.SetCode((PlcStatusCode)res);
            plcValueDef.Status.SetType(plcValueDef.Type);
            return (PlcStatusCode)res;
        };

        var result = RunOperation(s7 => (int)plcGetter());
        PlcStatus status;
        bool isConverted = PlcItemBinder.TryConvert(v, valueConverter, out var r1, out var ex);
        if (isConverted)
        {
            plcValueDef.Value = r1;
            status = result;
        }
        else
        {
            plcValueDef.Status.SetCode(PlcStatusCode.General);
            plcValueDef.Status.SetInnerException(ex);
            status = result;
        }
        return status;
    }
    /// <summary>
    /// Works like the scalar overload but also passes address.BitNumber to pick the bit within the
    /// byte.
    /// </summary>
    private PlcStatus Read<TRaw, TResult>(PlcDataNode plcValueDef,
        BitReadDelegate<TRaw> plcReader, Func<TRaw, TResult> valueConverter, TRaw defRaw)
    {
        PlcAddress address = plcValueDef.Type.Address;
        TRaw v = defRaw;
        Func<PlcStatusCode> plcGetter = () =>
        {
            var charArea = PlcOperandTypes.GetChar(address.OperandType);
            var operandByteNumber = (address.OperandNumber == -1 ? 0 : address.OperandNumber);
            var res = plcReader(charArea, (uint)operandByteNumber, (uint)address.ByteNumber, (uint)address.BitNumber, ref v);
            plcValueDef.Status.SetCode((PlcStatusCode)res);
            plcValueDef.Status.SetType(plcValueDef.Type);
            return (PlcStatusCode)res;
        };

        var status = RunOperation(s7 => (int)plcGetter());
        if (PlcItemBinder.TryConvert(v, valueConverter, out var r1, out var ex))
        {
            plcValueDef.Value = r1;
            return status;
        }
        else
        {
            plcValueDef.Status.SetCode(PlcStatusCode.General);
            plcValueDef.Status.SetInnerException(ex);
            return status;
        }
    }
    /// <summary>
    /// Passes Type.Length to the device as the text length and receives the text by ref, starting
    /// from defRaw.
    /// </summary>
    private PlcStatus Read<TRaw, TResult>(PlcDataNode plcValueDef,
        TextReadDelegate<TRaw> plcReader, Func<TRaw, TResult> valueConverter, TRaw defRaw)
    {
        PlcAddress address = plcValueDef.Type.Address;
        TRaw plcValue = defRaw;
        Func<PlcStatusCode> plcGetter = () =>
        {
            var charArea = PlcOperandTypes.GetChar(address.OperandType);
            var operandByteNumber = (address.OperandNumber == -1 ? 0 : address.OperandNumber);
            var result = plcReader(charArea, (uint)operandByteNumber, (uint)address.ByteNumber, (uint)plcValueDef.Type.Length, ref plcValue);
            plcValueDef.Status.SetCode((PlcStatusCode)result);
            plcValueDef.Status.SetType(plcValueDef.Type);
            return (PlcStatusCode)result;
        };

        var status = RunOperation((s7) => (int)plcGetter());
        if (PlcItemBinder.TryConvert(plcValue, valueConverter, out var r1, out var ex))
        {
            plcValueDef.Value = r1;
            return status;
        }
        else
        {
            plcValueDef.Status.SetCode(PlcStatusCode.General);
            plcValueDef.Status.SetInnerException(ex);
            return status;
        }
    }
    /// <summary>
    /// Mirrors ReadNode: for each type code it picks a raw element type, a device write method and
    /// a converter from the node's Value. The same types reject arrays, and unlisted codes return
    /// null. Converters run before RunOperation, so an exception in them, such as from a Value of
    /// the wrong type, reaches the caller instead of becoming a status.
    /// </summary>
    internal PlcStatus WriteNode(PlcDataNode plcValueDef)
    {
        PlcStatus status = null;
        PlcType plcType = plcValueDef.Type;
        PlcTypeCode plcTypeCode = plcType.TypeCode;
        if (plcTypeCode == PlcTypeCode.Bool)
        {
            if (plcType.IsArray)
            {
                throw new NotSupportedException();
            }
            // Bool is written through WrBit as a uint 1 or 0.
            status = Write<uint, bool>(plcValueDef,
               new BitWriteDelegate<uint>(this.simaticPlc.WrBit),
               (v) => { return (uint)(v ? 1 : 0); });
        }
        else if (plcTypeCode == PlcTypeCode.Byte)
        {
            if (plcType.IsArray)
            {
                status = Write<byte, byte>(plcValueDef,
                    new ArrayWriteDelegate<byte>(this.simaticPlc.Wr),
                    (vs) => vs);
            }
            else
            {
                status = Write<byte, byte>(plcValueDef,
                    new ScalarWriteDelegate<byte>(this.simaticPlc.Wr),
                    (v) => v);
            }
        }
        else if (plcTypeCode == PlcTypeCode.Char)
        {
            if (plcType.IsArray)
            {
                // Each char is reduced to the first byte that BigEndianCodec.GetBytes yields.
                status = Write<byte, char>(plcValueDef,
                    new ArrayWriteDelegate<byte>(this.simaticPlc.Wr),
                    (vs) => { return BigEndianCodec.GetBytes(vs)[0]; });
            }
            else
            {
                status = Write<byte, char>(plcValueDef,
                    new ScalarWriteDelegate<byte>(this.simaticPlc.Wr),
                    (v) => { return BigEndianCodec.GetBytes(v)[0]; });
            }
        }
        else if (plcTypeCode == PlcTypeCode.Date)
        {
            if (plcType.IsArray)
            {
                throw new NotSupportedException();
            }
            // The date becomes a day count from PlcDate.MinValue, and the cast truncates
            // TotalDays, so any time of day is dropped. For example, MinValue plus 3.75 days is
            // written as 3.
            status = Write<ushort, DateTime>(plcValueDef,
                new ScalarWriteDelegate<ushort>(this.simaticPlc.Wr),
                (v) => { return (ushort)(v.Subtract(PlcDate.MinValue).TotalDays); });
        }
        else if (plcTypeCode == PlcTypeCode.DateTime)
        {
            if (plcType.IsArray)
            {
                throw new NotSupportedException();
            }
            status = Write<byte, DateTime>(plcValueDef,
                new ArrayWriteDelegate<byte>(this.simaticPlc.Wr),
                (v) => { return PlcDateTime.GetBytes(v); });
        }
        else if (plcTypeCode == PlcTypeCode.DateTimeLong)
        {
            if (plcType.IsArray)
            {
                throw new NotSupportedException();
            }
            status = Write<byte, DateTime>(plcValueDef,
                new ArrayWriteDelegate<byte>(this.simaticPlc.Wr),
                (v) => { return PlcDateTimeLong.GetBytes(v); });
        }
        else if (plcTypeCode == PlcTypeCode.Double)
        {
            if (plcType.IsArray)
            {
                status = Write<double, double>(plcValueDef,
                    new ArrayWriteDelegate<double>(this.simaticPlc.Wr),
                    (vs) => vs);
            }
            else
            {
                status = Write<double, double>(plcValueDef,
                    new ScalarWriteDelegate<double>(this.simaticPlc.Wr),
                    (v) => v);
            }
        }
        else if (plcTypeCode == PlcTypeCode.Int)
        {
            if (plcType.IsArray)
            {
                status = Write<short, short>(plcValueDef,
                    new ArrayWriteDelegate<short>(this.simaticPlc.Wr),
                    (vs) => vs);
            }
            else
            {
                status = Write<short, short>(plcValueDef,
                    new ScalarWriteDelegate<short>(this.simaticPlc.Wr),
                    (v) => v);
            }
        }
        else if (plcTypeCode == PlcTypeCode.DInt)
        {
            if (plcType.IsArray)
            {
                status = Write<int, int>(plcValueDef,
                    new ArrayWriteDelegate<int>(this.simaticPlc.Wr),
                    (vs) => vs);
            }
            else
            {
                status = Write<int, int>(plcValueDef,
                    new ScalarWriteDelegate<int>(this.simaticPlc.Wr),
                    (v) => v);
            }
        }
        else if (plcTypeCode == PlcTypeCode.LInt)
        {
            if (plcType.IsArray)
            {
                status = Write<long, long>(plcValueDef,
                    new ArrayWriteDelegate<long>(this.simaticPlc.WrL),
                    (vs) => vs);
            }
            else
            {
                status = Write<long, long>(plcValueDef,
                    new ScalarWriteDelegate<long>(this.simaticPlc.WrL),
                    (v) => v);
            }
        }
        else if (plcTypeCode == PlcTypeCode.Real)
        {
            if (plcType.IsArray)
            {
                status = Write<double, float>(plcValueDef,
                    new ArrayWriteDelegate<double>(this.simaticPlc.Wr),
                    (vs) => (float)vs);
            }
            else
            {
                status = Write<double, float>(plcValueDef,
                    new ScalarWriteDelegate<double>(this.simaticPlc.Wr),
                    (v) => (float)v);
            }
        }
        else if (plcTypeCode == PlcTypeCode.LReal)
        {
            if (plcType.IsArray)
            {
                status = Write<double, double>(plcValueDef,
                    new ArrayWriteDelegate<double>(this.simaticPlc.WrL),
                    (vs) => vs);
            }
            else
            {
                status = Write<double, double>(plcValueDef,
                    new ScalarWriteDelegate<double>(this.simaticPlc.WrL),
                    (v) => v);
            }
        }
        else if (plcTypeCode == PlcTypeCode.S5Time)
        {
            if (plcType.IsArray)
            {
                throw new NotSupportedException();
            }
            status = Write<ushort, TimeSpan>(plcValueDef,
                new ScalarWriteDelegate<ushort>(this.simaticPlc.Wr),
                (v) => { return PlcS5Time.EncodeS5Time(v); });
        }
        else if (plcTypeCode == PlcTypeCode.Time)
        {
            if (plcType.IsArray)
            {
                throw new NotSupportedException();
            }
            // Time and TimeOfDay write TotalMilliseconds truncated to whole milliseconds; for
            // example, 1500.9 ms is written as 1500.
            status = Write<int, TimeSpan>(plcValueDef,
                new ScalarWriteDelegate<int>(this.simaticPlc.Wr),
                (v) => { return (int)v.TotalMilliseconds; });
        }
        else if (plcTypeCode == PlcTypeCode.TimeOfDay)
        {
            if (plcType.IsArray)
            {
                throw new NotSupportedException();
            }
            status = Write<uint, TimeSpan>(plcValueDef,
                new ScalarWriteDelegate<uint>(this.simaticPlc.Wr),
                (v) => { return (uint)v.TotalMilliseconds; });
        }
        else if (plcTypeCode == PlcTypeCode.Word)
        {
            if (plcType.IsArray)
            {
                status = Write<ushort, ushort>(plcValueDef,
                    new ArrayWriteDelegate<ushort>(this.simaticPlc.Wr),
                    (vs) => vs);
            }
            else
            {
                status = Write<ushort, ushort>(plcValueDef,
                    new ScalarWriteDelegate<ushort>(this.simaticPlc.Wr),
                    (v) => v);
            }
        }
        else if (plcTypeCode == PlcTypeCode.DWord)
        {
            if (plcType.IsArray)
            {
                status = Write<uint, uint>(plcValueDef,
                    new ArrayWriteDelegate<uint>(this.simaticPlc.Wr),
                    (vs) => vs);
            }
            else
            {
                status = Write<uint, uint>(plcValueDef,
                    new ScalarWriteDelegate<uint>(this.simaticPlc.Wr),
                    (v) => v);
            }
        }
        else if (plcTypeCode == PlcTypeCode.LWord)
        {
            if (plcType.IsArray)
            {
                status = Write<ulong, ulong>(plcValueDef, new ArrayWriteDelegate<ulong>(this.simaticPlc.WrL), (vs) => vs);
            }
            else
            {
                status = Write<ulong, ulong>(plcValueDef, new ScalarWriteDelegate<ulong>(this.simaticPlc.WrL), (v) => v);
            }
        }
        else if (plcTypeCode == PlcTypeCode.String)
        {
            if (plcType.IsArray)
            {
                throw new NotSupportedException();
            }
            // A null string is written as an empty string.
            status = Write<string, string>(plcValueDef,
                new ScalarWriteDelegate<string>(this.simaticPlc.Wr),
                (v) => v ?? string.Empty);
        }

        return status;
    }
    /// <summary>
    /// Batches nodes the same way as ReadNodes, but with write requests and WrMulti. Afterwards
    /// each node's OnProcessReadResponse receives its own write request array, and a positive
    /// result again maps to NoError.
    /// </summary>
    internal PlcStatus WriteNodes(PlcDataNode[] plcValueDefs)
    {
        List<PlcValueBase> operations = new List<PlcValueBase>();
        Dictionary<IPlcItemsProvider, PlcValueBase[]> values = new Dictionary<IPlcItemsProvider, PlcValueBase[]>();
        for (int i = 0; i < plcValueDefs.Length; i++)
        {
            IPlcItemsProvider plcValueDef = (IPlcItemsProvider)plcValueDefs[i];
            var plcRequests = plcValueDef.CreateWriteRequests().ToArray();
            values.Add(plcValueDef, plcRequests);
            operations.AddRange(plcRequests);
        }
        return RunOperation((s7) =>
        {
            var resultStatus = (PlcStatusCode)s7.WrMulti(operations.ToArray(), (uint)operations.Count);
            for (int i = 0; i < plcValueDefs.Length; i++)
            {
                var plcValueDef = (IPlcItemsProvider)plcValueDefs[i];
                plcValueDef.OnProcessReadResponse(values[plcValueDef]);
            }
            return (int)(((int)resultStatus > 0) ? PlcStatusCode.NoError : resultStatus);
        });
    }

    /// <summary>
    /// Value must be a TSource[], or the direct cast throws. Every element is converted before the
    /// device call, and the count sent is the converted array's length, not Type.Length.
    /// </summary>
    private PlcStatus Write<TRaw, TSource>(PlcDataNode PlcValueDef,
        ArrayWriteDelegate<TRaw> writer, Func<TSource, TRaw> valueConverter)
    {
        PlcAddress Address = PlcValueDef.Type.Address;
        TRaw[] pvalue = Array.ConvertAll<TSource, TRaw>((TSource[])PlcValueDef.Value, (TSource v) => valueConverter(v));

        return RunOperation((s7) =>
        {
            var charArea = PlcOperandTypes.GetChar(Address.OperandType);
            var operandByteNumber = (Address.OperandNumber == -1 ? 0 : Address.OperandNumber);
            var result = writer(charArea, (uint)operandByteNumber, (uint)Address.ByteNumber, (uint)pvalue.Length, pvalue);
            PlcValueDef.Status.SetCode((PlcStatusCode)result);
            PlcValueDef.Status.SetType(PlcValueDef.Type);
            return result;
        });
    }
    /// <summary>
    /// Turns one source value into a raw array, as for the date-time encodings, and writes it with
    /// that array's length as the count. When Value is an array, only element 0 is used.
    /// </summary>
    private PlcStatus Write<TRaw, TSource>(PlcDataNode plcValueDef,
        ArrayWriteDelegate<TRaw> plcWriter, Func<TSource, TRaw[]> valueConverter)
    {
        PlcAddress address = plcValueDef.Type.Address;
        TSource sourceValue = default;
        if (plcValueDef.Value is Array array)
        {
            sourceValue = (TSource)(array.GetValue(0));
        }
        else
        {
            sourceValue = (TSource)plcValueDef.Value;
        }
        TRaw[] value = valueConverter(sourceValue);

        return RunOperation(s7 =>
        {
            var charArea = PlcOperandTypes.GetChar(address.OperandType);
            var operandByteNumber = (address.OperandNumber == -1 ? 0 : address.OperandNumber);
            var res = plcWriter(charArea, (uint)operandByteNumber, (uint)address.ByteNumber, (uint)value.Length, value);
            plcValueDef.Status.SetCode((PlcStatusCode)res);
            plcValueDef.Status.SetType(plcValueDef.Type);
            return res;
        });
    }
    /// <summary>
    /// When Value is an array only element 0 is written. A null Value throws when unboxed into a
    /// value-type TSource.
    /// </summary>
    private PlcStatus Write<TRaw, TSource>(PlcDataNode plcValueDef,
        ScalarWriteDelegate<TRaw> plcWriter, Func<TSource, TRaw> valueConverter)
    {
        PlcAddress address = plcValueDef.Type.Address;
        TSource sourceValue = default;
        if (plcValueDef.Value is Array array)
        {
            sourceValue = (TSource)(array.GetValue(0));
        }
        else
        {
            sourceValue = (TSource)plcValueDef.Value;
        }
        TRaw plcValue = valueConverter(sourceValue);
        return RunOperation(s7 =>
        {
            var charArea = PlcOperandTypes.GetChar(address.OperandType);
            var operandByteNumber = (address.OperandNumber == -1 ? 0 : address.OperandNumber);
            var res = plcWriter(charArea, (uint)operandByteNumber, (uint)address.ByteNumber, plcValue);
            plcValueDef.Status.SetCode((PlcStatusCode)res);
            plcValueDef.Status.SetType(plcValueDef.Type);
            return res;
        });
    }
    /// <summary>
    /// Works like the scalar write but passes address.BitNumber so that only the addressed bit is
    /// written.
    /// </summary>
    private PlcStatus Write<TRaw, TSource>(PlcDataNode plcValueDef,
        BitWriteDelegate<TRaw> plcWriter, Func<TSource, TRaw> valueConverter)
    {
        PlcAddress address = plcValueDef.Type.Address;
        TSource sourceValue = default;
        if (plcValueDef.Value is System.Array array)
        {
            sourceValue = (TSource)(array.GetValue(0));
        }
        else
        {
            sourceValue = (TSource)plcValueDef.Value;
        }
        TRaw plcValue = valueConverter(sourceValue);
        return RunOperation(s7 =>
        {
            var charArea = PlcOperandTypes.GetChar(address.OperandType);
            var operandByteNumber = (address.OperandNumber == -1 ? 0 : address.OperandNumber);
            var res = plcWriter(charArea, (uint)operandByteNumber, (uint)address.ByteNumber, (uint)address.BitNumber, plcValue);
            plcValueDef.Status.SetCode((PlcStatusCode)res);
            plcValueDef.Status.SetType(plcValueDef.Type);
            return res;
        });
    }

    /// <summary>
    /// Opens with the base connection settings (address, rack, slot, timeouts, TSAPs and port) and
    /// the model number from CommunicationType. The OpenEx code is returned for RunOperation to
    /// interpret.
    /// </summary>
    int OpenActionCore(Simatic.IPS7 s7)
    {
        var result = -1;
        int model = CommunicationType();
        result = s7.OpenEx(Address, (uint)Rack, (uint)Slot, 0, 0, (uint)model,
            (uint)ReceiveTimeout, (uint)TransmitTimeout, (uint)ConnectTimeout,
            LocalTSAP, RemoteTSAP, (ushort)Port);
        return result;
    }
    /// <summary>
    /// SetKeepAlive receives a fixed 2000 as its first argument and BreakDetectionTimeout as its
    /// second.
    /// </summary>
    int SetKeepAliveActionCore(Simatic.IPS7 s7)
    {
        var result = s7.SetKeepAlive(2000, (uint)BreakDetectionTimeout);
        return result;
    }
    #endregion

    /// <summary>
    /// Given an IPS7, returns one of its ref getters, such as GetPLCName, so RunOperation&lt;T&gt;
    /// can invoke it under the lock.
    /// </summary>
    private delegate RefReadDelegate<T> ValueProviderFactory<T>(Simatic.IPS7 plc);
    private delegate int RefReadDelegate<T>(ref T value);
    /// <summary>
    /// These delegate shapes match the IPS7 method groups that ReadNode and WriteNode bind. Each
    /// takes an area character, a DB number and a start byte, then a count, bit number or length
    /// where needed, and a buffer or value. Each returns the device's int status code.
    /// </summary>
    private delegate int ArrayReadDelegate<T>(char area, uint dbNumber, uint byteNumber, uint count, T[] buffer);
    private delegate int BitReadDelegate<T>(char area, uint dbNumber, uint byteNumber, uint bitNumber, ref T value);
    private delegate int ScalarReadDelegate<T>(char area, uint dbNumber, uint byteNumber, ref T value);
    private delegate int TextReadDelegate<T>(char area, uint dbNumber, uint byteNumber, uint length, ref T value);
    private delegate int ArrayWriteDelegate<T>(char area, uint dbNumber, uint byteNumber, uint count, T[] buffer);
    private delegate int BitWriteDelegate<T>(char area, uint dbNumber, uint byteNumber, uint bitNumber, T value);
    private delegate int ScalarWriteDelegate<T>(char area, uint dbNumber, uint byteNumber, T value);
}
