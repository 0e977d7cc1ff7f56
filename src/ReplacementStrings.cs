/// <summary>
/// Pairs a string to be replaced with the ID of its replacement string.
/// </summary>
class ReplacementStrings
{
    public string stringToReplace;
    public string newStringID;

    public ReplacementStrings(string _stringToReplace, string _newStringID)
    {
        stringToReplace = _stringToReplace;
        newStringID = _newStringID;
    }
}
