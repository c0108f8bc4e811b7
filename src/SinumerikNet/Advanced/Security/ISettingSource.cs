using System;
using System.Collections.Generic;

/// <summary>
/// Represents a store that keeps license keys (one key a path) for the licenses that read them.
/// </summary>
internal interface ISettingSource
{
	/// <summary>
	/// Gets the keys in the store that satisfy a qualifier.
	/// </summary>
	/// <param name="qualifier">Decides which keys belong to the caller.</param>
	/// <returns>The keys found, first the preferred one.</returns>
	IEnumerable<string> GetPaths(Func<string, bool> qualifier);

	/// <summary>
	/// Adds a key to the store, in place of the keys that satisfy the qualifier.
	/// </summary>
	/// <param name="qualifier">Decides which keys the new key replaces.</param>
	/// <param name="path">The key to keep.</param>
	/// <param name="plugin">A note kept with the key, or <see langword="null"/>.</param>
	void AddPath(Func<string, bool> qualifier, string path, string plugin = null);

	/// <summary>
	/// Removes the keys that satisfy the qualifier from the store.
	/// </summary>
	/// <param name="qualifier">Decides which keys are removed.</param>
	void AddPath(Func<string, bool> qualifier);

	/// <summary>
	/// Loads the keys that satisfy a qualifier (same as <see cref="GetPaths"/>).
	/// </summary>
	/// <param name="qualifier">Decides which keys belong to the caller.</param>
	/// <returns>The keys found, first the preferred one.</returns>
	IEnumerable<string> Load(Func<string, bool> qualifier) => GetPaths(qualifier);

	/// <summary>
	/// Saves a key in place of the keys that satisfy the qualifier (same as <see cref="AddPath(Func{string, bool}, string, string)"/>).
	/// </summary>
	/// <param name="qualifier">Decides which keys the new key replaces.</param>
	/// <param name="key">The key to keep.</param>
	/// <param name="note">A note kept with the key, or <see langword="null"/>.</param>
	void Save(Func<string, bool> qualifier, string key, string note) => AddPath(qualifier, key, note);

	/// <summary>
	/// Deletes the keys that satisfy the qualifier (same as <see cref="AddPath(Func{string, bool})"/>).
	/// </summary>
	/// <param name="qualifier">Decides which keys are removed.</param>
	void Delete(Func<string, bool> qualifier) => AddPath(qualifier);
}
