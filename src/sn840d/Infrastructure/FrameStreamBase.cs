/*
 * Frames a stream that can both read and write into length-prefixed records. WriteFrames splits
 * caller segments into frames of at most maxFrameSize - 3 payload bytes. It packs as many frames
 * as fit into a pooled buffer of up to 1048576 bytes, writes that buffer and flushes at the end
 * when auto-flush is on. ReadFrame pulls one record at a time through ReadRecordAsync, keeps a
 * data frame's rented buffer as pending state, and hands its payload out over as many calls as the
 * caller's buffer size needs. Each direction has a flag checked under syncRoot, so a second
 * concurrent call in that direction throws, and maxFrameSize must be assigned before either
 * direction is used.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Abstract base holding the wrapped stream, the frame size limit and the busy flags for each
/// direction.
/// </summary>
internal abstract class FrameStreamBase : IAsyncDisposable, IDisposable
{
    /// <summary>
    /// Whether disposal leaves the wrapped stream undisposed; both DisposeCore and DisposeCoreAsync
    /// read it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool _leaveOpen;

    /// <summary>
    /// Volatile, so a value set from another thread is seen by a write already in progress when it
    /// reaches its flush check; true by default, so each WriteFrames call flushes.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private volatile bool _autoFlush = true;

    public bool GetAutoFlush()
    {
        return _autoFlush;
    }

    public void SetAutoFlush(bool value)
    {
        _autoFlush = value;
    }

    public Stream GetStream()
    {
        return stream;
    }

    public int? GetMaxFrameSize()
    {
        return maxFrameSize;
    }

    public int GetBufferSize()
    {
        return bufferSize;
    }

    /// <summary>
    /// Guards the isDisposed, isReading and isWriting checks; it is held only around those checks
    /// and never across an await.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private protected readonly object syncRoot;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private protected readonly Stream stream;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private protected readonly int bufferSize;

    /// <summary>
    /// Null until assigned; while it is null, WriteFrames and ReadFrame throw and
    /// ValidateFrameLength caps incoming records at 256 bytes.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private protected int? maxFrameSize;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private protected bool isDisposed;

    /// <summary>
    /// Set for the length of a WriteFrames call, so a second concurrent WriteFrames throws.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private protected bool isReading;

    /// <summary>
    /// Set for the length of a ReadFrame call, so a second concurrent ReadFrame throws.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private protected bool isWriting;

    /// <summary>
    /// Data frame whose payload has only partly been copied out to callers; its bytes live in
    /// _pendingBuffer.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Frame? _pendingFrame;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _pendingOffset;

    /// <summary>
    /// Pooled array behind _pendingFrame; this instance owns it until the payload is fully consumed
    /// or the instance is disposed.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[]? _pendingBuffer;

    /// <summary>
    /// First read failure that passed the exception filter; once it is set, every later
    /// ReadRecordAsync rethrows it with its original stack and does not touch the stream again.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ExceptionDispatchInfo? _readException;

    /// <summary>
    /// The stream must support both reading and writing, because the same instance sends and
    /// receives frames.
    /// </summary>
    private protected FrameStreamBase(Stream stream, int bufferSize = 8192, bool leaveOpen = false)
    {
        ArgumentGuard.NotNull(stream, StringTable.GetString(-305631186), false);
        DiagnosticLog.ValidateBufferSize(bufferSize, StringTable.GetString(-305629266));

        if (!stream.CanRead || !stream.CanWrite)
        {
            throw new ArgumentException(StringTable.GetString(-305631171));
        }

        this.stream = stream;
        this.bufferSize = bufferSize;
        _leaveOpen = leaveOpen;
        syncRoot = new object();
    }

    /// <summary>
    /// Walks type-length-value entries from frameOffset, each a one-byte type, a one-byte length
    /// and that many bytes, so one entry holds at most 255 bytes. For the bytes 224, 2, x, y the
    /// callback gets type 224 with x, y and frameOffset advances by 4. The offset is passed by ref
    /// so the caller sees where parsing stopped.
    /// </summary>
    private protected static void ReadFrames(
        ReadOnlyMemory<byte> frame,
        ref int frameOffset,
        Action<int, ReadOnlyMemory<byte>> onSegmentRead)
    {
        while (frameOffset < frame.Length)
        {
            SpanExtensions.EnsureLength(frame.Span, frameOffset + 2);

            var type = frame.Span[frameOffset++];
            var length = frame.Span[frameOffset++];

            SpanExtensions.EnsureLength(frame.Span, frameOffset + length);

            var payload = frame.Slice(frameOffset, length);
            frameOffset += length;

            onSegmentRead(type, payload);
        }
    }

    /// <summary>
    /// Sends a single segment; preSignalFrameEnd true marks the last frame that carries it as
    /// final.
    /// </summary>
    public ValueTask WriteFrame(ReadOnlyMemory<byte> frame, bool preSignalFrameEnd, CancellationToken cancellationToken)
    {
        return WriteFrames(
            new[] { (frame, preSignalFrameEnd) }, cancellationToken);
    }

    /// <summary>
    /// Segments may share a frame. A frame closes early at the end of a segment whose
    /// preSignalFrameEnd is true, and that frame is marked final. The flags are checked before the
    /// async part runs, so misuse throws from the call itself.
    /// </summary>
    public ValueTask WriteFrames(
        IReadOnlyList<(ReadOnlyMemory<byte> segment, bool preSignalFrameEnd)> segments,
        CancellationToken cancellationToken)
    {
        lock (syncRoot)
        {
            if (isDisposed)
            {
                throw new InvalidOperationException(StringTable.GetString(-305630423));
            }

            if (!maxFrameSize.HasValue)
            {
                throw new InvalidOperationException(StringTable.GetString(-305631131));
            }

            if (isReading)
            {
                throw new InvalidOperationException(StringTable.GetString(-305631142));
            }

            // Cleared in the finally of WriteFramesCoreAsync, so the flag is released even when a
            // write fails or is cancelled.
            isReading = true;
        }

        return WriteFramesCoreAsync();

        async ValueTask WriteFramesCoreAsync()
        {
            try
            {
                // Payload budget for each frame: the length field counts three header bytes plus
                // the payload, so maxFrameSize - 3 payload bytes give a length of exactly
                // maxFrameSize.
                var frameLengthLimit = maxFrameSize.Value - 3;
                // Bytes reserved in front of each frame: the length field plus the three bytes
                // that WriteHeader sets after it.
                var headerLength = 7;
                // Cursor into segments as (index, byte offset); each outer pass writes one pooled
                // buffer until the cursor passes the last segment.
                var position = (Segment: 0, Offset: 0);

                while (position.Segment < segments.Count)
                {
                    // The scan pass only measures: batchEnd marks how far the accepted frames
                    // reach, and bufferLength holds their total size including headers.
                    var batchEnd = position;
                    var bufferLength = 0;
                    int? frameLength = null;
                    var scan = batchEnd;

                    // Get the frames that fit into one write buffer and the length of that buffer
                    while (scan.Segment < segments.Count)
                    {
                        var segment = segments[scan.Segment];

                        // Takes what is left of the frame budget or of the segment, whichever is
                        // smaller. With maxFrameSize 16 (limit 13) and one flagged 30-byte
                        // segment, the pieces are 13, 13 and 4, giving frames of 20, 20 and 11
                        // buffered bytes, 51 in all, with the last one final.
                        var needLength = Math.Min(frameLengthLimit - frameLength.GetValueOrDefault(), segment.segment.Length - scan.Offset);
                        var isSegmentEnded = scan.Offset + needLength == segment.segment.Length;

                        if (isSegmentEnded)
                        {
                            scan = (scan.Segment + 1, 0);
                        }
                        else
                        {
                            scan.Offset += needLength;
                        }

                        var writeFrame = isSegmentEnded && segment.preSignalFrameEnd;

                        // A zero-length piece still opens a frame when it ends a flagged segment,
                        // so an empty flagged segment yields a final frame with a header only.
                        if (needLength > 0 || writeFrame)
                        {
                            frameLength = frameLength.GetValueOrDefault() + needLength;

                            // If a closed frame would not fit the buffer cap, scanning stops and
                            // batchEnd stays at the last frame that fit, so the next outer pass
                            // starts from there.
                            if ((frameLength == frameLengthLimit || writeFrame) && !TryAddFrame())
                            {
                                break;
                            }
                        }
                    }

                    // Accepts a frame still open when the segments ran out; with no open frame it
                    // only moves batchEnd to the scan position.
                    TryAddFrame();

                    // Rent may return a larger array, so only the first bufferLength bytes are
                    // used.
                    var buffer = ArrayPool<byte>.Shared.Rent(bufferLength);

                    // Write frames
                    try
                    {
                        var data = buffer
                            .AsMemory()
                            .Slice(0, bufferLength);

                        var remaining = data;
                        var header = default(Memory<byte>);
                        // The write pass repeats the scan's cursor steps from position to
                        // batchEnd, now copying payload and headers, so it produces exactly the
                        // frames the scan measured.
                        frameLength = null;

                        while (position.Segment < batchEnd.Segment || (position.Segment == batchEnd.Segment && position.Offset < batchEnd.Offset))
                        {
                            var segment = segments[position.Segment];

                            var needLength = Math.Min(frameLengthLimit - frameLength.GetValueOrDefault(), segment.segment.Length - position.Offset);
                            var payload = segment.segment.Slice(position.Offset, needLength);
                            var isSegmentEnded = position.Offset + needLength == segment.segment.Length;

                            if (isSegmentEnded)
                            {
                                position = (position.Segment + 1, 0);
                            }
                            else
                            {
                                position.Offset += needLength;
                            }

                            var writeFrame = isSegmentEnded && segment.preSignalFrameEnd;

                            if (needLength <= 0 && !writeFrame)
                            {
                                continue;
                            }

                            if (!frameLength.HasValue)
                            {
                                frameLength = 0;
                                // Header space is reserved before the payload is known;
                                // WriteHeader fills it once the frame closes.
                                header = remaining.Slice(0, headerLength);
                                remaining = remaining.Slice(headerLength);
                            }

                            payload.CopyTo(remaining);
                            remaining = remaining.Slice(payload.Length);
                            frameLength += payload.Length;

                            if (frameLength == frameLengthLimit || writeFrame)
                            {
                                // Write the length of the frame into the buffer
                                WriteHeader(writeFrame);
                            }
                        }

                        // Closes a trailing frame left open when the batch ended in the middle of
                        // a frame or without a flagged segment end; such a frame is not marked
                        // final.
                        WriteHeader(false);

                        // Checks that the write pass used exactly the size the scan pass computed.
                        if (remaining.Length != 0)
                        {
                            throw new InvalidOperationException(StringTable.GetString(-305630338));
                        }

                        await stream.WriteAsync(data, cancellationToken)
                            .ConfigureAwait(false);

                        // Fills the reserved header of the open frame: the length (3 plus the
                        // payload) through HeaderWriter.WriteLength, then 2 and 240, then 128 if
                        // final, otherwise 0. With no open frame it returns at once, so the call
                        // after the loop is harmless.
                        void WriteHeader(bool isFinal)
                        {
                            if (!frameLength.HasValue)
                            {
                                return;
                            }

                            var length = 3 + frameLength.Value;
                            var span = header.Span;
                            var offset = HeaderWriter.WriteLength(span, length);

                            span[offset++] = 2;
                            span[offset++] = 240;
                            span[offset++] = isFinal ? (byte)128 : (byte)0;

                            frameLength = null;
                        }
                    }
                    finally
                    {
                        ArrayPool<byte>.Shared.Return(buffer);
                    }

                    // Adds the measured open frame to the batch if the buffer stays within 1048576
                    // bytes, then moves batchEnd and resets the frame; returns false when no frame
                    // is open or it would not fit.
                    bool TryAddFrame()
                    {
                        if (!frameLength.HasValue)
                        {
                            batchEnd = scan;
                            return false;
                        }

                        var length = headerLength + frameLength.Value;

                        if (bufferLength + length > 1048576)
                        {
                            return false;
                        }

                        bufferLength += length;
                        batchEnd = scan;
                        frameLength = null;

                        return true;
                    }
                }

                // Flushes once after all batches, not after each batch.
                if (_autoFlush)
                {
                    await stream.FlushAsync(cancellationToken).ConfigureAwait(false);
                }
            }
            finally
            {
                lock (syncRoot)
                {
                    isReading = false;
                }
            }
        }
    }

    /// <summary>
    /// Copies at most buffer.Length payload bytes per call. The result is final only on the call
    /// that drains a frame marked final; end of stream or a close frame yields a Close result with
    /// zero bytes.
    /// </summary>
    public ValueTask<OperandSpec> ReadFrame(Memory<byte> buffer, CancellationToken cancellationToken)
    {
        lock (syncRoot)
        {
            if (isDisposed)
            {
                throw new InvalidOperationException(StringTable.GetString(-305630423));
            }

            if (!maxFrameSize.HasValue)
            {
                throw new InvalidOperationException(StringTable.GetString(-305631131));
            }

            if (isWriting)
            {
                throw new InvalidOperationException(StringTable.GetString(-305631047));
            }

            isWriting = true;
        }

        return ReadFrameCoreAsync();

        async ValueTask<OperandSpec> ReadFrameCoreAsync()
        {
            try
            {
                while (true)
                {
                    if (_pendingFrame.HasValue)
                    {
                        var remaining = _pendingFrame.Value.GetPayload().Slice(_pendingOffset);
                        var chunk = remaining.Slice(0, Math.Min(remaining.Length, buffer.Length));

                        chunk.CopyTo(buffer);
                        _pendingOffset += chunk.Length;

                        var isFinal = false;

                        // A 10-byte final frame read with a 4-byte buffer returns 4, 4 and then 2
                        // with isFinal true; only the last call gives the pooled buffer back.
                        if (_pendingOffset == _pendingFrame.Value.GetPayload().Length)
                        {
                            isFinal = _pendingFrame.Value.IsFinal();
                            _pendingFrame = default;
                            ArrayPool<byte>.Shared.Return(_pendingBuffer!, false);
                            _pendingBuffer = null;
                        }

                        return new OperandSpec(MemoryArea.Data, chunk.Length, isFinal);
                    }

                    // Each rented frameBuffer is either returned on the branches below or kept as
                    // _pendingBuffer.
                    var (frame, frameBuffer) = await ReadRecordAsync(cancellationToken)
                        .ConfigureAwait(false);

                    if (!frame.HasValue)
                    {
                        return new OperandSpec(MemoryArea.Close, 0, true);
                    }

                    if (frame.Value.IsClose())
                    {
                        ArrayPool<byte>.Shared.Return(frameBuffer, false);
                        return new OperandSpec(MemoryArea.Close, 0, true);
                    }

                    // Request and response records throw here, and any other record that is not
                    // data throws below; the buffer is returned before throwing.
                    if (frame.Value.IsRequest() || frame.Value.IsResponse())
                    {
                        ArrayPool<byte>.Shared.Return(frameBuffer, false);
                        throw new InvalidDataException(StringTable.GetString(-305630303));
                    }

                    if (!frame.Value.IsData())
                    {
                        ArrayPool<byte>.Shared.Return(frameBuffer, false);
                        throw new InvalidDataException(StringTable.GetString(-305630310));
                    }

                    // Empty data frames that are not final are skipped; an empty final frame is
                    // kept, so the caller gets a zero-length final result.
                    if (frame.Value.GetPayload().Length == 0 && !frame.Value.IsFinal())
                    {
                        ArrayPool<byte>.Shared.Return(frameBuffer, false);
                        continue;
                    }

                    _pendingFrame = frame;
                    _pendingOffset = 0;
                    _pendingBuffer = frameBuffer;
                }
            }
            finally
            {
                lock (syncRoot)
                {
                    isWriting = false;
                }
            }
        }
    }

    public void Dispose()
    {
        DisposeCore(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The async path releases the pending buffer and the stream itself; DisposeCore(false) then
    /// runs only what an override adds, since the base does nothing when disposing is false.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        await DisposeCoreAsync();
        DisposeCore(false);
        GC.SuppressFinalize(this);
    }

    protected virtual void DisposeCore(bool disposing)
    {
        if (disposing)
        {
            ReleasePendingFrame();

            if (!_leaveOpen)
            {
                stream.Dispose();
            }
        }
    }

    protected virtual ValueTask DisposeCoreAsync()
    {
        ReleasePendingFrame();

        if (!_leaveOpen)
        {
            return stream.DisposeAsync();
        }

        return default;
    }

    /// <summary>
    /// Reads a length, then that many bytes. Returns a default tuple when the stream ended before
    /// any length byte; otherwise the caller owns the returned buffer and must return it to the
    /// pool.
    /// </summary>
    private protected async ValueTask<(Frame? Frame, byte[] Buffer)> ReadRecordAsync(CancellationToken cancellationToken)
    {
        // After a failed read the stream position is unknown, so the stored failure is rethrown
        // instead of reading again.
        _readException?.Throw();

        try
        {
            var length = await ReadLengthAsync(cancellationToken)
                .ConfigureAwait(false);

            if (!length.HasValue)
            {
                return default;
            }

            var (frame, buffer) = await ReadBodyAsync(length.Value, cancellationToken)
                .ConfigureAwait(false);

            return (frame, buffer);
        }
        catch (Exception ex) when (ExceptionExtensions.FailFastOnOutOfMemory(ex))
        {
            _readException = ExceptionDispatchInfo.Capture(ex);
            throw;
        }
    }

    /// <summary>
    /// Decodes a close frame: byte 6 of its data is the code, and ReadFrames walks entries from
    /// offset 7. The last entry of type 224 becomes the payload, which stays null when no such
    /// entry is present. Any other kind of frame throws ArgumentException.
    /// </summary>
    private protected (int Code, byte[]? Payload) ExtractFrame(Frame frame)
    {
        if (!frame.IsClose())
        {
            throw new ArgumentException();
        }

        var offset = 6;
        var code = frame.GetData().Span[offset++];
        byte[]? payload = null;

        ReadFrames(frame.GetData(), ref offset, (type, value) =>
        {
            if (type == 224)
            {
                payload = value.Span.ToArray();
            }
        });

        return (code, payload);
    }

    /// <summary>
    /// Returns the pending buffer once; clearing _pendingBuffer makes a second call do nothing.
    /// </summary>
    private void ReleasePendingFrame()
    {
        if (_pendingBuffer != null)
        {
            ArrayPool<byte>.Shared.Return(_pendingBuffer, false);
            _pendingBuffer = null;
            _pendingFrame = default;
        }
    }

    /// <summary>
    /// Reads until the segment is full or the stream returns no more bytes. With preRead, zero
    /// bytes read means the stream ended cleanly and the method returns false; any other shortfall
    /// throws EndOfStreamException.
    /// </summary>
    private async ValueTask<bool> ReadSegmentAsync(ArraySegment<byte> segment, bool preRead, CancellationToken cancellationToken)
    {
        var offset = 0;

        while (segment.Count - offset > 0)
        {
            var read = await stream.ReadAsync(segment.AsMemory()[offset..], cancellationToken).ConfigureAwait(false);

            if (read <= 0)
            {
                break;
            }

            offset += read;
        }

        if (preRead && offset == 0 && segment.Count > 0)
        {
            return false;
        }

        if (offset < segment.Count)
        {
            throw new EndOfStreamException(StringTable.GetString(-305630210));
        }

        return true;
    }

    private async ValueTask<int?> ReadLengthAsync(CancellationToken cancellationToken)
    {
        // A zero-byte read waits for incoming data before a pooled buffer is rented, on streams
        // that support this.
        _ = await stream.ReadAsync(Memory<byte>.Empty, cancellationToken).ConfigureAwait(false);

        // The length field takes four bytes; Rent may return a larger array, so the segment is
        // limited to four.
        var buffer = ArrayPool<byte>.Shared.Rent(4);

        try
        {
            var segment = new ArraySegment<byte>(buffer, 0, 4);
            var read = await ReadSegmentAsync(segment, preRead: true, cancellationToken).ConfigureAwait(false);

            if (!read)
            {
                return null;
            }

            HeaderWriter.ReadLength(segment, out var length);

            return length;
        }
        finally
        {
            ArrayPool<byte>.Shared.Return(buffer);
        }
    }

    private async ValueTask<(Frame Frame, byte[] Buffer)> ReadBodyAsync(int length, CancellationToken cancellationToken)
    {
        // Checked before renting, so an oversized length from the other side cannot make this
        // method rent a huge buffer.
        ValidateFrameLength(length);

        _ = await stream.ReadAsync(Memory<byte>.Empty, cancellationToken).ConfigureAwait(false);

        var buffer = ArrayPool<byte>.Shared.Rent(length);

        try
        {
            var segment = new ArraySegment<byte>(buffer, 0, length);
            _ = await ReadSegmentAsync(segment, preRead: false, cancellationToken)
                .ConfigureAwait(false);

            // On success the buffer passes to the caller; only a failed read returns it here.
            return (new Frame((ReadOnlyMemory<byte>)segment), buffer);
        }
        catch
        {
            ArrayPool<byte>.Shared.Return(buffer);

            throw;
        }
    }

    /// <summary>
    /// The incoming limit is maxFrameSize + 3, or 256 while maxFrameSize is unset; with
    /// maxFrameSize 16, a length of 19 passes and 20 throws InvalidDataException.
    /// </summary>
    private void ValidateFrameLength(int length)
    {
        var limit = maxFrameSize.HasValue
            ? maxFrameSize.GetValueOrDefault() + 3
            : 256;

        if (length > limit)
        {
            throw new InvalidDataException(StringTable.GetString(-305631074));
        }
    }
}
