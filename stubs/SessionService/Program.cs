// Stand-in for the session lookup web service that Panorama.WS.SessionServiceSoapClient calls (SOAP
// 1.1 over HTTP), which can't be had here. It listens on the loopback address given first on its
// command line, reads its sessions from the JSON file given second, and answers each operation by
// looking its parameters up in that table. A lookup that matches nothing answers an empty result.
//
//   SessionService http://127.0.0.1:8085/ sessions.json
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Xml.Linq;

List<Session> sessions = JsonSerializer.Deserialize<List<Session>>(File.ReadAllText(args[1]),
    new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
XNamespace service = "http://tempuri.org/";

HttpListener listener = new HttpListener();
listener.Prefixes.Add(args[0]);
listener.Start();
Console.WriteLine("SessionService listening on " + args[0]);

while (true)
{
    HttpListenerContext context = listener.GetContext();
    XElement call = XDocument.Load(context.Request.InputStream).Root.Element(soap + "Body").Elements().First();
    string operation = call.Name.LocalName;
    string Parameter(string name) => (string)call.Element(service + name);
    int Number(string name) => int.Parse(Parameter(name));

    object result = operation switch
    {
        "LookupSessionById" => sessions.FirstOrDefault(s => s.Id == Parameter("data")),
        "LookupSession" => sessions.FirstOrDefault(s => s.Key == Parameter("data")),
        "LookupPartnerCobrowseSession" or "LookupPartnerSession2" => sessions.FirstOrDefault(s =>
            s.PartnerId == Number("partnerid") && s.PartnerUserId == Parameter("partneruserid") && s.Key == Parameter("ssnkey")),
        "LookupPartnerSession" => sessions.FirstOrDefault(s =>
            s.PartnerId == Number("partnerid") && s.PartnerUserId == Parameter("partneruserid") && s.Key.StartsWith(Parameter("ssnkeyorprefix"))),
        "LookupVisitorSession" => sessions.FirstOrDefault(s =>
            s.Id == Parameter("gssnid") && s.GroupId == Number("groupid") && s.Key == Parameter("ssnkey")),
        "LookupSessionByUsername" => sessions.FirstOrDefault(s =>
            s.CallType == Parameter("calltype") && s.Username == Parameter("username") && s.Key == Parameter("ssnkey")),
        "GuestConnected" => sessions.Any(s =>
            s.CallType == Parameter("calltype") && s.Id == Parameter("sessionId") && s.ConnectedGuests.Contains(Number("guestId"))),
        _ => null
    };

    XElement answer = new XElement(service + operation + "Response");
    if (result is bool connected)
        answer.Add(new XElement(service + operation + "Result", connected ? "true" : "false"));
    else if (result is Session found)
        answer.Add(new XElement(service + operation + "Result",
            new XElement(service + "ssnkey", found.Key),
            new XElement(service + "status", found.Status),
            new XElement(service + "joinurl", found.JoinUrl),
            operation == "LookupSessionByUsername" ? new XElement(service + "username", found.Username) : null));

    byte[] body = Encoding.UTF8.GetBytes(new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap), new XElement(soap + "Body", answer)).ToString());
    context.Response.ContentType = "text/xml; charset=utf-8";
    context.Response.OutputStream.Write(body);
    context.Response.Close();
}

/// <summary>
/// A session in the table: the values the operations look up by, and the fields a lookup answers.
/// </summary>
class Session
{
    public string Id { get; set; }
    public string Key { get; set; }
    public string Status { get; set; }
    public string JoinUrl { get; set; }
    public string Username { get; set; }
    public uint PartnerId { get; set; }
    public string PartnerUserId { get; set; }
    public int GroupId { get; set; }
    public string CallType { get; set; }
    public int[] ConnectedGuests { get; set; }
}
