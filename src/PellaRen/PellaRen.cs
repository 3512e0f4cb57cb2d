/*
 * Wraps UDP for sending and receiving raw byte arrays. TIUdpSend sends each buffer to one fixed
 * endpoint, parsed from an IP string. TIUdpReceive listens on a port and gathers each datagram on
 * the async receive callback into a locked queue. Read hands that queue out by swapping two
 * queues. Init must run before Send or Read, and Shutdown closes the socket, which ends the
 * receive loop.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using UnityEngine;

namespace PellaRen {
    public class TIUdpSend {
        private IPAddress m_IpAddress;
        private IPEndPoint m_Endpoint;
        private UdpClient m_UdpClient;

        public void Init(string address, int port) {
            // IPAddress.Parse accepts only an IP literal and throws FormatException for anything
            // else, including host names.
            m_IpAddress = IPAddress.Parse(address);
            m_Endpoint = new IPEndPoint(m_IpAddress, port);

            // The client is neither bound nor connected; each Send names the endpoint itself.
            m_UdpClient = new UdpClient();
        }
        /// <summary>
        /// Calling this before Init or after Shutdown throws NullReferenceException, because the
        /// client is null.
        /// </summary>
        public int Send(byte[] buffer) { return m_UdpClient.Send(buffer, buffer.Length, m_Endpoint); }
        public void Shutdown() {
            if (m_UdpClient != null) {
                m_UdpClient.Close();
            }
            m_UdpClient = null;
            m_Endpoint = null;
            m_IpAddress = null;
        }
    }

    public class TIUdpReceive {
        private object thisLock = new object();
        /// <summary>
        /// The callback thread always appends to queue 0, while queue 1 holds the batch Read last
        /// returned.
        /// </summary>
        private Queue<TIIPPacket> m_PacketQueue0 = new Queue<TIIPPacket>();
        private Queue<TIIPPacket> m_PacketQueue1 = new Queue<TIIPPacket>();
        private IPEndPoint m_Endpoint;
        private UdpClient m_UdpClient;
        private AsyncCallback m_RecieveCallback;

        public void Init(int port) {
            m_Endpoint = new IPEndPoint(IPAddress.Any, port);
            m_UdpClient = new UdpClient(m_Endpoint);
            m_RecieveCallback = new AsyncCallback(ReceiveCallback);
            // Passing this as the state lets the static callback find the instance.
            m_UdpClient.BeginReceive(m_RecieveCallback, this);
        }

        private static void ReceiveCallback(IAsyncResult ar) {
            (ar.AsyncState as TIUdpReceive).InternalCallback(ar);
        }

        private void InternalCallback(IAsyncResult ar) {
            // Shutdown ends the pending receive: the client is then closed or already gone, and
            // nothing more is read.
            UdpClient client = m_UdpClient;
            if (client == null) return;
            IPEndPoint endpoint = null;
            byte[] bytes;
            // EndReceive fills endpoint with the sender's address.
            try { bytes = client.EndReceive(ar, ref endpoint); }
            catch (ObjectDisposedException) { return; }

            RecordPacket(endpoint, bytes);

            // callback gets called only once with each call to 
            // BeginReceive so we need to register again.
            client.BeginReceive(m_RecieveCallback, this);
        }

        private void RecordPacket(IPEndPoint endpoint, byte[] bytes) {
            lock (thisLock) {
                m_PacketQueue0.Enqueue(new TIIPPacket {
                    source = endpoint,
                    bytes = bytes
                });            
            }
        }

        public Queue<TIIPPacket> Read() {
            lock (thisLock) {
                // After the swap, queue 0 is the batch the caller got last time. It must be empty
                // before new packets arrive; otherwise old and new packets mix. For example, if 3
                // packets were returned and only 2 dequeued, the leftover triggers the error
                // below. The caller must therefore finish with a batch before calling Read again.
                Queue<TIIPPacket> tmp = m_PacketQueue0;
                m_PacketQueue0 = m_PacketQueue1;
                m_PacketQueue1 = tmp;

                if (m_PacketQueue0.Count != 0) {
                    Debug.LogError("Unserviced packets in the queue!");
                }

                return m_PacketQueue1;
            }
        }

        public void Shutdown() {
            // Close makes the pending EndReceive throw ObjectDisposedException, which
            // InternalCallback catches to stop re-arming.
            m_RecieveCallback = null;
            if (m_UdpClient != null) {
                m_UdpClient.Close();
            }
            m_UdpClient = null;
            m_Endpoint = null;
        }
    }
}
