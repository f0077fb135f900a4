// Stand-in for the IP geolocation service (ip-api.com/json) that GeoCountry asks for the player's country: a small
// HTTP server on 127.0.0.1 that answers every request with the service's JSON (status, country, countryCode, query)
// for the country it was started with. Until it is started, and after it stops, Url names a port of this machine
// where nothing answers, so the lookup fails as it does offline.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

public static class GeoLookupStandIn
{
    const string Closed = "http://127.0.0.1:1/json";
    static TcpListener server;

    public static string Url { get; private set; } = Closed;

    public static void Start(string countryCode)
    {
        Stop();
        var region = new RegionInfo(countryCode);
        var body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new
        {
            status = "success",
            country = region.EnglishName,
            countryCode = region.TwoLetterISORegionName,
            query = "127.0.0.1"
        }));
        var listener = server = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/json";
        new Thread(() =>
        {
            while (true)
            {
                try
                {
                    using (var client = listener.AcceptTcpClient())
                    using (var stream = client.GetStream())
                    {
                        var reader = new StreamReader(stream, Encoding.ASCII);
                        while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                        var head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                        stream.Write(head, 0, head.Length);
                        stream.Write(body, 0, body.Length);
                    }
                }
                catch (Exception) { if (server != listener) return; }
            }
        }) { IsBackground = true }.Start();
    }

    public static void Stop()
    {
        server?.Stop();
        server = null;
        Url = Closed;
    }
}
