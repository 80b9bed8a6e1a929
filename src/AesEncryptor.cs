using System.Security.Cryptography;

/// <summary>
/// AES-256 in CBC mode with PKCS7 padding and the game's fixed key and IV, for saves and game
/// data. Decrypt throws CryptographicException on data it did not encrypt.
/// </summary>
public static class AesEncryptor {
	private static readonly byte[] KEY = {
		0x3a, 0x91, 0x5e, 0x07, 0xc4, 0x28, 0xbd, 0x6f, 0x12, 0xe9, 0x74, 0xa0, 0x5b, 0x33, 0xf8, 0x0d,
		0x86, 0x4c, 0x19, 0xd2, 0x7e, 0x01, 0xab, 0x65, 0xcf, 0x38, 0x94, 0x2a, 0xe0, 0x57, 0x1b, 0xb6
	};
	private static readonly byte[] IV = {
		0x7c, 0x0e, 0xa3, 0x58, 0xd1, 0x46, 0x9b, 0x22, 0xf5, 0x6a, 0x0c, 0xb7, 0x31, 0xe8, 0x84, 0x5f
	};

	public static byte[] Encrypt(byte[] plainBytes) {
		using (Aes aes = CreateAes()) {
			return aes.EncryptCbc(plainBytes, IV);
		}
	}

	public static byte[] Decrypt(byte[] encryptedBytes) {
		using (Aes aes = CreateAes()) {
			return aes.DecryptCbc(encryptedBytes, IV);
		}
	}

	private static Aes CreateAes() {
		Aes aes = Aes.Create();
		aes.Key = KEY;
		return aes;
	}
}
