internal sealed class RegistrySetup : ProtocolHandlerBase<CommandPacket, CodecValue>
      {
            public RegistrySetup()
            {
                  this.d().Mode((ConfigFlag)7);
                  this.d().Level((BodySection)15);
                  this.d().Code((AddressKind)6);
            }
      }
