using System;

namespace Simatic.Advanced;

/// <summary>
/// 表示表示布尔变量的PLC实例。
/// </summary>
public class PlcBoolean : PlcValue<Boolean>
{
    /// <summary>
    /// 使用<b>身份</b>初始化PlcValue{Boolean}类的实例。
    /// </summary>
    public PlcBoolean(PlcIdentity identity)
        : this(identity, false)
    {
    }


    /// <summary>
    /// 使用<b>类型</b>初始化PlcValue{Boolean}类的实例。
    /// </summary>
    public PlcBoolean(PlcBooleanType type)
        : this(type, false)
    {
    }


    /// <summary>
    /// 使用<b>身份</b>和<b>值</b>初始化PlcValue{Boolean}类的实例。
    /// </summary>
    public PlcBoolean(PlcIdentity identity, Boolean value)
        : this(PlcBooleanType.Of(identity), value)
    {
    }


    /// <summary>
    /// 使用<b>类型</b>和<b>值</b>初始化PlcValue{Boolean}类的实例。
    /// </summary>
    public PlcBoolean(PlcBooleanType type, Boolean value)
        : base(type, value)
    {
    }


    /// <summary>
    /// 使用<b>身份</b>和<b>名称</b>初始化PlcValue{Boolean}类的实例。
    /// </summary>
    public PlcBoolean(PlcIdentity identity, PlcName name)
        : this(identity, name, false)
    {
    }


    /// <summary>
    /// 使用<b>类型</b>和<b>名称</b>初始化PlcValue{Boolean}类的实例。
    /// </summary>
    public PlcBoolean(PlcBooleanType type, PlcName name)
        : this(type, name, false)
    {
    }


    /// <summary>
    /// 使用<b>身份</b>、<b>名称</b>和<b>值</b>初始化PlcValue{布尔}类的实例。
    /// </summary>
    public PlcBoolean(PlcIdentity identity, PlcName name, Boolean value)
        : this(PlcBooleanType.Of(identity), name, value)
    {
    }


    /// <summary>
    /// 使用<b>类型</b>、<b>名称</b>和<b>值</b>初始化PlcValue{Boolean}类的实例。
    /// </summary>
    public PlcBoolean(PlcBooleanType type, PlcName name, Boolean value)
        : base(type, name, value)
    {
    }


    /// <summary>
    /// Gets the value of this boolean using the specified connection.
    /// </summary>
    protected override Boolean GetValueCore(PlcDeviceConnection connection)
    {
        // Stores the read value so that later reads of Value return what the PLC held.
        Value = connection.ReadBoolean((PlcBooleanType)Type);
        return Value;
    }

    protected override IPlcValue RelocateCore(PlcAddress address)
    {
        // Keeps the name and the current value and changes only the address.
        return new PlcBoolean(address, Name, Value);
    }


    /// <summary>
    /// Sets the value of this boolean using the specified connection.
    /// </summary>
    protected override void SetValueCore(PlcDeviceConnection connection, Boolean value)
    {
        // The write happens first, so if it throws, Value keeps its previous state.
        connection.WriteBoolean((PlcBooleanType)Type, value);
        Value = value;
    }
}
