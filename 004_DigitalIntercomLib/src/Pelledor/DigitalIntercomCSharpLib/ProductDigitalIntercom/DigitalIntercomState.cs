using DigitalIntercomLib;
using DigitalIntercomLib.Units;

namespace Pelledor.DigitalIntercomCSharpLib.ProductDigitalIntercom
{
    /**
     * <summary>
     * Base class for digital intercom state.
     * </summary>
     */
    public class DigitalIntercomState
    {
        /**
         * <value>
         * A private field that defines the channel number in the video feed.
         * </value>
         */
        private int _screenNum;

        /**
         * <value>
         * Property that sets or gets the channel number in the video feed.
         * </value>
         */
        public int ScreenNum
        {
            get { return _screenNum; }
            set { _screenNum = value; }
        }

        /**
         * <value>
         * A private field that defines whether the device is busy.
         * </value>
         */
        private bool _busy;
        /**
         * <value>
         * A private field that defines the information about the companion.
         * </value>
         */
        private Caller _caller;


        /**
         * <value>
         * Constructor for a new instance of the DigitalIntercomState class.
         * </value>
         */
        public DigitalIntercomState()
        {
            // A new state starts busy, so a state that never changes Busy refuses work by default.
            Busy = true;
        }

        /**
         * <value>
         * Property that sets or gets whether the device is busy.
         * </value>
         */
        public virtual bool Busy
        {
            get { return _busy; }
            // Only derived states may change Busy, keeping the flag tied to the state's own logic.
            protected set { _busy = value; }
        }

        /**
         * <summary>
         * A method for accepting an incoming call. By default, the method returns a response saying we can not accept
         * the call.
         * </summary>
         * <param name="context"> the class context </param>
         * <param name="unit"> the unit calling us </param>
         */
        public virtual void IncomingCall(CallHandler context, DigitalIntercomUnit unit)
        {
            //Default is that we can't make a call on this state
            context.CurrentCaller.Unit.SendAnswerCallCommand(context.localIP, AnswerCallCommandType.not_possible);
        }

        /// <summary>
        /// Both outgoing-call overloads do nothing by default; states that allow calling must
        /// override them.
        /// </summary>
        public virtual void OutgoingCall(CallHandler context, DigitalIntercomUnit unit) { }
        public virtual void OutgoingCall(CallHandler context, Apartment ap) { }

        /**
         * <summary>
         * A method for disconnecting a call. By default, does nothing.
         * </summary>
         * <param name="context"> the class context </param>
         * <param name="unit"> the unit to disconnect </param>
         * <param name="type"> how to disconnect </param>
         */
        public virtual void Disconnect(CallHandler context, DigitalIntercomUnit unit, AnswerCallCommandType type)
        { }

        /**
         * <summary>
         * A method for answering an incoming call. By default, does nothing.
         * </summary>
         * <param name="context"> the class context </param>
         * <param name="unit"> the unit to answer </param>
         */
        public virtual void AnswerCall(CallHandler context, DigitalIntercomUnit unit)
        { }

        /**
         * <value>
         * Property that sets or gets the information about the companion.
         * </value>
         */
        public Caller Caller
        {
            get { return _caller; }
            set { _caller = value; }
        }

    }

}
