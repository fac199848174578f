// Stands in for the torredex chat SDK's TorredexMonoBehaviour: the component whose virtual callbacks the service calls.
using System.Collections.Generic;
using UnityEngine;

namespace torredex
{
    public class TorredexMonoBehaviour : MonoBehaviour, TorredexListener
    {
        protected void Start()
        {
            TorredexAPI.GetInstance().AddListener(this);
        }

        public virtual void onLogin(TorredexStatusCode code, TorredexUser user) { }
        public virtual void onLogout(TorredexStatusCode code) { }
        public virtual void onEnterRoom(TorredexStatusCode code, TorredexRoom room) { }
        public virtual void onLeaveRoom(TorredexStatusCode code, TorredexRoom room) { }
        public virtual void onGetMessageList(TorredexStatusCode code, List<TorredexMessage> list) { }
        public virtual void onSendMessage(TorredexStatusCode code, TorredexMessage message) { }
        public virtual void onReceiveMessage(TorredexMessage message) { }
        public virtual void onStartTalk(TorredexStatusCode code, bool isRealTime, int targetType, TorredexChatTarget target) { }
        public virtual void onStopTalk(TorredexStatusCode code, TorredexMessage message, bool isVoiceReal) { }
        public virtual void onDownloadMessage(TorredexStatusCode code, TorredexMessage message) { }
        public virtual void onPlayStart(TorredexStatusCode code, TorredexMessage message) { }
        public virtual void onPlayStop(TorredexStatusCode code) { }
        public virtual void onAddBlocked(TorredexStatusCode code, TorredexUser user) { }
    }
}
