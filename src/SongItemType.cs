/// <summary>
/// Kind of a song in Caltevia.Utils.SongDataModel; nothing reads a value of it.
/// </summary>
public enum SongItemType
{
}
