/*
 * Apartment-unit call states numbered from IDLE = 0 to DOOR = 14. They cover ringing, answering,
 * outgoing calls, call time limit, surveillance muting, recording and playback.
 */
namespace Pelledor.DigitalIntercomCSharpLib.ProductDigitalIntercom
{
    public enum ApartmentUnitCallStatus_E
    {
        IDLE = 0,
        FDU_RINGS_ME,
        AU_RINGS_ME, 
        ANSWER_AU, 
        ANSWER_FDU,
        RECIEVE_CALL,
        CALL_TO_INTERCOM,
        CALL_TO_OUTERCOM,
        DURATION_CALL_OVER_LIMIT,
        VIDEO_SURVEILLANCE_MUTED,
        VIDEO_SURVEILLANCE_UNMUTED,
        WAITING_KEY_RECORD,
        RECORD_CALL,
        PLAY_RECORD,
        DOOR,
    }
}
