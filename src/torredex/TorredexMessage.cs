/*
 * Defines message kinds and delivery states; TorredexMessageType must keep TorredexMediaType's
 * member order so their underlying values match.
 */
using UnityEngine;

using torredex;

namespace torredex
{
	public enum TorredexMessageType
	{
		Text,   
		Image,
		Audio,  
		UserData
	}

	public enum TorredexMessageStatus
	{
		TorredexMessageStatusCreated,            
		TorredexMessageStatusUnread,             
		TorredexMessageStatusRead,               
		TorredexMessageStatusSending,            
		TorredexMessageStatusSent,               
		TorredexMessageStatusSendingFailed      
	}
}
