/*
 * Holds a packet's raw bytes together with the endpoint recorded as its source.
 */
using UnityEngine;
using System.Net;

namespace PellaRen {
    public class TIIPPacket {
        public IPEndPoint source;
        public byte[] bytes;
    }
}
