namespace Pelledor.CSharpCommon
{
    /// <summary>
    /// Receives the progress of a long task: Max is set first, Value then moves towards it, and
    /// OnProcessDone is called once the task has ended.
    /// </summary>
    public interface IProgress
    {
        int Value { get; set; }
        int Max { get; set; }
        void OnProcessDone();
    }
}
