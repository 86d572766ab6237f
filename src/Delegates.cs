/*
 * Callback signatures for path target lookup, graph events, scan completion and parameterless
 * notifications.
 */
using UnityEngine;
using Pathfinding;

public delegate Vector3[] GetNextTargetDelegate (Path p, Vector3 currentPosition);

public delegate void OnGraphDelegate (NavGraph graph);

public delegate void OnScanDelegate (AstarPath script);

public delegate void OnVoidDelegate ();
