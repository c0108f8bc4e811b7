using System;
using System.IO;

internal sealed class PacketFilter : MemorySegmentSink
      {
            private readonly AddressKind addressKind;

            private int? expectedSignature;

            public PacketFilter(AddressKind addressKind)
            {
                  this.addressKind = addressKind;
            }

            protected override ArraySegment<byte> FilterSegment(ArraySegment<byte> segment, out bool isComplete)
            {
                  PersistableNode<DeviceSettings, DefaultDeviceConfig, PacketFrame> node = new PersistableNode<DeviceSettings, DefaultDeviceConfig, PacketFrame>();
                  using (MemoryStream stream = new MemoryStream(segment.Array, segment.Offset, segment.Count))
                        node.ReadContent(stream);
                  byte signature = node.GetBody().Signature();
                  if (node.GetBody().Code() != this.addressKind || this.expectedSignature.HasValue && (int)signature != this.expectedSignature.GetValueOrDefault())
                  {
                        isComplete = false;
                        return new ArraySegment<byte>(Array.Empty<byte>());
                  }
                  if (!this.expectedSignature.HasValue)
                        this.expectedSignature = new int?((int)signature);
                  bool flag1 = (int)signature == 0;
                  bool flag2 = node.GetBody().Version();
                  bool flag3 = node.GetFooter().GetLength() == node.GetFooter().GetPayload().Length && this.BackingStream.Length == 0L;
                  isComplete = !flag1 | flag2 | flag3;
                  if (!flag3 && (flag2 || node.GetFooter().GetLength() > node.GetFooter().GetPayload().Length))
                        return new ArraySegment<byte>(node.GetFooter().GetPayload());
                  return segment;
            }
      }
