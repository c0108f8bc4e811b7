[System.Reflection.Preserve]
internal sealed class LicenseInfo2 : Sinumerik.ILicenseInfo {
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  private readonly System.Func<IntegerMatcher> matcherFactory;
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  private System.Nullable<System.DateTime> expiryDate;
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  private System.Nullable<System.DateTime> supportExpiryDate;
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  private bool isEvaluation;
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  private bool isExpired;
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  private bool isSupportExpired;
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  private LicenseEdition licenseType;
  public LicenseInfo2(System.Func<IntegerMatcher> factory) {
    matcherFactory = factory;
  }
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  public static readonly LicenseInfo2 Default = new LicenseInfo2(new System.Func<IntegerMatcher>(LicenseInfo2.LicenseProvider.Instance.GetLicense));
  public System.Nullable<System.DateTime> ExpiryDate {
    get {
      return expiryDate;
    }
  }
  private void SetExpiryDate(System.Nullable<System.DateTime> value) {
    expiryDate = value;
  }
  public System.Nullable<System.DateTime> SupportExpiryDate {
    get {
      return this.supportExpiryDate;
    }
  }
  private void SetSupportExpiryDate(System.Nullable<System.DateTime> value) {
    this.supportExpiryDate = value;
  }
  public bool IsEvaluation {
    get {
      return this.isEvaluation;
    }
  }
  private void SetIsEvaluation(bool value) {
    this.isEvaluation = value;
  }
  public bool IsExpired {
    get {
      return this.isExpired;
    }
  }
  private void SetIsExpired(bool value) {
    this.isExpired = value;
  }
  public bool IsSupportExpired {
    get {
      return this.isSupportExpired;
    }
  }
  private void SetIsSupportExpired(bool value) {
    this.isSupportExpired = value;
  }
  /// <summary>Returns license type info, or null.</summary>
  internal LicenseEdition GetLicenseType() {
    return this.licenseType;
  }
  private void SetLicenseType(LicenseEdition value) {
    this.licenseType = value;
  }
  /// <summary>Reload license info.</summary>
  public void Refresh() {
    IntegerMatcher matcher = matcherFactory();
    if (matcher != null) if (matcher.l().Count != 0) {
        System.Nullable<System.DateTime> expiry;
        System.DateTime day;
        this.SetLicenseType(matcher.S());
        this.SetIsEvaluation(matcher.B());
        this.SetIsExpired(matcher.C());
        this.SetIsSupportExpired(matcher.F());
        if (matcher.t()) {
          this.SetExpiryDate(new System.Nullable<System.DateTime>(matcher.m()));
        }
        else this.SetExpiryDate(default(System.Nullable<System.DateTime>));
        expiry = this.ExpiryDate;
        if (!expiry.HasValue && matcher.z()) {
          // Set expiry base on current day, normalize to 00:00 !
          day = System.DateTime.Now;
          day = day.Date;
          this.SetExpiryDate(new System.Nullable<System.DateTime>(day.AddDays(matcher.k())));
        }
        if (matcher.A()) {
          day = matcher.p();
          // normalize time part
          this.SetSupportExpiryDate(new System.Nullable<System.DateTime>(day.Date));
        }
        else this.SetSupportExpiryDate(default(System.Nullable<System.DateTime>));
      }
  }
  public override string ToString() {
    LicenseEdition edition = this.GetLicenseType();
    if (edition == null) return StringTable.GetString(-305499559);
    return edition.Name + StringTable.GetString(-305499477);
  }
  Sinumerik.ILicenseType Sinumerik.ILicenseInfo.Type {
    get {
      return this.GetLicenseType();
    }
  }

  [System.Serializable]
  private sealed class LicenseProvider {
    public static readonly LicenseInfo2.LicenseProvider Instance = new LicenseInfo2.LicenseProvider();
    public LicenseProvider() {
    }
    internal IntegerMatcher GetLicense() {
      return IntegerMatcher.aan;
    }
  }
}
