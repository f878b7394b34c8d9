// Stand-in for the MagicalFX package (MagicalFX.FX_Position): how a skill effect is spawned.
using UnityEngine;

namespace MagicalFX
{
    public class FX_Position : MonoBehaviour
    {
        public SpawnMode Mode;
    }
}
