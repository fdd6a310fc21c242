namespace Pelledor.CSharpCommon
{
    /// <summary>
    /// The selectable languages. The values are the Tags of the language menu items, and the names
    /// build the print template file names.
    /// </summary>
    public enum Language
    {
        English = 0,
        Italian = 1,
        German = 2,
        French = 3,
        Portuguese = 4,
        Spanish = 5
    }
}
