using System;
using System.Collections.Generic;
using System.Linq;
using DigitalIntercomLib;
using DigitalIntercomLib.Units;
using Pelledor.CSharpCommon;

namespace Pelledor.DigitalIntercomCSharpLib.ProductDigitalIntercom
{
    /// <summary>
    /// Handles the product's calls through its state: idle, an incoming call that rings, a call
    /// answered. The state decides what each call event does; StateChanged tells of every change.
    /// Init must give it the GUI before the first call.
    /// </summary>
    public class CallHandler
    {
        private const String RING_FILE_NAME = "ring.wav";
        /// <summary>
        /// Seconds the ring plays unless the call is answered or stopped first.
        /// </summary>
        private const int RING_DURATION = 30;

        private DigitalIntercomState state = new IdleState();
        private IDigitalIntercomGUI gui;
        private FilterRTSPClient rtspClient;

        public event CallStateChanged StateChanged;

        public CallHandler()
        {
            RtspServer = new RtspServer();
        }

        public DigitalIntercomState State
        {
            get { return state; }
            private set
            {
                DigitalIntercomState oldState = state;
                state = value;
                if (StateChanged != null)
                    StateChanged(oldState, value);
            }
        }

        /// <summary>
        /// The latest caller; the call in progress keeps its own in State.Caller.
        /// </summary>
        public Caller CurrentCaller { get; private set; }

        /// <summary>
        /// The product's own IP, the one its units are told to answer to.
        /// </summary>
        public String localIP
        {
            get { return Singleton<NetworkConfig>.Instance.IP; }
        }

        public RtspServer RtspServer { get; private set; }

        public void Init(IDigitalIntercomGUI gui)
        {
            this.gui = gui;
            rtspClient = new FilterRTSPClient(gui);
        }

        public void HandleIncomingCall(Caller caller)
        {
            CurrentCaller = caller;
            State.IncomingCall(this, caller.Unit);
        }

        /// <summary>
        /// The user answers the call that rings from the unit.
        /// </summary>
        public void AnswerCall(DigitalIntercomUnit unit)
        {
            State.AnswerCall(this, unit);
        }

        /// <summary>
        /// A stop from the unit (null when its IP has no unit in the lists): ends the call in
        /// progress, telling its unit how (type).
        /// </summary>
        public void StopCall(DigitalIntercomUnit unit, AnswerCallCommandType type)
        {
            State.Disconnect(this, unit, type);
        }

        /// <summary>
        /// The unit at ip answered a call this product made: its stream is played and the unit,
        /// found by its IP among the apartments' units, is shown.
        /// </summary>
        public void HandleOutgoingCallReply(String ip, String port, String stream, Dictionary<int, Apartment> apartments)
        {
            CurrentCaller = new Caller() { IP = ip, Unit = apartments.Values.SelectMany(a => a).FirstOrDefault(u => u.IP == ip) };
            AnsweredState answered = new AnsweredState() { Caller = CurrentCaller };
            rtspClient.PlayURL(ip, port, stream, answered.ScreenNum);
            gui.SetCaller(answered.ScreenNum, CurrentCaller.Unit);
            State = answered;
        }

        /// <summary>
        /// No call: an incoming call rings and its caller is shown.
        /// </summary>
        private class IdleState : DigitalIntercomState
        {
            public IdleState()
            {
                Busy = false;
            }

            public override void IncomingCall(CallHandler context, DigitalIntercomUnit unit)
            {
                IncomingCallState incoming = new IncomingCallState() { Caller = context.CurrentCaller };
                context.gui.Ring(RING_FILE_NAME, RING_DURATION);
                context.gui.SetCaller(incoming.ScreenNum, unit);
                context.State = incoming;
            }
        }

        /// <summary>
        /// A call in progress: other callers are refused (the base IncomingCall). A stop ends it
        /// unless it names a unit with another IP than the caller's; a stop from an IP that has no
        /// unit in the lists (null) ends it too.
        /// </summary>
        private class CallState : DigitalIntercomState
        {
            public override void Disconnect(CallHandler context, DigitalIntercomUnit unit, AnswerCallCommandType type)
            {
                if (unit != null && unit.IP != Caller.IP)
                    return;
                if (Caller.Unit != null)
                    Caller.Unit.SendAnswerCallCommand(context.localIP, type);
                context.gui.StopRing();
                context.rtspClient.StopURL(ScreenNum);
                context.State = new IdleState();
            }
        }

        /// <summary>
        /// The incoming call rings; answering it tells the caller, stops the ring and plays the
        /// caller's stream. A caller with no unit in the lists cannot be answered.
        /// </summary>
        private class IncomingCallState : CallState
        {
            public override void AnswerCall(CallHandler context, DigitalIntercomUnit unit)
            {
                if (unit == null || unit != Caller.Unit)
                    return;
                unit.SendAnswerCallCommand(context.localIP, AnswerCallCommandType.start);
                context.gui.StopRing();
                context.rtspClient.PlayUnit(unit, ScreenNum);
                context.State = new AnsweredState() { Caller = Caller };
            }
        }

        private class AnsweredState : CallState
        {
        }
    }
}
