/*
 * Declares three callback interfaces extending TorredexListener, for playback, pushed
 * notifications and user or friend operations. Most methods receive a TorredexStatusCode with the
 * outcome, and an implementer must define every method.
 */
using System;

using torredex;

namespace torredex
{
	public interface PlayListener : TorredexListener
	{
		void onPlayStart(TorredexStatusCode code, TorredexMessage message);
		/// <summary>
		/// Reports the playback position as an Int32 together with the status code.
		/// </summary>
		void onPlaying(TorredexStatusCode code, Int32 position);
		void onPlayStop(TorredexStatusCode code);
		void onPlayStartReal(TorredexStatusCode code, TorredexRoom room, TorredexUser who);
	}

	public interface NotifyListener : TorredexListener
	{
		void onReceivePushMessage (TorredexMessage message);
		void onReceiveNotify (TorredexNotify notify);
		/// <summary>
		/// One Boolean covers both directions, so a handler must branch on addOrRemove.
		/// </summary>
		void onFriendChanged (Boolean addOrRemove, TorredexUser user);
		void onNotifyStateChanged ();
	}

	public interface UserListener : TorredexListener
	{
		void onGetUserDetail(TorredexStatusCode code, TorredexUser user);
		void onModifyUserInfo(TorredexStatusCode code, TorredexUser user);
		/// <summary>
		/// Receives two user lists, mList and curPageList, plus pagerIndex as an Int32.
		/// </summary>
		void onSearchUserList(TorredexStatusCode code, System.Collections.Generic.List<TorredexUser> mList, System.Collections.Generic.List<TorredexUser> curPageList, Int32 pagerIndex);
		void onAddFriend(TorredexStatusCode code, TorredexUser user);
		void onGetFriendList(TorredexStatusCode code, System.Collections.Generic.List<TorredexUser> mList);
		void onAddBlocked(TorredexStatusCode code, TorredexUser user);
		void onRemoveFriend(TorredexStatusCode code, TorredexUser user);
		void onRemoveBlocked(TorredexStatusCode code, TorredexUser user);
		void onGetBlockedList(TorredexStatusCode code, System.Collections.Generic.List<TorredexUser> mList);
		void onGetProfile(TorredexStatusCode code, TorredexUser user);
	}
}
