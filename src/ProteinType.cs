/// <summary>
/// The four piece colours; a piece fits only a slot of the same type.
/// </summary>
public enum ProteinType
{
    Blue,
    Green,
    Red,
    Yellow
}
