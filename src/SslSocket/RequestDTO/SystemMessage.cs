/*
 * System envelope; Data and Metadata are typed as object, so their content is not fixed by this
 * class.
 */
using System;
using MessagePack;

namespace SslSocket.RequestDTO
{
    [MessagePackObject]
    public class SystemMessage
    {
        [Key(0)]
        public Guid ServerId { get; set; }

        [Key(1)]
        public SystemMessageType Type { get; set; }

        [Key(2)]
        public object Data { get; set; }

        [Key(3)]
        public object Metadata { get; set; }
    }
}
