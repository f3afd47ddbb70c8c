/*
 * Holds the RegisterNickname reply with the nickname as the server registered it.
 */
using JsonFx.Json;

#region Packet
public class RegisterNicknameResData
{
    public string registeredNickname;
}
public class RegisterNicknameResPacket : ResponsePacket
{
    public RegisterNicknameResData returnData;
}
#endregion
