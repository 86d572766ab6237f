/*
 * Declares a callback that takes one untyped object argument and returns nothing.
 */
using JsonFx.Json;
using UnityEngine;

public delegate void PriorityCallBack(object calllbackob);
