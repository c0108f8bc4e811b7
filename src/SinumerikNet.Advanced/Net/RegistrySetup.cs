internal sealed class RegistrySetup : ProtocolHandlerBase<CommandPacket, CodecValue>
      {
            public RegistrySetup()
            {
                  this.GetHeader().Mode((ConfigFlag)7);
                  this.GetHeader().Level((BodySection)15);
                  this.GetHeader().Code((AddressKind)6);
            }
      }
