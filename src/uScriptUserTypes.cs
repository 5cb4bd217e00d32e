/*
 * Declares an empty class that has no members.
 */
using UnityEngine;

public class uScriptUserTypes
{
}
