using UnityEngine;

/// <summary>
/// Tiltable road piece: RotUp and RotDown tilt it about z, the van driving along +x.
/// </summary>
public class test : MonoBehaviour
{

    public float step = 10f;

    public void RotUp()
    {
        transform.Rotate(0, 0, step);
    }

    public void RotDown()
    {
        transform.Rotate(0, 0, -step);
    }
}
