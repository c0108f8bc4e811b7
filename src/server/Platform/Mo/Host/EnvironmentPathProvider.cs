using System;
using System.Reflection;
using System.Collections.Generic;

[Preserve]
internal sealed class EnvironmentPathProvider : ISettingSource
{
	#region Declared Fields

	private readonly string? plugin;
	private readonly ISettingSource? fallback;

	#endregion

	#region Public Constructors

	public EnvironmentPathProvider(string plugin, ISettingSource? fallback = null)
	{
		ArgumentGuard.NotNull(plugin, StringTable.GetString(-305498254));

		string plugins = Environment.GetEnvironmentVariable(plugin);

		if (!string.IsNullOrWhiteSpace(plugins))
		{
			this.plugin = plugins;
		}
		else
		{
			this.fallback = fallback;
		}
	}

	#endregion

	#region Public Methods

	public IEnumerable<string> GetPaths(Func<string, bool> qualifier)
	{
		if (this.plugin != null)
		{
			return new[] { this.plugin };
		}
		else if (this.fallback != null)
		{
			return this.fallback.GetPaths(qualifier);
		}

		return Array.Empty<string>();
	}

	public void AddPath(Func<string, bool> qualifier, string path, string? plugin = null)
	{
		if (this.plugin != null)
		{
			throw new InvalidOperationException();
		}
		else if (this.fallback != null)
		{
			this.fallback.AddPath(qualifier, path, plugin);
		}
		else
		{
			throw new InvalidOperationException();
		}
	}

	public void AddPath(Func<string, bool> qualifier)
	{
		if (this.plugin != null)
		{
			throw new InvalidOperationException();
		}
		else if (this.fallback != null)
		{
			this.fallback.AddPath(qualifier);
		}
		else
		{
			throw new InvalidOperationException();
		}
	}

	#endregion
}
