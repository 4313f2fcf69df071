/*
 * Lists the two car control modes: buttons or slide input.
 */
using UnityEngine;

public enum CARCTRLTYPE
{
    BUTTON,
    SLIDE,
}
