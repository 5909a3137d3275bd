/*
 * Turns objects into bytes and back, using JSON text encoded as UTF-8 unless MessagePack is
 * requested. Outgoing traffic is built in two steps. ParseGameMessageRequest serializes a payload
 * into a GameMessage's Data, and ConvertDataBeforeSendServer then serializes that envelope itself.
 * Both steps use the JSON default, so the payload ends up as JSON bytes nested inside a JSON
 * envelope.
 */
using System;
using Newtonsoft.Json;
using SslSocket.RequestDTO;
using MessagePack;

namespace SslSocket.Common
{
    public class MessageConverter
    {
        public static byte[] Serialize(object data, SerializeType serializeType = SerializeType.JSON)
        {
            if (serializeType == SerializeType.MessagePack)
            {
                return MessagePackSerializer.Serialize(data);
            }
            else
            {
                return System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data));
            }
        }
        
        public static T Deserialize<T>(byte[] data, SerializeType serializeType = SerializeType.JSON)
        {
            if (serializeType == SerializeType.MessagePack)
            {
                return MessagePackSerializer.Deserialize<T>(data);
            }
            else
            {
                return JsonConvert.DeserializeObject<T>(System.Text.Encoding.UTF8.GetString(data));
            }
        }
        
        /// <summary>
        /// Anything other than a GameMessage, null included, throws instead of being sent.
        /// </summary>
        public static byte[] ConvertDataBeforeSendServer(object data)
        {
            if (data is GameMessage)
            {
                return Serialize(data);
            }
            else
            {
                throw new Exception("format object fail");
            }
        }
        
        public static GameMessage ParseGameMessageRequest(MessageType type = MessageType.R_None, object socketMessage = null)
        {
            GameMessage request = new GameMessage
            {
                Type = type,
                Data = Serialize(socketMessage),
            };
            return request;
        }
    }
}
