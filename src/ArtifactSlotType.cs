/// <summary>
/// Artifact slot states numbered 0 to 3, with DEFAULT as the zero value.
/// </summary>
public enum ArtifactSlotType
{
    DEFAULT = 0,
    CLOSESLOT,
    EQUIP,
    NOTEQUIP,
}
