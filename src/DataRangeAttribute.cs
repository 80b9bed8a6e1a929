/*
 * Marker attribute with no members, allowed on fields, properties and parameters.
 */
using System;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Parameter)]
public class DataRangeAttribute : Attribute
{
}
