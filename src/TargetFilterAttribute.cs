/*
 * Tags a method with one integer code, read back through FilterTypeCode; a method may carry only
 * one.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
public class TargetFilterAttribute : Attribute
{
    private int _filterTypeCode;

    public TargetFilterAttribute(int type)
    {
        _filterTypeCode = type;
    }

    public int FilterTypeCode
    {
        get { return _filterTypeCode; }
    }
}
