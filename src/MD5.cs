using System.Text;

/// <summary>
/// MD5 digests of text, used to store names without the names themselves.
/// </summary>
public static class MD5
{
	/// <summary>
	/// The MD5 of the text's UTF-8 bytes as 32 lower-case hex digits.
	/// </summary>
	public static string Md5Sum(string text)
	{
		byte[] hash;
		using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
		{
			hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
		}
		StringBuilder builder = new StringBuilder(hash.Length * 2);
		for (int i = 0; i < hash.Length; i++)
		{
			builder.Append(hash[i].ToString("x2"));
		}
		return builder.ToString();
	}
}
