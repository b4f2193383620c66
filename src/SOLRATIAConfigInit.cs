using UnityEngine;

public class SOLRATIAConfigInit : MonoBehaviour
{
    // Use this for initialization

    void Awake()
    {
        // Touching Instance early makes the native controller exist before other scripts use it.
        SOLRATIANativeAPIController a = SOLRATIANativeAPIController.Instance;
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
