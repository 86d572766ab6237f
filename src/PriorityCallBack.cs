/*
 * Declares a callback that takes one untyped object argument and returns nothing.
 */
using UnityEngine;

public delegate void PriorityCallBack(object calllbackob);
