/*
 * Holds one product license, either verified from a base32 key signed with RSA or taken from a
 * prebuilt record, and reports its limits, remaining amounts and status flags. The constructor
 * calls ReloadLicense, which goes to ApplyLicense or LoadLicenseKey; both replace the shared state
 * object and end in ApplyState, which rebuilds the descriptor, clears the cached flags and looks
 * up the first-use time. Nearly every getter reads the current state payload, and UpdateFlags
 * folds them into sticky flags after raising the status event. Store calls must run between
 * AcquireRsa and ReleaseRsa, because the key validator they use reads the rsa field. A generic
 * group flagged with ConfigFlag.Registry and a native library loader sit alongside.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;
#nullable enable

/// <summary>Represents a license.</summary>
[System.Reflection.Preserve]
internal sealed class LicenseManager : DataItemBase
{
   private readonly Guid identity;
   private readonly byte[]? modulus;
   private readonly string? licenseText;
   private readonly LicenseRecord? record;
   private readonly ISettingSource? licenseStore;
   private readonly string? message;
   private readonly bool inherit;
   /// <summary>
   /// Built once from the modulus and a fixed exponent. Every RSA instance that AcquireRsa creates
   /// uses these parameters, and VerifySignature takes the signature length from the modulus
   /// length.
   /// </summary>
   private readonly RSAParameters rsaParameters;
   /// <summary>
   /// Bound once to IsKeyForProduct and handed to the license store to pick which stored keys
   /// belong to this product. It works only while rsa is set, so each store call is wrapped by
   /// AcquireRsa and ReleaseRsa.
   /// </summary>
   private readonly Func<string?, bool> keyValidator;
   /// <summary>
   /// Replaced as a whole by LoadLicenseKey and ApplyLicense. A key that fails to verify leaves the
   /// revoked default from LicenseState.Create, so the getters read a real state object after
   /// construction.
   /// </summary>
   private LicenseState state;
   /// <summary>
   /// Non-null only between AcquireRsa and ReleaseRsa; a second acquire while it is set throws.
   /// </summary>
   private RSA? rsa;
   /// <summary>
   /// Set by ApplyState only when the payload has a usage-day limit; GetBaseOffsetC dereferences it
   /// under that same condition.
   /// </summary>
   private DateTime? firstUseTime;
   /// <summary>
   /// Last result of UpdateFlags. New flags are ORed into it, so a flag stays set until ApplyState
   /// resets this to null.
   /// </summary>
   private DataItem? cachedFlags;
   private DictionarySource descriptor;
   private string? activationKey;
   /// <summary>
   /// True when the state came from a record. It hides the activation key and makes
   /// SaveLicenseToStore refuse.
   /// </summary>
   private bool fromRecord;
   private bool storeActivated;
   private EventHandler<ValueEventArgs>? statusChanged;

   /// <summary>
   /// Creates a new instance of <see cref="LicenseManager"/> from a base64 encoded modulus.
   /// </summary>
   public LicenseManager(Guid identity, string modulus, string? licenseKey = null, LicenseRecord? record = default, ISettingSource? store = null, string? message = null, bool inherit = false)
      : this(identity, Convert.FromBase64String(modulus), licenseKey, record, store, message, inherit)
   {
   }

   /// <summary>
   /// Creates a new instance of <see cref="LicenseManager"/>.
   /// </summary>
   /// <param name="identity">
   /// The licensed identity; typically used to identify the application program.
   /// </param>
   /// <param name="modulus">The modulus of the public key that verifies license signatures.</param>
   /// <param name="licenseKey">The license key.</param>
   /// <param name="record">A license record to apply instead of a license key.</param>
   /// <param name="store">The store that keeps activated license keys.</param>
   /// <param name="message">A custom message to be shown if the license is invalid.</param>
   /// <param name="inherit">
   /// Whether the license should be shared with related processes (experimental).</param>
   public LicenseManager(Guid identity = default, byte[]? modulus = null, string? licenseKey = null, LicenseRecord? record = default, ISettingSource? store = null, string? message = null, bool inherit = false)
   {
      // A record and a key are exclusive sources; otherwise ReloadLicense would quietly use the
      // record and ignore the key.
      if (record.HasValue && licenseKey != null)
         throw new ArgumentException(StringTable.GetString(-305497637));

      this.identity = identity;
      this.modulus = modulus;
      this.licenseText = licenseKey;
      this.record = record;
      this.licenseStore = store;
      this.message = message;
      this.inherit = inherit;
      keyValidator = new Func<string?, bool>(IsKeyForProduct);
      rsaParameters = new RSAParameters() { Exponent = RsaExponent, Modulus = modulus };
      // The first load runs inside the constructor. An invalid record makes construction throw,
      // while an invalid key only leaves the license revoked.
      ReloadLicense();
   }

   private static readonly byte[] RsaExponent = new byte[] { 1, 0, 1 };
   private static readonly Stopwatch stopwatch = Stopwatch.StartNew();
   /// <summary>UTC computer time at startup.</summary>
   private static readonly DateTime startTimeUtc = DateTime.UtcNow;

   public void AddValueChanged(EventHandler<ValueEventArgs> handler)
   {
      // Registering recomputes the flags at once, so the new handler and all earlier ones are
      // invoked immediately with the current flags.
      statusChanged += handler;
      UpdateFlags();
   }

   public void RemoveValueChanged(EventHandler<ValueEventArgs> handler)
   {
      // The remaining handlers are invoked once more when the flags are recomputed.
      statusChanged -= handler;
      UpdateFlags();
   }

   /// <summary>Gets the system time.</summary>
   public static DateTime GetSyncedTime()
   {
      // Startup wall time plus monotonic elapsed time, so changing the system clock after startup
      // does not shift it. For example, 90 000 ms elapsed gives the start time plus 90 seconds, in
      // whole-millisecond steps.
      return new DateTime(startTimeUtc.Ticks + stopwatch.ElapsedMilliseconds * TimeSpan.TicksPerMillisecond, DateTimeKind.Utc);
   }

   public short GetPrimaryLimit()
   {
      // Gives either zero or the full short range, depending only on whether the payload carries a
      // cumulative-runtime cap; no usage is measured here.
      if (GetStatusText())
         return short.MaxValue;
      return 0;
   }

   public short GetSecondaryLimit()
   {
      // Same all-or-nothing pattern as GetPrimaryLimit, keyed on the execution cap.
      if (HasSecondaryCap())
         return short.MaxValue;
      return 0;
   }

   public override short GetBaseOffsetA()
   {
      // Counts one instance when an instance limit exists, so UpdateFlags raises InstancesExceeded
      // only for a limit below 1.
      return (short)(!HasLimitA() ? 0 : 1);
   }

   public override short GetBaseOffsetB()
   {
      if (HasLimitB())
         return (short)Math.Min(short.MaxValue, stopwatch.ElapsedMilliseconds / 60000L);
      return 0;
   }

   public short GetTertiaryLimit()
   {
      if (HasTertiaryCap())
         return short.MaxValue;
      return 0;
   }

   public override short GetBaseOffsetC()
   {
      if (!HasLimitC())
         return 0;
      // Compares calendar dates only, so the count steps up at a date boundary rather than after
      // 24 elapsed hours.
      TimeSpan span = GetSyncedTime().Date - firstUseTime!.Value.Date;
      // The first-use day counts as day one: a first use two days ago gives a span of 2 and a
      // result of 3. A clock set before first use clamps to 1. The DateTime.MinValue returned on
      // storage failure clamps to short.MaxValue.
      long days = span.Ticks / TimeSpan.TicksPerDay + 1L;
      return (short)Math.Max(1L, Math.Min(short.MaxValue, days));
   }

   public override DateTime GetExpiryTime()
   {
      // No expiry date in the payload means no expiry, reported as DateTime.MaxValue.
      DateTime? value = state.GetPayload().GetExpiryDate();
      if (!value.HasValue)
         return DateTime.MaxValue;
      return value.GetValueOrDefault();
   }

   public override DateTime GetCreatedTime()
   {
      return state.GetTimestamp();
   }

   public override DateTime GetLastUpdateTime()
   {
      return DateTime.Now;
   }

   public string? GetLicenseText()
   {
      return licenseText;
   }

   public override bool HasExpiry()
   {
      return state.GetPayload().GetExpiryDate().HasValue;
   }

   public override bool CanRead()
   {
      // Reports only whether the payload defines the evaluation flag, not its value; CanWrite does
      // the same for the subscription flag.
      return state.GetPayload().GetIsEvaluation().HasValue;
   }

   public override bool CanWrite()
   {
      return state.GetPayload().GetIsSubscription().HasValue;
   }

   public override bool HasNonZeroValue()
   {
      return state.GetPayload().GetMachineCode() != null;
   }

   /// <summary>
   /// Despite its name, this reports whether a cumulative-runtime cap is present. The new modifier
   /// hides a base member of the same name.
   /// </summary>
   public new bool GetStatusText()
   {
      return state.GetPayload().GetMaxCumulativeRuntime().HasValue;
   }

   public override bool HasLimitA()
   {
      return state.GetPayload().GetMaxInstances().HasValue;
   }

   public bool HasSecondaryCap()
   {
      return state.GetPayload().GetMaxExecutions().HasValue;
   }

   public override bool HasLimitB()
   {
      return state.GetPayload().GetMaxRuntime().HasValue;
   }

   public bool HasTertiaryCap()
   {
      return state.GetPayload().GetMaxUniqueUsageDays().HasValue;
   }

   public override bool HasLimitC()
   {
      return state.GetPayload().GetMaxUsageDays().HasValue;
   }

   public bool HasQuaternaryCap()
   {
      return state.GetPayload().GetNumberOfUsers().HasValue;
   }

   public override bool HasValidTimestamp()
   {
      return state.GetPayload().GetSupportExpiryDate().HasValue;
   }

   public bool HasActivationCode()
   {
      return state.GetPayload().GetMetadata() != null;
   }

   public override long GetRawTicks()
   {
      return state.GetCounter();
   }

   public override bool IsFullyReady()
   {
      DataItem flags = GetFlags();
      // True when the license has expired or any runtime, execution or day limit is hit.
      // Revocation, machine mismatch and instance overruns do not count. GetFlags recomputes the
      // flags, so this call can raise events.
      return (flags & DataItem.Expired) == DataItem.Expired
         || (flags & DataItem.RuntimeExceeded) == DataItem.RuntimeExceeded
         || (flags & DataItem.CumulativeRuntimeExceeded) == DataItem.CumulativeRuntimeExceeded
         || (flags & DataItem.UsageDaysExceeded) == DataItem.UsageDaysExceeded
         || (flags & DataItem.UniqueUsageDaysExceeded) == DataItem.UniqueUsageDaysExceeded
         || (flags & DataItem.ExecutionsExceeded) == DataItem.ExecutionsExceeded;
   }

   public override bool IsValid()
   {
      bool? evaluation = state.GetPayload().GetIsEvaluation();
      // An explicit evaluation flag decides. Without one, the result is true if any expiry,
      // runtime, execution or day limit is present.
      if (!evaluation.HasValue)
         return HasLimitB() || GetStatusText() || HasExpiry() || HasLimitC() || HasTertiaryCap() || HasSecondaryCap();
      return evaluation.GetValueOrDefault();
   }

   public override bool IsWritable()
   {
      return state.GetPayload().GetIsSubscription().GetValueOrDefault();
   }

   public override bool HasNoFlags()
   {
      // Notice is masked out, so a license whose only flag is Notice still counts as flag-free;
      // SelectBestLicense relies on this.
      return (GetFlags() & ~DataItem.Notice) == 0;
   }

   public override byte[]? GetRawBytes()
   {
      return state.GetPayload().GetMachineCode();
   }

   /// <summary>The machine code in base64 format.</summary>
   public override string? GetValueBase64()
   {
      if (state.GetPayload().GetMachineCode() != null)
         return Convert.ToBase64String(state.GetPayload().GetMachineCode());
      return null;
   }

   public short GetPrimaryCap()
   {
      short? value = state.GetPayload().GetMaxCumulativeRuntime();
      // Every cap getter follows this pattern: an absent value means no cap and is reported as
      // short.MaxValue, which makes the matching Remaining getter return nearly the full range.
      if (!value.HasValue)
         return short.MaxValue;
      return value.GetValueOrDefault();
   }

   public short GetSecondaryCap()
   {
      short? value = state.GetPayload().GetMaxExecutions();
      if (!value.HasValue)
         return short.MaxValue;
      return value.GetValueOrDefault();
   }

   public override short GetLimitA()
   {
      short? value = state.GetPayload().GetMaxInstances();
      if (!value.HasValue)
         return short.MaxValue;
      return value.GetValueOrDefault();
   }

   public override short GetLimitB()
   {
      short? value = state.GetPayload().GetMaxRuntime();
      if (!value.HasValue)
         return short.MaxValue;
      return value.GetValueOrDefault();
   }

   public short GetTertiaryCap()
   {
      short? value = state.GetPayload().GetMaxUniqueUsageDays();
      if (!value.HasValue)
         return short.MaxValue;
      return value.GetValueOrDefault();
   }

   public override short GetLimitC()
   {
      short? value = state.GetPayload().GetMaxUsageDays();
      if (!value.HasValue)
         return short.MaxValue;
      return value.GetValueOrDefault();
   }

   public override IReadOnlyDictionary<string, object> GetProperties()
   {
      throw new NotSupportedException();
   }

   public override string? GetStatusDescription()
   {
      return message;
   }

   public short GetQuaternaryCap()
   {
      short? value = state.GetPayload().GetNumberOfUsers();
      if (!value.HasValue)
         return short.MaxValue;
      return value.GetValueOrDefault();
   }

   public override IReadOnlyDictionary<string, object> GetAttributes()
   {
      throw new NotSupportedException();
   }

   public Guid GetProductId()
   {
      return identity;
   }

   public short GetPrimaryRemaining()
   {
      // Remaining equals cap minus used, floored at zero, so an overrun never goes negative.
      return (short)Math.Max(0, GetPrimaryCap() - GetPrimaryLimit());
   }

   public short GetSecondaryRemaining()
   {
      return (short)Math.Max(0, GetSecondaryCap() - GetSecondaryLimit());
   }

   public override short GetRemainingA()
   {
      return (short)Math.Max(0, GetLimitA() - GetBaseOffsetA());
   }

   public override short GetRemainingB()
   {
      return (short)Math.Max(0, GetLimitB() - GetBaseOffsetB());
   }

   public short GetTertiaryRemaining()
   {
      return (short)Math.Max(0, GetTertiaryCap() - GetTertiaryLimit());
   }

   public override short GetRemainingC()
   {
      // For example, a usage-day cap of 30 on day 4 leaves 26, and day 4 against a cap of 3 gives
      // 0 rather than -1.
      return (short)Math.Max(0, GetLimitC() - GetBaseOffsetC());
   }

   public override string GetName()
   {
      // Reads the descriptor under the base class's sync root, the same lock IsLocked takes;
      // GetDataType returns it without locking.
      lock (GetSyncRoot())
      {
         return descriptor.GetAlternateValue();
      }
   }

   public override DataItem GetFlags()
   {
      // Every read recomputes the flags, raising the status event and possibly the value-changed
      // event.
      return UpdateFlags();
   }

   public ISettingSource? GetLicenseStore()
   {
      return licenseStore;
   }

   public override DateTime GetTimestamp()
   {
      DateTime? value = state.GetPayload().GetSupportExpiryDate();
      if (!value.HasValue)
         return DateTime.MaxValue;
      return value.GetValueOrDefault();
   }

   public override bool IsLocked()
   {
      lock (GetSyncRoot())
      {
         return descriptor.GetFlag();
      }
   }

   public override LicenseDescriptor GetDataType()
   {
      return descriptor;
   }

   public byte[]? GetModulus()
   {
      return modulus;
   }

   public string? GetActivationKey()
   {
      // A record-based license exposes no key, even though activationKey holds the record
      // identifier.
      if (fromRecord)
         return null;
      return activationKey;
   }

   public bool IsStoreActivated()
   {
      return storeActivated;
   }

   public override int GetVersion()
   {
      return descriptor.GetLevel();
   }

   /// <summary>
   /// Picks the first license record without flags that has enough remaining usage days, or else the last one without flags.
   /// </summary>
   public static LicenseManager? SelectBestLicense(LicenseManager template, LicenseRecord[] records, int minimumRemaining)
   {
      LicenseManager candidate;
      LicenseManager? fallback = null;
      foreach (LicenseRecord item in records)
      {
         // Each candidate is a full manager. Building it runs ApplyState, which may record a
         // first-use time for that record's identifier.
         candidate = new LicenseManager(template.identity, template.modulus, (string?)null, item, (ISettingSource?)null, (string?)null, template.inherit);
         if (candidate.HasNoFlags())
         {
            // The first flag-free candidate with enough remaining usage days wins at once. For
            // example, with remaining values 5 and 12 and a minimum of 10, the second is returned.
            // With a minimum of 20 the second still comes back as the fallback, and if every
            // candidate is flagged the result is null.
            if (candidate.GetRemainingC() >= minimumRemaining)
               return candidate;
            fallback = candidate;
         }
      }
      return fallback;
   }

   private static DictionarySource CreateDescriptor(LicenseInfo info)
   {
      var values = new Dictionary<string, string>();
      foreach (var entry in info.GetMetadata())
      {
         // Metadata values are stored as strings; a null value stays null despite the non-null
         // annotation.
         values.Add(entry.Key, entry.Value?.ToString()!);
      }
      return new DictionarySource(values);
   }

   /// <summary>Loads a license key and optionally saves it to the license store.</summary>
   public void LoadLicenseKey(string? key, bool save, bool activated)
   {
      // The previous key, source and state are kept so that a failed save can restore them before
      // rethrowing.
      string? previousKey = activationKey;
      bool previousFromRecord = fromRecord;
      LicenseState previousState = state;
      activationKey = key;
      fromRecord = false;
      // Starts from a revoked, empty state. It is replaced only when the key verifies and names
      // this product's identity, so a bad or foreign key leaves the license revoked instead of
      // throwing.
      state = LicenseState.Create();
      if (key != null && modulus != null)
      {
         try
         {
            AcquireRsa();
            try
            {
               // Any exception from decoding or verifying, such as a character outside the base32
               // alphabet, is swallowed by the outer catch. Through the ref argument,
               // activationKey ends up upper-cased.
               LicenseState.ParseState(rsaParameters, rsa!, ref activationKey, out LicenseState? parsed, out Guid parsedIdentity);
               if (parsed != null && parsedIdentity == identity)
                  state = parsed;
            }
            finally
            {
               // Released before any save, because SaveLicenseToStore acquires its own RSA
               // instance and AcquireRsa throws if one is already held.
               ReleaseRsa();
            }
         }
         catch
         {
         }
      }
      if (save)
      {
         try
         {
            // Saving checks the new state, so a key that failed verification is refused as revoked
            // and the previous values come back.
            SaveLicenseToStore();
         }
         catch
         {
            activationKey = previousKey;
            fromRecord = previousFromRecord;
            state = previousState;
            throw;
         }
      }
      else
      {
         // Without a save, the caller says whether the key came from the store: TryLoadFromStore
         // passes true and ReloadLicense passes false.
         storeActivated = activated;
      }
      // Reached only when the load, and any save, succeeded.
      ApplyState();
   }

   /// <summary>Applies a license record.</summary>
   internal void ApplyLicense(LicenseRecord license)
   {
      if (license.GetLicense() == null || license.GetIdentifier() == null)
         throw new ArgumentException(StringTable.GetString(-305498604));

      // Record states have counter zero and the record's start date as timestamp. They are not
      // revoked, because CreateState leaves that flag false.
      state = LicenseState.CreateState(license.GetLicense(), 0L, license.GetStartDate());
      // The identifier takes the key's place. GetFirstUseTime hashes it, but GetActivationKey
      // hides it and saving is refused because fromRecord is set.
      activationKey = license.GetIdentifier();
      fromRecord = true;
      storeActivated = false;
      ApplyState();
   }

   /// <summary>Removes the license keys of this product from the license store.</summary>
   public void RemoveFromStore()
   {
      if (licenseStore == null)
         throw new InvalidOperationException();

      AcquireRsa();
      try
      {
         // Deletes the stored keys the validator accepts; the RSA instance must exist during this
         // call because IsKeyForProduct verifies signatures with it.
         licenseStore.Delete(keyValidator);
         storeActivated = false;
      }
      finally
      {
         ReleaseRsa();
      }
   }

   /// <summary>Gets the flags that a specific license key would produce.</summary>
   public DataItem EvaluateKeyFlags(string key)
   {
      // Builds a throwaway manager with no store or record, so the candidate key is judged without
      // touching this instance's state. Its construction may still record a first-use time for
      // that key.
      return new LicenseManager(identity, modulus, key, default(LicenseRecord?), (ISettingSource?)null, (string?)null, inherit).GetFlags();
   }

   public override IEnumerable<byte[]> GetChunks()
   {
      return PlatformHelper.GetIdentityParts();
   }

   /// <summary>Tests whether a specific feature is defined in the license or not.</summary>
   /// <returns><tt>true</tt> if the feature exists, otherwise <tt>false</tt>.</returns>
   public override bool IsIndexValid(int index)
   {
      // Feature indexes are one-based; zero or a negative index throws.
      if (index < 1)
         throw new ArgumentOutOfRangeException(StringTable.GetString(-305498460));
      index--;
      // For example, index 3 with five features reads element 2. A missing feature list gives a
      // null count, and comparing with null is false, so the method returns false.
      int? count = state.GetPayload().GetFeatureFlags()?.Count;
      if (!(index < count))
         return false;
      return state.GetPayload().GetFeatureFlags()![index];
   }

   /// <summary>Tests whether the license belongs to this computer.</summary>
   public override bool IsSecured()
   {
      try
      {
         // Any failure while matching the machine code counts as a mismatch.
         return PlatformHelper.MatchesMachineCode(GetRawBytes());
      }
      catch
      {
         return false;
      }
   }

   /// <summary>Loads the first license key of this product from the license store.</summary>
   /// <returns><tt>true</tt> if a key was found, otherwise <tt>false</tt>.</returns>
   public bool TryLoadFromStore()
   {
      if (licenseStore == null)
         throw new InvalidOperationException();

      AcquireRsa();
      string? text;
      try
      {
         // Only the first accepted key is used.
         text = licenseStore.Load(keyValidator).FirstOrDefault();
      }
      finally
      {
         // Released before LoadLicenseKey, which acquires its own instance.
         ReleaseRsa();
      }
      if (text != null)
      {
         // The loaded key is not written back but is marked as activated from the store.
         LoadLicenseKey(text, false, true);
         return true;
      }

      return false;
   }

   public override void Reset()
   {
      // The flags are recomputed after the base reset so that listeners see the current state.
      base.Reset();
      UpdateFlags();
   }

   /// <summary>Reloads the license from the record or the license key.</summary>
   public void ReloadLicense()
   {
      // A record passed to the constructor always takes precedence. Otherwise the constructor key
      // is parsed again, and a null key yields a revoked license.
      if (record.HasValue)
      {
         ApplyLicense(record.Value);
         return;
      }
      LoadLicenseKey(licenseText, false, false);
   }

   /// <summary>Saves the current license key to the license store.</summary>
   public void SaveLicenseToStore()
   {
      if (licenseStore == null)
         throw new InvalidOperationException();
      // The default state from LicenseState.Create is revoked, so a key that did not verify cannot
      // be saved.
      if (state.IsRevoked())
         throw new InvalidOperationException(StringTable.GetString(-305498447));
      if (fromRecord)
         throw new InvalidOperationException(StringTable.GetString(-305498386));
      AcquireRsa();
      try
      {
         // The custom message is passed to the store together with the key.
         licenseStore.Save(keyValidator, activationKey, message);
         storeActivated = true;
      }
      finally
      {
         ReleaseRsa();
      }
   }

   protected void OnStatusChanged(ValueEventArgs e)
   {
      statusChanged?.Invoke(this, e);
   }

   private void AcquireRsa()
   {
      // Not reentrant: each acquire must be paired with exactly one release, usually in a finally
      // block.
      if (rsa != null)
         throw new InvalidOperationException();
      rsa = RSA.Create(rsaParameters);
   }

   private void ReleaseRsa()
   {
      if (rsa == null)
         throw new InvalidOperationException();
      rsa.Dispose();
      rsa = null;
   }

   private DataItem UpdateFlags()
   {
      DataItem result = default;
      if (state.IsRevoked())
      {
         result |= DataItem.Revoked;
      }
      // A machine code that does not match this computer adds MachineMismatch; a license without a
      // machine code skips the check.
      if (HasNonZeroValue() && !IsSecured())
      {
         result |= DataItem.MachineMismatch;
      }
      if (HasExpiry())
      {
         // Compares in UTC against the monotonic clock, so moving the system clock after startup
         // does not change the outcome.
         if (GetSyncedTime() > GetExpiryTime().ToUniversalTime())
         {
            result |= DataItem.Expired;
         }
      }
      // Runtime and cumulative runtime use >=, while the other checks use a strict >. A 5-minute
      // runtime limit is therefore exceeded at minute 5, but a 30-day usage limit only on day 31.
      if (HasSecondaryCap() && GetSecondaryLimit() > GetSecondaryCap())
      {
         result |= DataItem.ExecutionsExceeded;
      }
      if (HasLimitA() && GetBaseOffsetA() > GetLimitA())
      {
         result |= DataItem.InstancesExceeded;
      }
      if (HasLimitB() && GetBaseOffsetB() >= GetLimitB())
      {
         result |= DataItem.RuntimeExceeded;
      }
      if (GetStatusText() && GetPrimaryLimit() >= GetPrimaryCap())
      {
         result |= DataItem.CumulativeRuntimeExceeded;
      }
      if (HasLimitC() && GetBaseOffsetC() > GetLimitC())
      {
         result |= DataItem.UsageDaysExceeded;
      }
      if (HasTertiaryCap() && GetTertiaryLimit() > GetTertiaryCap())
      {
         result |= DataItem.UniqueUsageDaysExceeded;
      }
      // Handlers see the computed flags first; whatever value the arguments hold afterwards is
      // merged into the result.
      ValueEventArgs args = new ValueEventArgs(result);
      OnStatusChanged(args);
      result |= args.GetValue();
      DataItem? oldValue = cachedFlags;
      // ORing with the cached value makes flags sticky: once Expired is set, it stays until
      // ApplyState resets the cache.
      DataItem value = oldValue.GetValueOrDefault() | result;
      cachedFlags = value;
      // Fires on the first computation and whenever a new flag appears. Because flags only
      // accumulate, a repeated call with the same flags stays silent.
      if (!oldValue.HasValue || oldValue.Value != value)
      {
         OnValueChanged(EventArgs.Empty);
      }
      return value;
   }

   private void ApplyState()
   {
      // The first-use time is looked up, and possibly written, only when a usage-day limit exists.
      if (HasLimitC())
         firstUseTime = GetFirstUseTime();
      else
         firstUseTime = null;
      descriptor = CreateDescriptor(state.GetPayload());
      // Clearing the cache drops flags left over from the previous license; Reset then computes
      // fresh ones.
      cachedFlags = null;
      Reset();
      OnValueChanged(EventArgs.Empty);
   }

   /// <summary>Reads the first use time of the license key, or records the current time as first use.</summary>
   private DateTime GetFirstUseTime()
   {
      try
      {
         // Shared licenses skip persistence. The throw lands in the outer catch, which returns
         // DateTime.MinValue, and GetBaseOffsetC then clamps the day count to its maximum.
         if (inherit)
         {
            throw new InvalidOperationException();
         }

         byte[] hash;
         // The key text followed by a fixed salt is hashed with SHA-256, so each key maps to its
         // own stable storage location.
         using (SHA256 sha = AuthenticatedCipher.Sha256Factory())
         {
            byte[] input = Encoding.UTF8.GetBytes(activationKey!);
            sha.TransformBlock(input, 0, input.Length, input, 0);
            byte[] salt = new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05 };
            sha.TransformFinalBlock(salt, 0, salt.Length);
            hash = sha.Hash!;
         }

         if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
         {
            // The first 16 of the 32 hash bytes form the GUID in the subkey name, under the
            // current user's 64-bit registry view.
            Guid guid = new Guid(hash.AsSpan(0, 16));
            string key = string.Concat(StringTable.GetString(-305498425), guid.ToString(StringTable.GetString(-305631377), CultureInfo.InvariantCulture), StringTable.GetString(-305498335));
            try
            {
               byte[]? stored = null;
               using (RegistryKey registryKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64))
               using (RegistryKey? subKey = registryKey.OpenSubKey(key))
               {
                  if (subKey != null)
                     stored = subKey.GetValue(string.Empty) as byte[];
               }
               // A missing, unreadable, too short or future-dated value falls through to recording
               // the current time.
               if (stored != null)
               {
                  using (MemoryStream stream = new MemoryStream(stored))
                  {
                     DateTime? value = DecodeTimestamp(stream);
                     if (value.HasValue)
                        return value.Value;
                  }
               }
            }
            catch
            {
            }
            DateTime now = GetSyncedTime();
            ArraySegment<byte> encoded = EncodeTimestamp(now);
            using (RegistryKey registryKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64))
            using (RegistryKey subKey = registryKey.CreateSubKey(key))
            {
               // Stores the whole 64-byte encoded block as the key's default value.
               subKey.SetValue(string.Empty, encoded.AsSpan().ToArray());
            }
            return now;
         }

         string prefix = StringTable.GetString(-305498358);
         string suffix = StringTable.GetString(-305498363);
         // Off Windows, the time lives in a file under the user profile. Its name wraps every hash
         // byte, formatted with a table-supplied format string, between a prefix and a suffix.
         string directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile, Environment.SpecialFolderOption.DoNotVerify), StringTable.GetString(-305498351));
         string fileName = string.Concat(prefix, string.Concat(hash.Select(b => b.ToString(StringTable.GetString(-305645377), CultureInfo.InvariantCulture))), suffix);
         string path = Path.Combine(directory, fileName);
         try
         {
            if (File.Exists(path))
            {
               DateTime? value;
               using (FileStream stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read))
               {
                  value = DecodeTimestamp(stream);
               }
               if (value.HasValue)
                  return value.Value;
            }
         }
         catch
         {
         }
         // Reached when no valid time could be read. An existing file is deleted first, ignoring
         // failures, before a new one is written.
         DateTime utcNow = GetSyncedTime();
         ArraySegment<byte> arraySegment = EncodeTimestamp(utcNow);
         try
         {
            if (File.Exists(path))
            {
               File.Delete(path);
            }
         }
         catch (Exception)
         {
         }
         Directory.CreateDirectory(directory);
         try
         {
            // Hiding the folder or file is best-effort; failures to set attributes do not stop the
            // write.
            new DirectoryInfo(directory).Attributes |= FileAttributes.Hidden;
         }
         catch
         {
         }
         using (FileStream fileStream = File.Open(path, FileMode.Create, FileAccess.Write, FileShare.None))
         {
            fileStream.Write(arraySegment.Array!, arraySegment.Offset, arraySegment.Count);
         }
         try
         {
            new FileInfo(path).Attributes |= FileAttributes.Hidden;
         }
         catch
         {
         }
         return utcNow;
      }
      catch (Exception)
      {
         // Any failure, including the write itself, yields DateTime.MinValue instead of an
         // exception.
         return DateTime.MinValue;
      }
   }

   private bool IsKeyForProduct(string? key)
   {
      try
      {
         // Invoked by the store through keyValidator while rsa is held. Any exception, such as a
         // null rsa or a bad character, means the key does not belong to this product.
         LicenseState.VerifySignature(rsaParameters, rsa!, ref key, out ArraySegment<byte>? keyIdentity, out ArraySegment<byte>? payload);
         // Only the identity is compared; the payload is not parsed here.
         return keyIdentity.HasValue && LicenseState.ParseGuid(keyIdentity.Value) == identity;
      }
      catch
      {
         return false;
      }
   }

   /// <summary>Encodes a timestamp between random masks.</summary>
   internal static ArraySegment<byte> EncodeTimestamp(DateTime timestamp)
   {
      // The ticks are written in big-endian order and then XORed byte by byte with the first 8
      // random bytes.
      var timeData = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(timestamp.Ticks));

      int i;
      // The layout is 24 random bytes, 8 masked tick bytes and 32 random bytes, 64 in all, which
      // is exactly what DecodeTimestamp reads. The trailing random bytes carry no data.
      var preMask = new byte[Math.Max(timeData.Length, 24)];
      var postMask = new byte[32];
      RandomNumberGenerator.Fill(preMask);
      RandomNumberGenerator.Fill(postMask);
      for (i = 0; i < timeData.Length; i++)
         timeData[i] ^= preMask[i];

      using var ms = new MemoryStream();
      ms.Write(preMask, 0, preMask.Length);
      ms.Write(timeData, 0, timeData.Length);
      ms.Write(postMask, 0, postMask.Length);
      // The segment covers just the 64 written bytes, although the underlying array may be longer.
      if (!ms.TryGetBuffer(out var buffer))
         throw new InvalidOperationException();
      return buffer;
   }

   /// <summary>Decodes a timestamp; returns <c>null</c> if it lies in the future.</summary>
   internal static DateTime? DecodeTimestamp(Stream stream)
   {
      const int length = 64;
      int read;
      int c;
      var headerBytes = new byte[length];

      // Loops because Stream.Read may return fewer bytes than requested; a stream shorter than 64
      // bytes throws EndOfStreamException.
      for (read = 0; read < length && (c = stream.Read(headerBytes, read, length - read)) > 0; read += c) ;

      if (read < length)
         throw new EndOfStreamException();

      // Unmasks bytes 24 to 31 with bytes 0 to 7, reversing EncodeTimestamp in place in the header
      // array.
      var seg = new ArraySegment<byte>(headerBytes, 24, 8);
      for (c = 0; c < seg.Count; c++)
         seg.Array![seg.Offset + c] ^= headerBytes[c];

      var result = new DateTime(IPAddress.NetworkToHostOrder(BitConverter.ToInt64(seg.Array!, seg.Offset)), DateTimeKind.Utc);
      // A time after the current synced time comes back as null, which GetFirstUseTime treats like
      // a missing value and overwrites with the current time.
      if (result <= GetSyncedTime())
         return result;

      return null;
   }

   /// <summary>Represents the verified content of a license key.</summary>
   [System.Reflection.Preserve]
   private sealed class LicenseState
   {
      /// <summary>
      /// Set by every factory method before the state is handed out.
      /// </summary>
      private LicenseInfo payload = null!;
      private bool revoked;
      private long counter;
      private DateTime timestamp;

      private LicenseState()
      {
      }

      public static LicenseState Create()
      {
         var result = new LicenseState();
         // Marked revoked to mean that no valid license is loaded. The timestamp uses the real
         // UtcNow, not the synced time.
         result.SetRevoked(true);
         result.SetCounter(0L);
         result.SetPayload(new LicenseInfo());
         result.SetTimestamp(DateTime.UtcNow);
         return result;
      }

      public LicenseInfo GetPayload()
      {
         return payload;
      }

      private void SetPayload(LicenseInfo value)
      {
         payload = value;
      }

      public bool IsRevoked()
      {
         return revoked;
      }

      private void SetRevoked(bool value)
      {
         revoked = value;
      }

      public long GetCounter()
      {
         return counter;
      }

      private void SetCounter(long value)
      {
         counter = value;
      }

      public DateTime GetTimestamp()
      {
         return timestamp;
      }

      private void SetTimestamp(DateTime value)
      {
         timestamp = value;
      }

      /// <summary>
      /// Validates the license key against its signature.
      /// </summary>
      public static void VerifySignature(RSAParameters parameters, RSA rsa, ref string? key, out ArraySegment<byte>? identity, out ArraySegment<byte>? payload)
      {
         identity = default;
         payload = default;
         ArgumentGuard.NotNull(parameters, StringTable.GetString(-305497678), false);
         ArgumentGuard.NotNull(rsa, StringTable.GetString(-305497722), false);
         var buffer = DecodeBase32(ref key);
         if (buffer == null)
            return;
         // The signature is as long as the modulus, for example 256 bytes for a 2048-bit key. The
         // shortest accepted buffer is then 1 + 16 + 256 = 273 bytes, with an empty payload.
         var signatureLength = parameters.Modulus!.Length;
         if (buffer.Length < 17 + signatureLength)
            return;
         if (buffer[0] != 0)
            return;

         // The signed data is everything before the signature, including the leading zero and the
         // identity, checked with SHA-512 and PKCS#1 v1.5 padding.
         var seg = new ArraySegment<byte>(buffer, 0, buffer.Length - signatureLength);
         var sig = new byte[signatureLength];
         Array.Copy(buffer, buffer.Length - sig.Length, sig, 0, signatureLength);

         if (!rsa.VerifyData(seg.Array!, seg.Offset, seg.Count, sig, HashAlgorithmName.SHA512, RSASignaturePadding.Pkcs1))
            return;

         // For example, a 300-byte buffer with a 256-byte signature gives identity bytes 1 to 16,
         // payload bytes 17 to 43 (27 bytes) and signature bytes 44 to 299. Every earlier return
         // leaves both outputs null without throwing.
         identity = new ArraySegment<byte>(buffer, 1, 16);
         payload = new ArraySegment<byte>(buffer, 17, buffer.Length - (17 + signatureLength));
      }

      public static Guid ParseGuid(ArraySegment<byte> segment)
      {
         return new Guid(segment.AsSpan());
      }

      /// <summary>
      /// Validates the license key and reads its content.
      /// </summary>
      public static void ParseState(RSAParameters parameters, RSA rsa, ref string? key, out LicenseState? state, out Guid identity)
      {
         state = null;
         identity = default;
         VerifySignature(parameters, rsa, ref key, out var identityBytes, out var payloadBytes);
         if (!identityBytes.HasValue || !payloadBytes.HasValue)
            return;
         var role = identityBytes.Value;
         var content = payloadBytes.Value;
         var modulus = parameters.Modulus!;
         // After verification, payload bytes are XORed in place with modulus bytes, starting at
         // modulus index 17 and wrapping around; payload byte 0 uses modulus[17].
         for (int i = 0; i < content.Count; i++)
            content.Array![content.Offset + i] ^= modulus[(i + 17) % modulus.Length];
         // The payload yields features, a counter and a timestamp; the resulting state is not
         // revoked.
         var features = LicenseInfo.FromLicenseBytes(content, out long counter, out DateTime timestamp);
         var result = new LicenseState();
         result.SetCounter(counter);
         result.SetTimestamp(timestamp);
         result.SetPayload(features);
         state = result;
         identity = ParseGuid(role);
      }

      public static LicenseState CreateState(LicenseInfo payload, long counter, DateTime timestamp)
      {
         var result = new LicenseState();
         result.SetTimestamp(timestamp);
         result.SetCounter(counter);
         result.SetPayload(payload);
         return result;
      }

      /// <summary>Decodes a base32 license key.</summary>
      private static byte[]? DecodeBase32(ref string? text)
      {
         if (text == null)
            return null;

         ArgumentGuard.NotNull(text, StringTable.GetString(-305497700), false);

         // Upper-casing lets lowercase keys decode. Through ref, the caller's variable also ends
         // up upper-cased.
         text = text.ToUpperInvariant();

         int buffer;
         int value, bits;
         char c;
         using var temp = new MemoryStream();
         bits = 0;
         for (value = 0; value < text.Length; value++)
         {
            c = text[value];
            // Letters map to 0 to 25 and digits 2 to 7 map to 26 to 31; anything else, including
            // padding or separators, throws.
            if (c >= 'A' && c <= 'Z')
               buffer = c - 'A';
            else if (c >= '2' && c <= '7')
               buffer = c - '2' + 26;
            else
               throw new ArgumentException(StringTable.GetString(-305497630));

            // freeBits is the bit position where this character's 5 bits start in the current
            // output byte; lower bits are filled first.
            var freeBits = value * 5 % 8;
            bits |= (buffer & ((1 << (8 - freeBits)) - 1)) << freeBits;

            // When a byte fills, it is written and the leftover high bits carry over. The second
            // character starts at bit 5, so 3 of its bits complete the byte and 2 carry. Eight
            // characters give 40 bits, or five bytes; trailing bits that do not fill a byte are
            // dropped.
            if (freeBits + 5 >= 8)
            {
               temp.WriteByte((byte)bits);
               bits = buffer >> (8 - freeBits);
            }
         }
         return temp.ToArray();
      }
   }
}

/// <summary>
/// A license group whose body is flagged with ConfigFlag.Registry as soon as it is constructed.
/// </summary>
internal sealed class ConfiguredRegistry<THeader, TEntry> : LicenseGroup<LicenseSection<THeader>, THeader, TEntry>
      where THeader : LicenseHeader, new()
      where TEntry : IStreamSerializable, new()
{
   public ConfiguredRegistry()
   {
      GetBody().SetFlag(ConfigFlag.Registry);
   }
}

internal static class NativeLibraryLoader
{
   static NativeLibraryLoader()
   {
      // Off Windows, the native error query runs once during type initialization, and any failure
      // is ignored.
      if (!PlatformHelper.IsWindows())
      {
         try { KernelInterop.LibDl.GetError(); } catch { }
      }
   }

   public static void Load(string path)
   {
      if (PlatformHelper.IsWindows())
      {
         // A zero handle throws Win32Exception, which reads the last recorded Win32 error.
         if (ConsoleAttacher.NativeMethods.LoadLibraryW(path) == IntPtr.Zero)
            throw new Win32Exception();
      }
      else if (KernelInterop.LibDl.Open(path, 258) == IntPtr.Zero)
      {
         // On failure the native error text is read as UTF-8. A null pointer falls back to a table
         // message, and an ArgumentException is thrown either way.
         IntPtr error = KernelInterop.LibDl.GetError();
         var message = error == IntPtr.Zero ? null : Marshal.PtrToStringUTF8(error);
         if (message == null)
            message = StringTable.GetString(-305502319);
         throw new ArgumentException(message);
      }
   }
}
