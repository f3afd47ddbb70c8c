/*
 * Wraps one typed request. It stores the caller's callbacks, stamps the packet with the next
 * sequence number, and sends its JSON through NetworkController. Replies are split by result code
 * into success or failure. A connection error shows an alert whose button resends the same packet,
 * same seq included, with the same handlers.
 */
using JsonFx.Json;
using System;
using RENLAVO.Language;


//클라 -> http 요청하는 포멧 보낸 파라미터값에 대한 결과를 받을 callback을 설정
//http response을 받으면 response를 json 파싱하여 resoponse 포멧에 담아 callback 호출

public class NetTask<REQUEST, RESPONSE> where REQUEST : RequestPacket where RESPONSE : ResponsePacket
{
    private System.Action<RESPONSE> OnSuccess = (r) => { };
    private System.Action<ResponseResult> OnFail = (r) => { };
    private REQUEST data;
    public void Request(REQUEST data, System.Action<RESPONSE> onSuccess, System.Action<ResponseResult> onFail)
    {
        OnSuccess = onSuccess;
        OnFail = onFail;
        this.data = data;

        // Overwrites the seq copied in the constructor and advances the shared counter, so each
        // Request call gets a new number.
        data.seq = RequestPacket.staticSeq++;
        
        var controller = new NetworkController<RESPONSE>();
        controller.Send(data.ToString(), OnResponse, OnException);
    }

    public virtual void OnResponse(RESPONSE response)
    {
        SessionExpireView.ResetTime();

        //session ok
        if (response.result.code == NetErrorCode.SUCCESS)
        {
            // Only a SUCCESS code reaches the caller's success handler; every other code goes to
            // OnFail together with its message.
            OnSuccess(response);
        }
        else
        {
            OnFail(response.result);
        }
    }

    //네트워크 연결이 안됨
    public virtual void OnException(object obj)
    {
        if(obj is TimeoutException)
            DDDebug.Log("timeoutException");

        var popup = NetworkAlertPopUp.Create("Prefab/ScenePrefab/Common/UINetworkAlertPopup",
        TextLoader.GetText("ERROR_NETWORK_CONNECT_DES"), TextLoader.GetText("ERROR_NETWORK_CONNECT_HEADER"), null);


        // Each button press starts a fresh send; if that send fails too, another popup opens.
        popup.SetOnButton(() =>
        {
            var controller = new NetworkController<RESPONSE>();
            controller.Send(data.ToString(), OnResponse, OnException);
            
        });
    }
}
