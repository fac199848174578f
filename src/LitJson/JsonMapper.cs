/*
 * Declares shared LitJson types: a condition enum valued 0 to 4, a member-metadata struct, and
 * delegates for wrapper creation, exporting to a JsonWriter and converting imported values.
 */
using System;
using System.Reflection;
using LitJson;

namespace LitJson {
	enum Condition : int
	{
		InArray = 0,
		InObject = 1,
		NotAProperty = 2,
		Property = 3,
		Value = 4
	}
	struct PropertyMetadata {
		public MemberInfo Info;
		public bool       IsField;
		public Type       Type;
	}
	public delegate IJsonWrapper WrapperFactory();
	
	public delegate void ExporterFunc<T>(T obj, JsonWriter writer);
	internal delegate void ExporterFunc(object obj, JsonWriter writer);
	
	public delegate TValue ImporterFunc<TJson, TValue>(TJson input);
	/// <summary>
	/// Untyped form of ImporterFunc&lt;TJson, TValue&gt;, passing and returning object.
	/// </summary>
	internal delegate object ImporterFunc(object input);
}
