// NckTypeInfo is the name NckType and its subclasses use for NckVariableInfo (_.d.cs): one class, two names.
global using NckTypeInfo = NckVariableInfo;
