/*
 * Values a board tile can hold in Manager's tile status array.
 */
using UnityEngine;

public enum Status
{
    Free,
    Hole,
    GreenTree,
    RedTree,
    GreenPlayer,
    RedPlayer,
}
