/// <summary>
/// Bridges typed and untyped reads: ReadValue boxes the result of the subclass's ReadValue2.
/// </summary>
internal abstract class TypedPlcVariable<TSelf, TValue> : PlcValueReader
{
    public abstract TValue ReadValue2();
    protected TypedPlcVariable(Simatic.Advanced.PlcType plcType) : base(plcType)
    {
    }
    public override object ReadValue()
    {
        return ReadValue2();
    }
}
