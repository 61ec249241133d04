// Stand-in for Byn WebRTC Video Chat's media types (Byn.Media: ICall, configs, call events, frames, UnityMediaHelper).
using System;
using System.Collections.Generic;
using Byn.Net;
using UnityEngine;

namespace Byn.Media
{
    public delegate void CallEventHandler(object sender, CallEventArgs e);

    /// <summary>
    /// Only these event types exist here; the library's enum has more, such as
    /// ConfigurationComplete.
    /// </summary>
    public enum CallEventType { CallAccepted, CallEnded, ConfigurationFailed, ConnectionFailed, FrameUpdate, ListeningFailed, Message, WaitForIncomingCall }

    public enum FramePixelFormat { ABGR }

    public interface ICall : IDisposable
    {
        event CallEventHandler CallEvent;
        void Configure(MediaConfig config);
        void Listen(string address);
        void Call(string address);
        void Send(string message);
        void Update();
    }

    public class NetworkConfig
    {
        public List<IceServer> IceServers { get; } = new List<IceServer>();
        public string SignalingUrl { get; set; }
        public bool IsConference { get; set; }
    }

    public class MediaConfig
    {
        public bool Audio { get; set; } = true;
        public bool Video { get; set; } = true;
        public int? IdealWidth { get; set; }
        public int? IdealHeight { get; set; }
        public int? MinWidth { get; set; }
        public int? MinHeight { get; set; }
        public int? MaxWidth { get; set; }
        public int? MaxHeight { get; set; }
        public int? IdealFrameRate { get; set; }
    }

    public class RawFrame
    {
        /// <summary>
        /// The buffer holds four bytes a pixel and is never written, so a 320x240 frame is 307,200
        /// bytes of blank image, where the library's frames carry the video.
        /// </summary>
        public RawFrame(int width, int height) { Width = width; Height = height; Buffer = new byte[width * height * 4]; }
        public byte[] Buffer { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
    }

    public class CallEventArgs : EventArgs
    {
        public CallEventArgs(CallEventType type) { Type = type; }
        public CallEventType Type { get; private set; }
    }

    public class CallAcceptedEventArgs : CallEventArgs
    {
        public CallAcceptedEventArgs(ConnectionId id) : base(CallEventType.CallAccepted) { ConnectionId = id; }
        public ConnectionId ConnectionId { get; private set; }
    }

    public class CallEndedEventArgs : CallEventArgs
    {
        public CallEndedEventArgs(ConnectionId id) : base(CallEventType.CallEnded) { ConnectionId = id; }
        public ConnectionId ConnectionId { get; private set; }
    }

    public class ErrorEventArgs : CallEventArgs
    {
        public ErrorEventArgs(CallEventType type, string message) : base(type) { ErrorMessage = message; }
        public string ErrorMessage { get; private set; }
    }

    public class MessageEventArgs : CallEventArgs
    {
        public MessageEventArgs(ConnectionId id, string content) : base(CallEventType.Message) { ConnectionId = id; Content = content; }
        public ConnectionId ConnectionId { get; private set; }
        public string Content { get; private set; }
    }

    public class FrameUpdateEventArgs : CallEventArgs
    {
        public FrameUpdateEventArgs(ConnectionId id, RawFrame frame) : base(CallEventType.FrameUpdate) { ConnectionId = id; Frame = frame; }
        public ConnectionId ConnectionId { get; private set; }
        public RawFrame Frame { get; private set; }
        public FramePixelFormat Format { get { return FramePixelFormat.ABGR; } }
    }

    public class UnityCallFactory
    {
        public static UnityCallFactory Instance { get; } = new UnityCallFactory();

        /// <summary>With a signaling address the call goes through that signaling server (RemoteCall); without one it meets the calls of this process.</summary>
        public ICall Create(NetworkConfig config = null)
        {
            config = config ?? new NetworkConfig();
            return config.SignalingUrl == null ? (ICall)new LocalCall(config) : new RemoteCall(config);
        }
    }

    public static class UnityMediaHelper
    {
        public static void UpdateTexture(ref Texture2D tex, RawFrame frame, FramePixelFormat format)
        {
            if (tex != null && (tex.width != frame.Width || tex.height != frame.Height)) { UnityEngine.Object.Destroy(tex); tex = null; }
            if (tex == null) tex = new Texture2D(frame.Width, frame.Height, TextureFormat.RGBA32, false);
            tex.LoadRawTextureData(frame.Buffer);
            tex.Apply();
        }
    }
}
