/*
 * Decides GDPR handling at startup from the stored state and lets GeoCountry settle it. Players
 * already accepted or outside the EU are accepted again if a GDPR country is found or detection
 * fails, while unchecked or rejected players get the dialog. Approval and acceptance both mark the
 * SceneSwitcher ready.
 */
using UnityEngine;
using System;

public class GdprDialog : MonoBehaviour {
    public static event Action OnGdprDialogShowed;

    public SceneSwitcher Switcher;
    public GameObject Dialog;

    public void Start()
    {
        GdprState state = (GdprState)PlayerPrefs.GetInt("GdprState");
        GeoCountry geo = GetComponent<GeoCountry>();
        switch(state)
        {
          case GdprState.NotEuCountry:
          case GdprState.Accepted:
            geo.OnCountryApproved += CountryApproved;
            geo.OnGDPRCountryDetected += Accept;
            geo.OnFailedDetectCountry += Accept;
            break;
        case GdprState.NotChecked:
        case GdprState.Rejected:
            geo.OnCountryApproved += CountryApproved;
            geo.OnGDPRCountryDetected += CountryRejected;
            geo.OnFailedDetectCountry += CountryRejected;
            break;
        }
        // GeoCountry is enabled only after the handlers are attached, so its events cannot fire
        // unheard.
        geo.enabled = true;
    }

    void CountryRejected()
    {
        // Rejected is stored before the dialog opens; pressing Accept later replaces it with
        // Accepted.
        PlayerPrefs.SetInt("GdprState", (int)GdprState.Rejected);
        Dialog.SetActive(true);
        if(OnGdprDialogShowed != null)
        {
            OnGdprDialogShowed();
        }
    }

    void CountryApproved()
    {
        PlayerPrefs.SetInt("GdprState", (int)GdprState.NotEuCountry);
        Switcher.GdprReady = true;
    }

    public void Accept() {
        PlayerPrefs.SetInt("GdprState", (int)GdprState.Accepted);
        Switcher.GdprReady = true;
    }

    public void OpenPrivacyPolicy()
    {
        Application.OpenURL("http://privacy.example/PrivacyPolicy.pdf");
    }
}
