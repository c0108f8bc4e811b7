using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Sinumerik.Advanced;

internal sealed class NckVariableInfo
{
	public NckVariableInfo(NckTypeCode typeCode, NckTypeEndianness endianness, Type type, NckIdentity identity, NckName name, int count, IEnumerable<int> dimensions)
	{
		ArgumentGuard.NotNull(type, StringTable.GetString(-305636870), false);
		ArgumentGuard.NotNull(identity, StringTable.GetString(-305632145), false);
		ArgumentGuard.NotNull(name, StringTable.GetString(-305634116), false);
		this.typeCode = typeCode;
		this.endianness = endianness;
		this.type = type;
		this.identity = identity;
		this.name = name;
		this.count = count;
		bool flag = dimensions != null && dimensions.Any<int>();
		if (flag)
		{
			this.dimensions = dimensions.ToArray<int>();
		}
		this.Normalize();
		this.Validate();
	}

	public int[] GetDimensions()
	{
		return dimensions;
	}

	public Type GetElementType()
	{
		return type;
	}

	public NckIdentity GetIdentity()
	{
		return identity;
	}

	public int GetCount()
	{
		return count;
	}

	public NckName GetName()
	{
		return name;
	}

	public int GetElementCount()
	{
		bool flag = dimensions == null;
		int result;
		if (flag)
		{
			bool flag2 = typeCode == NckTypeCode.String;
			if (flag2)
			{
				result = -1;
			}
			else
			{
				bool flag3 = count == -1;
				if (flag3)
				{
					result = -1;
				}
				else
				{
					result = 1;
				}
			}
		}
		else
		{
			result = dimensions.Length;
		}
		return result;
	}

	public NckTypeCode GetTypeCode()
	{
		return typeCode;
	}

	public NckTypeEndianness GetEndianness()
	{
		return endianness;
	}

	public override bool Equals(object obj)
	{
		return this.IsEqualTo(obj as NckVariableInfo);
	}

	public bool IsEqualTo(NckVariableInfo other)
	{
		bool flag = other == null;
		return !flag && typeCode.Equals(other.typeCode) && endianness.Equals(other.endianness) && type.Equals(other.type) && name.Equals(other.name) && identity.Equals(other.identity) && count.Equals(other.count) && (dimensions == null ? other.dimensions == null : other.dimensions != null && dimensions.SequenceEqual(other.dimensions));
	}

	public override int GetHashCode()
	{
		int seed = 3;
		int hash = 7;
		hash = (hash << 5) + hash ^ (int)typeCode;
		hash = (hash << 5) + hash ^ (int)endianness;
		hash = (hash << 5) + hash ^ type.GetHashCode();
		hash = (hash << 5) + hash ^ name.GetHashCode();
		hash = (hash << 5) + hash ^ identity.GetHashCode();
		hash = (hash << 5) + hash ^ count.GetHashCode();
		bool flag = dimensions != null;
		if (flag)
		{
			for (int i = 0; i < dimensions.Length; i++)
			{
				hash = (hash << 5) + hash ^ dimensions[i].GetHashCode();
			}
		}
		hash = (hash << 5) + hash ^ seed;
		return hash;
	}

	public int GetOffset(int dimension)
	{
		bool flag = dimensions == null;
		int result;
		if (flag)
		{
			bool flag2 = typeCode == NckTypeCode.String;
			if (flag2)
			{
				throw new InvalidOperationException(StringTable.GetString(-305646730));
			}
			result = 0;
		}
		else
		{
			ArgumentGuard.InRange<int>(dimension, StringTable.GetString(-305646679), 0, dimensions.Length - 1);
			result = 0;
		}
		return result;
	}

	public int GetDimensionLength(int dimension)
	{
		bool flag = dimensions == null;
		int result;
		if (flag)
		{
			bool flag2 = typeCode == NckTypeCode.String;
			if (flag2)
			{
				throw new InvalidOperationException(StringTable.GetString(-305646730));
			}
			result = count;
		}
		else
		{
			ArgumentGuard.InRange<int>(dimension, StringTable.GetString(-305646679), 0, dimensions.Length - 1);
			result = dimensions[dimension];
		}
		return result;
	}

	private void Normalize()
	{
		bool flag = count == -1 && dimensions != null;
		if (flag)
		{
			for (int i = 0; i < dimensions.Length; i++)
			{
				bool flag2 = count == -1;
				if (flag2)
				{
					count = dimensions[i];
				}
				else
				{
					count *= dimensions[i];
				}
			}
		}
		bool flag3 = type.IsArray || dimensions != null || (count >= 0 && typeCode != NckTypeCode.String);
		while (type.IsArray)
		{
			type = type.GetElementType();
		}
		if (flag3)
		{
			if (dimensions == null || dimensions.Length == 1)
			{
				type = type.MakeArrayType();
			}
			else
			{
				type = type.MakeArrayType(dimensions.Length);
			}
		}
		else
		{
			bool flag4 = typeCode != NckTypeCode.String;
			if (flag4)
			{
				count = -1;
			}
		}
	}

	private void Validate()
	{
		Type elementType = type;
		bool isArray = elementType.IsArray;
		if (isArray)
		{
			bool flag = elementType.GetElementType().IsArray;
			if (flag)
			{
				throw new ArgumentException(Messages.NestedArray());
			}
			bool flag2 = elementType.GetArrayRank() > 2;
			if (flag2)
			{
				throw new ArgumentException(Messages.ArrayRank());
			}
			elementType = elementType.GetElementType();
		}
		Type expectedType = NckType.GetType(typeCode);
		bool flag3 = elementType != expectedType;
		if (flag3)
		{
			throw new ArgumentException(StringTable.GetString(-305628480));
		}
		bool flag4 = count != -1;
		if (flag4)
		{
			bool flag5 = typeCode == 0;
			if (flag5)
			{
				throw new ArgumentException(StringTable.GetString(-305637282));
			}
			bool flag6 = typeCode == NckTypeCode.String;
			if (flag6)
			{
				ArgumentGuard.InRange<int>(count, StringTable.GetString(-305633796), 0, 255);
			}
			else
			{
				bool flag7 = dimensions == null;
				if (flag7)
				{
					ArgumentGuard.InRange<int>(count, StringTable.GetString(-305633796), 0, 32767);
				}
			}
		}
		bool flag8 = dimensions != null;
		if (flag8)
		{
			ArgumentGuard.InRange<int>(dimensions.Length, StringTable.GetString(-305646663), 0, 2);
			for (int i = 0; i < dimensions.Length; i++)
			{
				int comparable = dimensions[i];
				DefaultInterpolatedStringHandler defaultInterpolatedStringHandler = new DefaultInterpolatedStringHandler(12, 1);
				defaultInterpolatedStringHandler.AppendLiteral(StringTable.GetString(-305646712));
				defaultInterpolatedStringHandler.AppendFormatted<int>(i);
				defaultInterpolatedStringHandler.AppendLiteral(StringTable.GetString(-305628735));
				ArgumentGuard.InRange<int>(comparable, defaultInterpolatedStringHandler.ToStringAndClear(), 0, 32767);
			}
		}
	}

	private int[] dimensions;

	private Type type;

	private NckIdentity identity;

	private int count;

	private NckName name;

	private NckTypeCode typeCode;

	private NckTypeEndianness endianness;
}
