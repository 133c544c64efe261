// Stand-in for the Invector third-person templates: the camera, the rider's health and the enemy AI,
// with only the fields the game sets and reads.
using UnityEngine;

namespace Invector.vCamera
{
    public class vThirdPersonCamera : MonoBehaviour
    {
        public Transform target;
        public bool lockCamera;
    }
}

namespace Invector.vCharacterController
{
    public class vThirdPersonController : MonoBehaviour
    {
        public float maxHealth = 100, currentHealth = 100;
    }
}

namespace Invector.vCharacterController.AI
{
    public class v_AIController : MonoBehaviour { }
}
