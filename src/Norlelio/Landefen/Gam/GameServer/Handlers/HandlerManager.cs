using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using SslSocket;
using SslSocket.Handler;
using SslSocket.RequestDTO;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Norlelio.Landefen.Gam.GameServer.Handlers
{
    /// <summary>
    /// Dispatches socket notifications: one handler component per NotifyType, found through the
    /// EventMessageHandler attribute. The first GetInstance must run on the main thread (Login calls
    /// it once the main socket is up), since it creates the handlers' GameObject.
    /// </summary>
    public class HandlerManager
    {
        private static HandlerManager _instance;
        private static readonly object _lock = new object();

        private readonly GameObject _holder;
        private readonly Dictionary<NotifyType, BaseHandler> _handlers = new Dictionary<NotifyType, BaseHandler>();

        private HandlerManager()
        {
            _holder = new GameObject(nameof(HandlerManager));
            Object.DontDestroyOnLoad(_holder);
            foreach (var type in typeof(BaseHandler).Assembly.GetTypes())
            {
                if (type.IsAbstract || !typeof(BaseHandler).IsAssignableFrom(type)) continue;
                var attribute = type.GetCustomAttribute<EventMessageHandlerAttribute>();
                if (attribute == null) continue;
                _handlers[attribute.MessageType] = (BaseHandler)_holder.AddComponent(type);
            }
        }

        public static HandlerManager GetInstance()
        {
            lock (_lock)
            {
                // A destroyed holder (scene reset) is built again.
                if (_instance == null || _instance._holder == null)
                {
                    _instance = new HandlerManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Runs on the socket's thread; the handlers move their scene work to the main thread.
        /// </summary>
        public async Task HandleCommand(NotifyMessage message, BaseSocketClient client)
        {
            if (!_handlers.TryGetValue(message.Type, out var handler))
            {
                Debug.LogError("No handler for " + message.Type);
                return;
            }

            try
            {
                await handler.MainHandle(message, client);
            }
            catch (Exception e)
            {
                Debug.LogError("Handle " + message.Type + " error: " + e);
            }
        }
    }
}
