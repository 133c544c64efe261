// Stand-in for Malbers' horse animal and its rider: the horse keeps the gait it was set to.
namespace MalbersAnimations
{
    public class Animal : UnityEngine.MonoBehaviour
    {
        int gait = 1;

        public bool Speed2
        {
            get => gait == 2;
            set { if (value) gait = 2; }
        }

        public bool Speed3
        {
            get => gait == 3;
            set { if (value) gait = 3; }
        }
    }
}

namespace MalbersAnimations.HAP
{
    public class Rider3rdPerson : UnityEngine.MonoBehaviour { }
}
