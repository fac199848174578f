namespace torredex
{
	/// <summary>
	/// TorredexWhineModeDefault is 0, the value an unset mode takes.
	/// </summary>
	public enum TorredexWhineMode
	{
		TorredexWhineModeDefault,
		TorredexWhineModeFatherChristmas,
		TorredexWhineModeOptimus,
		TorredexWhineModeDolphine,
		TorredexWhineModeBaby,
		TorredexWhineModeSubwoofer
	}
}
