namespace Pelledor.CSharpCommon
{
    /// <summary>
    /// An object with a name shown to the user.
    /// </summary>
    public interface ILabel
    {
        string Label { get; set; }
    }
}
