/*
 * Holds the fields read from the geolocation response. Status equals SuccessResult on success.
 */
using System;
using Random = UnityEngine.Random;

public class GeoData
{
    public const string SuccessResult = "success";

    public string Status { get; set; }
    public string Country { get; set; }
    public string IpAddress { get; set; }
    public string CountryCode { get; set; }
}
