using System.Collections.Generic;

/// <summary>
/// A data node that splits itself into the items of a multi-item read or write request of the PLC driver.
/// </summary>
internal interface IPlcItemsProvider
{
    /// <summary>Creates the read items of the node.</summary>
    IEnumerable<PlcValueReader> CreateReadRequests();

    /// <summary>Creates the write items of the node.</summary>
    IEnumerable<PlcValueBase> CreateWriteRequests();

    /// <summary>Applies the read items answered by the device to the node.</summary>
    void OnProcessReadResponse(IEnumerable<PlcValueReader> readers);

    /// <summary>Applies the results of the written items to the node.</summary>
    void OnProcessReadResponse(IEnumerable<PlcValueBase> writers);
}
