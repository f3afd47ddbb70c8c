/*
 * Thin wrappers that forward logger settings and log messages to native code, plus two small
 * holders for promotion view and badge data. Every Logger call builds a request with
 * HIVEUnityPlugin.createParam, naming the Logger class and the method, and adds any argument under
 * a key equal to the method name. It then sends the request through HIVEUnityPlugin.callNative,
 * and getters read the answer under that same key. PromotionViewInfo and PromotionBadgeInfo are
 * filled from a JSON response, and PromotionBadgeInfo maps its target string onto the
 * PromotionBadgeTarget enum.
 */
using System;

using UnityEngine;

namespace hive {
    /// <summary>
    /// Logger
    /// </summary>
    public class Logger {

        #region logUserId

        /// <summary>
        /// logUserId를 가져온다.
        /// </summary>
        public static string getLogUserId() {
           
            // The native answer is read under the key getLogUserId, the same name as the method;
            // the local starts as string.Empty before that read.
            JSONObject nativeParam = HIVEUnityPlugin.createParam ( "Logger" , "getLogUserId" , null );
            JSONObject result = HIVEUnityPlugin.callNative ( nativeParam );

            string logUserId = string.Empty;
            result.GetField ( ref logUserId , "getLogUserId" , null );

            return logUserId;     
        }

        /// <summary>
        /// logUserId를 설정한다.
        /// </summary>
        public static void setLogUserId(string logUserId) {

            // The new id goes under a key equal to the method name, and the call's return value is
            // ignored.
            JSONObject nativeParam = HIVEUnityPlugin.createParam ( "Logger" , "setLogUserId" , null );
            nativeParam.AddField ( "setLogUserId" , logUserId );

            HIVEUnityPlugin.callNative ( nativeParam );
        }

        #endregion

        #region remote logging

        /// <summary>
        /// isRemoteLogging
        /// </summary>
        public static bool isRemoteLogging ()
        {
            // The flag starts as false and is then read from the isRemoteLogging field of the
            // native answer.
            JSONObject nativeParam = HIVEUnityPlugin.createParam ( "Logger" , "isRemoteLogging" , null );
            JSONObject result = HIVEUnityPlugin.callNative ( nativeParam );

            bool isLogging = false;
            result.GetField ( ref isLogging , "isRemoteLogging" , null );

            return isLogging;
        }
        /// <summary>
        /// setIsRemoteLogging 설정
        /// </summary>
        public static void setIsRemoteLogging ( bool isRemoteLogging )
        {
            // Sends the flag as a JSON boolean under the setIsRemoteLogging key; nothing is read
            // back.
            JSONObject nativeParam = HIVEUnityPlugin.createParam ( "Logger" , "setIsRemoteLogging" , null );
            nativeParam.AddField ( "setIsRemoteLogging" , isRemoteLogging );

            HIVEUnityPlugin.callNative ( nativeParam );
        }

        #endregion

        #region Popup

        /// <summary>
        /// 유니티로 로그 출력시 토스트로 출력한다.
        /// </summary>
        public bool isToast()
        {
            // Uses the same request and read pattern as isRemoteLogging, with the isToast key and
            // a false starting value.
            JSONObject nativeParam = HIVEUnityPlugin.createParam ( "Logger" , "isToast" , null );
            JSONObject result = HIVEUnityPlugin.callNative ( nativeParam );

            bool isToast = false;
            result.GetField ( ref isToast , "isToast" , null );

            return isToast;
        }

        public static void setIsToast(bool isToast)
        {

            // Sends the flag under the setIsToast key, and the returned object is discarded.
            JSONObject nativeParam = HIVEUnityPlugin.createParam ( "Logger" , "setIsToast" , null );
            nativeParam.AddField ( "setIsToast" , isToast );

            HIVEUnityPlugin.callNative ( nativeParam );
        }

        #endregion

        #region log

        /// <summary>
        /// Log (L)
        /// </summary>
        public static void log(string msg)
        {
            // Only the Unity console copy depends on Configuration.getUseLog; the native call
            // below runs either way, so native logging gets the message even when Unity output is
            // off.
            if ( Configuration.getUseLog () == true )
            {
                Debug.Log(msg);
            }

            JSONObject nativeParam = HIVEUnityPlugin.createParam ( "Logger" , "log" , null );

            // Every message goes out with an empty tag and level "L", and the native side receives
            // tag, level and msg as three separate fields.
            nativeParam.AddField ( "tag" , string.Empty );
            nativeParam.AddField ( "level" , "L" );
            nativeParam.AddField ( "msg" , msg );

            HIVEUnityPlugin.callNative ( nativeParam );
        }

        #endregion
    }

    /// <summary>
    /// PromotionViewInfo
    /// </summary>
    public class PromotionViewInfo
    {
     
        // 프로모션 url
        public string url;
        // webview post data
        public string postString;

        /// <summary>
        /// Stores both values exactly as given, nulls included.
        /// </summary>
        public PromotionViewInfo ( string url , string postString )
        {
            this.url        = url;
            this.postString = postString;
        }

        /// <summary>
        /// A null or empty response returns early and leaves url and postString null.
        /// </summary>
        public PromotionViewInfo ( JSONObject resJsonParam )
        {
            if ( resJsonParam == null || resJsonParam.Count <= 0 )
            {
                return;
            }

            resJsonParam.GetField ( ref url , "url" , null );
            resJsonParam.GetField ( ref postString , "postString" , null );
        }

        /// <summary>
        /// Produces "PromotionViewInfo { url = ..., postString = ... }" plus a newline; a null
        /// field appends nothing, so it prints as blank.
        /// </summary>
        public string toString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder ();
            sb.Append ( "PromotionViewInfo { url = " );
            sb.Append ( url );
            sb.Append ( ", postString = " );
            sb.Append ( postString );
            sb.Append ( " }\n" );

            return sb.ToString ();
        }
	}

    public class PromotionBadgeInfo {

        // 프로모션 뱃지 타겟
        public PromotionBadgeTarget target;
        // 프로모션 kontentId
        public string contentsKey;
        // 프로모션 타입
        public string badgeType;

        public PromotionBadgeInfo ( JSONObject resJsonParam )
        {
            // target is set before the empty check, so even a null or empty response yields
            // CUSTOMBOARD.
            target = PromotionBadgeTarget.CUSTOMBOARD;

            if ( resJsonParam == null || resJsonParam.Count <= 0 )
            {
                return;
            }

            // target
            string promotionBadgeTarget = "CUSTOMBOARD";
            // Only the exact, case-sensitive strings NEWS, NOTICE and CUSTOMVIEW pick another
            // target; "news" or any other value falls through to CUSTOMBOARD.
            resJsonParam.GetField ( ref promotionBadgeTarget , "target" , null );
            if ( "NEWS".Equals ( promotionBadgeTarget ) )
            {
                target = PromotionBadgeTarget.NEWS;
            }
            else if ( "NOTICE".Equals ( promotionBadgeTarget ) )
            {
                target = PromotionBadgeTarget.NOTICE;
            }
            else if ( "CUSTOMVIEW".Equals ( promotionBadgeTarget ) )
            {
                target = PromotionBadgeTarget.CUSTOMVIEW;
            }
            else
            {
                target = PromotionBadgeTarget.CUSTOMBOARD;
            }            

            // contentsKey and badgeType are copied as plain strings, with no mapping.
            resJsonParam.GetField ( ref contentsKey , "contentsKey" , null );
            resJsonParam.GetField ( ref badgeType , "badgeType" , null );
        }

        public string toString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder ();
            sb.Append ( "PromotionBadgeInfo { target = " );
            // The enum's ToString prints the member name, such as NEWS, rather than its number.
            sb.Append ( target.ToString() );
            sb.Append ( ", contentsKey = " );
            sb.Append ( contentsKey );
            sb.Append ( ", badgeType = " );
            sb.Append ( badgeType );
            sb.Append ( " }\n" );

            return sb.ToString ();
        }

    }
}
