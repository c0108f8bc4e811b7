using System;
using System.Diagnostics;
using Simatic.Advanced;

namespace Sinumerik.Advanced {

	/// <summary>
	/// NCU PLC 的变量
	/// </summary>
	public class NcuVariable {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly INckValue _nck;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly IPlcValue? _plc;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string? _name;

		/// <summary>
		/// Initialize a new instance of the <see cref="NcuVariable"/>.
		/// </summary>
		/// <param name="identity"></param>
		public NcuVariable(string identity) {
			Guard.NotNull(identity, StringTable.GetString(-305632145));
			object? obj = ResolveIdentity(identity, NckTypeCollection.Empty, PlcTypeCollection.Empty);
			if (obj == null) {
				throw new ArgumentException(ResourceStrings.GetFourthText());
			}
			if (obj is NckType type) {
				_nck = type.CreateValue();
			} else if (obj is PlcType type2) {
				_plc = type2.CreateValue();
			}
		}

		/// <summary>
		/// Initialize a new instance of the <see cref="NcuVariable"/>.
		/// </summary>
		/// <param name="identity"></param>
		/// <param name="name"></param>
		public NcuVariable(string identity, string name)
			: this(identity) {
			this.Name = name;
		}

		/// <summary>
		/// Initialize a new instance of the <see cref="NcuVariable"/>.
		/// </summary>
		/// <param name="type"></param>
		public NcuVariable(NckType type) {
			Guard.NotNull(type, StringTable.GetString(-305632620), false);
			_nck = type.CreateValue();
		}

		/// <summary>
		/// Initialize a new instance of the <see cref="NcuVariable"/>.
		/// </summary>
		/// <param name="type"></param>
		/// <param name="name"></param>
		public NcuVariable(NckType type, string name)
			: this(type) {
			this.Name = name;
		}

		/// <summary>
		/// Initialize a new instance of the <see cref="NcuVariable"/>.
		/// </summary>
		/// <param name="type"></param>
		public NcuVariable(PlcType type) {
			Guard.NotNull(type, StringTable.GetString(-305632620), false);
			_plc = type.CreateValue();
		}

		/// <summary>
		/// Initialize a new instance of the <see cref="NcuVariable"/>.
		/// </summary>
		/// <param name="type"></param>
		/// <param name="name"></param>
		public NcuVariable(PlcType type, string name)
			: this(type) {
			this.Name = name;
		}
		#region Properties

		/// <summary>
		/// 获取变量的地址
		/// </summary>
		public string? Identity {
			get {
				return _nck?.Type?.Identity?.ToString()
					?? _plc?.Type?.Identity?.ToString();
			}
		}

		/// <summary>
		/// 变量的别名
		/// </summary>
		public string? Name {
			get {
				return _name;
			}
			set {
				_name = value;
			}
		}

		/// <summary>
		/// 变量数据
		/// </summary>
		public object? Value {
			get {
				if (_nck != null) {
					return _nck.Value;
				}
				if (_plc != null) {
					return _plc.Value;
				}
				return null;
			}
			set {
				if (_nck != null) {
					_nck.Value = value;
				} else if (_plc != null) {
					_plc.Value = value;
				}
			}
		}

		/// <summary>
		/// 变量的类型
		/// </summary>
		public Type? ValueType {
			get {
				return _nck?.Type?.FrameworkType ?? _plc?.Type?.FrameworkType;
			}
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// 获取NC数据类型信息
		/// </summary>
		/// <returns></returns>
		internal INckEntity? GetNckEntity() {
			return _nck;
		}

		/// <summary>
		/// 获取PLC数据类型信息
		/// </summary>
		/// <returns></returns>
		internal IPlcEntity? GetPlcEntity() {
			return _plc;
		}

		#endregion

		#region Static Methods

		internal static object? ResolveIdentity(string address, NckTypeCollection nctypes, PlcTypeCollection plctypes) {

			if (PlcAddress.TryParse(address, out var paddress)) {
				return PlcValue.ResolveType(paddress, plctypes);
			}

			NckIdentity? nckid = null;
			if (NckVariableAddress.TryParse(address, out var vaddress)) {
				nckid = vaddress;
			} else if (NckVariableName.TryParse(address, out var vname)) {
				nckid = vname;
			} else if (NckToken.TryParse(address, out var token)) {
				nckid = token;
			} else if (NckVariableAlias.TryParse(address, out var valias)) {
				nckid = valias;
			}

			if (nckid != null) {
				if (nckid is NckVariableAddress nckVariableAddress
					&& (paddress = nckVariableAddress.ToPlcAddress()) != null) {
					var obj = PlcValue.ResolveType(paddress, plctypes);
					var range = nckVariableAddress.Range;
					if (range.Count != -1) {
						obj = obj?.MakeArrayType(nckVariableAddress.Range.Count);
					}
					return obj;
				}

				// 任何其他，返回NC变量。
				return NckValue.ResolveType(nckid, nctypes);
			}
			return null;
		}
		#endregion
	}
}
