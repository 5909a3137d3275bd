/*
 * Defines the base for socket notification handlers: MainHandle calls OnBeforeHandle, awaits the
 * subclass's Handle, and calls OnAfterHandle only when Handle returns true. Both hooks are empty
 * by default.
 */
using Cysharp.Threading.Tasks;
using SslSocket.RequestDTO;
using SslSocket.ResponseDTO;
using SslSocket.Service.Handler;
using SslSocket.Services;
using System.Threading.Tasks;
using UnityEngine;

namespace SslSocket.Handler
{
    public abstract class BaseHandler : MonoBehaviour, System.IDisposable
    {
        public async Task MainHandle(NotifyMessage message, BaseSocketClient session)
        {
            OnBeforeHandle(message, session);
            if (await Handle(message, session))
            {
                OnAfterHandle(message, session);
            }
        }

        public abstract Task<bool> Handle(NotifyMessage message, BaseSocketClient session);

        public virtual void OnBeforeHandle(NotifyMessage message, BaseSocketClient session) { }
        public virtual void OnAfterHandle(NotifyMessage message, BaseSocketClient session) { }
        /// <summary>
        /// Only suppresses finalization; it releases nothing and does not destroy the component.
        /// </summary>
        public void Dispose() => System.GC.SuppressFinalize(this);
    }
}
