// The data of a configuration registry request is a CodecValue: the bytes, taken whole to the end of the stream.
global using ConfigurationRecord = CodecValue;
