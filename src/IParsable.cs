using UnityEngine;

/// <summary>
/// Parse receives one CSV row already split on commas.
/// </summary>
public interface IParsable
{
    // text는 1줄분의 csv 파일데이터를 ','로 나눠서 주어진다.
    int Parse(string[] text);
}
