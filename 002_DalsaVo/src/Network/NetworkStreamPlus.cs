/*
 * Wraps a NetworkStream and stores a secret key on the inherited ens member; disposing, directly
 * or through the finalizer, calls SecurityClose on ens when it is set.
 */
using System;
using System.Net.Sockets;

namespace DalsaVo.Network
{
    /// <summary>
    /// 实例化流每次都要传key
    /// </summary>
    public class NetworkStreamPlus : NetworkStreamBase, IDisposable
    {
        public NetworkStreamPlus(NetworkStream netStream,string secretKey="SECRET_KEY_PLACEHOLDER")
        {
            this.Stream = netStream;
            this.ens.SecretKey = secretKey;
        }
        public  void Dispose()
        {
            if (ens != null)
                ens.SecurityClose();

            // This keeps the finalizer from repeating the close after an explicit Dispose.
            System.GC.SuppressFinalize(this);
        }

        ~NetworkStreamPlus()
        {
            Dispose();
        }
    }
}
