// stand-in for the game's server
using Byn.Media;
using Byn.Net;

namespace GameServer
{
    /// <summary>
    /// A bot seat's side of a video chat, run as the client runs its own (WebRTC): a call through the WebRTC stand-in that
    /// listens at the address and calls there when the address is taken. It ends with the call.
    /// </summary>
    public sealed class VideoPeer
    {
        readonly ICall _call = UnityCallFactory.Instance.Create(new NetworkConfig());
        readonly string _address;
        public readonly Table Table;
        public readonly Seat Seat;
        /// <summary>When a watching bot lets go of its target; null for a bot that answers.</summary>
        public double? LetGoAt;
        public bool Connected { get; private set; }
        public bool Ended { get; private set; }

        public VideoPeer(Table table, Seat seat, string address, bool video)
        {
            Table = table;
            Seat = seat;
            _address = address;
            _call.CallEvent += OnCallEvent;
            _call.Configure(new MediaConfig { Audio = false, Video = video, IdealWidth = 320, IdealHeight = 240, IdealFrameRate = 10 });
            _call.Listen(address);
        }

        void OnCallEvent(object sender, CallEventArgs e)
        {
            if (e.Type == CallEventType.ListeningFailed)
                _call.Call(_address);
            else if (e.Type == CallEventType.CallAccepted)
                Connected = true;
            else if (e.Type == CallEventType.CallEnded || e.Type == CallEventType.ConnectionFailed)
                Stop();
        }

        public void Update()
        {
            if (!Ended)
                _call.Update();
        }

        public void Stop()
        {
            Ended = true;
            _call.Dispose();
        }
    }
}
