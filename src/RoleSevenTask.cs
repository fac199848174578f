/*
 * Holds a role's seven-day task list and current task day.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public partial class RoleSevenTask
{
    #region define

    [ProtoMember(3)]
    public List<TaskSimpleConfig> SevenTaskList;

    [ProtoMember(4)]
    public int TaskDay;
	#endregion

	#region function
	public TaskSimpleConfig GetTaskByIndex(int index)
	{
        // Returns null when the list is missing or the index is out of range.
        if(SevenTaskList != null && index >= 0 && index < SevenTaskList.Count)
        {
            return SevenTaskList[index];
        }
        return null;
	}

    #endregion

}
