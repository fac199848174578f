/*
 * Plain data for one item source; chapter and stage apply only to Level sources.
 */
using System;
using UnityEngine;

public class PropGetFromVO
{
	public enum Type
	{
		Level,
		GoldShop,
		LiLianShop,
		Extraction
	}
	public int chapter;
	public int stage;
	public string location;
	public string name;
	public Type type;
}
