using System;

[Serializable]
public class DLCFile
{
    /// <summary>
    /// 압축해제될 파일이름
    /// </summary>
    public string name;

    /// <summary>
    /// 압축해제될 파일 크기
    /// </summary>
    public long size;

    /// <summary>
    /// 압축해제될 파일 데이터의 md5 해쉬
    /// </summary>
    public string hash;

    /// <summary>
    /// Ends with base.ToString(), the type name, on its own line.
    /// </summary>
    public override string ToString()
    {
        return string.Format(
            "name = {0}, length = {1}, hash = {2}\n{3}",
            name,
            size,
            hash,
            base.ToString());
    }
}
