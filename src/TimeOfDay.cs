/*
 * Declares the TimeOfDay enum with two values, Day and Night.
 */
using UnityEngine;

public enum TimeOfDay {
    Day,Night
}
