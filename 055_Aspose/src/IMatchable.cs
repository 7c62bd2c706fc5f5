/*
 * Cloneable object that can test whether it matches another object.
 */
using System;

internal interface IMatchable : ICloneable
{
	bool Matches(object other);
}
