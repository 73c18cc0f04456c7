// Stand-in for the Detonator explosion asset: only the size that TankController sets.
using UnityEngine;

public class Detonator : MonoBehaviour
{
    public float size;
}
