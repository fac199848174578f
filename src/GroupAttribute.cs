using System;

// Inspector grouping of a component's fields (RoleData's "Get From GameInfo" block); it changes nothing at run time.
[AttributeUsage(AttributeTargets.Field)]
public class GroupAttribute : Attribute
{
    public string Name;

    public GroupAttribute(string name)
    {
        Name = name;
    }
}
