/*
 * Protobuf contract for one player's sync state: name, movement axes, rotation as quaternion
 * parts, sprint and jump flags, and position. GetBytes encodes it with protobuf-net. The byte
 * constructor decodes into a temporary object and copies every field.
 */
using System;
using System.IO;
using ProtoBuf;
using UnityEngine;

[ProtoContract]
public class SyncInput
{
    /// <summary>
    /// Member numbers are the wire tags; both ends must use the same numbers, so renumbering breaks
    /// decoding.
    /// </summary>
    [ProtoMember(1)] public string PlayerName;
    [ProtoMember(2)] public float VerticalInput;
    [ProtoMember(3)] public float HorizontalInput;
    [ProtoMember(4)] public float RotationX;
    [ProtoMember(5)] public float RotationY;
    [ProtoMember(6)] public float RotationZ;
    [ProtoMember(7)] public float RotationW;
    [ProtoMember(8)] public bool SprintInput;
    [ProtoMember(9)] public bool JumpInput;
    [ProtoMember(10)] public float PositionX;
    [ProtoMember(11)] public float PositionY;
    [ProtoMember(12)] public float PositionZ;

    /// <summary>
    /// protobuf-net uses this parameterless constructor to build the temporary object in the byte
    /// constructor.
    /// </summary>
    public SyncInput() {}

    public byte[] GetBytes()
    {
        using (var memoryStream = new MemoryStream())
        {
            BinaryWriter writer = new BinaryWriter(memoryStream);
            writer.BaseStream.Seek(0, SeekOrigin.Begin);
            Serializer.Serialize(memoryStream, this);
            return memoryStream.ToArray();
        }
    }

    public SyncInput(byte[] bytes)
    {
        // Any decode error is swallowed, leaving the defaults: a null name, zeros and false.
        try
        {
            using (MemoryStream ms = new MemoryStream(bytes))
            {
                SyncInput temp = Serializer.Deserialize<SyncInput>(ms);
                PlayerName = temp.PlayerName;
                VerticalInput = temp.VerticalInput;
                HorizontalInput = temp.HorizontalInput;
                RotationX = temp.RotationX;
                RotationY = temp.RotationY;
                RotationZ = temp.RotationZ;
                RotationW = temp.RotationW;
                SprintInput = temp.SprintInput;
                JumpInput = temp.JumpInput;
                PositionX = temp.PositionX;
                PositionY = temp.PositionY;
                PositionZ = temp.PositionZ;
            }
        }
        catch (Exception)
        {
        }
    }
}
