/*
 * Static wrappers over two Google web services. SetConfigration stores the FCM server key, the
 * sender id and the Distance Matrix key in static properties, and every later call reads them, so
 * it must run first. SendNotification posts one push message to a device token and ignores any
 * error. DistanceMatrixRequest calls the Distance Matrix JSON API, and the GetDistanceMatrix
 * overloads reduce its reply to the elements whose status is OK, using null for the rest.
 */
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace Draveza.ClassLib
{
    public static class Google
    {
        private static string FcmAuthorization { get; set; }
        private static string FcmSenderId { get; set; }

        private static string Distancekey { get; set; }

        public static void SetConfigration(string FcmAuthorization, string FcmSenderId, string Distancekey)
        {
            Google.FcmAuthorization = FcmAuthorization;
            Google.FcmSenderId = FcmSenderId;
            Google.Distancekey = Distancekey;
        }

        #region 20210705_Notifications Thread

        /// <summary>
        /// token for sender
        /// title and body for notification message
        /// object for when user click notifictaion in mobile as payload
        /// </summary>
        /// <param name="token"></param>
        /// <param name="title"></param>
        /// <param name="body"></param>
        /// <param name="objectdata"></param>
        public static void SendNotification(string token, string title, string body, object objectdata)
        {
            try
            {
                // A null token returns without sending anything, but an empty token is still sent.
                if (token is null) { return; }

                WebRequest tRequest = WebRequest.Create("https://fcm.googleapis.com/fcm/send");
                tRequest.Method = "post";

                tRequest.Headers.Add("Authorization: key=" + FcmAuthorization);
                tRequest.Headers.Add("Sender: id=" + FcmSenderId);
                tRequest.ContentType = "application/json";

                // data carries the title, the body and the caller's payload, while notification is
                // what the device displays. click_action and sound depend on the exact title: one
                // fixed title sets a click action, another picks a specific sound file, and any
                // other title gets no click action and the default sound.
                string sbd = JsonConvert.SerializeObject(new
                {
                    to = token,
                    priority = "high",
                    content_available = true,
                    data = new
                    {
                        title,
                        body,
                        payload = objectdata
                    },
                    notification = new
                    {
                        title,
                        body,
                        click_action = title == "Sample Driver" ? "com.sample.driver" : null,
                        sound = title == "Sample POS" ? "49563.mp3" : "default"
                    }
                });

                byte[] byteArray = Encoding.UTF8.GetBytes(sbd);
                // The length must be the UTF-8 byte count, not the string length, because
                // non-ASCII text takes several bytes per character.
                tRequest.ContentLength = byteArray.Length;

                using Stream dataStream = tRequest.GetRequestStream();
                dataStream.Write(byteArray, 0, byteArray.Length);

                using WebResponse tResponse = tRequest.GetResponse();
                using Stream dataStreamResponse = tResponse.GetResponseStream();
                if (dataStreamResponse != null)
                {
                    using StreamReader tReader = new(dataStreamResponse);
                    // The reply is read to the end and discarded, so any failure shows only as an
                    // exception, and the catch below ignores it.
                    tReader.ReadToEnd();
                }
            }
            catch (Exception)
            {
            }
        }


        #endregion

        #region  DistancMatrix

        public static DistanceMatrixResponse DistanceMatrixRequest(string source, string destination, string lang = "en")
        {
            // Origins and destinations are URL-escaped, so a '|' joining several origins is sent
            // encoded. Unlike SendNotification, this method does not catch network or HTTP errors.
            WebRequest webRequest = WebRequest.Create("https://maps.googleapis.com/maps/api/distancematrix/json?origins=" + Uri.EscapeDataString(source) + "&destinations=" + Uri.EscapeDataString(destination) + "&language=" + lang.ToLower() + "&key=" + Distancekey);
            using WebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();
            using StreamReader streamReader = new(webResponse.GetResponseStream(), Encoding.UTF8);
            return JsonConvert.DeserializeObject<DistanceMatrixResponse>(streamReader.ReadToEnd());
        }

        public static List<MatrixRowElement> GetDistanceMatrix(List<string> source, string destination, string lang)
        {

            // All origins go in one request, joined by '|'. The rows come back in the same order,
            // so row i belongs to source[i].
            var result = DistanceMatrixRequest(string.Join("|", source.ToArray()), destination, lang);
            if (result?.Status == "OK")
            {
                List<MatrixRowElement> Data = new();
                for (int i = 0; i < source.Count; i++)
                {
                    // Only the first element of each row is read, because the request has a single
                    // destination.
                    MatrixRowElement MapInfo = result?.Rows[i].Elements[0];
                    if (MapInfo?.Status == "OK")
                    {
                        Data.Add(MapInfo);
                    }
                    else
                    {
                        // Adding null keeps the list aligned with source, so Data[i] always
                        // answers source[i].
                        Data.Add(null);
                    }
                }
                return Data;
            }
            else
            {
                List<MatrixRowElement> Data = new();
                // When the reply is null or its status is not OK, the result still holds one null
                // for each entry in source.
                source.ForEach(a =>
                {
                    Data.Add(null);
                });
                return Data;
            }

        }
        public static MatrixRowElement GetDistanceMatrix(string source, string destination, string lang)
        {
            var result = DistanceMatrixRequest(source, destination, lang);
            if (result?.Status == "OK")
            {
                // One origin and one destination give a single row with a single element.
                var MapInfo = result?.Rows[0].Elements[0];
                if (MapInfo?.Status == "OK")
                {
                    return MapInfo;
                }
                return null;
            }
            return null;
        }

        #endregion

    }
}
