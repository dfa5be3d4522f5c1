using UnityEngine;

public class SyncedRotation : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Mathf.Lerp clamps its fraction to 0..1, so a loop position of 0.25 gives 90 degrees.
        this.gameObject.transform.rotation = Quaternion.Euler(0, 0, Mathf.Lerp(0, 360, Conductor.Instance.LoopPositionInAnalog));
        // Renderer.material gives this object its own material copy, leaving the shared asset
        // unchanged.
        this.GetComponent<Renderer>().material.SetColor("_BaseColor", Conductor.Instance.TestColor);
    }
}
