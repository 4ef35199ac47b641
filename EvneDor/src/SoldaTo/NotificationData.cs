/*
 * Holds one local notification (id, delay in minutes, text and sound) and converts it to and from
 * a flat JSON object through MiniJSON's dictionary form. NotificationMgr stores lists of these
 * across runs, and the platform class schedules and cancels them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SoldaTo
{
    [Serializable]
    public class NotificationData
    {
        public int id;
        public int minutes;
        public string body;
        public string title;
        public string sound;

        /// <summary>
        /// Needed so a stored notification can be created empty and then filled by FromJSON.
        /// </summary>
        public NotificationData()
        {
        }

        public NotificationData(int id, int minutes, string body, string title, string sound)
        {
            this.id = id;
            this.minutes = minutes;
            this.body = body;
            this.title = title;
            this.sound = sound;
        }

        public string ToJSON()
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.Add("id", this.id);
            dictionary.Add("minutes", this.minutes);
            dictionary.Add("body", this.body);
            dictionary.Add("title", this.title);
            dictionary.Add("sound", this.sound);
            return MiniJSON.Json.Serialize(dictionary);
        }

        public void FromJSON(string json)
        {
            Dictionary<string, object> dictionary = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);
            // Parsing the text form accepts whatever numeric type the deserializer produced. A
            // missing key throws from the dictionary lookup.
            this.id = int.Parse(dictionary["id"].ToString());
            this.minutes = int.Parse(dictionary["minutes"].ToString());
            this.body = (string)dictionary["body"];
            this.title = (string)dictionary["title"];
            this.sound = (string)dictionary["sound"];
        }
    }
}
