using System.Diagnostics;
using System.Reflection;
using Simatic.Advanced;

internal sealed class FieldMember : PlcMember {
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private FieldInfo fieldInfo;
  public FieldMember(PlcName name, PlcType type, FieldInfo field) : base(name, type) {
    ArgumentGuard.NotNull(field, StringTable.GetString(-305634290), false);
    this.fieldInfo = field;
    var pmAttr = AttributeExtensions.GetAttribute<PlcMemberAttribute>(field);
    if (pmAttr != null) {
      this.CanRead = pmAttr.CanRead;
      this.CanWrite = pmAttr.CanWrite;
    }
  }
  public FieldInfo GetField() {
    return this.fieldInfo;
  }
  public override IPlcMemberInfo MakeAbsoluteMember(PlcIdentity identity) {
    ArgumentGuard.NotNull(identity, StringTable.GetString(-305632145), false);
    if (this.Type.IsAbsolute) {
      return this;
    }
    return new FieldMember(this.Name, this.Type.MakeAbsoluteType(identity), this.fieldInfo);
  }
  public override string ToString() {
    return this.fieldInfo.ToString();
  }
  protected override object GetValueCore(PlcObject target) {
    return this.fieldInfo.GetValue(target);
  }
  protected override bool HasValueCore(PlcObject target) {
    return target.Members.Contains(this);
  }
  protected override PlcMember RelocateCore(PlcAddress address) {
    return new FieldMember(this.Name, this.Type.Relocate(address), this.fieldInfo);
  }
  protected override void SetValueCore(PlcObject target, object value) {
    this.fieldInfo.SetValue(target, value);
  }
}
