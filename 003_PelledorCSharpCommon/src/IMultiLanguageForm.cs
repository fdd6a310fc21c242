namespace Pelledor.CSharpCommon
{
    /// <summary>
    /// A form that LanguageManager rebuilds, through InitializeAllControls, when the language
    /// changes.
    /// </summary>
    public interface IMultiLanguageForm
    {
        void InitializeAllControls();
    }
}
