using UnityEngine;

public enum Direction { Left, Right, Up, Down }

public enum ModuleType { Hammer, Spanner, ScrewDriver }

/// <summary>
/// The value plus one forms the input suffix, so one maps to "1" and two to "2".
/// </summary>
public enum P { one, two } //player one or player two

public enum SpawnDirection { Left, Right }//indicate in which directions need to be spawn
