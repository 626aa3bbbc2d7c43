/*
 * Converts objects to BinaryFormatter bytes and back, through either a file or an in-memory array.
 * Every call makes its own formatter and disposes its stream before returning. The readers cast to
 * T, so a stored object of another type throws InvalidCastException.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public static class BynarySerializer
{
    public static void WriteToBinaryFile<T>(string filePath, T objectToWrite, bool append = false)
    {
        // Append writes a new serialized object after the existing file data; otherwise Create
        // truncates the file first.
        using (Stream stream = File.Open(filePath, append ? FileMode.Append : FileMode.Create))
        {
            var binaryFormatter = new BinaryFormatter();
            binaryFormatter.Serialize(stream, objectToWrite);
        }
    }

    public static byte[] WriteToBinaryArray<T>(T objectToWrite)
    {
        using (var memoryStream = new MemoryStream())
        {
            var binaryFormatter = new BinaryFormatter();
            binaryFormatter.Serialize(memoryStream, objectToWrite);
            return memoryStream.ToArray();
        }
    }

    public static T ReadFromBinaryFile<T>(string filePath)
    {
        // Only the first object in the file is read, so data appended later stays unread here.
        using (Stream stream = File.Open(filePath, FileMode.Open))
        {
            var binaryFormatter = new BinaryFormatter();
            return (T)binaryFormatter.Deserialize(stream);
        }
    }

    public static T ReadFromBinaryArray<T>(byte[] data)
    {
        using (var memoryStream = new MemoryStream(data))
        {
            var binaryFormatter = new BinaryFormatter();
            return (T)binaryFormatter.Deserialize(memoryStream);
        }
    }
}
