/*
 * Status of a reply; NetTask treats SUCCESS as success and any other code as failure.
 */
using JsonFx.Json;

public class ResponseResult
{
    public NetErrorCode code;
    public string msg;
}
