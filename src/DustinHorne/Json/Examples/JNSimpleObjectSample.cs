/*
 * Serializes a filled JNSimpleObjectModel to a JSON string with Json.NET, deserializes that string
 * into a separate instance and logs the restored list's length.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DustinHorne.Json.Examples
{
    public class JNSimpleObjectSample
    {
        public void Sample()
        {
            JNSimpleObjectModel obj = new JNSimpleObjectModel()
                                          {
                                              IntValue = 5,
                                              FloatValue = 4.98f,
                                              StringValue = "Simple Object",
                                              IntList = new List<int>() { 4, 7, 25, 34, },
                                              ObjectType = JNObjectType.BaseClass
                                          };

            string serializedObject = JsonConvert.SerializeObject(obj);

            JNSimpleObjectModel copyOfObj = JsonConvert.DeserializeObject<JNSimpleObjectModel>(serializedObject);

            // Logs 4, the length of the four-number list after the round trip.
            UnityEngine.Debug.Log(copyOfObj.IntList.Count);
        }
    }
}
