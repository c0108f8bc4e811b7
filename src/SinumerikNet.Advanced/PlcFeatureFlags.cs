// The PLC features a PlcSession may use are the client's PlcFeatures: the same flags under another name.
global using PlcFeatureFlags = Sinumerik.Advanced.PlcFeatures;
