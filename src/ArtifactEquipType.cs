/// <summary>
/// Artifact equip kinds: DEFAULT is 0, NORMAL is 1 and TOMB is 2.
/// </summary>
public enum ArtifactEquipType
{
    DEFAULT = 0,
    NORMAL,
    TOMB,
}
