/*
 * Implements Sinumerik-specific work on top of NckDeviceConnection: reading and writing data
 * nodes, creating subscriptions, starting traces and transferring NC files. Each operation first
 * calls CheckLicense. If the current channel is a SinumerikDeviceConnectionChannel, the work runs
 * through ExecuteOnChannel, which serializes it under the state lock and copies the result into
 * the connection's Status. Reads and writes then merge that result into each node's per-type
 * status via ApplyStatus. Caught exceptions are passed to NckException.Rethrow. Opening demands an
 * IP endpoint.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sinumerik.Advanced
{
    public class SinumerikDeviceConnection : NckDeviceConnection
    {
        public SinumerikDeviceConnection(SinumerikDevice device)
            : base(device)
        {
            NckTrace.VerboseCall<SinumerikDeviceConnection>(Array.Empty<object>());
        }

        /// <summary>
        /// Supplies the channel type that every operation below checks for; with any other channel
        /// type, those operations do no channel work.
        /// </summary>
        protected override NckDeviceConnectionChannel CreateChannel()
        {
            NckTrace.VerboseCallWithMessage<NckDeviceConnection>(StringTable.GetString(-305639731), Array.Empty<object>());

            return new SinumerikDeviceConnectionChannel(this);
        }

        /// <summary>
        /// Nodes created without a value become SinumerikDataNode, while the overload below wraps a
        /// supplied value in NckValueBinding.
        /// </summary>
        protected sealed override NckDataNode CreateNode(NckType type)
        {
            return new SinumerikDataNode(type);
        }

        protected sealed override NckDataNode CreateNode(NckType type, INckValue value)
        {
            return new NckValueBinding(type, value);
        }

        protected override void OpenCore()
        {
            var ip = this.Device.Endpoint;
            // A missing endpoint throws here. Any endpoint that is not an IPDeviceEndpoint,
            // including DnsDeviceEndpoint, throws ArgumentException before the base open runs.
            ip.ThrowIfNull(StringTable.GetString(-305496280), false);
            
            NckTrace.VerboseCallWithMessage<SinumerikDeviceConnection>(StringTable.GetString(-305496270), Array.Empty<object>());

            if (!(ip is IPDeviceEndpoint))
            {
                throw new ArgumentException(StringTable.GetString(-305639621));
            }

            base.OpenCore();
        }

        /// <summary>
        /// Serializes every channel call made through this helper on StateLock. If Channel is not
        /// the Sinumerik type, the action is skipped and null is returned. The finally block copies
        /// the result, possibly null, into the connection Status and clears its type, even when the
        /// action throws.
        /// </summary>
        private NckStatus ExecuteOnChannel(Func<SinumerikDeviceConnectionChannel, NckStatus> action)
        {
            NckStatus status = null;
            lock (this.StateLock())
            {
                try
                {
                    if (this.Channel is SinumerikDeviceConnectionChannel channel)
                    {
                        status = action(channel);
                    }
                }
                finally
                {
                    NckStatus status2 = this.Status;
                    status2.CopyFrom(status);
                    status2.SetType((NckType)null);
                }
            }
            return status;
        }

        /// <summary>
        /// Overwrites the connection's status for the node's type with the operation status. It
        /// then takes the code, inner exception and type from the node's own status, so the
        /// per-type entry reflects that node's outcome.
        /// </summary>
        private void ApplyStatus(NckDataNode node, NckStatus status)
        {
            NckStatus status2 = node.Status;
            NckStatus status3 = this.GetStatus(node.Type);
            status3.CopyFrom(status);
            status3.SetCode(status2.ResolveCode());
            status3.SetInnerException(status2.GetInnerException());
            status3.SetType(status2.ResolveType());
        }

        protected override IEnumerable<object> ReadNodesCore(IEnumerable<NckDataNode> nodes)
        {
            this.CheckLicense();
            if (this.Channel is SinumerikDeviceConnectionChannel)
            {
                try
                {
                    NckDataNode[] nckDataNodeArray = nodes.ToArray();
                    NckStatus nckStatus = null;
                    // Exactly one node uses the single-node overload. Any other count, zero
                    // included, goes through the array overload.
                    if (nckDataNodeArray.Length == 1)
                    {
                        nckStatus = this.ExecuteOnChannel(channel => channel.Read(nckDataNodeArray[0]));
                    }
                    else
                    {
                        nckStatus = this.ExecuteOnChannel(channel => channel.Read(nckDataNodeArray));
                    }

                    // Every node receives the same operation status, combined with its own code
                    // and exception.
                    for (int i = 0; i < nckDataNodeArray.Length; i++)
                    {
                        this.ApplyStatus(nckDataNodeArray[i], nckStatus);
                    }
                }
                catch (Exception ex)
                {
                    NckException.Rethrow(ex);
                }
            }

            // Also runs when the channel is not the Sinumerik type, returning node values without
            // any read. Select is lazy, so values are taken only when the caller enumerates the
            // result.
            return nodes.Select(node => node.Value);
        }

        protected override NckSubscription CreateSubscriptionCore(NckAddress address, NckSubscriptionMode mode)
        {
            this.CheckLicense();
            try
            {
                // Both modes pick the item type by module. Part program information yields
                // NckMessage built from MessageSource; every other module yields NckAlarm built
                // from ArchiveHeader.
                if (mode == NckSubscriptionMode.Cyclic)
                {
                    if (address.Module.Type == NckModuleType.PartProgramInformation)
                    {
                        return new SinumerikCyclicSubscription<MessageSource, NckMessage>(this, address, new Func<MessageSource, NckMessage>(NckMessage.FromSource));
                    }

                    return new SinumerikCyclicSubscription<ArchiveHeader, NckAlarm>(this, address, new Func<ArchiveHeader, NckAlarm>(NckAlarm.FromAlarmData));
                }
                else if (mode == NckSubscriptionMode.Polling)
                {
                    if (address.Module.Type == NckModuleType.PartProgramInformation)
                    {
                        return new SinumerikPollingSubscription<MessageSource, NckMessage>(this, address, new Func<MessageSource, NckMessage>(NckMessage.FromSource));
                    }

                    return new SinumerikPollingSubscription<ArchiveHeader, NckAlarm>(this, address, new Func<ArchiveHeader, NckAlarm>(NckAlarm.FromAlarmData));
                }
            }
            catch (Exception ex)
            {
                NckException.Rethrow(ex);
            }

            // Reached for any mode other than Cyclic or Polling.
            throw new InvalidOperationException(StringTable.GetString(-305637560));
        }

        protected override void SinumerikTraceCore(NckTraceSetup traceSetup)
        {
            this.CheckLicense();
            if (this.Channel is SinumerikDeviceConnectionChannel)
            {
                try
                {
                    // The returned status is not inspected here; it reaches the connection Status
                    // only through ExecuteOnChannel.
                    this.ExecuteOnChannel(channel => channel.StartTrace(traceSetup));
                }
                catch (Exception ex)
                {
                    NckException.Rethrow(ex);
                }
            }
        }

        protected override void DownloadCore(string fileName, NcFile file)
        {
            this.CheckLicense();
            if (this.Channel is SinumerikDeviceConnectionChannel)
            {
                try
                {
                    // The file is converted to bytes before the lock is taken, so conversion
                    // errors surface outside it.
                    byte[] data = file.ToBytes();
                    this.ExecuteOnChannel(channel => channel.DownloadFile(fileName, data));
                }
                catch (Exception ex)
                {
                    NckException.Rethrow(ex);
                }
            }
        }

        protected override NcFile UploadCore(string fileName)
        {
            this.CheckLicense();
            if (this.Channel is SinumerikDeviceConnectionChannel)
            {
                try
                {
                    // The lambda's out argument writes to this captured variable, so it holds the
                    // uploaded bytes afterwards. It stays empty if ExecuteOnChannel skips the
                    // action.
                    byte[] data = Array.Empty<byte>();
                    this.ExecuteOnChannel(channel => channel.UploadFile(fileName, out data));
                    return NcFile.Parse(data);
                }
                catch (Exception ex)
                {
                    NckException.Rethrow(ex);
                }
            }

            // Returned when the channel is not the Sinumerik type.
            return null;
        }

        protected override void WriteNodesCore(IEnumerable<NckDataNode> nodes)
        {
            this.CheckLicense();
            if (this.Channel is SinumerikDeviceConnectionChannel)
            {
                try
                {
                    NckDataNode[] nckDataNodeArray = nodes.ToArray();
                    NckStatus nckStatus = null;
                    // Uses the same single-versus-array split and per-node status merge as
                    // ReadNodesCore.
                    if (nckDataNodeArray.Length == 1)
                    {
                        nckStatus = this.ExecuteOnChannel(channel => channel.Write(nckDataNodeArray[0]));
                    }
                    else
                    {
                        nckStatus = this.ExecuteOnChannel(channel => channel.Write(nckDataNodeArray));
                    }

                    for (int i = 0; i < nckDataNodeArray.Length; i++)
                    {
                        this.ApplyStatus(nckDataNodeArray[i], nckStatus);
                    }
                }
                catch (Exception ex)
                {
                    NckException.Rethrow(ex);
                }
            }
        }
    }
}
