/*
 * Returns the first element of an array, the element type's default value when the array is empty,
 * and throws ArgumentNullException when the array is null.
 */
using System;

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
internal static class ArrayHelper
{

    internal static T ReadFirst<T>(T[] array)
    {
        if (array == null)
        {
            throw new ArgumentNullException();
        }
        else if (array.Length > 0)
        {
            return array[0];
        }
        else
        {
            return default(T);
        }
    }
}
