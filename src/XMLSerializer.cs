/*
 * Turns objects into XML text encoded as ISO-8859-1 and back, and stores that text on disk through
 * StringCipher and a BinaryWriter. Strings here hold one char per byte, which matches ISO-8859-1
 * exactly for code points 0 to 255. Serialize and deserialize failures are printed and returned as
 * null or default(T) rather than thrown.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Xml;
using System.Xml.Schema;
using System.Runtime.Serialization.Formatters.Binary;

public class XMLSerializer
{
    public static MemoryStream SerializeObject(object obj)
    {
        try
        {
            UnityEngine.Debug.Log("OBJECT: " + obj);
            MemoryStream memoryStream = new MemoryStream();
            XmlSerializer serializer = new XmlSerializer(obj.GetType());
            // ISO-8859-1 writes one byte per character, which ByteArrayToString maps straight back
            // to chars.
            XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.GetEncoding("ISO-8859-1"));
            serializer.Serialize(xmlTextWriter, obj);
            memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
            return memoryStream;
        }
        catch (Exception exception)
        {
            Console.WriteLine(exception);
            return null;
        }
    }

    /// <summary>
    /// A failed serialization gives null here, so ToArray throws NullReferenceException.
    /// </summary>
    public static string SerializeObjectToString(object obj)
    {
        var memoryStream = SerializeObject(obj);
        return ByteArrayToString(memoryStream.ToArray());
    }

    public static T DeserializeObject<T>(string xml)
    {
        try
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            MemoryStream memoryStream = new MemoryStream(StringToByteArray(xml));
            var readerSettings = new XmlReaderSettings();
            // DTDs are refused and no resolver is set, so input containing a DOCTYPE fails and
            // yields default(T).
            readerSettings.DtdProcessing = DtdProcessing.Prohibit;
            readerSettings.XmlResolver = null;
            return (T)serializer.Deserialize(XmlReader.Create(memoryStream, readerSettings));
        }
        catch (Exception exception)
        {
            Console.WriteLine(exception);
            return default(T);
        }
    }

    /// <summary>
    /// Each char keeps only its low 8 bits, so only code points 0 to 255 come back unchanged.
    /// </summary>
    public static byte[] StringToByteArray(String s)
    {
        byte[] retval = new byte[s.Length];
        for (var i=0; i<s.Length; i++)
            retval[i] = (byte)s[i];
        return retval;
    }

    public static  string ByteArrayToString(byte[] b)
    {
        string retval = string.Empty;
        for (var i=0; i<b.Length; i++)
            retval = retval + (char)b[i];
        return retval;
    }

    public static void StoreToDisk(string path, MemoryStream memoryStream)
    {
        FileStream fileStream;

        // Both branches leave an empty file at path.
        if (!File.Exists(path))
            fileStream = File.Create(path);
        else
            fileStream = new FileStream(path, FileMode.Create);

        BinaryWriter bw = new BinaryWriter(fileStream);
        // BinaryWriter.Write(string) adds a length prefix, which ReadString in LoadFromDisk reads
        // back.
        bw.Write(StringCipher.Encrypt(ByteArrayToString(memoryStream.ToArray())));

        fileStream.Close();
    }

    /// <summary>
    /// Throws if the file is missing; a payload that fails to deserialize gives default(T).
    /// </summary>
    public static T LoadFromDisk<T>(string path)
    {
        FileStream fileStream = new FileStream(path, FileMode.Open);
        BinaryReader br = new BinaryReader(fileStream);
        var decrypted = StringCipher.Decrypt(br.ReadString());
        T retVal = DeserializeObject<T>(decrypted);
        fileStream.Close();
        return retVal;
    }
}
