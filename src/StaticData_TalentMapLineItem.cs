/*
 * One talent map line row: a Unity Vector2 start and offset.
 */
using UnityEngine;

public class StaticData_TalentMapLineItem
{
    public int lineId;
    public Vector2 lineStartPos;
    public Vector2 lineOffset;
}
