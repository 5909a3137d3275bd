/*
 * Sends and receives player sync frames over UDP to a server endpoint taken from Constants.
 * Creating the singleton component runs the constructor, which opens one shared static UdpClient,
 * connects it and starts a background thread that loops in ReceiveSyncData. SendSyncInput encodes
 * and frames outgoing SyncInput. IsValidMessage checks and unwraps incoming datagrams, which are
 * rebuilt as SyncInput and handed to UnityMainThread.StartReceiveSyncAction. CloseSocket stops the
 * loop, closes the client and drops queued receive actions.
 */
using DG.Tweening;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using EduGame;
using ProtoBuf.Meta;
using UnityEngine;
using Application = UnityEngine.Application;
using Random = System.Random;
using Thread = System.Threading.Thread;

public class SyncSocket : Singleton<SyncSocket>
{
    #region Variables

    /// <summary>
    /// Gates both sending and the receive loop; it is set true only after the constructor has
    /// connected.
    /// </summary>
    private static bool isConnectToServer = false;
    private static UdpClient client;
    private static UdpClient receiveClient;
    private static IPEndPoint endPoint;
    /// <summary>
    /// Two-byte trailer that ends every frame; IsValidMessage rejects a datagram whose last two
    /// bytes do not read back as this value.
    /// </summary>
    private const Int16 EOF = 0x2525;
    /// <summary>
    /// Stays -1 until the first client connects, then holds its port, so a recreated client binds
    /// the same local port.
    /// </summary>
    private static int _localPort
    {
        get;
        set;
    } = -1;

    #endregion

    #region Property

    /// <summary>
    /// True once Connect has set the default remote endpoint; for UDP this does not mean the server
    /// answered.
    /// </summary>
    public static bool IsClientConnected {
        get
        {
            return client != null && client.Client.Connected;
        }
    }

    #endregion

    #region UnityMethod

    public SyncSocket()
    {
        try
        {
            if (_localPort == -1)
            {
                client = new UdpClient();
            }
            else
            {
                client = new UdpClient(_localPort);
            }
            // Connect fixes the default remote, so Send below needs no endpoint.
            client.Connect(Constants.UDP_SOCKET_BASE, Constants.UDP_SOCKET_PORT);
            _localPort = ((IPEndPoint)client.Client.LocalEndPoint).Port;
            CustomLogger.LogErrorOfOther("Connect UDP: " + client.Client.Connected);
            
            // Background means the thread does not keep the process alive, and the flag is set
            // before Start so the loop's first check passes.
            t = new Thread(ReceiveSyncData);
            isConnectToServer = true;
            t.IsBackground = true;
            t.Start();
        }
        catch (Exception e)
        {
            // On failure isConnectToServer keeps its previous value, which starts as false, so
            // SendSyncInput then sends nothing.
            Debug.LogError("Error new sync socket: " + e.Message);
        }
    }

    #endregion
    
    #region Method

    public static void CloseSocket()
    {
        try
        {
            if (client != null)
            {
                CustomLogger.LogErrorOfOther("Close UDP Socket");
                // Cleared first so the receive loop stops on its next check: closing the client below ends its
                // blocked Receive (Thread.Abort, which stopped it under Unity, throws on .NET and skipped the close).
                isConnectToServer = false;
                lock (client)
                {
                    client.Close();
                    client.Dispose();
                    client = null;
                }
                t = null;
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Sync Close Error" + e.Message);
        }
        // Runs even when there was no client.
        UnityMainThread.Instance.DropReceiveSyncQueue();
    }

    static Thread t;
    /// <summary>
    /// Frame layout: a 4-byte length (BinaryWriter writes it little-endian), a type byte of 5, the
    /// protobuf payload, then EOF; a 20-byte payload becomes a 27-byte datagram.
    /// </summary>
    public static void SendSyncInput(SyncInput syncInput)
    {
        if (!isConnectToServer)
            return;

        using (var memoryStream = new MemoryStream())
        {
            byte[] protobuff = ProtobufUtils.Serialize(syncInput);
            memoryStream.Seek(0, SeekOrigin.Begin);
            BinaryWriter writer = new BinaryWriter(memoryStream);

            // 7 = 4 length bytes + 1 type byte + 2 trailer bytes.
            byte[] senddata0 = new byte[7 + protobuff.Length];
            writer.Write(Convert.ToInt32(protobuff.Length));
            writer.Write(Convert.ToByte(5));
            writer.Write(protobuff);
            writer.Write(EOF);

            // GetBuffer returns the stream's whole internal array, which can be longer than the
            // data written, so only the first 7 + payload bytes are copied.
            Buffer.BlockCopy(memoryStream.GetBuffer(), 0, senddata0, 0, senddata0.Length);
            writer.Flush();
            client.Send(senddata0, senddata0.Length);
        }

    }

    /// <summary>
    /// Runs on the background thread; Receive blocks, and any exception is logged while the loop
    /// continues as long as isConnectToServer is true.
    /// </summary>
    void ReceiveSyncData()
    {
        while (isConnectToServer)
        {
            try
            {
                byte[] receivedData;
                byte[] data = client.Receive(ref endPoint);
                if (IsValidMessage(data, out receivedData))
                {
                    try
                    {
                        // SyncInput's byte constructor swallows its own decode errors, so a bad
                        // payload yields a default SyncInput instead of reaching this catch.
                        SyncInput syncInputData = new SyncInput(receivedData);
                        HandleSyncInputData(syncInputData);
                    }
                    catch (Exception e)
                    {
                        Debug.Log("Error handle data: " + e.Message);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Error receive data: " + e.Message);
            }
        }
    }

    /// <summary>
    /// Only queues the action; the LobbyRoomManager update and the ReceiveSyncData notification
    /// happen when UnityMainThread runs it.
    /// </summary>
    void HandleSyncInputData(SyncInput syncInputData)
    {
        UnityMainThread.Instance.StartReceiveSyncAction(() =>
        {
            LobbyRoomManager.Instance.InitUserInMap(syncInputData);
            Singleton<EventManager>.Instance.Notify(EventName.ReceiveSyncData, syncInputData);
        });
    }

    /// <summary>
    /// Accepts only a datagram of exactly 7 + declared length bytes whose trailer equals EOF. For
    /// 27 bytes declaring 20, the trailer is read at offset 25 and bytes 5 to 24 become the
    /// payload. A buffer too short to read fails the read and is reported as invalid.
    /// </summary>
    static bool IsValidMessage(byte[] buffer, out byte[] payloadData)
    {
        try
        {
            using (MemoryStream ms = new MemoryStream(buffer))
            {
                ms.Seek(0, SeekOrigin.Begin);
                BinaryReader reader = new BinaryReader(ms);
    
                int lenth = reader.ReadInt32();
                if (buffer.Length != 4 + 1 + 2 + lenth)
                {
                    Debug.LogError("buffer wrong");
                    payloadData = null;
                    return false;
                }
                reader.ReadByte(); //type

                payloadData = new byte[lenth];
                // Jumps past the 4 length bytes, the type byte and the payload to the trailer.
                reader.BaseStream.Position = lenth + 5;
                //Convert Int16 to byte[]
                byte[] eofCheck = BitConverter.GetBytes(reader.ReadInt16());
                if (BitConverter.ToInt16(eofCheck, 0) != EOF)
                {
                    payloadData = null;
                    reader.Close();
                    return false;
                }
                else
                {
                    payloadData = new byte[lenth];
                    Buffer.BlockCopy(buffer, 5, payloadData, 0, lenth);
                    reader.Close();
                }
            }
            return true;
        }
        catch (Exception e)
        {
            Debug.LogError("Is valid msg err: "  + e.Message);
            payloadData = null;
            return false;
        }
    }

    #endregion
}
