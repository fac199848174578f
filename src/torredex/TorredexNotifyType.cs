using UnityEngine;


using torredex;

namespace torredex
{
	/// <summary>
	/// GroupInvite is 0, so an unset TorredexNotifyType reads as GroupInvite.
	/// </summary>
	public enum TorredexNotifyType
	{
		GroupInvite,
		JoinGroupRequest,
		JoinGroupReply
	};
}
