// Stand-in for Behavior Designer: an enemy's behaviour tree, which can be paused and resumed.
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public class BehaviorTree : MonoBehaviour
    {
        public bool isRunning = true;
        public bool isPaused;

        public void DisableBehavior(bool pause)
        {
            isRunning = false;
            isPaused = pause;
        }

        public void EnableBehavior()
        {
            isRunning = true;
            isPaused = false;
        }
    }
}
