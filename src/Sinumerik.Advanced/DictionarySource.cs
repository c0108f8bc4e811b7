using System.Reflection;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[Preserve]
internal sealed class DictionarySource : LicenseDescriptor
{
	internal DictionarySource(Dictionary<string, string> values)
	{
		ArgumentGuard.NotNull(values, StringTable.GetString(-305634438), false);
		this.values = values;
	}

	[SpecialName]
	public override string Part01()
	{
		string result;
		bool flag = this.values.TryGetValue(StringTable.GetString(-305499105), out result);
		if (flag)
		{
			return result;
		}
		return null;
	}

	[SpecialName]
	public override string Part02()
	{
		string result;
		bool flag = this.values.TryGetValue(StringTable.GetString(-305498836), out result);
		string result2;
		if (flag)
		{
			result2 = result;
		}
		else
		{
			result2 = this.Part07();
		}
		return result2;
	}

	[SpecialName]
	public override string Part03()
	{
		string result;
		bool flag = this.values.TryGetValue(StringTable.GetString(-305498827), out result);
		string result2;
		if (flag)
		{
			result2 = result;
		}
		else
		{
			result2 = this.Part08();
		}
		return result2;
	}

	[SpecialName]
	public override string Part04()
	{
		string result;
		bool flag = this.values.TryGetValue(StringTable.GetString(-305498276), out result);
		if (flag)
		{
			return result;
		}
		return null;
	}

	[SpecialName]
	public override string Part05()
	{
		string result;
		bool flag = this.values.TryGetValue(StringTable.GetString(-305499073), out result);
		if (flag)
		{
			return result;
		}
		return null;
	}

	[SpecialName]
	public override string Part06()
	{
		string result;
		bool flag = this.values.TryGetValue(StringTable.GetString(-305498118), out result);
		if (flag)
		{
			return result;
		}
		return null;
	}

	[SpecialName]
	public override string Part07()
	{
		string result;
		bool flag = this.values.TryGetValue(StringTable.GetString(-305498185), out result);
		if (flag)
		{
			return result;
		}
		return null;
	}

	[SpecialName]
	public override string Part08()
	{
		string result;
		bool flag = this.values.TryGetValue(StringTable.GetString(-305498212), out result);
		if (flag)
		{
			return result;
		}
		return null;
	}

	[SpecialName]
	public override string Part09()
	{
		string result;
		bool flag = this.values.TryGetValue(StringTable.GetString(-305498999), out result);
		if (flag)
		{
			return result;
		}
		return null;
	}

	public string GetAlternateValue()
	{
		string result;
		bool flag = this.values.TryGetValue(StringTable.GetString(-305498849), out result);
		if (flag)
		{
			return result;
		}
		string result2;
		bool flag2 = this.values.TryGetValue(StringTable.GetString(-305498772), out result2);
		if (flag2)
		{
			return result2;
		}
		return null;
	}

	[SpecialName]
	public override string Part10()
	{
		string result;
		bool flag = this.values.TryGetValue(StringTable.GetString(-305499070), out result);
		if (flag)
		{
			return result;
		}
		return null;
	}

	[SpecialName]
	public override string Part11()
	{
		string result;
		bool flag = this.values.TryGetValue(StringTable.GetString(-305498964), out result);
		if (flag)
		{
			return result;
		}
		return null;
	}

	public bool GetFlag()
	{
		string value;
		bool flag = this.values.TryGetValue(StringTable.GetString(-305498757), out value);
		if (flag)
		{
			bool result;
			bool flag2 = bool.TryParse(value, out result);
			if (flag2)
			{
				return result;
			}
		}
		return false;
	}

	public int GetLevel()
	{
		int num = 1;
		string value;
		bool flag = this.values.TryGetValue(StringTable.GetString(-305498927), out value) && (!int.TryParse(value, out num) || num <= 0);
		if (flag)
		{
			num = 1;
		}
		return num;
	}

	[SpecialName]
	public override string Part12()
	{
		string result;
		bool flag = this.values.TryGetValue(StringTable.GetString(-305499035), out result);
		if (flag)
		{
			return result;
		}
		return null;
	}

	private readonly Dictionary<string, string> values;
}
