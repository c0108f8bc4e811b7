/*
 * Represents a PLC device that owns its block, object, type and value collections and caches one
 * connection to its end point. Derived classes supply device info, block lookup and the actual
 * connection through the abstract core methods. Connections are created on demand and kept until a
 * caller asks for a new one or the cached one is disposed or faulted. Replacing or changing the
 * end point drops a cached connection that is past its initial state and not closed. A private
 * lock object serializes access to the block cache and connection invalidation.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace Simatic.Advanced
{
    /// <summary>
    /// Provides device specific operations.
    /// </summary>
    public abstract class PlcDevice : IPlcDevice
    {
        /// <summary>
        /// Get a string that represents the device.
        /// </summary>
        public override string ToString()
        {
            string name = this.Name;
            string text = this.GetType().Name;
            // Picks one of four forms: the bare type name when there is neither end point nor
            // name, otherwise a string-table format filled with name and type, type and end point,
            // or name, type and end point.
            if (this.EndPoint == null)
            {
                if (string.IsNullOrEmpty(name))
                    return text;
                return string.Format(StringTable.GetString(-305632753), name, text);
            }
            if (string.IsNullOrEmpty(name))
                return string.Format(StringTable.GetString(-305631022), text, EndPoint);
            return string.Format(StringTable.GetString(-305632737), name, text, EndPoint);
        }

        #region Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PlcBlockInfoCollection blocks;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PlcDeviceConnection connection;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PlcDeviceEndPoint endPoint;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string name;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PlcObjectCollection objects;

        /// <summary>
        /// Lock shared by the block cache methods and InvalidateConnection.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object syncRoot;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PlcTypeCollection types;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PlcValueCollection values;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the empty collections and the lock object, leaving the end point null, so
        /// ToString omits it until one is set.
        /// </summary>
        protected PlcDevice()
        {
            this.syncRoot = new object();
            this.blocks = new PlcBlockInfoCollection();
            this.objects = new PlcObjectCollection();
            this.types = new PlcTypeCollection();
            this.values = new PlcValueCollection();

            PlcTrace.WriteParams<PlcDevice>(new object[0]);
        }

        /// <summary>
        /// Chains to the default constructor so the collections and lock exist before the end point
        /// is stored and subscribed to.
        /// </summary>
        protected PlcDevice(PlcDeviceEndPoint endPoint)
            : this()
        {
            ArgumentGuard.NotNull(endPoint, StringTable.GetString(-305629018), false);
            this.endPoint = endPoint;

            // Subscribing here means later edits to the end point invalidate this device's cached
            // connection.
            this.endPoint.AddChangedHandler(new EventHandler(this.HandleEndPointChanged));
            PlcTrace.WriteParams<PlcDevice>(new object[] {
                endPoint});
        }

        #endregion

        /// <summary>
        /// Get or set the device's connection end point.
        /// </summary>
        public PlcDeviceEndPoint EndPoint
        {
            get
            {
                return this.endPoint;
            }
            set
            {
                ArgumentGuard.NotNull(value, StringTable.GetString(-305629073), false);
                // Assigning the same instance returns early, so the cached connection survives.
                if (this.endPoint == value)
                {
                    return;
                }
                if (this.endPoint != null)
                {
                    // A new delegate for the same target and method compares equal, so this
                    // removes the handler added earlier and the old end point stops affecting this
                    // device.
                    this.endPoint.RemoveChangedHandler(new EventHandler(this.HandleEndPointChanged));
                }
                this.endPoint = value;
                if (this.endPoint != null)
                {
                    this.endPoint.AddChangedHandler(new EventHandler(this.HandleEndPointChanged));
                }
                this.InvalidateConnection();
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        public PlcObjectCollection Objects
        {
            get
            {
                return this.objects;
            }
        }

        public PlcTypeCollection Types
        {
            get
            {
                return this.types;
            }
        }

        public PlcValueCollection Values
        {
            get
            {
                return this.values;
            }
        }

        public PlcBlockInfoCollection Blocks
        {
            get
            {
                return this.blocks;
            }
        }

        public PlcDeviceConnection CreateConnection()
        {
            PlcTrace.WriteVerboseMessage<PlcDevice>(StringTable.GetString(-305632730), new object[0]);
            // Always passes true, so every call builds a fresh connection through
            // CreateConnectionCore and replaces the cached one.
            return CreateConnection(true);
        }

        public PlcDeviceConnection CreateConnection(bool createNew)
        {
            PlcTrace.WriteVerboseMessage<PlcDevice>(StringTable.GetString(-305632730), new object[0]);
            // Reuse happens only when the caller passes false and a cached connection exists that
            // is neither disposed nor faulted; for example, a faulted cached connection with
            // createNew false still yields a new one.
            createNew = createNew || (this.connection == null || this.connection.IsDisposed() || this.connection.State == PlcDeviceConnectionState.Faulted);
            if (createNew)
            {
                this.connection = CreateConnectionCore();
            }
            return this.connection;
        }

        public abstract IPlcDeviceInfo GetInfo();

        protected abstract PlcDeviceConnection CreateConnectionCore();

        public PlcBlockInfo GetBlock(PlcOperand operand)
        {
            ArgumentGuard.NotNull(operand, StringTable.GetString(-305630902), false);
            PlcBlockInfo plcBlockInfo = null;
            // A block already cached for the operand is refreshed and returned, otherwise it is
            // fetched by GetBlockCore and added, so repeated calls for one operand return the same
            // instance.
            lock (this.syncRoot)
            {
                if (this.Blocks.Contains(operand))
                {
                    plcBlockInfo = this.Blocks[operand];
                    plcBlockInfo.Refresh();
                }
                else
                {
                    plcBlockInfo = this.GetBlockCore(operand);
                    Blocks.Add(plcBlockInfo);
                }
            }
            return plcBlockInfo;
        }

        /// <summary>
        /// When overridden in a derived class, gets the block information for the specified operand.
        /// </summary>
        /// <param name="operand">A PlcOperand that specifies the operand.</param>
        /// <returns>A PlcBlockInfo that specifies the block.</returns>
        protected abstract PlcBlockInfo GetBlockCore(PlcOperand operand);

        public PlcBlockInfo[] GetBlocks()
        {
            PlcBlockInfo[] array;
            // Copies under the lock so callers get a snapshot they can enumerate while other
            // threads add blocks.
            lock (this.syncRoot)
            {
                array = Blocks.ToArray<PlcBlockInfo>();
            }
            return array;
        }

        private void InvalidateConnection()
        {
            lock (this.syncRoot)
            {
                // Only connections past Initial and not Closed are dropped; an Initial or Closed
                // one stays cached and CreateConnection(false) can still return it.
                if (this.connection != null && this.connection.State != PlcDeviceConnectionState.Initial && this.connection.State != PlcDeviceConnectionState.Closed)
                    this.connection = null;
            }
        }

        /// <summary>
        /// Any change reported by the end point clears the cached connection through the same rule
        /// as replacing the end point.
        /// </summary>
        private void HandleEndPointChanged(object sender, EventArgs e)
        {
            this.InvalidateConnection();
        }
    }
}
