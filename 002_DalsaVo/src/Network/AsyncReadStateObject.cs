/*
 * Groups a stream, completion event, exception slot and byte count for one asynchronous read.
 */
using System;
using System.Threading;
using System.Net.Sockets;

namespace DalsaVo.Network
{
    public class AsyncReadStateObject
    {
        public ManualResetEvent eventDone;
        public NetworkStream stream;
        public Exception exception;
        public int numberOfBytesRead;
    }
}
