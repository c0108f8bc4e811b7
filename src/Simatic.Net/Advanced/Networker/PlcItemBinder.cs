using System;
using System.Collections.Generic;
using System.Linq;
using Simatic.Advanced;

/// <summary>
/// Binds the items of a multi-item read or write request back to the data node that created them.
/// </summary>
internal static class PlcItemBinder
{
    /// <summary>
    /// Applies the answered read items to the node: the node takes the value of its item and the first failing item's status.
    /// </summary>
    /// <param name="provider">The node that created the items.</param>
    /// <param name="readers">The answered read items.</param>
    public static void Apply(IPlcItemsProvider provider, IEnumerable<PlcValueReader> readers)
    {
        ArgumentGuard.NotNull(provider, nameof(provider), false);
        ArgumentGuard.NotNull(readers, nameof(readers), false);

        PlcDataNode node = (PlcDataNode)provider;
        PlcValueReader[] items = readers.ToArray();
        PlcValueReader failed = items.FirstOrDefault(item => !item.IsSuccess());

        node.Status.SetType(node.Type);

        if (failed != null)
        {
            node.Status.SetCode(failed.GetReadStatus());
            return;
        }

        if (items.Length == 1)
        {
            if (TryConvert(items[0], item => item.ReadValue(), out object value, out Exception exception))
            {
                SetNodeValue(node, value);
                node.Status.SetCode(PlcStatusCode.NoError);
            }
            else
            {
                node.Status.SetCode(PlcStatusCode.General);
                node.Status.SetInnerException(exception);
            }
        }
        else
        {
            node.Status.SetCode(PlcStatusCode.NoError);
        }
    }

    /// <summary>
    /// Applies the results of the written items to the node: the node takes the first failing item's status.
    /// </summary>
    /// <param name="provider">The node that created the items.</param>
    /// <param name="values">The written items.</param>
    public static void Apply(IPlcItemsProvider provider, IEnumerable<PlcValueBase> values)
    {
        ArgumentGuard.NotNull(provider, nameof(provider), false);
        ArgumentGuard.NotNull(values, nameof(values), false);

        PlcDataNode node = (PlcDataNode)provider;
        PlcValueBase failed = values.FirstOrDefault(item => !item.IsSuccess());

        node.Status.SetType(node.Type);
        node.Status.SetCode(failed == null ? PlcStatusCode.NoError : failed.Status());
    }

    /// <summary>
    /// Converts a value and reports a failure instead of throwing it.
    /// </summary>
    /// <typeparam name="TSource">The type of the value.</typeparam>
    /// <typeparam name="TResult">The type of the converted value.</typeparam>
    /// <param name="value">The value to convert.</param>
    /// <param name="converter">The conversion.</param>
    /// <param name="result">The converted value, if the conversion succeeded.</param>
    /// <param name="exception">The failure, if the conversion failed.</param>
    /// <returns><see langword="true"/> if the conversion succeeded; otherwise, <see langword="false"/>.</returns>
    public static bool TryConvert<TSource, TResult>(TSource value, Func<TSource, TResult> converter, out TResult result, out Exception exception)
    {
        ArgumentGuard.NotNull(converter, nameof(converter), false);

        try
        {
            result = converter(value);
            exception = null;
            return true;
        }
        catch (Exception ex)
        {
            result = default;
            exception = ex;
            return false;
        }
    }

    private static void SetNodeValue(PlcDataNode node, object value)
    {
        if (node.Value is Array target && value is Array source && target.GetType() == source.GetType())
        {
            Array.Copy(source, target, Math.Min(source.Length, target.Length));
        }
        else
        {
            node.Value = value;
        }
    }
}
