// Stands in for the model types of the JSON .NET for Unity sample (JNSimpleObjectModel, JNObjectType).
using System.Collections.Generic;

namespace DustinHorne.Json.Examples
{
    public enum JNObjectType
    {
        BaseClass
    }

    public class JNSimpleObjectModel
    {
        public int IntValue { get; set; }
        public float FloatValue { get; set; }
        public string StringValue { get; set; }
        public List<int> IntList { get; set; }
        public JNObjectType ObjectType { get; set; }
    }
}
