using UnityEngine;

/// <summary>
/// Empty component with no fields, and neither method does anything.
/// </summary>
public class BackGroundMusic : MonoBehaviour {

    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
    }
}
