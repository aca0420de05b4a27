using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;

public static class Serializer
{
    public static byte[] Serialize<T>(T toSerialize)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (XmlDictionaryWriter writer = XmlDictionaryWriter.CreateBinaryWriter(stream))
            {
                new DataContractSerializer(typeof(T)).WriteObject(writer, toSerialize);
            }
            return stream.ToArray();
        }
    }

    public static T Deserialize<T>(byte[] serializedData)
    {
        using (XmlDictionaryReader reader = XmlDictionaryReader.CreateBinaryReader(serializedData, XmlDictionaryReaderQuotas.Max))
        {
            return (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
        }
    }

    public static byte[] SerializeXML<T>(T toSerialize)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            new XmlSerializer(typeof(T)).Serialize(stream, toSerialize);
            return stream.ToArray();
        }
    }

    public static T DeserializeXML<T>(byte[] serializedData)
    {
        using (MemoryStream stream = new MemoryStream(serializedData))
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }
    }
}
