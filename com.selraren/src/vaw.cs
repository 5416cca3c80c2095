namespace com.selraren {

using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// Decoder of recorded calls. The RC4 key is the SHA-1 of the passphrase's UTF-8 bytes. A .rc4
/// file is the whole WAV recording XORed with the RC4 key stream; a .vaw file is the SHA-1 of the
/// plain WAV (20 bytes) followed by the WAV encrypted the same way.
/// </summary>
public class vaw {
    public enum vawErr { ok, noPassphrase, wrongPassphrase, fileError, eraseError }

    private const int shaSize = 20;
    private string passphrase;

    public vaw(string passphrase) {
        this.passphrase = passphrase;
    }

    /// <summary>
    /// Decrypts the whole source to destination.
    /// </summary>
    public vawErr rc4Decrypt(BinaryReader source, string destination) {
        if(string.IsNullOrEmpty(passphrase)) {
            return vawErr.noPassphrase;
        }
        try {
            using(FileStream dest = new FileStream(destination, FileMode.Create)) {
                decrypt(source, dest, long.MaxValue, null);
            }
        } catch {
            return vawErr.fileError;
        }
        return vawErr.ok;
    }

    /// <summary>
    /// Reads the stored hash, decrypts the rest (inputSize - 20 bytes) to destination and gives the
    /// hash of what was written back as newSha. Where it differs from the stored one the
    /// destination is removed.
    /// </summary>
    public vawErr vawDecrypt(BinaryReader source, string destination, long inputSize, out byte[] newSha) {
        newSha = null;
        if(string.IsNullOrEmpty(passphrase)) {
            return vawErr.noPassphrase;
        }
        if(inputSize < shaSize) {
            return vawErr.fileError;
        }
        try {
            byte[] storedSha = source.ReadBytes(shaSize);
            using(SHA1 sha = SHA1.Create()) {
                using(FileStream dest = new FileStream(destination, FileMode.Create)) {
                    decrypt(source, dest, inputSize - shaSize, sha);
                }
                sha.TransformFinalBlock(new byte[0], 0, 0);
                newSha = sha.Hash;
            }
            if(!storedSha.SequenceEqual(newSha)) {
                File.Delete(destination);
                return vawErr.wrongPassphrase;
            }
        } catch {
            return vawErr.fileError;
        }
        return vawErr.ok;
    }

    /// <summary>
    /// XORs up to size bytes of source with the key stream into dest, hashing what is written when
    /// sha is given.
    /// </summary>
    private void decrypt(BinaryReader source, Stream dest, long size, HashAlgorithm sha) {
        byte[] s = keySchedule();
        byte[] buffer = new byte[4096];
        int i = 0;
        int j = 0;
        int read;
        while(size > 0 && (read = source.Read(buffer, 0, (int)Math.Min(buffer.Length, size))) > 0) {
            for(int n = 0; n < read; ++n) {
                i = (i + 1) & 0xff;
                j = (j + s[i]) & 0xff;
                byte t = s[i];
                s[i] = s[j];
                s[j] = t;
                buffer[n] ^= s[(s[i] + s[j]) & 0xff];
            }
            dest.Write(buffer, 0, read);
            if(sha != null) {
                sha.TransformBlock(buffer, 0, read, buffer, 0);
            }
            size -= read;
        }
    }

    private byte[] keySchedule() {
        byte[] key;
        using(SHA1 sha = SHA1.Create()) {
            key = sha.ComputeHash(Encoding.UTF8.GetBytes(passphrase));
        }
        byte[] s = new byte[256];
        for(int i = 0; i < 256; ++i) {
            s[i] = (byte)i;
        }
        for(int i = 0, j = 0; i < 256; ++i) {
            j = (j + s[i] + key[i % key.Length]) & 0xff;
            byte t = s[i];
            s[i] = s[j];
            s[j] = t;
        }
        return s;
    }
}
}
