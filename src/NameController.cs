using UnityEngine;

public class NameController : MonoBehaviour
{
    private Camera cam;

    // Start is called before the first frame update
    void Start()
    {
        cam = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        if (cam == null)
        {
            return;
        }

        // LookAt points the forward axis at the camera, which would show text mirrored, so it is
        // turned 180 degrees.
        this.transform.LookAt(cam.transform);
        this.transform.Rotate(Vector3.up * 180);
    }
}
