/*
 * Sends and receives length-prefixed messages on a NetworkStream that the caller sets. Write
 * optionally encrypts, prefixes the total frame length, and writes the frame in one call. Read
 * reads the four-byte header, then exactly the remaining bytes, and decrypts them when a key is
 * set. Each read starts with BeginRead and waits on an event, so ReadTimeout bounds every wait.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DalsaVo.Network
{
    /// <summary>
    /// Framed messages over a socket stream: an Int32 little-endian length that counts its own four
    /// bytes, then the payload, AES-encrypted through ens when SecretKey is set. Never closes the
    /// stream.
    /// </summary>
    public class NetworkStreamBase
    {
        protected SecurityCode ens;

        public NetworkStream Stream { get; set; }

        public NetworkStreamBase()
        {
            ens = new SecurityCode();
        }

        public void Write(string text, int codePage)
        {
            Write(Encoding.GetEncoding(codePage).GetBytes(text));
        }

        public void Write(byte[] data)
        {
            byte[] payload = string.IsNullOrEmpty(ens.SecretKey) ? data : ens.Encrypt(data, 0, data.Length);
            byte[] frame = new byte[payload.Length + 4];
            // The prefix counts the whole frame; for example, a 10-byte payload gives 14, sent as
            // 0E 00 00 00 on a little-endian host.
            BitConverter.GetBytes(frame.Length).CopyTo(frame, 0);
            payload.CopyTo(frame, 4);
            Stream.Write(frame, 0, frame.Length);
        }

        /// <summary>
        /// Blocks for one frame, up to Stream.ReadTimeout for each read; data is null when the peer
        /// has closed the connection.
        /// </summary>
        public void Read(out byte[] data)
        {
            data = null;
            byte[] head = readFully(4);
            if (head == null)
                return;
            // The header value minus four is the payload length; a header value below 4 gives a
            // negative array size, which throws.
            byte[] payload = readFully(BitConverter.ToInt32(head, 0) - 4);
            if (payload == null)
                return;
            data = string.IsNullOrEmpty(ens.SecretKey) ? payload : ens.Decrypt(payload, 0, payload.Length);
        }

        public void Read(out string text, int codePage)
        {
            byte[] data;
            Read(out data);
            text = data == null ? null : Encoding.GetEncoding(codePage).GetString(data);
        }

        private byte[] readFully(int count)
        {
            byte[] buffer = new byte[count];
            for (int offset = 0; offset < count; )
            {
                AsyncReadStateObject state = new AsyncReadStateObject { eventDone = new ManualResetEvent(false), stream = Stream };
                Stream.BeginRead(buffer, offset, count - offset, readCallback, state);
                // NetworkStream's default ReadTimeout is Timeout.Infinite (-1), and with it
                // WaitOne waits without limit.
                if (!state.eventDone.WaitOne(Stream.ReadTimeout))
                    throw new IOException("读取网络数据超时");
                if (state.exception != null)
                    throw new IOException("读取网络数据失败", state.exception);
                // Zero bytes means the peer closed the connection; a close in the middle of a
                // frame also gives null, and the bytes already read are dropped.
                if (state.numberOfBytesRead == 0)
                    return null;
                offset += state.numberOfBytesRead;
            }
            return buffer;
        }

        private static void readCallback(IAsyncResult ar)
        {
            AsyncReadStateObject state = (AsyncReadStateObject)ar.AsyncState;
            try
            {
                // Runs on an I/O thread; an EndRead error is stored so the waiting thread rethrows
                // it wrapped in IOException.
                state.numberOfBytesRead = state.stream.EndRead(ar);
            }
            catch (Exception ex)
            {
                state.exception = ex;
            }
            state.eventDone.Set();
        }
    }
}
