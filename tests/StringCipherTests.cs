/*
 * Checks that StringCipher.Encrypt gives a different result on each call for the same text, and
 * that Decrypt restores each result to the exact original text, non-ASCII letters included.
 */
using Xunit;

public class StringCipherTests
{
	[Fact]
	public void EncryptedTextDecryptsWholeAndTwoEncryptionsDiffer()
	{
		string text = "{\"VersionNumber\":\"1.13.01\",\"name\":\"Robot ünicode\"}";
		string first = StringCipher.Encrypt(text);
		string second = StringCipher.Encrypt(text);
		Assert.NotEqual(first, second);
		Assert.Equal(text, StringCipher.Decrypt(first));
		Assert.Equal(text, StringCipher.Decrypt(second));
	}
}
