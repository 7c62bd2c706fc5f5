/*
 * Computes MD5 hashes of files and creates detached CMS/PKCS#7 signatures for them. SignFile reads
 * the whole file through GetSignature, which signs the bytes with the certificate and returns the
 * encoded CMS message. SignFile then writes that message to a separate signature file, by default
 * the data path with ".sig" appended.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.Utils.Extensions
{
  public static class CryptographyExtension
  {
      public static byte[] GetMD5(string file)
      {
          // The 1 MiB buffer lets the hash read the file in large blocks without loading all of it
          // into memory.
          using (var bs = new BufferedStream(File.OpenRead(file), 1048576)) {
              using (var md5 = MD5.Create()) {
                  return md5.ComputeHash(bs);
              }
          }
      }

      public static string GetMD5String(string file)
      {
          var md5File = GetMD5(file);
          StringBuilder result = new StringBuilder(md5File.Length * 2);
          foreach (byte b in md5File) {
              // "X2" gives two uppercase hex digits per byte, so the 16-byte MD5 becomes a
              // 32-character string.
              result.Append(b.ToString("X2"));
          }

          return result.ToString();
      }

      public static string GetSigFilePath(string filePath) {
          return filePath + ".sig";
      }

      /// <summary>
      /// Returns the path that was written, so callers using the default name know where the
      /// signature went.
      /// </summary>
      public static string SignFile(string filePath, X509Certificate2 certificate, bool overwrite = false) {
          string sigFile = GetSigFilePath(filePath);
          SignFile(filePath, certificate, sigFile, overwrite);
          return sigFile;
      }

      public static void SignFile(string filePath, X509Certificate2 certificate, string sigFile, bool overwrite = false) {
          if (string.IsNullOrEmpty(filePath)) throw new ArgumentNullException("filePath");
          if (certificate == null) throw new ArgumentNullException("certificate");
          if (string.IsNullOrEmpty(sigFile)) throw new ArgumentNullException("sigFile");

          // The signature is computed before any deletion, so if signing fails an existing
          // signature file stays in place.
          var signature = GetSignature(filePath, certificate);
          if (overwrite) {
              PathUtils.DeleteFile(sigFile);
          }
          // CreateNew throws if the file already exists, so without overwrite an existing
          // signature is never replaced.
          using (var fs = new FileStream(sigFile, FileMode.CreateNew)) {
              fs.Write(signature, 0, signature.Length);
          }
      }

      public static byte[] GetSignature(string filePath, X509Certificate2 certificate) {
          if (string.IsNullOrEmpty(filePath)) throw new ArgumentNullException("filePath");
          if (certificate == null) throw new ArgumentNullException("certificate");

          return GetSignature(File.ReadAllBytes(filePath), certificate);
      }
      public static byte[] GetSignature(byte[] data, X509Certificate2 certificate) {
          if (data == null) throw new ArgumentNullException("data");
          if (certificate == null) throw new ArgumentNullException("certificate");
          
          // With detached set to true, the encoded result holds only the signature and not the
          // data, so checking it needs the original file as well.
          var signedCms = new SignedCms(new ContentInfo(data), true);
          CmsSigner cmsSigner = new CmsSigner(certificate);
          // Passing false for silent allows the system to prompt the user if the private key
          // requires it.
          signedCms.ComputeSignature(cmsSigner, false);
          return signedCms.Encode();
      }
  }
}
