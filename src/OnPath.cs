/*
 * Declares the callback signature that receives a single Path argument.
 */
using Pathfinding;

public delegate void OnPathDelegate (Path p);
