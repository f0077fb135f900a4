/*
 * Classifies the player's country at startup by querying a geolocation web service and reports the
 * result through three events. A missing connection, a non-success status, an unparsable body or
 * any thrown exception all end in OnFailedDetectCountry. Otherwise the response's country code is
 * checked against a fixed list, and the code raises OnGDPRCountryDetected or OnCountryApproved.
 * Because the offline path fires inside Start itself, listeners must subscribe earlier, for
 * example in Awake.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using UnityEngine;
using MiniJSON;

public class GeoCountry : MonoBehaviour
{
    public event Action OnGDPRCountryDetected;
    public event Action OnFailedDetectCountry;
    public event Action OnCountryApproved;

    [SerializeField]
    string _geoServiceUrl = "http://ip-api.com/json";

    /// <summary>
    /// Two-letter country codes compared case-sensitively with the response's countryCode. For
    /// example, "DE" leads to OnGDPRCountryDetected.
    /// </summary>
    private readonly List<string> GDPRCountries = new List<string>()
    {
        "GB",
        "DE",
        "FR",
        "ES",
        "IT",
        "PL",
        "NL",
        "SE",
        "BE",
        "AT",
        "CZ",
        "DK",
        "FI",
        "PT",
        "IE",
        "RO",
        "GR",
        "HU",
        "SK",
        "BG",
        "LT",
        "LV",
        "LU",
        "SI",
        "HR",
        "EE",
        "CY",
        "MT"
    };

    async void Start()
    {
        // Skips the request entirely when Unity reports no network.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            OnFailedDetectCountry?.Invoke();
            return;
        }

        try
        {
            WebRequest request = WebRequest.Create(_geoServiceUrl);
            request.Method = "GET";
            request.ContentType = "application/json; charset=utf-8";
            var response = await request.GetResponseAsync();
            GeoData resultDetails = null;
            using (Stream dataStream = response.GetResponseStream())
            {
                StreamReader reader = new StreamReader(dataStream, Encoding.UTF8);
                string responseFromServer = await reader.ReadToEndAsync();
                Debug.Log(responseFromServer);
                // MiniJSON yields null for malformed text. A missing key makes the indexer below
                // throw, which the catch turns into a failure event.
                var dict = Json.Deserialize(responseFromServer) as Dictionary<string, object>;

                if (dict != null)
                {
                    resultDetails = new GeoData
                    {
                        Country = (string) dict["country"],
                        IpAddress = (string) dict["query"],
                        Status = (string) dict["status"],
                        CountryCode = (string) dict["countryCode"]
                    };

                    // The service can answer successfully at HTTP level but still report a failed
                    // lookup in its status field.
                    if (resultDetails.Status != GeoData.SuccessResult)
                    {
                        OnFailedDetectCountry?.Invoke();
                        Debug.LogError("Unsuccessful geo data request: " + responseFromServer);
                        return;
                    }

                    Debug.Log($"User's Country: \"{resultDetails.Country}\"; Query: \"{resultDetails.IpAddress}\"");
                }
            }

            // Reached with null only when the body did not parse into an object.
            if (resultDetails == null)
            {
                OnFailedDetectCountry?.Invoke();
                return;
            }

            if (GDPRCountries.Contains(resultDetails.CountryCode))
            {
                OnGDPRCountryDetected?.Invoke();
            }
            else
            {
                OnCountryApproved?.Invoke();
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning(e);
            OnFailedDetectCountry?.Invoke();
        }
    }
}
