/*
 * Encrypts and authenticates byte payloads using AES-CBC followed by an HMAC over the result.
 * Encrypt produces IV, ciphertext and tag. The tag is an HMAC over the IV, the ciphertext and,
 * when the instance allows it, the associated data and its length. Decrypt recomputes that tag
 * over everything before it, compares the two in fixed time, and only then decrypts. The
 * encryption key length selects AES-128 or AES-256, and the authentication key length selects
 * HMAC-SHA256 or HMAC-SHA384. Each call creates its own algorithm objects, and the instance holds
 * only its keys and flags.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

internal sealed class AuthenticatedCipher
{
    /// <summary>
    /// CreateSymmetricAlgorithm obtains its AES instance through AesFactory.
    /// </summary>
    public static readonly Func<Aes> AesFactory;
    public static readonly Func<SHA256> Sha256Factory;
    public static readonly Func<SHA512> Sha512Factory;

    static AuthenticatedCipher()
    {
        AesFactory = Aes.Create;
        Sha256Factory = SHA256.Create;
        Sha512Factory = SHA512.Create;
    }

    /// <summary>
    /// supportsAssociatedData decides both whether associated data may be passed and whether
    /// anything about it is hashed; forceSha256 keeps HMAC-SHA256 even for long authentication
    /// keys.
    /// </summary>
    public AuthenticatedCipher(byte[] key, byte[] authenticationKey, bool supportsAssociatedData = true, bool forceSha256 = false)
    {
        ArgumentGuard.NotNull(key, nameof(key), false);
        ArgumentGuard.NotNull(authenticationKey, nameof(authenticationKey), false);

        this.key = key;
        this.authenticationKey = authenticationKey;
        this.supportsAssociatedData = supportsAssociatedData;
        this.forceSha256 = forceSha256;

        // Only 16- or 32-byte keys are accepted, giving AES-128 or AES-256. Both arrays are stored
        // by reference, so later changes by the caller affect this instance.
        if (this.key.Length != 16 && this.key.Length != 32) {
            throw new ArgumentException(StringTable.GetString(-305503553));
        }
    }

    /// <summary>
    /// Fills two new arrays of the requested lengths from one random generator; a length of zero
    /// yields an empty array.
    /// </summary>
    public static void GenerateRandomBytes(out byte[] first, out byte[] second, int firstLength, int secondLength)
    {
        first = new byte[firstLength];
        second = new byte[secondLength];

        using (var generator = RandomNumberGenerator.Create()) {
            generator.GetBytes(first);
            generator.GetBytes(second);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
    public static bool FixedTimeEquals(ArraySegment<byte> left, ArraySegment<byte> right)
    {
        return CryptographicOperations.FixedTimeEquals(left, right);
    }

    public byte[] Encrypt(ArraySegment<byte> payload, ArraySegment<byte>? associatedData)
    {
        ArgumentGuard.NotNull(payload, nameof(payload), false);
        // Passing associated data to an instance built without support throws instead of silently
        // ignoring the data.
        if (associatedData.HasValue && !this.supportsAssociatedData) {
            throw new InvalidOperationException(StringTable.GetString(-305503542));
        }

        ArraySegment<byte> encryptedPayload;
        byte[] initializationVector;
        using (var stream = new MemoryStream()) {
            using (var symmetricAlgorithm = this.CreateSymmetricAlgorithm()) {
                // A fresh random IV of one block, 16 bytes for AES, is made on every call, so
                // encrypting the same payload twice gives different output.
                initializationVector = new byte[symmetricAlgorithm.BlockSize / 8];
                using (var generator = RandomNumberGenerator.Create()) {
                    generator.GetBytes(initializationVector);
                }

                symmetricAlgorithm.IV = initializationVector;
                using (var encryptor = symmetricAlgorithm.CreateEncryptor()) {
                    using (var cryptoStream = new CryptoStream(stream, encryptor, CryptoStreamMode.Write)) {
                        cryptoStream.Write(payload.Array, payload.Offset, payload.Count);
                    }
                }
            }

            if (!stream.TryGetBuffer(out encryptedPayload)) {
                throw new InvalidOperationException();
            }
        }

        byte[] tag;
        using (var hashAlgorithm = this.CreateHashAlgorithm()) {
            // The hash order must match Decrypt: IV, ciphertext, then the associated data part.
            // Decrypt hashes the IV and ciphertext as one contiguous range, which is the same byte
            // sequence.
            hashAlgorithm.TransformBlock(initializationVector, 0, initializationVector.Length, initializationVector, 0);
            hashAlgorithm.TransformBlock(encryptedPayload.Array, encryptedPayload.Offset, encryptedPayload.Count, encryptedPayload.Array, encryptedPayload.Offset);
            if (this.supportsAssociatedData) {
                AuthenticatedCipher.HashAssociatedData(associatedData, hashAlgorithm);
            }

            hashAlgorithm.TransformFinalBlock(Array.Empty<byte>(), 0, 0);
            tag = hashAlgorithm.Hash;
        }

        // The output layout is IV, ciphertext, tag. For example, a 5-byte payload with a 16-byte
        // authentication key gives 16 + 16 (padded) + 32 = 64 bytes.
        var result = new byte[initializationVector.Length + encryptedPayload.Count + tag.Length];
        Array.Copy(initializationVector, result, initializationVector.Length);
        Array.Copy(encryptedPayload.Array, encryptedPayload.Offset, result, initializationVector.Length, encryptedPayload.Count);
        Array.Copy(tag, 0, result, initializationVector.Length + encryptedPayload.Count, tag.Length);
        return result;
    }

    public ArraySegment<byte> Decrypt(ArraySegment<byte> data, ArraySegment<byte>? associatedData)
    {
        if (associatedData.HasValue && !this.supportsAssociatedData) {
            throw new InvalidOperationException(StringTable.GetString(-305503542));
        }

        int tagLength;
        ArraySegment<byte> tag;
        using (var hashAlgorithm = this.CreateHashAlgorithm()) {
            // The tag length follows the HMAC: 32 bytes for SHA-256 and 48 for SHA-384.
            tagLength = hashAlgorithm.HashSize / 8;
            if (data.Count < tagLength) {
                throw new CryptographicException(StringTable.GetString(-305503437));
            }

            tag = new ArraySegment<byte>(data.Array, data.Offset + data.Count - tagLength, tagLength);
            // Hashes everything before the tag, the IV and ciphertext together, which reproduces
            // the sequence Encrypt hashed.
            hashAlgorithm.TransformBlock(data.Array, data.Offset, data.Count - tag.Count, data.Array, data.Offset);
            if (this.supportsAssociatedData) {
                AuthenticatedCipher.HashAssociatedData(associatedData, hashAlgorithm);
            }

            hashAlgorithm.TransformFinalBlock(Array.Empty<byte>(), 0, 0);
            var computedTag = hashAlgorithm.Hash;
            // The tag is checked before any decryption, so altered data fails with
            // CryptographicException before the padding is ever examined.
            if (!AuthenticatedCipher.FixedTimeEquals(tag, new ArraySegment<byte>(computedTag))) {
                throw new CryptographicException(StringTable.GetString(-305503460));
            }
        }

        using (var stream = new MemoryStream()) {
            using (var symmetricAlgorithm = this.CreateSymmetricAlgorithm()) {
                var blockSize = symmetricAlgorithm.BlockSize / 8;
                // The data must hold at least one IV block plus the tag, so that the IV and
                // ciphertext slices below stay inside the segment.
                if (data.Count < tag.Count + blockSize) {
                    throw new CryptographicException(StringTable.GetString(-305503437));
                }

                var ivSegment = new ArraySegment<byte>(data.Array, data.Offset, blockSize);
                var encryptedPayload = new ArraySegment<byte>(data.Array, data.Offset + blockSize, data.Count - (blockSize + tag.Count));

                var initializationVector = new byte[ivSegment.Count];
                Array.Copy(ivSegment.Array, ivSegment.Offset, initializationVector, 0, initializationVector.Length);
                symmetricAlgorithm.IV = initializationVector;

                using (var decryptor = symmetricAlgorithm.CreateDecryptor()) {
                    using (var cryptoStream = new CryptoStream(stream, decryptor, CryptoStreamMode.Write)) {
                        cryptoStream.Write(encryptedPayload.Array, encryptedPayload.Offset, encryptedPayload.Count);
                    }
                }
            }

            if (!stream.TryGetBuffer(out var payload)) {
                throw new InvalidOperationException();
            }

            // The segment covers only the bytes written, starting at offset 0 of the stream's
            // internal buffer.
            return payload;
        }
    }

    private static void HashAssociatedData(ArraySegment<byte>? associatedData, HashAlgorithm hashAlgorithm)
    {
        // A present segment with a null array throws ArgumentException; an absent value is
        // allowed.
        if (associatedData.HasValue && associatedData.Value.Array == null) {
            throw new ArgumentException(StringTable.GetString(-305503409));
        }

        if (associatedData.HasValue) {
            hashAlgorithm.TransformBlock(associatedData.Value.Array, associatedData.Value.Offset, associatedData.Value.Count, associatedData.Value.Array, associatedData.Value.Offset);
        }

        // The length is hashed as 8 big-endian bytes, so absent data (-1, all FF bytes) and empty
        // data (0) produce different tags. For example, 5 bytes of associated data add 00 00 00 00
        // 00 00 00 05.
        var lengthBytes = BitConverter.GetBytes(IPAddress.HostToNetworkOrder((long)(associatedData.HasValue ? associatedData.GetValueOrDefault().Count : -1)));
        hashAlgorithm.TransformBlock(lengthBytes, 0, lengthBytes.Length, lengthBytes, 0);
    }

    private SymmetricAlgorithm CreateSymmetricAlgorithm()
    {
        var algorithm = AesFactory();
        algorithm.KeySize = this.key.Length * 8;
        algorithm.Key = this.key;
        // Encrypt and Decrypt both build the algorithm here, so the key, CBC mode and PKCS7
        // padding always match on both sides.
        algorithm.Mode = CipherMode.CBC;
        algorithm.Padding = PaddingMode.PKCS7;
        return algorithm;
    }

    private HashAlgorithm CreateHashAlgorithm()
    {
        // Authentication keys of up to 32 bytes, or any key when forceSha256 is set, use
        // HMAC-SHA256; longer keys use HMAC-SHA384.
        return this.authenticationKey.Length <= 32 || this.forceSha256 ? new HMACSHA256(this.authenticationKey) : new HMACSHA384(this.authenticationKey);
    }

    private readonly byte[] key;

    private readonly byte[] authenticationKey;

    private readonly bool supportsAssociatedData;

    private readonly bool forceSha256;
}
