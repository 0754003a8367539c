/*
 * Spawns load-test robots. A button toggles a coroutine that, every 0.1 s, creates a TestRobot
 * with a uid built from the device id and a counter, attaches it to a new GameObject through
 * RobotObject, records it, and sends its login and user-name requests. Spawning continues until
 * the button is pressed again. RemoveAllRobot closes each robot's socket and empties the list, but
 * leaves the GameObjects in place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TALTATOR {
public class RobotManager : MonoBehaviour {
    private static RobotManager s_instance;
    /// <summary>
    /// The counter is never reset, so uids stay distinct across repeated toggles in one session.
    /// </summary>
    private int robotNum = 0;
    [HideInInspector]
    public bool spawnRobot = false;
    List<TestRobot> robots;
    public Text number;
    float timer;

    void Awake ()
    {
        if (s_instance == null)
        {
            s_instance = this;
        }
        robots = new List<TestRobot>();
    }


    // Use this for initialization
    void Start () {
		
	}

    public static RobotManager Instance
    {
        get
        {
            return s_instance;
        }
    }

	
	IEnumerator SpawnRobots () {

        while (true)
        {
            this.robotNum++;
            TestRobot robot = new TestRobot();
            robot.isReady = false;
            // For example, the third robot gets "<device id>-testRobot:3".
            robot.uid = DataCenter.Save().GetDeviceId() + "-testRobot:" + robotNum;

            var robotGO = new GameObject();
            var robotObj = robotGO.AddComponent<RobotObject>();
            robotObj.robot = robot;
            robotGO.name = robot.uid;
            this.robots.Add(robot);

            // The shared save uid is set to each new robot's uid just before its requests are
            // sent, so afterwards it holds the last spawned robot's uid.
            DataCenter.Save().uid = robot.uid;
            robot.SendLogin();
            robot.SendSetUserName();

            number.text = robotNum.ToString();

            yield return new WaitForSeconds(0.1f);
        }
	}

    public void BtSpawnRobot()
    {
        spawnRobot = !spawnRobot;

        if (spawnRobot)
        {
            StartCoroutine(SpawnRobots());
        }
        else
        {
            // StopAllCoroutines stops every coroutine on this component, not just the spawner.
            StopAllCoroutines();
        }
    }

    public void RemoveAllRobot()
    {
        foreach (TestRobot robot in robots)
        {
            robot.ColoseSocket();
        }
        robots.Clear();
    } 
}
}
