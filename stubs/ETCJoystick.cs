// Stand-in for Easy Touch Controls (ETCJoystick): a joystick with two axes.
using UnityEngine;

public class ETCJoystick : MonoBehaviour
{
    public ETCAxis axisX = new ETCAxis(), axisY = new ETCAxis();
}

public class ETCAxis
{
    public float axisValue;
}
