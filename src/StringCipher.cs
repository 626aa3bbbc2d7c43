using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

// This constant is used to determine the keysize of the encryption algorithm in bits.
// We divide this by 8 within the code below to get the equivalent number of bytes.
// This constant is used to determine the keysize of the encryption algorithm.
public static class StringCipher
{
	/// <summary>
	/// Also used as the block size below, so salt, IV, key and cipher blocks are all 32 bytes.
	/// </summary>
	private const int Keysize = 256;
	private const int DerivationIterations = 1000;
	private const string PashPhrase = "PASSPHRASE_PLACEHOLDER";

	public static string Encrypt(string plainText)
	{
		// A fresh salt and IV on each call make the same text encrypt differently every time. Both
		// are stored in front of the cipher bytes so Decrypt can recover them.
		var saltStringBytes = Generate256BitsOfRandomEntropy();
		var ivStringBytes = Generate256BitsOfRandomEntropy();
		var plainTextBytes = Encoding.UTF8.GetBytes(plainText);

		var password = new Rfc2898DeriveBytes(PashPhrase, saltStringBytes, DerivationIterations);
		var keyBytes = password.GetBytes(Keysize / 8);
		using (var symmetricKey = new RijndaelManaged())
		{
			// A 256-bit block is a Rijndael setting outside AES. Output can only be read back with
			// the same block size, and the IV must match the 32-byte block.
			symmetricKey.BlockSize = Keysize;
			symmetricKey.Mode = CipherMode.CBC;
			symmetricKey.Padding = PaddingMode.PKCS7;
			using (var encryptor = symmetricKey.CreateEncryptor(keyBytes, ivStringBytes))
			{
				using (var memoryStream = new MemoryStream())
				{
					using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
					{
						cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
						// FlushFinalBlock writes the PKCS7 padding. Without it, the last block
						// never reaches memoryStream.
						cryptoStream.FlushFinalBlock();
						// Create the final bytes as a concatenation of the random salt bytes, the random iv bytes and the cipher bytes.
						var cipherTextBytes = saltStringBytes;
						// Output layout is 32 salt bytes, 32 IV bytes, then the cipher bytes,
						// Base64-encoded as a whole. Decrypt splits the input by exactly these
						// offsets.
						cipherTextBytes = cipherTextBytes.Concat(ivStringBytes).ToArray();
						cipherTextBytes = cipherTextBytes.Concat(memoryStream.ToArray()).ToArray();
						memoryStream.Close();
						cryptoStream.Close();
						return Convert.ToBase64String(cipherTextBytes);
					}
				}
			}
		}
	}

	public static string Decrypt(string cipherText)
	{
		try
		{
			var cipherTextBytesWithSaltAndIv = Convert.FromBase64String(cipherText);
			// Get the saltbytes by extracting the first 32 bytes from the supplied cipherText bytes.
			var saltStringBytes = cipherTextBytesWithSaltAndIv.Take(Keysize / 8).ToArray();
			// Get the IV bytes by extracting the next 32 bytes from the supplied cipherText bytes.
			var ivStringBytes = cipherTextBytesWithSaltAndIv.Skip(Keysize / 8).Take(Keysize / 8).ToArray();
			// Get the actual cipher text bytes by removing the first 64 bytes from the cipherText string.
			var cipherTextBytes = cipherTextBytesWithSaltAndIv.Skip((Keysize / 8) * 2).Take(cipherTextBytesWithSaltAndIv.Length - ((Keysize / 8) * 2)).ToArray();

			// The key is re-derived from the stored salt with the same passphrase and iteration
			// count. Changing either makes previously encrypted strings unreadable.
			var password = new Rfc2898DeriveBytes(PashPhrase, saltStringBytes, DerivationIterations);
			var keyBytes = password.GetBytes(Keysize / 8);
			using (var symmetricKey = new RijndaelManaged())
			{
				symmetricKey.BlockSize = Keysize;
				symmetricKey.Mode = CipherMode.CBC;
				symmetricKey.Padding = PaddingMode.PKCS7;
				using (var decryptor = symmetricKey.CreateDecryptor(keyBytes, ivStringBytes))
				{
					using (var memoryStream = new MemoryStream(cipherTextBytes))
					{
						using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
						{
							// Plaintext is never longer than the cipher bytes, so this buffer is
							// large enough. Only the bytes actually read are decoded.
							var plainTextBytes = new byte[cipherTextBytes.Length];
							int decryptedByteCount;

							decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length); 


							memoryStream.Close();
							cryptoStream.Close();
							return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
						}
					}
				}
			}
		}
		catch (FormatException fe)
		{
			// Only Base64 format errors are wrapped here. Other exceptions, such as padding errors
			// from altered input, pass through unchanged.
			var ex = new FormatException("Format Exception on decrypt", fe);
			throw ex;
		}
	}

	private static byte[] Generate256BitsOfRandomEntropy()
	{
		var randomBytes = new byte[Keysize / 8]; // 32 Bytes will give us 256 bits.
		var rngCsp = new RNGCryptoServiceProvider();
		// Fill the array with cryptographically secure random bytes.
		rngCsp.GetBytes(randomBytes);
		return randomBytes;
	}
}
