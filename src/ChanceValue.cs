using System;

/// <summary>
/// 주어진 배열에 따른 확률값 리턴
/// int[] { 10, 30, 60} 이면 0.1, 0.3, 0.6의 확률로 인덱스를 반환한다.
/// </summary>
public static class ChanceValue
{
    public static int Value(int[] ratio)
    {
        int total = 0;
        foreach (int r in ratio)
        {
            total += r;
        }

        // The int overload excludes the upper bound, so ran is in 0..total-1. For {10,30,60}, ran
        // 35 gives 25, then -5, which returns index 1.
        int ran = UnityEngine.Random.Range(0, total);

        for (int i = 0; i < ratio.Length; i++)
        {
            ran -= ratio[i];
            if (ran < 0)
                return i;
        }

        // Reached for an empty or all-zero array, since ran starts at 0 and never drops below 0.
        return 0;
    }
}
