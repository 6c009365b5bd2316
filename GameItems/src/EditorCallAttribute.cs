/*
 * Attribute type with no members, usable only inside its own assembly.
 */
using System;

internal class EditorCallAttribute : Attribute
{
}
