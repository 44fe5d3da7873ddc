using UnityEngine;

/// <summary>
/// Base of the checkpoints (ChekPoint): the place where the hero revives.
/// </summary>
public class ChekPointBase : MonoBehaviour
{
}
