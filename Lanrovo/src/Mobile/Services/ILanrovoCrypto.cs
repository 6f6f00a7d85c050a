/*
 * Encrypts and decrypts strings with AES under a caller-supplied key and IV, or with RSA using
 * RSAParameters. A public key can also be read from Base64-encoded XML. The older Encrypt and
 * Decrypt are marked obsolete, so calls to them raise compiler warnings.
 */
using System.Security.Cryptography;

namespace Lanrovo.Mobile.Services
{
    public interface ILanrovoCrypto
    {
        [System.Obsolete("Encrypt is deprecated and not secure. Please use AesEncrypt or RsaDecrypt instead.")]
        string Encrypt(string content, byte[] Key, byte[] IV);

        [System.Obsolete("Decrypt is deprecated and not secure. Please use AesDecrypt or RsaDecrypt instead.")]
        string Decrypt(string encryptedContent, byte[] Key, byte[] IV);

        string AesEncrypt(string stringToEncrypt, byte[] key, byte[] iv);

        string AesDecrypt(string stringToDecrypt, byte[] key, byte[] iv);

        /// <summary>
        /// RSA pairs a public key for encryption with the matching private key for decryption;
        /// GetRsaPublicKey builds the public key.
        /// </summary>
        string RsaEncrypt(string stringToEncrypt, RSAParameters publicKey);

        string RsaDecrypt(string stringToDecrypt, RSAParameters privateKey);

        RSAParameters GetRsaPublicKey(string base64EncodedXMLKey);
    }
}
