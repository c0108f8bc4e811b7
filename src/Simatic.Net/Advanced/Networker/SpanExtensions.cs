/*
 * Throws InvalidDataException when a span has fewer elements than required; spans of equal or
 * greater length pass.
 */
using System;
using System.IO;

internal static class SpanExtensions
{
    public static void EnsureLength<T>(this ReadOnlySpan<T> span, int length)
    {
        if (span.Length < length) {
            throw new InvalidDataException();
        }
    }
}
