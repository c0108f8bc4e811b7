/*
 * Defines binary records that write fixed fields after a base header, a record with a
 * length-prefixed payload, and a process-wide application context whose static getters delegate to
 * overridable Core methods. The triple-value records write and read a byte, a ushort and an int in
 * the same order after base data. ApplicationContext makes the first constructed instance current
 * and allows one instance per thread; static getters return null or default when no current
 * context exists. AssemblyAppContext takes name, product, version and module path from
 * entry-assembly metadata and falls back to the base values.
 */
using Sinumerik.Advanced;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;

/// <summary>
/// Save, Load and TryLoad must keep the same field order (byte, ushort, int after the base data),
/// so a change to one needs the same change in the others.
/// </summary>
internal sealed class TripleValueRecord : ShortValueSerializer
{
  private byte byteValue;
  private ushort ushortValue;
  private int intValue;

  public TripleValueRecord()
    : base(RecordKind.TripleValue)
  {
  }

  public byte GetValue() => this.byteValue;

  public void ByteValue(byte a) => this.byteValue = a;

  public ushort UshortValue() => this.ushortValue;

  public void UshortValue(ushort a) => this.ushortValue = a;

  public int IntValue() => this.intValue;

  public void IntValue(int a) => this.intValue = a;

  public override void Load(Stream a)
  {
    base.Load(a);
    this.ByteValue(StreamExtensions2.ReadRequiredByte(a));
    this.UshortValue(StreamExtensions2.ReadUInt16(a));
    this.IntValue(StreamExtensions2.ReadInt32(a));
  }

  public override void Save(Stream a)
  {
    base.Save(a);
    StreamExtensions2.WriteObject<byte>(a, this.GetValue(), null);
    StreamExtensions2.WriteObject<ushort>(a, this.UshortValue(), null);
    StreamExtensions2.WriteObject<int>(a, this.IntValue(), null);
  }

  /// <summary>
  /// Returns false at the first short read, and fields already read keep their new values. For
  /// example, if the stream ends after the byte, byteValue is updated while ushortValue and
  /// intValue keep their previous values.
  /// </summary>
  public override bool TryLoad(Stream a)
  {
    if (!base.TryLoad(a))
      return false;
    byte num;
    if (StreamExtensions2.TryReadByte(a, out num))
      this.ByteValue(num);
    else
      return false;
    ushort val;
    if (StreamExtensions2.TryReadUInt16(a, out val))
      this.UshortValue(val);
    else
      return false;
    int val1;
    if (StreamExtensions2.TryReadInt32(a, out val1))
      this.IntValue(val1);
    else
      return false;
    return true;
  }
}

/// <summary>
/// Same layout and read/write order as TripleValueRecord; only the RecordKind handed to the base
/// differs.
/// </summary>
internal sealed class AltTripleValueRecord : ShortValueSerializer
{
  private byte byteValue;
  private ushort ushortValue;
  private int intValue;

  public AltTripleValueRecord()
    : base(RecordKind.AltTripleValue)
  {
  }

  public byte GetValue() => this.byteValue;

  public void ByteValue(byte a) => this.byteValue = a;

  public ushort UshortValue() => this.ushortValue;

  public void UshortValue(ushort a) => this.ushortValue = a;

  public int IntValue() => this.intValue;

  public void IntValue(int a) => this.intValue = a;

  public override void Load(Stream a)
  {
    base.Load(a);
    this.ByteValue(StreamExtensions2.ReadRequiredByte(a));
    this.UshortValue(StreamExtensions2.ReadUInt16(a));
    this.IntValue(StreamExtensions2.ReadInt32(a));
  }

  public override void Save(Stream a)
  {
    base.Save(a);
    StreamExtensions2.WriteObject<byte>(a, this.GetValue(), null);
    StreamExtensions2.WriteObject<ushort>(a, this.UshortValue(), null);
    StreamExtensions2.WriteObject<int>(a, this.IntValue(), null);
  }

  public override bool TryLoad(Stream a)
  {
    if (!base.TryLoad(a))
      return false;
    byte num;
    if (StreamExtensions2.TryReadByte(a, out num))
      this.ByteValue(num);
    else
      return false;
    ushort val;
    if (StreamExtensions2.TryReadUInt16(a, out val))
      this.UshortValue(val);
    else
      return false;
    int val1;
    if (StreamExtensions2.TryReadInt32(a, out val1))
      this.IntValue(val1);
    else
      return false;
    return true;
  }
}

internal abstract class ApplicationContext
{
  /// <summary>
  /// Per-instance key/value store behind GetValue and SetValue.
  /// </summary>
  private readonly Dictionary<string, object> values;
  /// <summary>
  /// Set by the first constructor to run and never replaced, so later instances do not become
  /// current.
  /// </summary>
  private static ApplicationContext current;
  private readonly string applicationName;
  private readonly object tag;
  private readonly string product;
  private readonly Version version;

  protected abstract int GetExitCodeCore();

  public static string GetApplicationName()
  {
    ApplicationContext context = GetCurrent();
    return context?.GetApplicationNameCore();
  }

  /// <summary>
  /// The first instance becomes the process-wide current context. A second instance on a thread
  /// that already registered one throws InvalidOperationException before values is created.
  /// </summary>
  protected ApplicationContext()
  {
    if (GetCurrent() == null)
      SetCurrent(this);
    int managedThreadId = Thread.CurrentThread.ManagedThreadId;
    if (contextsByThread.ContainsKey(managedThreadId))
      throw new InvalidOperationException();
    contextsByThread.Add(managedThreadId, this);
    this.values = new Dictionary<string, object>();
  }

  /// <summary>
  /// Returns null when the calling thread has not constructed a context.
  /// </summary>
  public static ApplicationContext GetForCurrentThread()
  {
    int managedThreadId = Thread.CurrentThread.ManagedThreadId;
    return contextsByThread.ContainsKey(managedThreadId) ? contextsByThread[managedThreadId] : null;
  }

  private static readonly Dictionary<int, ApplicationContext> contextsByThread = new Dictionary<int, ApplicationContext>();

  public static object GetTag()
  {
    ApplicationContext context = GetCurrent();
    return context?.GetTagCore();
  }

  public static string GetProduct()
  {
    ApplicationContext context = GetCurrent();
    return context?.GetProductCore();
  }

  /// <summary>
  /// Null when there is no current context or the Core override returns null; otherwise the path
  /// passes through TrimOrNull, which may itself return null.
  /// </summary>
  public static string GetExecutablePath()
  {
    ApplicationContext context = GetCurrent();
    if (context == null)
      return null;
    string modulePath = context.GetModulePathCore();
    return modulePath == null ? null : StringExtensions.TrimOrNull(modulePath);
  }

  /// <summary>
  /// With no current context this gives default(ErrorCategory), which is also the base Core result.
  /// </summary>
  public static ErrorCategory GetDefaultKind()
  {
    ApplicationContext context = GetCurrent();
    return context != null ? context.GetDefaultKindCore() : default(ErrorCategory);
  }

  public static ApplicationContext GetCurrent() => ApplicationContext.current;

  private static void SetCurrent(ApplicationContext a) => ApplicationContext.current = a;

  public static Version GetVersion() => GetCurrent()?.GetVersionCore();

  public virtual string GetModulePathCore()
  {
    return Process.GetCurrentProcess().MainModule.FileName;
  }

  public virtual string GetApplicationNameCore() => this.applicationName;

  public virtual object GetTagCore() => this.tag;

  public virtual string GetProductCore() => this.product;

  public virtual ErrorCategory GetDefaultKindCore() => default(ErrorCategory);

  public virtual Version GetVersionCore() => this.version;

  /// <summary>
  /// Uses the context's executable path, or the current process's main module when that is null,
  /// and joins the arguments with a separator taken from StringTable.
  /// </summary>
  public static Process StartProcess(string[] a)
  {
    string fileName = GetExecutablePath() ?? Process.GetCurrentProcess().MainModule.FileName;
    return Process.Start(fileName, string.Join(StringTable.GetString(-305630113), a));
  }

  /// <summary>
  /// Gives default(T) both when the key is absent and when the stored value is not a T. For
  /// example, a stored int 5 read as string returns null.
  /// </summary>
  public T GetValue<T>(string a)
  {
    object obj;
    if (this.values.TryGetValue(a, out obj) && obj is T)
    {
      T obj1 = (T) obj;
      return obj1;
    }
    return default (T);
  }

  public void Initialize() => this.OnInitialize();

  /// <summary>
  /// OnBeforeRun runs first, then GetExitCodeCore's result becomes Environment.ExitCode, then
  /// OnAfterRun runs. Run does not call Initialize.
  /// </summary>
  public void Run()
  {
    this.OnBeforeRun();
    Environment.ExitCode = this.GetExitCodeCore();
    this.OnAfterRun();
  }

  /// <summary>
  /// Overwrites an existing key and adds a missing one, so repeated calls never throw on
  /// duplicates.
  /// </summary>
  public void SetValue<T>(string a, T b)
  {
    if (this.values.ContainsKey(a))
    {
      this.values[a] = b;
    }
    else
    {
      this.values.Add(a, b);
    }
  }

  protected virtual void OnAfterRun()
  {
  }

  protected virtual void OnBeforeRun()
  {
  }

  protected virtual void OnInitialize()
  {
  }
}

/// <summary>
/// Passes type and value to the base and adds no members of its own.
/// </summary>
internal sealed class NckValueBinding : 
  NckValueNode,
  INckValueSource,
  INckStatusProvider,
  ISupportInitialize
{
  public NckValueBinding(NckType type, INckValue value)
    : base(type, value)
  {
  }
}

internal sealed class ConfigurationRegistry : ProtocolHandlerBase<ConfigurationRecord, RecordSerializer.EmptyStreamHandler>
{
  /// <summary>
  /// Header mode, level and code are fixed here for every registry instance.
  /// </summary>
  public ConfigurationRegistry()
  {
    this.GetHeader().Mode(ConfigFlag.Persistent);
    this.GetHeader().Level(BodySection.Configuration);
    this.GetHeader().Code(AddressKind.Registry);
  }
}

/// <summary>
/// Wire layout is an Int16 payload length, an Int16 flags value, then that many payload bytes
/// holding the body.
/// </summary>
internal sealed class SizedPayloadRecord : DataSection, IStreamSerializable
{
  private short payloadLength;
  private short flags;
  private byte[] payload;

  /// <summary>
  /// Flags start at 251 until ReadFrom, TryReadFrom or the setter replaces them.
  /// </summary>
  public SizedPayloadRecord() => this.Flags(251);

  public short PayloadLength() => this.payloadLength;

  public void PayloadLength(short a) => this.payloadLength = a;

  public short Flags() => this.flags;

  public void Flags(short a) => this.flags = a;

  public byte[] Payload() => this.payload;

  public void Payload(byte[] a) => this.payload = a;

  /// <summary>
  /// The payload is read before the length is checked, and the body is parsed only when the length
  /// is above zero. The buffer wraps the payload read-only but with its array publicly visible.
  /// </summary>
  public void ReadFrom(Stream a)
  {
    this.PayloadLength(StreamExtensions2.ReadInt16(a));
    this.Flags(StreamExtensions2.ReadInt16(a));
    this.Payload(StreamExtensions2.ReadBytes(a, this.PayloadLength()));
    if (this.PayloadLength() <= 0)
      return;
    using (MemoryStream a1 = new MemoryStream(this.Payload(), 0, this.Payload().Length, false, true))
      this.ReadBody(a1);
  }

  /// <summary>
  /// The body is written into a buffer first so its size is known before the header. The size is
  /// cast to short, so a body over 32,767 bytes would produce a wrapped length. With WriteBody
  /// empty, the length written is 0 and no payload bytes follow.
  /// </summary>
  public void WriteTo(Stream a)
  {
    using (MemoryStream a1 = new MemoryStream())
    {
      this.WriteBody(a1);
      this.Payload(a1.ToArray());
      this.PayloadLength((short) this.Payload().Length);
      StreamExtensions2.WriteInt16(a, this.PayloadLength());
      StreamExtensions2.WriteInt16(a, this.Flags());
      a.Write(this.Payload());
    }
  }

  /// <summary>
  /// Mirrors ReadFrom but returns false at the first failed read. A zero or negative length returns
  /// true without parsing a body.
  /// </summary>
  public bool TryReadFrom(Stream a)
  {
    short outVal;
    if (StreamExtensions2.TryReadInt16(a, out outVal))
      this.PayloadLength(outVal);
    else
      return false;
    short outVal1;
    if (StreamExtensions2.TryReadInt16(a, out outVal1))
      this.Flags(outVal1);
    else
      return false;
    byte[] outVal2;
    if (StreamExtensions2.TryReadBytesWithinLength(a, outVal, out outVal2))
      this.Payload(outVal2);
    else
      return false;
    if (outVal <= 0)
      return true;
    using (MemoryStream a1 = new MemoryStream(outVal2))
    {
      if (!this.TryReadBody(a1))
        return false;
    }
    return true;
  }

  /// <summary>
  /// ReadBody, WriteBody and TryReadBody do nothing, so the body is always empty and TryReadBody
  /// always succeeds.
  /// </summary>
  protected void ReadBody(Stream a)
  {
  }

  protected void WriteBody(Stream a)
  {
  }

  protected bool TryReadBody(Stream a) => true;
}

internal abstract class AssemblyAppContext : ApplicationContext
{
  private readonly AssemblyMetadata metadata;
  private readonly IntegerMatcher matcher;

  /// <summary>
  /// Hides the instance Initialize. Returns the calling thread's context when it is an
  /// AssemblyAppContext, otherwise null.
  /// </summary>
  public static new AssemblyAppContext Initialize() => ApplicationContext.GetForCurrentThread() as AssemblyAppContext;

  /// <summary>
  /// Uses the entry assembly and falls back to the calling assembly. If neither is available,
  /// metadata stays null and the overrides use base values.
  /// </summary>
  protected AssemblyAppContext()
  {
    Assembly assembly = Assembly.GetEntryAssembly();
    if (assembly == null)
      assembly = Assembly.GetCallingAssembly();
    if (!(assembly != null))
      return;
    this.metadata = new AssemblyMetadata(assembly);
  }

  /// <summary>
  /// Hides the instance Run. Returns the current context's settings, or null when the current
  /// context is not an AssemblyAppContext.
  /// </summary>
  public static new IntegerMatcher Run()
  {
    return (ApplicationContext.GetCurrent() as AssemblyAppContext)?.GetSettingsCore();
  }

  /// <summary>
  /// Falls back to the full path of the assembly location when the process module path is null or
  /// blank after trimming.
  /// </summary>
  public override string GetModulePathCore()
  {
    string str = StringExtensions.TrimOrNull(base.GetModulePathCore());
    if (str == null && this.metadata != null)
      str = Path.GetFullPath(this.metadata.GetAssembly().Location);
    return str;
  }

  /// <summary>
  /// The application name comes from the assembly's company metadata, then from the base name.
  /// </summary>
  public override string GetApplicationNameCore()
  {
    return this.metadata?.GetCompany() ?? base.GetApplicationNameCore();
  }

  public virtual IntegerMatcher GetSettingsCore() => this.matcher;

  /// <summary>
  /// The product comes from metadata when it has one; otherwise the base product is used.
  /// </summary>
  public override string GetProductCore() => this.metadata.GetProduct() ?? base.GetProductCore();

  public override Version GetVersionCore()
  {
    return this.metadata?.GetFileVersion() ?? base.GetVersionCore();
  }
}
