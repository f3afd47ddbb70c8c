/*
 * Holds a DLC version number, the folder name derived from it and the list of files it contains.
 * Every assignment to Version rewrites dir. Two versions are equal when both the number and the
 * folder match.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class DLCVersion : IEquatable<DLCVersion>
{
    private int version;
    /// <summary>
    /// 다운받을때 배포서버에서의 폴더명
    /// </summary>
    public string dir;
    /// <summary>
    /// 다운받아야될 파일들의 리스트
    /// </summary>
    public List<DLCFile> files = new List<DLCFile>();

    public DLCVersion()
    {
        Version = 0;
    }

    /// <summary>
    /// DLC 버전
    /// </summary>
    public int Version
    {
        get { return version; }
        set
        {
            version = value;
            SetDir();
        }
    }

    private void SetDir()
    {
        // Splits the number into two zero-padded two-digit parts: version 105 gives 01_05, and 0
        // gives 00_00.
        dir = string.Format("{0:00}_{1:00}", version / 100, version % 100);
    }

    #region Equals members

    public bool Equals(DLCVersion other)
    {
        if (other == null)
        {
            return false;
        }
        if (Version.Equals(other.Version) && dir.Equals(other.dir))
        {
            return true;
        }
        return false;
    }

    #endregion Equals members
}
