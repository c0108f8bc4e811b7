/*
 * Groups the thirty tool- and magazine-related NCK data modules under one area and hands them out
 * both one at a time and as a sequence. The constructor creates each NckModule once, passing this
 * area as owner with a distinct NckModuleType, and stores it in a readonly field. Each property
 * returns that stored instance, so repeated reads and every enumeration of Modules() see the same
 * objects. Modules() yields them in the same order in which the fields are declared and the
 * constructor fills them.
 */
using System.Collections.Generic;

namespace Sinumerik.Advanced;


/// <summary>
/// Instances can only be created inside the assembly, since the constructor is internal; all module
/// state of the area is fixed at construction and never reassigned afterwards.
/// </summary>
public class NckToolArea : NckArea {
  /// <summary>
  /// One field per module type; being readonly, each is assigned exactly once in the constructor
  /// and can never be swapped for another module later.
  /// </summary>
  private readonly NckModule toolData;
  private readonly NckModule toolDataGeneralData;
  private readonly NckModule toolEdgeDataMonitoringData;
  private readonly NckModule toolDataUserData;
  private readonly NckModule toolEdgeDataUserData;
  private readonly NckModule toolDataGrindingData;
  private readonly NckModule magazineDataConfigurationData;
  private readonly NckModule magazineDataDirectory;
  private readonly NckModule magazineDataGeneralData;
  private readonly NckModule magazineDataLocationData;
  private readonly NckModule magazineDataMultipleLocationData;
  private readonly NckModule magazineDataLocationTypes;
  private readonly NckModule toolDataDirectory;
  private readonly NckModule parameterizing;
  private readonly NckModule toolDataUserMagazineData;
  private readonly NckModule toolDataUserMagazinePlaceData;
  private readonly NckModule toolDataUserMonitoringData;
  private readonly NckModule adapterData;
  private readonly NckModule workingOffsetsDirectory;
  private readonly NckModule toolholderParameters;
  private readonly NckModule toolEdgeRelatedSetupOffsets;
  private readonly NckModule toolEdgeRelatedTransformedSetupOffsets;
  private readonly NckModule toolEdgeRelatedTotalOffsets;
  private readonly NckModule toolEdgeRelatedTotalTransformedOffsets;
  private readonly NckModule toolEdgeDataTransformedOffsetData;
  private readonly NckModule applicationData;
  private readonly NckModule applicationMagazineData;
  private readonly NckModule applicationCuttingEdgeData;
  private readonly NckModule applicationMagazineLocationData;
  private readonly NckModule applicationMonitoringData;

  /// <summary>
  /// Hands the base area a number, two string-table texts and the letter 'T', then builds the
  /// modules; all thirty are created eagerly, so every property is non-null as soon as the
  /// constructor returns.
  /// </summary>
  internal NckToolArea()
    : base(6, StringTable.GetString(-305647030), 'T', StringTable.GetString(-305647033)) {
    // Each module receives this area as its owner; a module added here also needs its own field, a
    // property and a yield in Modules(), or enumeration will not include it.
    toolData = new NckModule(this, NckModuleType.ToolData);
    this.toolDataGeneralData = new NckModule(this, NckModuleType.ToolDataGeneralData);
    this.toolEdgeDataMonitoringData = new NckModule(this, NckModuleType.ToolEdgeDataMonitoringData);
    this.toolDataUserData = new NckModule(this, NckModuleType.ToolDataUserData);
    this.toolEdgeDataUserData = new NckModule(this, NckModuleType.ToolEdgeDataUserData);
    this.toolDataGrindingData = new NckModule(this, NckModuleType.ToolDataGrindingData);
    this.magazineDataConfigurationData = new NckModule(this, NckModuleType.MagazineDataConfigurationData);
    this.magazineDataDirectory = new NckModule(this, NckModuleType.MagazineDataDirectory);
    this.magazineDataGeneralData = new NckModule(this, NckModuleType.MagazineDataGeneralData);
    this.magazineDataLocationData = new NckModule(this, NckModuleType.MagazineDataLocationData);
    this.magazineDataMultipleLocationData = new NckModule(this, NckModuleType.MagazineDataMultipleLocationData);
    this.magazineDataLocationTypes = new NckModule(this, NckModuleType.MagazineDataLocationTypes);
    this.toolDataDirectory = new NckModule(this, NckModuleType.ToolDataDirectory);
    this.parameterizing = new NckModule(this, NckModuleType.Parameterizing);
    this.toolDataUserMagazineData = new NckModule(this, NckModuleType.ToolDataUserMagazineData);
    this.toolDataUserMagazinePlaceData = new NckModule(this, NckModuleType.ToolDataUserMagazinePlaceData);
    this.toolDataUserMonitoringData = new NckModule(this, NckModuleType.ToolDataUserMonitoringData);
    this.adapterData = new NckModule(this, NckModuleType.AdapterData);
    this.workingOffsetsDirectory = new NckModule(this, NckModuleType.WorkingOffsetsDirectory);
    this.toolholderParameters = new NckModule(this, NckModuleType.ToolholderParameters);
    this.toolEdgeRelatedSetupOffsets = new NckModule(this, NckModuleType.ToolEdgeRelatedSetupOffsets);
    this.toolEdgeRelatedTransformedSetupOffsets = new NckModule(this, NckModuleType.ToolEdgeRelatedTransformedSetupOffsets);
    this.toolEdgeRelatedTotalOffsets = new NckModule(this, NckModuleType.ToolEdgeRelatedTotalOffsets);
    this.toolEdgeRelatedTotalTransformedOffsets = new NckModule(this, NckModuleType.ToolEdgeRelatedTotalTransformedOffsets);
    this.toolEdgeDataTransformedOffsetData = new NckModule(this, NckModuleType.ToolEdgeDataTransformedOffsetData);
    this.applicationData = new NckModule(this, NckModuleType.ApplicationData);
    this.applicationMagazineData = new NckModule(this, NckModuleType.ApplicationMagazineData);
    this.applicationCuttingEdgeData = new NckModule(this, NckModuleType.ApplicationCuttingEdgeData);
    this.applicationMagazineLocationData = new NckModule(this, NckModuleType.ApplicationMagazineLocationData);
    // After this line every field holds its own module; no two fields share an instance, since
    // each comes from a separate new.
    this.applicationMonitoringData = new NckModule(this, NckModuleType.ApplicationMonitoringData);
  }

  /// <summary>
  /// Module for NckModuleType.ToolData, and the first element Modules() yields.
  /// </summary>
  public NckModule ToolData => toolData;

  /// <summary>
  /// Allgemeine Werkzeug-Daten
  /// </summary>
  public NckModule ToolDataGeneralData => toolDataGeneralData;

  /// <summary>
  /// Werkzeugdaten für Überwachung
  /// </summary>
  public NckModule ToolEdgeDataMonitoringData => toolEdgeDataMonitoringData;

  /// <summary>
  /// Werkzeug-Daten, anwenderdefiniert
  /// </summary>
  public NckModule ToolDataUserData => toolDataUserData;

  /// <summary>
  /// Module for NckModuleType.ToolEdgeDataUserData, yielded fifth by Modules().
  /// </summary>
  public NckModule ToolEdgeDataUserData => toolEdgeDataUserData;

  /// <summary>
  /// Werkzeugdaten für die Schleifprogrammierung
  /// </summary>
  public NckModule ToolDataGrindingData => toolDataGrindingData;

  /// <summary>
  /// Werkzeugmagazin Konfiguration
  /// </summary>
  public NckModule MagazineDataConfigurationData => magazineDataConfigurationData;

  /// <summary>
  /// Werkzeugmagazin Verzeichnis
  /// </summary>
  public NckModule MagazineDataDirectory => magazineDataDirectory;

  /// <summary>
  /// Allgemeine Magazin-Daten
  /// </summary>
  public NckModule MagazineDataGeneralData => magazineDataGeneralData;

  /// <summary>
  /// Module for NckModuleType.MagazineDataLocationData, yielded tenth by Modules().
  /// </summary>
  public NckModule MagazineDataLocationData => magazineDataLocationData;

  /// <summary>
  /// Daten für Platzgruppen
  /// </summary>
  public NckModule MagazineDataMultipleLocationData => magazineDataMultipleLocationData;

  /// <summary>
  /// Module for NckModuleType.MagazineDataLocationTypes, yielded twelfth by Modules().
  /// </summary>
  public NckModule MagazineDataLocationTypes => magazineDataLocationTypes;

  /// <summary>
  /// $TC_DP_DIR - Werkzeugverzeichnis
  /// </summary>
  public NckModule ToolDataDirectory => toolDataDirectory;

  /// <summary>
  /// $TC_DPC1 - Erweiterung Werkzeug-Datenaggregate
  /// </summary>
  public NckModule Parameterizing => parameterizing;

  /// <summary>
  /// $TC_TDUMA1 - Anwenderdaten Werkzeugmagazin
  /// </summary>
  public NckModule ToolDataUserMagazineData => toolDataUserMagazineData;

  /// <summary>
  /// $TC_TDUMA2 - Anwenderdaten Werkzeugmagazinplatz
  /// </summary>
  public NckModule ToolDataUserMagazinePlaceData => toolDataUserMagazinePlaceData;

  /// <summary>
  /// $TC_TDUMO1 - Anwenderdaten Überwachung
  /// </summary>
  public NckModule ToolDataUserMonitoringData => toolDataUserMonitoringData;

  /// <summary>
  /// Adapter-Daten
  /// </summary>
  public NckModule AdapterData => adapterData;

  /// <summary>
  /// Verzeichnis der Nullpunkte
  /// </summary>
  public NckModule WorkingOffsetsDirectory => workingOffsetsDirectory;

  /// <summary>
  /// Daten, anwenderdefiniert für Werkzeughalter
  /// </summary>
  public NckModule ToolholderParameters => toolholderParameters;

  /// <summary>
  /// Module for NckModuleType.ToolEdgeRelatedSetupOffsets, yielded twenty-first by Modules().
  /// </summary>
  public NckModule ToolEdgeRelatedSetupOffsets => toolEdgeRelatedSetupOffsets;

  /// <summary>
  /// Setup Offsets, transformed
  /// </summary>
  public NckModule ToolEdgeRelatedTransformedSetupOffsets => toolEdgeRelatedTransformedSetupOffsets;

  /// <summary>
  /// Total Offsets
  /// </summary>
  public NckModule ToolEdgeRelatedTotalOffsets => toolEdgeRelatedTotalOffsets;

  /// <summary>
  /// Total Offsets, transformed
  /// </summary>
  public NckModule ToolEdgeRelatedTotalTransformedOffsets => toolEdgeRelatedTotalTransformedOffsets;

  /// <summary>
  /// Transformed Offsets Data
  /// </summary>
  public NckModule ToolEdgeDataTransformedOffsetData => toolEdgeDataTransformedOffsetData;

  /// <summary>
  /// Werkzeug-Daten, anwendungsspezifisch
  /// </summary>
  public NckModule ApplicationData => applicationData;

  /// <summary>
  /// Magazindaten, anwendungsspezifisch
  /// </summary>
  public NckModule ApplicationMagazineData => applicationMagazineData;

  /// <summary>
  /// Schneiden-Daten, anwendungsspezifisch
  /// </summary>
  public NckModule ApplicationCuttingEdgeData => applicationCuttingEdgeData;

  /// <summary>
  /// Magazinplatzdaten, anwendungsspezifisch
  /// </summary>
  public NckModule ApplicationMagazineLocationData => applicationMagazineLocationData;

  /// <summary>
  /// Überwachungsdaten, anwendungsspezifisch
  /// </summary>
  public NckModule ApplicationMonitoringData => applicationMonitoringData;

  /// <summary>
  /// Lazy iterator: nothing runs until enumeration starts, and each pass walks the fixed list anew,
  /// returning the same thirty instances in declaration order; a caller that stops early simply
  /// leaves the rest unvisited, and enumerating twice yields identical objects both times.
  /// </summary>
  public override IEnumerable<NckModule> Modules() {
    // Reads go through the properties rather than the fields, so the sequence always matches what
    // the public accessors return.
    yield return ToolData;
    yield return ToolDataGeneralData;
    yield return ToolEdgeDataMonitoringData;
    yield return ToolDataUserData;
    yield return ToolEdgeDataUserData;
    yield return ToolDataGrindingData;
    yield return MagazineDataConfigurationData;
    yield return MagazineDataDirectory;
    yield return MagazineDataGeneralData;
    yield return MagazineDataLocationData;
    yield return MagazineDataMultipleLocationData;
    yield return MagazineDataLocationTypes;
    yield return ToolDataDirectory;
    yield return Parameterizing;
    yield return ToolDataUserMagazineData;
    yield return ToolDataUserMagazinePlaceData;
    yield return ToolDataUserMonitoringData;
    yield return AdapterData;
    yield return WorkingOffsetsDirectory;
    yield return ToolholderParameters;
    yield return ToolEdgeRelatedSetupOffsets;
    yield return ToolEdgeRelatedTransformedSetupOffsets;
    yield return ToolEdgeRelatedTotalOffsets;
    yield return ToolEdgeRelatedTotalTransformedOffsets;
    yield return ToolEdgeDataTransformedOffsetData;
    yield return ApplicationData;
    yield return ApplicationMagazineData;
    yield return ApplicationCuttingEdgeData;
    yield return ApplicationMagazineLocationData;
    // Last of the thirty; a module left out of this list stays reachable through its property but
    // is invisible to any code that iterates Modules().
    yield return ApplicationMonitoringData;
  }
}
