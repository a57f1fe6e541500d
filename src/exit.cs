/*
 * Each time this object is enabled, calls the ad manager's exit hook when one exists.
 */
using UnityEngine;

public class exit : MonoBehaviour {

    void OnEnable()
    {
        if (AdsManager.Instance)
        {

            AdsManager.Instance.OnExit();
        }
    }
}
