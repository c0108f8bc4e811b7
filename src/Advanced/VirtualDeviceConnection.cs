using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Simatic.Advanced
{
  /// <summary>
  /// Class VirtualDeviceConnection.
  /// </summary>
  /// <seealso cref="PlcDeviceConnection" />
  public class VirtualDeviceConnection : PlcDeviceConnection
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="VirtualDeviceConnection"/> class.
    /// </summary>
    /// <param name="device">The PLC device.</param>
    public VirtualDeviceConnection(VirtualDevice device) : base(device) {
      Buffers          = new();
      BufferController = new();
    }

    /// <summary>
    /// Gets a value indicating whether this connection is conencted and ready to use.
    /// </summary>
    /// <value><c>true</c>, if connected, <c>false</c> otherwise.</value>
    public override Boolean IsConnected {
      get {
        DenyIfIsDisposed();
        return State == PlcDeviceConnectionState.Connecting ||
               State == PlcDeviceConnectionState.Connected;
      }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly Dictionary<PlcOperand,MemoryStream> Buffers;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly Object                              BufferController;

    /// <summary>
    /// Closes this connection to the PLC.
    /// </summary>
    protected override void CloseCore() => Change(Close);

    /// <summary>
    /// Connects the virtual device.
    /// </summary>
    protected override void ConnectCore() {
    }

    /// <summary>
    /// Creates a device connection channel.
    /// </summary>
    /// <returns>PlcDeviceConnectionChannel.</returns>
    protected override PlcDeviceConnectionChannel CreateChannel() => new VirtualDeviceChannel(this);

    /// <summary>
    /// Opens the virtual device.
    /// </summary>
    protected override void OpenCore() {
    }

    /// <summary>
    /// Changes the device state and log communication errors.
    /// </summary>
    /// <param name="todo">The change operation to execute.</param>
    private void Change(Func<PlcStatusCode> todo) {
      // Shares the buffer lock so that closing cannot clear buffers while GetBuffer is creating or
      // resizing one.
      lock (BufferController) {
        // The state moves to Connecting before the operation runs, so IsConnected is true while it
        // executes.
        if ((State == PlcDeviceConnectionState.Opened) ||
            (State == PlcDeviceConnectionState.Disconnected)) {
          State = PlcDeviceConnectionState.Connecting;
        }

        PlcStatusCode code      = PlcStatusCode.NoError;
        Exception     exception = null;

        try {
          // Invoke change operation handler.
          code = todo();

          // Normalize OK code here.
          if (code == PlcStatusCode.Success) code = PlcStatusCode.NoError;
        } catch (Exception ex) {
          // Map exception.
          code      = PlcStatusCode.General;
          exception = ex;
        } finally {
          // A Connecting or Connected state settles as Connected. Other states are left as they
          // are.
          switch (State) {
            case PlcDeviceConnectionState.Connecting:
            case PlcDeviceConnectionState.Connected:
              if (IsConnected) State = PlcDeviceConnectionState.Connected;
              else State             = PlcDeviceConnectionState.Disconnected;
              break;
          }

          // The status is updated even when the operation threw. There is no socket, so the socket
          // code is always 0.
          var status = Status;
          status.SetCode(code);
          status.SetSocketCode(0);
          status.SetInnerException(exception);
          status.SetType(null);
        }
      }
    }

    /// <summary>
    /// One stream per operand is kept and shared by all readers and writers of that operand, so
    /// written values are what later reads return.
    /// </summary>
    private Stream GetBuffer(PlcOperand operand, Int32 length) {
      MemoryStream stream = null;

      lock (BufferController) {
        if (!Buffers.TryGetValue(operand, out stream)) {
          stream = new MemoryStream();
          Buffers.Add(operand, stream);
        }

        // Buffers only grow, never shrink. Bytes added by SetLength read as zero, so unwritten
        // areas read as zero.
        if (stream.Length < length) {
          stream.SetLength(length);
        }
      }

      return stream;
    }

    private PlcBinaryReader GetReader(PlcOperand operand, Int32 length) => new PlcBinaryReader(GetBuffer(operand, length));

    private PlcBinaryWriter GetWriter(PlcOperand operand, Int32 length) => new PlcBinaryWriter(GetBuffer(operand, length));

    /// <summary>
    /// Logs the status of the given node.
    /// </summary>
    /// <param name="node">The node to log status.</param>
    private void LogStatus(PlcDataNode node) {
      // Copies the node status into the status kept for its type.
      var source = node.Status;
      GetStatus(node.Type).CopyFrom(source);
    }

    /// <summary>
    /// Reads the data of the given nodes from the PLC.
    /// </summary>
    /// <param name="nodes">The nodes to read.</param>
    /// <returns>The read values of the nodes.</returns>
    protected override IEnumerable<Object> ReadNodesCore(IEnumerable<PlcDataNode> nodes) {
      // Nodes are grouped by operand, then by byte number. Each operand's buffer must reach the
      // furthest end of its nodes, e.g. nodes at byte 0 (size 4) and byte 10 (size 2) give Length
      // = max(0+4, 10+2) = 12.
      nodes.Select(node => new { Node = node, node.Type })
        .Select(node => new { node, node.Type.Address })
        .Select(node => new { node, node.Address.Operand })
        .OrderBy(node => node.node.Address)
        .GroupBy(node => node.Operand, node => node.node.node.Node)
        .Select(group => new {
          group, PlcData = group.Select(p => new { Node = p, p.Type })
            .Select(p => new { p, p.Type.Address })
            .OrderBy(p => p.Address.ByteNumber)
            .GroupBy(p => p.Address.ByteNumber, p => p.p.Node)
            .Select(p => new { p.Key, Size = p.Max(g => g.Type.Size), Data = p })
        }).Select(node => new {
          Operand = node.group.Key, Start = node.PlcData.Min(p => p.Key),
          Length  = node.PlcData.Max(p => p.Key + p.Size), node.PlcData
        }).AsParallel().ForAll(node => {
          // Allocate required buffer space for this PLC connection.
          var reader = GetReader(node.Operand, node.Length);

          // Copy internal buffer to the nodes.
          node.PlcData.ToList().ForEach(plcData => {
            foreach (var item in plcData.Data) {
              var value = reader.ReadValue(item.Type);
              // A null value leaves the node value unchanged, but its status is still logged.
              if (value != null) {
                try {
                  if (item.Type.IsArray) {
                    var array  = (Array)item.Value;
                    var buffer = (Array)value;
                    // The existing array is kept and filled in place. Extra source elements are
                    // dropped, and extra target elements keep their old values.
                    var length = Math.Min(buffer.Length, array.Length);
                    Array.Copy(buffer, array, length);
                  } else {
                    item.Value = value;
                  }
                } catch (ArgumentException ex) {
                  item.Status.SetCode(PlcStatusCode.RangeError);
                  item.Status.SetInnerException(ex);
                } catch (InvalidCastException ex) {
                  item.Status.SetCode(PlcStatusCode.BadDataType);
                  item.Status.SetInnerException(ex);
                } catch (Exception ex) {
                  item.Status.SetCode(PlcStatusCode.General);
                  item.Status.SetInnerException(ex);
                }
              }

              // Log the nodes status.
              LogStatus(item);
            }
          });
        });
      // This is evaluated lazily from the nodes after all buffers have been copied.
      return nodes.Select(node => node.Value);
    }

    /// <summary>
    /// Writes the values to the given nodes.
    /// </summary>
    /// <param name="nodes">The nodes to write.</param>
    protected override void WriteNodesCore(IEnumerable<PlcDataNode> nodes) {
      nodes.Select(node => new { Node = node, node.Type })
        .Select(node => new { node, node.Type.Address })
        .Select(node => new { node, node.Address.Operand })
        .OrderBy(node => node.node.Address)
        .GroupBy(node => node.Operand, node => node.node.node.Node)
        .Select(group => new {
          group, PlcData = group.Select(p => new { Node = p, p.Type })
            .Select(p => new { p, p.Type.Address })
            .OrderBy(p => p.Address.ByteNumber)
            .GroupBy(p => p.Address.ByteNumber, p => p.p.Node)
            .Select(p => new { p.Key, Size = p.Max(g => g.Type.Size), Data = p })
        }).Select(node => new {
          Operand = node.group.Key, Start = node.PlcData.Min(p => p.Key),
          Length  = node.PlcData.Max(p => p.Key + p.Size), Data = node.PlcData
        }).AsParallel().ForAll(node => {
          // Allocate required buffer space for this PLC connection.
          var writer = GetWriter(node.Operand, node.Length);

          // Copy node values to internal buffer.
          node.Data.ToList().ForEach(data => {
            foreach (var item in data.Data) {
              try {
                // Errors are kept per node, as on read, and the remaining nodes are still written.
                writer.WriteValue(item.Type, item.Value);
              } catch (ArgumentException ex) {
                item.Status.SetCode(PlcStatusCode.RangeError);
                item.Status.SetInnerException(ex);
              } catch (InvalidCastException ex) {
                item.Status.SetCode(PlcStatusCode.BadDataType);
                item.Status.SetInnerException(ex);
              } catch (Exception ex) {
                item.Status.SetCode(PlcStatusCode.General);
                item.Status.SetInnerException(ex);
              }

              // Log the nodes status.
              LogStatus(item);
            }
          });
        });
    }

    /// <summary>
    /// Executes the close operation on the virtual device connection.
    /// </summary>
    /// <returns>PlcStatusCode.</returns>
    private PlcStatusCode Close() {
      // Drops all buffered data, so a read after reopening returns zeros.
      Buffers.Clear();
      return PlcStatusCode.NoError;
    }
  }
}
