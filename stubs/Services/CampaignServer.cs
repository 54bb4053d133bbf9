// Stand-in for the game's campaign server: the campaign list, distribution codes and the code
// check are answered from a JSON file in the data folder (campaign.json, or the file the setting
// CAMPAIGN_FILE names). No address is ever contacted; without the file the server is unreachable.
//
//   { "maintenance": false,
//     "campaigns": [ { "id": "AB12", "name": "...", "status": 0, "memberType": 0, "type": 0,
//                      "start": "2026-01-01T00:00:00", "end": "2030-12-31T23:59:59",
//                      "msg1": "", "msg2": "", "msg3": "",
//                      "distCodes": [ { "code": "AB12CDEF", "status": 0 } ],
//                      "authCodes": [ { "code": "AB12CDEF", "restype": 0, "status": 0,
//                                       "item": "{\"item\":2,\"num\":30}" } ] } ] }
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace StandIns
{
    public class CampaignServer
    {
        /// <summary>The plugin's error numbers (the game reads them as its Campaign_Error).</summary>
        public const int ERROR_NONE = 0;
        public const int ERROR_SERVER_MAINTENANCE = 1;
        public const int ERROR_NETWORK = 2;
        public const int ERROR_PARAMETER = 3;
        public const int ERROR_DIST_ENDED = 7;
        public const int ERROR_DIST_UNEXIST = 8;
        public const int ERROR_AUTH_UNMATCH = 12;
        public const int ERROR_AUTH_ENDED = 14;
        public const int ERROR_AUTH_UNEXIST = 15;

        public class DistCode
        {
            public string code { get; set; }
            public int status { get; set; }
        }

        public class AuthCode
        {
            public string code { get; set; }
            public int restype { get; set; }
            public int status { get; set; }
            public string item { get; set; }
        }

        public class Campaign
        {
            public string id { get; set; }
            public string name { get; set; }
            public int status { get; set; }
            public int memberType { get; set; }
            public int type { get; set; }
            public DateTime start { get; set; }
            public DateTime end { get; set; }
            public string msg1 { get; set; }
            public string msg2 { get; set; }
            public string msg3 { get; set; }
            public List<DistCode> distCodes { get; set; } = new List<DistCode>();
            public List<AuthCode> authCodes { get; set; } = new List<AuthCode>();
        }

        private class Contents
        {
            public bool maintenance { get; set; }
            public List<Campaign> campaigns { get; set; } = new List<Campaign>();
        }

        public static string FilePath
        {
            get { return StandInSettings.Get("CAMPAIGN_FILE", Path.Combine(Application.dataPath, "campaign.json")); }
        }

        /// <summary>Reads the server's contents; an error other than ERROR_NONE when it cannot answer.</summary>
        private static int Read(out Contents contents)
        {
            contents = null;
            if (!File.Exists(FilePath))
            {
                return ERROR_NETWORK;
            }
            contents = JsonSerializer.Deserialize<Contents>(File.ReadAllText(FilePath));
            if (contents == null)
            {
                return ERROR_NETWORK;
            }
            return contents.maintenance ? ERROR_SERVER_MAINTENANCE : ERROR_NONE;
        }

        public static int GetCampaigns(out List<Campaign> campaigns)
        {
            Contents contents;
            int error = Read(out contents);
            campaigns = error == ERROR_NONE ? contents.campaigns : null;
            return error;
        }

        private static Campaign Find(Contents contents, string campaignId)
        {
            return contents.campaigns.Find(c => c.id == campaignId);
        }

        private static bool IsRunning(Campaign campaign)
        {
            DateTime now = DateTime.Now;
            return campaign.start <= now && now <= campaign.end;
        }

        public static int GetDistCodes(string campaignId, out List<DistCode> codes)
        {
            codes = null;
            Contents contents;
            int error = Read(out contents);
            if (error != ERROR_NONE)
            {
                return error;
            }
            if (campaignId == null)
            {
                return ERROR_PARAMETER;
            }
            Campaign campaign = Find(contents, campaignId);
            if (campaign == null)
            {
                return ERROR_DIST_UNEXIST;
            }
            if (!IsRunning(campaign))
            {
                return ERROR_DIST_ENDED;
            }
            codes = campaign.distCodes;
            return ERROR_NONE;
        }

        public static int Authenticate(string campaignId, string code, out AuthCode result)
        {
            result = null;
            Contents contents;
            int error = Read(out contents);
            if (error != ERROR_NONE)
            {
                return error;
            }
            if (campaignId == null || code == null)
            {
                return ERROR_PARAMETER;
            }
            Campaign campaign = Find(contents, campaignId);
            if (campaign == null)
            {
                return ERROR_AUTH_UNEXIST;
            }
            if (!IsRunning(campaign))
            {
                return ERROR_AUTH_ENDED;
            }
            result = campaign.authCodes.Find(a => a.code == code);
            return result == null ? ERROR_AUTH_UNMATCH : ERROR_NONE;
        }
    }
}
