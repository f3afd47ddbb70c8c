/// <summary>
/// Artifact box kinds numbered from 0, so HUMBLE is the default zero value.
/// </summary>
public enum ArtifactBoxType
{
    HUMBLE = 0,
    ARTIFACTBOX,
    ARTIFACTPACK,
    ARTIFACTGOLD,
}
