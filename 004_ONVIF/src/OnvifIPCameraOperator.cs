/*
 * Builds ONVIF SOAP requests for one IP camera, signs them with a WS-Security UsernameToken
 * password digest, posts them over HTTP, and pulls capability service URLs, media profiles and
 * RTSP stream URIs out of the XML replies. Each media query first calls GetCapabilitiesURL against
 * the camera's presentation URL to find the Media service address. It then rewrites that address's
 * host through tryCorrectURL before sending the media request. All traffic goes through
 * SimpleRequest; most callers check whether its retContent came back empty rather than its return
 * value. GetAvailableStreamUris chains GetProfileTokens and GetStreamUri to gather one URI per
 * profile token.
 */
using System;

using System.Net;
using System.Text;
using System.Xml;
using System.Security.Cryptography;
using System.Collections.Generic;
using ONVIF.Data;
using TALRORO.Common.Util;
using System.IO.Compression;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Threading;

namespace ONVIF
{
    public class OnvifIPCameraOperator
    {

        /// <summary>
        /// The format slots nest: body text fills ENTRY_Body, then the optional header plus that
        /// body fill ENTRY_Envelope, which declares the s, tds and tt prefixes the bodies rely on.
        /// </summary>
        public const string ENTRY_Envelope = @"<s:Envelope xmlns:s=""http://www.w3.org/2003/05/soap-envelope"" xmlns:tds=""http://www.onvif.org/ver10/device/wsdl"" xmlns:tt=""http://www.onvif.org/ver10/schema"">{0}</s:Envelope>";
        public const string ENTRY_Body = @"<s:Body xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">{0}</s:Body>";
        /// <summary>
        /// Slots are username, Base64 digest, Base64 nonce and creation time in that order,
        /// matching the arguments in GetSoapStringWithSecurityHeader; the leading space lands
        /// between the envelope start tag and the header.
        /// </summary>
        public const string ENTRY_SecurityHeader = @" <s:Header><wsse:Security xmlns:wsse=""http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd"" xmlns:wsu=""http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd""><wsse:UsernameToken><wsse:Username>{0}</wsse:Username><wsse:Password Type=""http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0#PasswordDigest"">{1}</wsse:Password><wsse:Nonce>{2}</wsse:Nonce><wsu:Created>{3}</wsu:Created></wsse:UsernameToken></wsse:Security></s:Header>";
        /// <summary>
        /// Passed by SimpleRequest as the action parameter of the Content-Type header.
        /// </summary>
        public const string ACTION_GetProfiles = "http://www.onvif.org/ver10/media/wsdl/GetProfiles";
        public const string ACTION_GetSystemDateAndTime = "http://www.onvif.org/ver10/media/wsdl/GetSystemDateAndTime";
        public const string ACTION_GetStreamUri = @"http://www.onvif.org/ver10/media/wsdl/GetStreamUri";
        public const string BODY_GetSystemDateAndTime = @"<GetSystemDateAndTime xmlns=""http://www.onvif.org/ver10/device/wsdl""/>";
        public const string BODY_GetProfiles = @"<GetProfiles xmlns=""http://www.onvif.org/ver10/media/wsdl""/>";
        /// <summary>
        /// Uses the tds prefix without declaring it, so it only parses inside ENTRY_Envelope,
        /// unlike the other bodies which declare their own default namespace.
        /// </summary>
        public const string BODY_GetCapabilities = @"<tds:GetCapabilities><tds:Category>All</tds:Category></tds:GetCapabilities>";
        /// <summary>
        /// Asks for a unicast RTP stream carried over RTSP for the given profile token, which is
        /// inserted as-is and so must already be valid XML text.
        /// </summary>
        public static string BODY_GetStreamUri(string profile)
        {
            return string.Format(@"<GetStreamUri xmlns=""http://www.onvif.org/ver10/media/wsdl""><StreamSetup><Stream xmlns=""http://www.onvif.org/ver10/schema"">RTP-Unicast</Stream><Transport xmlns=""http://www.onvif.org/ver10/schema""><Protocol>RTSP</Protocol></Transport></StreamSetup><ProfileToken>{0}</ProfileToken></GetStreamUri>", profile);
        }

        /// <summary>
        /// Supplies username, password and presentation URL to every request; it stays null with
        /// the parameterless constructor, so request methods need the IPCamera constructor.
        /// </summary>
        IPCamera camera;
        public OnvifIPCameraOperator() { }
        public OnvifIPCameraOperator(IPCamera ipcamera)
        {
            camera = ipcamera;
        }

        /// <summary>
        /// Wraps a body in the Body and Envelope templates with no security header.
        /// </summary>
        public string GetSoapString(string body)
        {
            var bodypart1 = string.Format(ENTRY_Body, body);
            return string.Format(ENTRY_Envelope, bodypart1);
        }

        /// <summary>
        /// Digest = Base64(SHA1(nonce bytes + created bytes + password bytes)); the Base64 nonce
        /// and the created text are sent alongside so the receiver can recompute it.
        /// </summary>
        public string GetSoapStringWithSecurityHeader(string body)
        {
            // A GUID string is 36 characters; its first 24 (hex digits and hyphens) form the
            // nonce, so nonceBytes holds 24 bytes and the transmitted Base64 nonce is 32
            // characters.
            var nonce = System.Guid.NewGuid().ToString().Substring(0, 24);
            var nonceBytes = Encoding.Default.GetBytes(nonce);
            // The header carries this Base64 form while the hash below uses the raw 24 bytes, the
            // pairing the receiver needs to reproduce the digest.
            nonce = Convert.ToBase64String(nonceBytes);

            DateTime date = DateTime.UtcNow;
            // UTC with milliseconds and a Z suffix gives a 24-character timestamp, so with a
            // 24-byte nonce the hashed buffer is 48 bytes plus the password's length.
            string created = date.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
            var timeBytes = Encoding.Default.GetBytes(created);

            // A null password makes GetBytes throw; an empty one simply contributes no bytes.
            var passwordBytes = Encoding.Default.GetBytes(camera.Password);

            // The concatenation order nonce, time, password is part of the digest definition;
            // changing it changes the hash.
            var combined = new byte[nonceBytes.Length + timeBytes.Length + passwordBytes.Length];
            Buffer.BlockCopy(nonceBytes, 0, combined, 0, nonceBytes.Length);
            Buffer.BlockCopy(timeBytes, 0, combined, nonceBytes.Length, timeBytes.Length);
            Buffer.BlockCopy(passwordBytes, 0, combined, nonceBytes.Length + timeBytes.Length, passwordBytes.Length);

            var sha1Engine = new SHA1CryptoServiceProvider();
            // SHA-1 yields 20 bytes, so the digest is always a 28-character Base64 string.
            combined = sha1Engine.ComputeHash(combined);
            var digest = Convert.ToBase64String(combined);

            var securityheader = string.Format(ENTRY_SecurityHeader, camera.Username, digest, nonce, created);

            var bodypart = string.Format(ENTRY_Body, body);
            // Concatenating header before body puts both inside the envelope in header-then-body
            // order.
            return string.Format(ENTRY_Envelope, securityheader + bodypart);
        }

        /// <summary>
        /// Returns true only when a response body was read; any exception returns false, with error
        /// set to "BadRequest" only for an HTTP 400 reply and empty otherwise.
        /// </summary>
        public bool SimpleRequest(string url, string action, string postcontent, out string retContent, out string error)
        {
            retContent = "";
            error = "";
            retContent = "";
            error = "";

            HttpWebRequest request = null;
            try
            {
                // Process-wide setting, reapplied on every call, raising the concurrent connection
                // cap for all hosts.
                ServicePointManager.DefaultConnectionLimit = 2000;

                request = (HttpWebRequest)WebRequest.Create(url);
                string ctype = "application/soap+xml; charset=utf-8;";
                // With action A the header ends in ;action="A"; an empty action leaves only the
                // media type and charset.
                if (!string.IsNullOrEmpty(action))
                {
                    ctype += string.Format(@"action=""{0}""", action);
                }
                request.ContentType = ctype;
                // Turns off Expect: 100-continue on the service point shared for this host, so the
                // body goes out with the headers instead of waiting for an interim reply.
                request.ServicePoint.Expect100Continue = false;
                request.Headers.Add("Accept-Encoding", "gzip,deflate");
                request.AutomaticDecompression = DecompressionMethods.GZip;
                // Both the overall response wait and each stream read or write are capped at 15000
                // ms; exceeding either raises a WebException and a false return.
                request.ReadWriteTimeout = 15 * 1000;
                request.Timeout = 15 * 1000;

                request.UserAgent = "Mozilla/5.0 (Windows NT 6.3; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/40.0.2214.111 Safari/537.36";
                request.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore);

                // HTTP credentials are set in addition to the digest header whenever either value
                // is non-empty, so the request can also answer an HTTP authentication challenge.
                if (!string.IsNullOrEmpty(camera.Username) || !string.IsNullOrEmpty(camera.Password))
                {
                    request.Credentials = new NetworkCredential(camera.Username, camera.Password);
                }
                // Without content the request keeps the default GET method and sends no body.
                if (!string.IsNullOrEmpty(postcontent))
                {
                    request.Method = "POST";
                    var newcontent = postcontent;
                    // ASCII encoding turns any non-ASCII character in the envelope into '?' before
                    // sending.
                    byte[] bs = Encoding.ASCII.GetBytes(newcontent);
                    request.ContentLength = bs.Length;
                    Stream newStream = request.GetRequestStream();
                    newStream.Write(bs, 0, bs.Length);
                    newStream.Flush();
                }

                // GetResponse throws WebException for non-success status codes, sending control to
                // the first catch.
                var response = request.GetResponse();
                var stream = response.GetResponseStream();
                // ContentLength is -1 when the server states no length, which disables the early
                // stop below so reading continues until the stream ends.
                int len = Convert.ToInt32(response.ContentLength);
                StringBuilder sb = new StringBuilder();
                byte[] bb = new byte[32 * 1024];
                int readed = 0;
                while (true)
                {
                    int c = stream.Read(bb, 0, bb.Length);
                    if (c <= 0)
                        break;
                    readed += c;
                    sb.Append(Encoding.UTF8.GetString(bb, 0, c));

                    // Example: with Content-Length 50000, a first read of 32768 and a second of
                    // 17232 reach 50000 and stop without waiting for the stream to close.
                    if (len > 0 && readed == len)
                    {
                        break;
                    }
                }
                retContent = sb.ToString();
                return true;
            }
            catch (WebException ex)
            {
                LogUtil.LogError(ex);
                // Only a 400 status is reported through error; 405 and every other status leave it
                // empty, and GetProfiles treats "BadRequest" as a permission failure.
                if (ex.Response != null)
                {
                    var httpRes = ((System.Net.HttpWebResponse)ex.Response);
                    var stat = httpRes.StatusCode;
                    switch (stat)
                    {
                        case System.Net.HttpStatusCode.MethodNotAllowed:
                            break;
                        case System.Net.HttpStatusCode.BadRequest:
                            error = "BadRequest";
                            break;
                        default: break;
                    }
                }
                    return false;
            }
            catch (Exception ex)
            {
                // Other failures, such as a malformed URL, are logged and return false with error
                // empty.
                LogUtil.LogError(ex);
                return false;
            }
            finally
            {

            }
        }
        //发送请求
        private bool simpleRequest(string action, string postcontent, string url, out string retContent)
        {
            string err;

            // Drops the error text; callers here also ignore the boolean and test whether
            // retContent is empty, which SimpleRequest leaves as "" on failure.
            var suc = SimpleRequest(url, action, postcontent, out retContent, out err);
            return suc;
        }

        //获取URL
        public Dictionary<string, string> GetCapabilitiesURL()
        {
            // Maps each capability element's local name to the inner XML of its first child, e.g.
            // tt:Media with an address child gives key Media; failures yield an empty or partial
            // map, never null.
            Dictionary<string, string> serviceUrls = new Dictionary<string, string>();
            try
            {
                string retContent = "";
                // Sent to the presentation URL with no action parameter; the boolean result is
                // ignored and an empty reply skips parsing.
                simpleRequest("", GetSoapStringWithSecurityHeader(BODY_GetCapabilities), camera.PresentantionUrl, out retContent);
                if (!string.IsNullOrEmpty(retContent))
                {
                    XmlDocument doc = new XmlDocument();

                    doc.LoadXml(retContent);

                    XmlNode CapabilitiesNode = null;
                    // The response is reached by position: the document element is taken to be
                    // the envelope, and when it has a header as well as a body, the body is
                    // child 1 rather than child 0.
                    if (doc.DocumentElement.ChildNodes.Count > 1)
                    {
                        // Three levels down: body, response element, then the capabilities element
                        // whose children are iterated.
                        CapabilitiesNode = doc.DocumentElement.ChildNodes[1].ChildNodes[0].ChildNodes[0];
                    }
                    else
                    {
                        CapabilitiesNode = doc.DocumentElement.ChildNodes[0].ChildNodes[0].ChildNodes[0];
                    }
                     foreach (XmlNode child in CapabilitiesNode.ChildNodes)
                     {
                         string name = "";
                         string v = "";
                         try
                         {
                             // A name without a prefix has no element 1, so the exception is
                             // swallowed and the entry is stored under an empty key.
                             name = child.Name.Split(':')[1];
                             if (child.FirstChild != null)
                             {
                                 v = child.FirstChild.InnerXml;
                             }
                         }
                         catch
                         { }
                        // Add throws on a repeated key; the outer catch logs it and the map keeps
                        // only the entries added before it.
                        serviceUrls.Add(name, v);
                     }
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);

            }
            return serviceUrls;
        }


        /// <summary>
        /// Returns null when the reply has no GetProfilesResponse, and an empty list when the
        /// request fails or returns nothing; noPerm marks a NotAuthorized fault subcode or a 400
        /// status.
        /// </summary>
        public List<Profile> GetProfiles(out bool noPerm)
        {
            noPerm = false;
            List<Profile> profiles = new List<Profile>();
            Dictionary<string, string> serviceUrls = new Dictionary<string, string>();

            var serviceUrls1 = GetCapabilitiesURL();
            string url = "";
            // TryGetValue leaves url null when there is no Media key, and the presentation URL is
            // used instead.
            serviceUrls1.TryGetValue("Media", out url);

            if (string.IsNullOrEmpty(url))
                url = camera.PresentantionUrl;

            try
            {
                // Points the media URL at the presentation URL's host before sending.
                url = tryCorrectURL(url);
                string retContent = "";
                string res = "";
                if (SimpleRequest(url, ACTION_GetProfiles, GetSoapStringWithSecurityHeader(BODY_GetProfiles), out retContent,out res))
                {
                    if (!string.IsNullOrEmpty(retContent))
                    {
                        XmlDocument doc = new XmlDocument();

                        doc.LoadXml(retContent);
                        XmlNode GetProfilesResponse = null;

                        GetProfilesResponse = XMLUtil.SearchNode(doc,"GetProfilesResponse");
                        if (GetProfilesResponse == null)
                        {
                            var node = XMLUtil.SearchNodeByPath(doc, "Envelope/Body/Fault/Code/Subcode/Value");
                            if (node != null)
                            {
                                var rval = node.InnerText;
                                if (string.IsNullOrEmpty(rval))
                                {
                                    rval = node.Value;
                                }
                                if (string.IsNullOrEmpty(rval))
                                    return null;

                                // Case-insensitive substring match, so a value such as
                                // ter:NotAuthorized sets noPerm.
                                if(rval.IndexOf("NotAuthorized",StringComparison.OrdinalIgnoreCase)>=0)
                                {
                                    noPerm = true;
                                    return null;
                                }
                            }
                            // Any other fault subcode, or no fault node at all, also returns null
                            // with noPerm left false.
                            return null;
                            
                        }

                        foreach (XmlNode child in GetProfilesResponse.ChildNodes)
                        {
                            Profile profile = new Profile();
                            try
                            {
                                // A child without a token attribute throws here; the catch logs it
                                // and that child adds no profile.
                                string token = child.Attributes["token"].Value;
                                profile.ProfileToken = token;
                                XmlNode node = XMLUtil.SearchNodeByPath(child, "VideoEncoderConfiguration/Resolution");
                                // Profiles without a resolution node are still added, carrying
                                // only their token.
                                if (node != null)
                                {
                                    int w = StringUtil.StrToInt(XMLUtil.SearchNodeByPath(node, "Width").InnerText, 0);
                                    int h = StringUtil.StrToInt(XMLUtil.SearchNodeByPath(node, "Height").InnerText, 0);

                                    profile.ResolutionWidth = w;
                                    profile.ResolutionHeight = h;
                                    var fr = XMLUtil.SearchNodeByPath(child, "VideoEncoderConfiguration/RateControl");

                                    // If RateControl or either limit node is missing this throws
                                    // before the Add below, so the whole profile is dropped rather
                                    // than added with partial values.
                                    profile.Framerate = StringUtil.StrToInt(XMLUtil.SearchNodeByPath(fr, "FrameRateLimit").InnerText, 0);
                                    profile.Bitrate = StringUtil.StrToInt(XMLUtil.SearchNodeByPath(fr, "BitrateLimit").InnerText, 0);
                                    profiles.Add(profile);
                                }
                                else
                                {
                                    profiles.Add(profile);
                                }
                            }
                            catch (Exception ex)
                            {
                                LogUtil.LogError(ex);
                            }

                        }
                    }
                }
                else
                {
                    // Only the "BadRequest" result marks noPerm; other request failures return the
                    // empty list with noPerm false.
                    if (res == "BadRequest")
                    {
                        noPerm = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
                // Errors outside per-profile parsing are logged and passed on to the caller.
                throw ex;
            }
            return profiles;
        }


        /// <summary>
        /// Lists profile tokens by position in the reply; any request or parse failure is
        /// swallowed, returning the tokens gathered so far, possibly none, but never null.
        /// </summary>
        public List<string> GetProfileTokens()
        {
            List<string> profiles = new List<string>();
            Dictionary<string, string> serviceUrls = new Dictionary<string, string>();

            var serviceUrls1 = GetCapabilitiesURL();
            string url = "";
            serviceUrls1.TryGetValue("Media", out url);

            if (string.IsNullOrEmpty(url))
                url = camera.PresentantionUrl;

            try
            {
                url = tryCorrectURL(url);
                string retContent = "";
                simpleRequest(ACTION_GetProfiles, GetSoapStringWithSecurityHeader(BODY_GetProfiles), url, out retContent);
                if (!string.IsNullOrEmpty(retContent))
                {
                    XmlDocument doc = new XmlDocument();

                    doc.LoadXml(retContent);
                    XmlNode getProfileResponse = null;
                    if (doc.DocumentElement.ChildNodes.Count > 1)
                    {
                        // Body, then its first child, taken to be the profiles response whose
                        // children carry token attributes.
                        getProfileResponse = doc.DocumentElement.ChildNodes[1].ChildNodes[0];
                    }
                    else
                    {
                        getProfileResponse = doc.DocumentElement.ChildNodes[0].ChildNodes[0];
                    }

                    foreach (var item in getProfileResponse.ChildNodes)
                    {
                        var child = item as XmlNode;

                        // A child without a token attribute throws, ending the loop through the
                        // catch with earlier tokens kept.
                        string token = child.Attributes["token"].Value;
                        profiles.Add(token);
                        
                    }
                }
            }
            catch(Exception ex)
            {
                
            }
            return profiles;
        }

        /// <summary>
        /// Returns null on an empty reply or any exception, including a capabilities map without a
        /// Media key, where the indexer throws.
        /// </summary>
        public string GetStreamUri(string profile)
        {
            string streamUri;
            try
            {
                string retContent;
                string mediaUrl = GetCapabilitiesURL()["Media"];
                mediaUrl = tryCorrectURL(mediaUrl);
                simpleRequest(ACTION_GetStreamUri, GetSoapStringWithSecurityHeader(BODY_GetStreamUri(profile)), mediaUrl, out retContent);
                if (string.IsNullOrEmpty(retContent))
                    return null;
                XmlDocument doc = new XmlDocument();
                
                doc.LoadXml(retContent);
                XmlNode getProfileResponse = null;
                if (doc.DocumentElement.ChildNodes.Count > 1)
                {
                    // Four levels: body, response, media URI element, then its first child, whose
                    // text is the stream URI.
                    getProfileResponse = doc.DocumentElement.ChildNodes[1].ChildNodes[0].ChildNodes[0].ChildNodes[0];
                }
                else
                {
                    getProfileResponse = doc.DocumentElement.ChildNodes[0].ChildNodes[0].ChildNodes[0].ChildNodes[0];
                }
                streamUri = getProfileResponse.InnerText;

                streamUri = tryCorrectURL(streamUri);
                
            }
            catch
            {
                streamUri = null;
            }
            return streamUri;
        }

        string tryCorrectURL(string streamUri)
        {
            try
            {
                if (string.IsNullOrEmpty(camera.PresentantionUrl))
                    return streamUri;

                var uurl = new Uri(streamUri);

                var cameraUrl = new Uri(camera.PresentantionUrl);
                if (uurl.Host == "0.0.0.0" || string.Compare(uurl.Host, cameraUrl.Host, true) != 0)
                {
                    streamUri = streamUri.Replace(uurl.Host, cameraUrl.Host);
                }
                return streamUri;
            }
            catch (Exception exx)
            {
                return streamUri;
            }
        }

        /// <summary>
        /// Each GetStreamUri call fetches capabilities again, so N tokens cost 2 + 2N requests,
        /// e.g. 8 for three tokens; null or empty URIs are left out.
        /// </summary>
        public List<string> GetAvailableStreamUris()
        {
            List<string> profiles = GetProfileTokens();
            List<string> streamuris = new List<string>();
            if (profiles != null)
            {
                foreach (var profile in profiles)
                {
                    var str = GetStreamUri(profile);
                    if (!string.IsNullOrEmpty(str))
                        streamuris.Add(str);
                }
            }
            return streamuris;
        }
    }
}
