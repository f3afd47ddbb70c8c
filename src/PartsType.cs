/// <summary>
/// Values start at 1, so Count is 6 and no part has the value 0.
/// </summary>
public enum PartsType
{
    body = 1,  //전체 외형 뚜껑을 쓰느넜이어서 몬스터에서 이 타입을 제일 먼저 하도록 가공한다.
    head,
    arms,
    legs,
    weapon,
    Count
}
