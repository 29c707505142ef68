/*
 * Holds the fixed set of stage cells shown on one page of the stage list.
 */
using UnityEngine;

public class StagePage : MonoBehaviour
{
    public StageCell[] cells;
}
