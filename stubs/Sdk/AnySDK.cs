// Stands in for the AnySDK framework (namespace anysdk): user plug-in (sign-in with this device's stand-in account),
// IAP plug-in (every payment answers unpaid), result codes and the message parser. Answers reach the listener by
// method name, as "code=N&msg=...".
using System;
using System.Collections.Generic;
using UnityEngine;

namespace anysdk
{
    public enum UserActionResultCode
    {
        kInitSuccess = 0,
        kInitFail = 1,
        kLoginSuccess = 2,
        kLoginNetworkError = 3,
        kLoginFail = 5,
        kLoginCancel = 6,
        kLogoutSuccess = 7,
        kLogoutFail = 8,
        kPlatformEnter = 9,
        kPlatformBack = 10,
        kPausePage = 11,
        kExitPage = 12,
        KRestartApp = 13,
        KRestartGame = 14,
        kSwitchAccountbyChannel = 15,
        kSwitchAccount = 16,
        kLoginTokensError = 17,
        kGamecustomieEvent = 18
    }

    public enum PayResultCode
    {
        kPaySuccess = 0,
        kPayFail = 1,
        kPayCancel = 2,
        kPayTimeOut = 3,
        kPayConfirmPaying = 4,
        kPayAlreadyRcv = 5
    }

    public enum ToolBarPlace
    {
        kToolBarBottomLeft
    }

    public class AnySDKParam
    {
        public AnySDKParam(int value)
        {
            Value = value;
        }

        public int Value { get; private set; }
    }

    public class AnySDK
    {
        private static AnySDK instance;

        public static AnySDK getInstance()
        {
            if (instance == null) instance = new AnySDK();
            return instance;
        }

        // No distribution channel: the stand-in build's channel number is 0.
        public string getChannelId()
        {
            return "000000";
        }

        public void release()
        {
            AnySDKUser.getInstance().setListener(null, null);
            AnySDKIAP.getInstance().setListener(null, null);
        }
    }

    public class AnySDKUser
    {
        private static AnySDKUser instance;
        private MonoBehaviour listener;
        private string method;
        private string userId = "";

        public static AnySDKUser getInstance()
        {
            if (instance == null) instance = new AnySDKUser();
            return instance;
        }

        public void setListener(MonoBehaviour listener, string method)
        {
            this.listener = listener;
            this.method = method;
        }

        /// <summary>
        /// Never reports a failure or a cancel: the answer is always kLoginSuccess with the user id
        /// as msg, while an AnySDK sign-in can fail or be cancelled.
        /// </summary>
        public void login()
        {
            userId = SdkDevice.AccountId;
            SdkDevice.CallBack(listener, method, "code=" + (int)UserActionResultCode.kLoginSuccess + "&msg=" + userId);
        }

        public string getUserID()
        {
            return userId;
        }

        // The stand-in has no optional plug-in functions (tool bar, exit dialog...).
        public bool isFunctionSupported(string functionName)
        {
            return false;
        }

        /// <summary>
        /// Ignores the name and the parameter, while AnySDK passes the call on to the native user
        /// plug-in.
        /// </summary>
        public void callFuncWithParam(string functionName, AnySDKParam param = null)
        {
        }
    }

    public class AnySDKIAP
    {
        private static AnySDKIAP instance;
        private MonoBehaviour listener;
        private string method;

        public static AnySDKIAP getInstance()
        {
            if (instance == null) instance = new AnySDKIAP();
            return instance;
        }

        public void setListener(MonoBehaviour listener, string method)
        {
            this.listener = listener;
            this.method = method;
        }

        /// <summary>
        /// The order info is not read and no payment screen opens, as AnySDK's channel payment
        /// would.
        /// </summary>
        public void payForProduct(Dictionary<string, string> info)
        {
            SdkDevice.CallBack(listener, method, "code=" + (int)PayResultCode.kPayFail + "&msg=payment is not available");
        }
    }

    public static class AnySDKUtil
    {
        public static Dictionary<string, string> stringToDictionary(string message)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(message)) return result;
            foreach (string pair in message.Split('&'))
            {
                int at = pair.IndexOf('=');
                if (at > 0) result[pair.Substring(0, at)] = pair.Substring(at + 1);
            }
            return result;
        }
    }
}
