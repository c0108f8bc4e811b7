// The data part of an S7 userdata request has the layout of a data item: a DataPacket.
global using InboundMessage = DataPacket;
