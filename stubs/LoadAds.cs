// Stand-in for the ad service on the canvas. There is no network: it only says that a full-page ad
// is shown.
using UnityEngine;

public class LoadAds : MonoBehaviour
{
    public void ShowFullPage()
    {
        Debug.Log("Full-page ad shown");
    }
}
