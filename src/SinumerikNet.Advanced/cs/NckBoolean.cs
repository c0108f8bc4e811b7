namespace Sinumerik.Advanced
{
    /// <summary>项目 NC 布尔变量。</summary>
    public class NckBoolean : NckValue<bool>
    {
        /// <summary>用地址初始化一个布尔变量实例。</summary>
        /// <param name="identity">标识。</param>
        public NckBoolean(NckIdentity identity) : this(identity, false) { }
        /// <summary>用类型数初始化一个布尔变量实例。</summary>
        /// <param name="type">变量的类型。</param>
        public NckBoolean(NckBooleanType type) : this(type, false) { }
        /// <summary>用识别地址和值初始化一个布尔变量实例。</summary>
        /// <param name="identity">标识。</param>
        /// <param name="value">变量的值。</param>
        public NckBoolean(NckIdentity identity, bool value) : this(NckBooleanType.Of(identity), value) { }
        /// <summary>用识别地址和值初始化一个布尔变量实例。</summary>
        /// <param name="type">变量的类型。</param>
        /// <param name="value">变量的值。</param>
        public NckBoolean(NckBooleanType type, bool value) : base(type, value) { }

        /// <summary>用地址和符号名初始化一个布尔变量实例。</summary>
        /// <param name="identity">标识。</param>
        /// <param name="name">符号名。</param>
        public NckBoolean(NckIdentity identity, NckName name) : this(identity, name, false) { }
        /// <summary>用地址和符号名初始化一个布尔变量实例。</summary>
        /// <param name="type">变量的类型。</param>
        /// <param name="name">符号名。</param>
        public NckBoolean(NckBooleanType type, NckName name) : this(type, name, false) { }
        /// <summary>用地址和名称初始化一个只读的布尔变量实例。</summary>
        /// <param name="identity">标识。</param>
        /// <param name="name">符号名。</param>
        /// <param name="value">变量的值。</param>
        public NckBoolean(NckIdentity identity, NckName name, bool value) : this(NckBooleanType.Of(identity), name, value)
        {
        }
        /// <summary>用地址和名称初始化一个只读的布尔变量实例。</summary>
        /// <param name="type">变量的类型。</param>
        /// <param name="name">符号名。</param>
        /// <param name="value">变量的值。</param>
        public NckBoolean(NckBooleanType type, NckName name, bool value) : base(type, name, value) { }

        /// <summary>从连接读取实例的值。</summary>
        /// <param name="connection">项目 NC 的通信连接。</param>
        protected override bool GetValueCore(NckDeviceConnection connection)
        {
            // The device value is cached in Value on every read, so the returned value and Value
            // agree after the call.
            Value = connection.ReadBoolean((NckBooleanType)Type);
            return Value;
        }

        /// <summary>将实例的值写入连接。</summary>
        /// <param name="connection">项目 NC 的通信连接。</param>
        /// <param name="value">要写入的值。</param>
        protected override void SetValueCore(NckDeviceConnection connection, bool value)
        {
            // The device is written first, and Value is updated only if the write returns without
            // throwing. A failed write keeps the previously cached value.
            connection.WriteBoolean((NckBooleanType)Type, value);
            Value = value;
        }
    }
}
