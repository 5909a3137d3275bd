// The TLS sockets' envelope and framing (src/SslSocket/Common, BaseSocketClient), which every socket job rests on.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using EduGame.APIDataType;
using Newtonsoft.Json;
using SslSocket;
using SslSocket.Common;
using SslSocket.RequestDTO;
using UnityEngine;
using Xunit;

public class SocketFrameTests
{
    sealed class Client : BaseSocketClient
    {
        public Client() : base(null, "127.0.0.1", 1) { }
        public void Receive(byte[] buffer) => OnReceived(buffer, 0, buffer.Length);
    }

    /// <summary>
    /// A frame is the body's length as a 4-byte int from BitConverter, in the machine's byte order,
    /// followed by the UTF-8 JSON body. A 30-byte body gives a 34-byte frame.
    /// </summary>
    static byte[] Frame(object notify)
    {
        var body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(notify));
        return BitConverter.GetBytes(body.Length).Concat(body).ToArray();
    }

    [Fact]
    public void A_request_is_a_JSON_envelope_whose_data_is_the_payload_JSON()
    {
        var message = MessageConverter.ParseGameMessageRequest(MessageType.R_COMMON_IDENTIFY_CONNECT,
            new IdentifyRequest { SecretKey = "k", MapId = "map-1" });
        // Converts the message to bytes, then parses them back as a GameMessage to read the
        // envelope as it would be sent.
        var sent = JsonConvert.DeserializeObject<GameMessage>(Encoding.UTF8.GetString(MessageConverter.ConvertDataBeforeSendServer(message)));

        Assert.Equal(MessageType.R_COMMON_IDENTIFY_CONNECT, sent.Type);
        Assert.Equal("k", SocketCommon.ParseObjectSocket<IdentifyRequest>(sent.Data).SecretKey);
        // A payload that is not a GameMessage makes the converter throw exactly Exception, since
        // Assert.Throws does not accept a subclass.
        Assert.Throws<Exception>(() => MessageConverter.ConvertDataBeforeSendServer(new IdentifyRequest()));
    }

    [Fact]
    public void Each_frame_of_one_receive_reaches_its_handler_in_order()
    {
        // Resetting the engine and seeding UserInfo and an empty UserInGames gives the join
        // handler a known state. Resetting again at the end keeps these singletons from reaching
        // other tests.
        Engine.Reset();
        Singleton<Config>.Instance.UserInfo = new UserInfo { id = "me" };
        Singleton<SocketDataManager>.Instance.UserInGames = new ConcurrentDictionary<string, UserInGame>();
        object Join(string id, string name) => new NotifyMessage
        {
            Type = NotifyType.N_COMMON_JOIN_MAP,
            Data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { UserId = id, DisplayName = name })),
        };

        // Three frames arrive in one buffer. The second join for u1 overwrites the first, so
        // finding "Lan" proves the frames were handled in order.
        new Client().Receive(Frame(Join("u1", "Minh")).Concat(Frame(Join("u1", "Lan"))).Concat(Frame(Join("u2", "Hoa"))).ToArray());

        var users = Singleton<SocketDataManager>.Instance.UserInGames;
        Assert.Equal("Lan", users["u1"].DisplayName);
        Assert.Equal("Hoa", users["u2"].DisplayName);
        Engine.Reset();
    }

    [Fact]
    public void A_frame_split_across_two_receives_reaches_its_handler()
    {
        Engine.Reset();
        Singleton<Config>.Instance.UserInfo = new UserInfo { id = "me" };
        Singleton<SocketDataManager>.Instance.UserInGames = new ConcurrentDictionary<string, UserInGame>();
        var frame = Frame(new NotifyMessage
        {
            Type = NotifyType.N_COMMON_JOIN_MAP,
            Data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { UserId = "u1", DisplayName = "Minh" })),
        });

        var client = new Client();
        // The first 10 bytes are the 4-byte length and 6 bytes of body, so no message is complete.
        // The handler can only run once the second receive supplies the rest.
        client.Receive(frame.Take(10).ToArray());
        client.Receive(frame.Skip(10).ToArray());

        Assert.Equal("Minh", Singleton<SocketDataManager>.Instance.UserInGames["u1"].DisplayName);
        Engine.Reset();
    }
}
