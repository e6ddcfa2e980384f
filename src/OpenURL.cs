/*
 * OpenURLOnClick passes websiteAddress, set in the Inspector, to Application.OpenURL.
 */
using UnityEngine;

public class OpenURL : MonoBehaviour
{
    public string websiteAddress;

    public void OpenURLOnClick ()
    {
        Application.OpenURL(websiteAddress);
    }
}
