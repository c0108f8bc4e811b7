// The data of a userdata command is a CodecValue: the bytes, taken whole to the end of the stream.
global using CommandPacket = CodecValue;
