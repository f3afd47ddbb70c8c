// Stand-in for the sign-in/billing SDK: the result every SDK callback receives.
namespace hive
{
    /// <summary>
    /// Outcome of one SDK call. The game tests success after different calls as NONE, SUCCESS or
    /// SUCCEEDED (the profile call alone is tested as NONE in TitleView and as SUCCEEDED in
    /// OptionPopupView) and also as (int)errorCode == 0, so the three names share the value 0.
    /// </summary>
    public class ResultAPI
    {
        public enum ErrorCode
        {
            SUCCESS = 0,
            NONE = SUCCESS,
            SUCCEEDED = SUCCESS,

            // The player closed the SDK's dialog (or the store) without finishing.
            CANCELED = 1,
            // A restore found nothing bought and not yet delivered.
            NOT_OWNED = 2,
            // A purchase was left unfinished and must be restored first.
            NEED_RESTORE = 3,
            // There is no signed-in session to go on with.
            INVALID_SESSION = 4,
            // The same request is still running.
            IN_PROGRESS = 5,
            // The request named something the SDK does not know.
            INVALID_PARAM = 6,
        }

        public ErrorCode errorCode;
        public string errorMessage;

        public ResultAPI(ErrorCode errorCode, string errorMessage)
        {
            this.errorCode = errorCode;
            this.errorMessage = errorMessage;
        }

        internal static ResultAPI Success()
        {
            return new ResultAPI(ErrorCode.SUCCESS, string.Empty);
        }

        public bool isSuccess()
        {
            return errorCode == ErrorCode.SUCCESS;
        }

        public string toString()
        {
            // The aliases of 0 would print as any one of their names, so success is spelt out.
            string code = isSuccess() ? "SUCCESS" : errorCode.ToString();
            return "ResultAPI { errorCode = " + code + ", errorMessage = " + errorMessage + " }";
        }
    }
}
