using UnityEngine;

using torredex;
using LitJson;

namespace torredex
{
	/// <summary>
	/// Keep the same members in the same order as TorredexMessageType, so the underlying values
	/// line up.
	/// </summary>
	public enum TorredexMediaType
	{
		Text,   
		Image,  
		Audio,  
		UserData
	};

	/// <summary>
	/// NotSet is last, so an unset gender defaults to Male (0), not NotSet.
	/// </summary>
	public enum TorredexGender
	{
		Male,
		Female,
		NotSet
	};
}
