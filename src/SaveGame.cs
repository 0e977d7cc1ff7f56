/// <summary>
/// Abstract serializable base with no members, which SavedData extends.
/// </summary>
[System.Serializable]
public abstract class SaveGame
{
}
