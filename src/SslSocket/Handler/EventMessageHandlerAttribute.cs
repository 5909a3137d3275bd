/*
 * Tags a handler class with the NotifyType value it handles.
 */
using SslSocket.Service.Handler;
using System;

namespace SslSocket.Handler
{
    public class EventMessageHandlerAttribute : Attribute
    {
        public RequestDTO.NotifyType MessageType{ get; set; }
    }
}
