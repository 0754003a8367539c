/*
 * Drives a TestRobot each frame. The first Update sends its search and marks it ready, and every
 * later Update calls robot.Update.
 */
using UnityEngine;

namespace TALTATOR
{
    public class RobotObject : MonoBehaviour
    {
        public TestRobot robot;
        public RobotObject()
        {
        }

        public void Update()
        {
            if (!robot.isReady)
            {
                robot.SendSerach();
                robot.isReady = true;
            }
            else robot.Update();
        }
    }
}
