using System;

namespace Sinumerik.Advanced
{
    /// <summary>单字节项目 NC 变量。</summary>
    [CLSCompliant(false)]
    public class NckByte : NckValue<SByte>
    {
        /// <summary>用地址初始化一个单字节变量实例。</summary>
        /// <param name="identity">标识。</param>
        public NckByte(NckIdentity identity) : this(identity, 0) { }
        /// <summary>用类型数初始化一个单字节变量实例。</summary>
        /// <param name="type">变量的类型。</param>
        public NckByte(NckByteType type) : this(type, 0) { }
        /// <summary>用识别地址和值初始化一个单字节变量实例。</summary>
        /// <param name="identity">标识。</param>
        /// <param name="value">变量的值。</param>
        public NckByte(NckIdentity identity, SByte value) : this(NckByteType.Of(identity), value) { }
        /// <summary>用识别地址和值初始化一个单字节变量实例。</summary>
        /// <param name="type">变量的类型。</param>
        /// <param name="value">变量的值。</param>
        public NckByte(NckByteType type, SByte value) : base(type, value) { }

        /// <summary>用地址和符号名初始化一个单字节变量实例。</summary>
        /// <param name="identity">标识。</param>
        /// <param name="name">符号名。</param>
        public NckByte(NckIdentity identity, NckName name) : this(identity, name, 0) { }
        /// <summary>用地址和符号名初始化一个单字节变量实例。</summary>
        /// <param name="type">变量的类型。</param>
        /// <param name="name">符号名。</param>
        public NckByte(NckByteType type, NckName name) : this(type, name, 0) { }
        /// <summary>用地址和名称初始化一个只读的单字节变量实例。</summary>
        /// <param name="identity">标识。</param>
        /// <param name="name">符号名。</param>
        /// <param name="value">变量的值。</param>
        public NckByte(NckIdentity identity, NckName name, SByte value) : this(NckByteType.Of(identity), name, value)
        {
        }
        /// <summary>用地址和名称初始化一个只读的单字节变量实例。</summary>
        /// <param name="type">变量的类型。</param>
        /// <param name="name">符号名。</param>
        /// <param name="value">变量的值。</param>
        public NckByte(NckByteType type, NckName name, SByte value) : base(type, name, value) { }

        /// <summary>从连接读取实例的值。</summary>
        /// <param name="connection">项目 NC 的通信连接。</param>
        protected override SByte GetValueCore(NckDeviceConnection connection)
        {
            // The signed device value is cached in Value before it is returned.
            Value = connection.ReadByte((NckByteType)Type);
            return Value;
        }

        /// <summary>将实例的值写入连接。</summary>
        /// <param name="connection">项目 NC 的通信连接。</param>
        /// <param name="value">要写入的值。</param>
        protected override void SetValueCore(NckDeviceConnection connection, SByte value)
        {
            // The device is written first and the value cached afterwards, so a write that throws
            // leaves Value unchanged.
            connection.WriteByte((NckByteType)Type, value);
            Value = value;
        }
    }
}
