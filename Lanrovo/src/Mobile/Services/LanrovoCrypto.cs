/*
 * Encrypts and decrypts strings with AES and RSA, and turns a base64 XML blob into RSA key
 * parameters. Encrypt/Decrypt and AesEncrypt/AesDecrypt each run text through a CryptoStream over
 * a MemoryStream and exchange ciphertext as base64, with the second pair checking its arguments
 * first. RsaEncrypt and RsaDecrypt carry text as UTF-16 bytes under OAEP padding, with the key
 * size taken from the app-wide RSA key size setting. GetRsaPublicKey yields parameters that
 * RsaEncrypt can import.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Lanrovo.Mobile;
using Lanrovo.Mobile.Services;

namespace Lanrovo.Mobile.Services
{
    /// <summary>
    /// Keeps no fields; every method creates and disposes its own Aes or RSA object per call.
    /// </summary>
    public class LanrovoCrypto : ILanrovoCrypto
    {
        public LanrovoCrypto()
        {
            // Default constructor
        }

        public string Encrypt(string content, byte[] Key, byte[] IV)
        {
            using (Aes aes = Aes.Create()!)
            {
                // PKCS7 always pads: 5 bytes of text become one 16-byte block, and exactly 16
                // bytes become two.
                aes.Padding = PaddingMode.PKCS7;

                string? encrypted = null;
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cryptoStream = new CryptoStream(ms, aes.CreateEncryptor(Key, IV), CryptoStreamMode.Write))
                    using (StreamWriter writer = new StreamWriter(cryptoStream))
                    {
                        writer.Write(content);
                    }
                    // Runs only after the writer and CryptoStream are disposed, since closing them
                    // writes the final padded block into ms.
                    encrypted = Convert.ToBase64String(ms.ToArray());
                }
                return encrypted;
            }
        }

        /// <summary>
        /// Inverse of Encrypt: base64-decodes, decrypts and reads the whole text back; a key or IV
        /// other than those used to encrypt normally fails on padding with a
        /// CryptographicException.
        /// </summary>
        public string Decrypt(string encryptedContent, byte[] Key, byte[] IV)
        {
            using (Aes aes = Aes.Create()!)
            {
                aes.Padding = PaddingMode.PKCS7;

                // Throws FormatException when the input is not valid base64.
                byte[] cipherText = Convert.FromBase64String(encryptedContent);
                string? plainText = null;
                using (MemoryStream ms = new MemoryStream(cipherText))
                using (CryptoStream cryptoStream = new CryptoStream(ms, aes.CreateDecryptor(Key, IV), CryptoStreamMode.Read))
                using (StreamReader reader = new StreamReader(cryptoStream))
                {
                    plainText = reader.ReadToEnd();
                }
                return plainText;
            }
        }

        /// <summary>
        /// Rejects null or empty text, key or IV with ArgumentNullException, then encrypts the
        /// UTF-8 bytes of the text and returns base64.
        /// </summary>
        public string AesEncrypt(string stringToEncrypt, byte[] key, byte[] iv)
        {
            if (stringToEncrypt == null || stringToEncrypt.Length <= 0)
                throw new ArgumentNullException("plainText");
            if (key == null || key.Length == 0)
                throw new ArgumentNullException("Key");
            if (iv == null || iv.Length == 0)
                throw new ArgumentNullException("IV");

            byte[] encrypted;
            using (Aes aesAlg = Aes.Create()!)
            {
                if (aesAlg != null)
                {
                    aesAlg.Key = key;
                    aesAlg.IV = iv;
                    var encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

                    using (MemoryStream msEncrypt = new MemoryStream())
                    {
                        using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                        {
                            var clearBytes = System.Text.Encoding.UTF8.GetBytes(stringToEncrypt!);
                            csEncrypt.Write(clearBytes, 0, clearBytes.Length);
                            // Writes the padded last block before ToArray; without it the
                            // ciphertext would be cut short and AesDecrypt would fail.
                            csEncrypt.FlushFinalBlock();
                            encrypted = msEncrypt.ToArray();
                        }
                    }
                }
                else
                {
                    throw new InvalidOperationException("Aes.Create() returned null. Aes algorithm is not supported.");
                }
            }
            return Convert.ToBase64String(encrypted);
        }

        /// <summary>
        /// Same argument checks as AesEncrypt; decodes the base64, decrypts with the given key and
        /// IV and reads the plaintext with a StreamReader.
        /// </summary>
        public string AesDecrypt(string stringToDecrypt, byte[] key, byte[] iv)
        {
            if (stringToDecrypt == null || stringToDecrypt.Length <= 0)
                throw new ArgumentNullException("cipherText");
            if (key == null || key.Length == 0)
                throw new ArgumentNullException("Key");
            if (iv == null || iv.Length == 0)
                throw new ArgumentNullException("IV");

            string? plaintext = null;
            using (Aes aesAlg = Aes.Create()!)
            {
                if (aesAlg == null)
                {
                    throw new CryptographicException("Failed to create Aes object.");
                }

                aesAlg.Key = key;
                aesAlg.IV = iv;

                var decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);
                using (MemoryStream msDecrypt = new MemoryStream(Convert.FromBase64String(stringToDecrypt)))
                {
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                        {
                            plaintext = srDecrypt.ReadToEnd();
                        }
                    }
                }
            }
            return plaintext;
        }

        /// <summary>
        /// Imports the caller's key over the freshly generated one, encodes the text as UTF-16 and
        /// encrypts with OAEP padding; with OAEP over SHA-1 a 2048-bit key takes at most 214 bytes,
        /// so 107 characters, and longer text throws CryptographicException.
        /// </summary>
        public string RsaEncrypt(string stringToEncrypt, RSAParameters publicKey)
        {
            using (RSACryptoServiceProvider RSAEncryptionProvider = new RSACryptoServiceProvider(MobileApp.Instance.Settings.RsaKeySize))
            {
                RSAEncryptionProvider.ImportParameters(publicKey);
                var dataToEncrypt = Encoding.Unicode.GetBytes(stringToEncrypt);
                var encryptedData = RSAEncryptionProvider.Encrypt(dataToEncrypt, true);
                var base64Encrypted = Convert.ToBase64String(encryptedData);

                return base64Encrypted;
            }
        }

        /// <summary>
        /// Needs the private parameters, not just modulus and exponent, to decrypt; decoding as
        /// UTF-16 matches RsaEncrypt, so bytes encrypted from another encoding come back garbled.
        /// </summary>
        public string RsaDecrypt(string stringToDecrypt, RSAParameters privateKey)
        {
            using (RSACryptoServiceProvider RSADecryptionProvider = new RSACryptoServiceProvider(MobileApp.Instance.Settings.RsaKeySize))
            {
                RSADecryptionProvider.ImportParameters(privateKey);
                var encryptedBytes = Convert.FromBase64String(stringToDecrypt);
                var decryptedBytes = RSADecryptionProvider.Decrypt(encryptedBytes, true);
                var decryptedString = Encoding.Unicode.GetString(decryptedBytes);

                return decryptedString;
            }
        }

        /// <summary>
        /// Expects base64 of UTF-16 XML written by XmlSerializer for RSAParameters; DTDs are
        /// prohibited and no resolver is set, so the reader fetches no external content.
        /// </summary>
        public RSAParameters GetRsaPublicKey(string base64EncodedXMLKey)
        {
            var decodedKey = Convert.FromBase64String(base64EncodedXMLKey);
            RSAParameters publicKey;

            using (StringReader stringReader = new StringReader(Encoding.Unicode.GetString(decodedKey)))
            using (XmlReader xmlReader = XmlReader.Create(stringReader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                var serializer = new XmlSerializer(typeof(RSAParameters));
                publicKey = (RSAParameters)serializer.Deserialize(xmlReader)!;
            }
            return publicKey;
        }
    }
}
