/*
 * Hashes a file's contents with MD5 or SHA-256 and returns the digest as uppercase hexadecimal.
 * The result is an empty string when the file is missing, when opening or reading it fails, or
 * when any other exception occurs. ComputeHashByFilename dispatches on the requested algorithm and
 * defaults to SHA-256, so callers cannot tell a failure from an unsupported algorithm.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace DraroVia.ELBEVELUtilities;

public class ELBEVELUtilCryptography
{
    /// <summary>
    /// Any enum value other than MD5 or SHA256 falls through to the empty result.
    /// </summary>
    public static string ComputeHashByFilename(string filename,
        ETESCryptographyType cryptographyType = ETESCryptographyType.SHA256)
    {
        switch (cryptographyType)
        {
            case ETESCryptographyType.MD5: return ComputeHashMD5ByFilename(filename);
            case ETESCryptographyType.SHA256: return ComputeHashSHA256ByFilename(filename);
        }

        return string.Empty;
    }

    public static string ComputeHashMD5ByFilename(string filename)
    {
        if (!File.Exists(filename)) return string.Empty;

        try
        {
            using (var md5 = MD5.Create())
            {
                var fileInfo = new FileInfo(filename);
                using (var hashFile = fileInfo.Open(FileMode.Open, FileAccess.Read))
                {
                    var hashValue = md5.ComputeHash(hashFile);

                    var sb = new System.Text.StringBuilder();
                    // Each byte becomes two uppercase hex digits, so MD5 gives 32 characters and
                    // SHA-256 gives 64; byte 0x0A appends "0A".
                    for (var i = 0; i < hashValue.Length; i++) sb.Append(hashValue[i].ToString("X2"));

                    hashFile.Close();

                    return sb.ToString();
                }
            }
        }
        catch (IOException)
        {
            // IO errors, permission errors and any other exception all collapse into the same
            // empty string.
            return string.Empty;
        }
        catch (UnauthorizedAccessException)
        {
            return string.Empty;
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }

    public static string ComputeHashSHA256ByFilename(string filename)
    {
        if (!File.Exists(filename)) return string.Empty;

        try
        {
            using (var sha256 = SHA256.Create())
            {
                var fileInfo = new FileInfo(filename);
                // FileShare.Read lets other processes read the file while it is being hashed but
                // not write to it.
                using (var fileStream = fileInfo.Open(FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    var hashValue = sha256.ComputeHash(fileStream);

                    var sb = new System.Text.StringBuilder();
                    for (var i = 0; i < hashValue.Length; i++) sb.Append(hashValue[i].ToString("X2"));

                    return sb.ToString();
                }
            }
        }
        catch (IOException)
        {
            return string.Empty;
        }
        catch (UnauthorizedAccessException)
        {
            return string.Empty;
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }
}
