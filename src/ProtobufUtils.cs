/*
 * Thin protobuf-net helpers that encode and decode through a MemoryStream.
 */
using System.IO;
using MessagePack;
using ProtoBuf;
using UnityEngine;

public class ProtobufUtils
{
    public static T Deserialize<T>(byte[] buffer)
    {
        using (MemoryStream ms = new MemoryStream(buffer))
        {
            return Serializer.Deserialize<T>(ms);
        }
    }
    public static byte[] Serialize<T>(T obj)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            ms.Seek(0, SeekOrigin.Begin);
            Serializer.Serialize(ms, obj);
            // ToArray returns only the written bytes, not the stream's whole internal buffer.
            return ms.ToArray();
        }
    }
}
