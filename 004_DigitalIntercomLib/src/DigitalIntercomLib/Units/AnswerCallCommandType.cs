/*
 * Names four answer-call command kinds: start, stop, timeout, not possible.
 */
namespace DigitalIntercomLib.Units
{
    public enum AnswerCallCommandType
    {
        start,
        stop,
        timeout,
        not_possible
    }
}
